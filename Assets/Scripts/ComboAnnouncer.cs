using UnityEngine;

namespace IxvaLia
{
	/// Announces combos (mid-screen, popping in), the chain count (where the combo ended) and, once a game,
	/// a beaten high score.
	public sealed class ComboAnnouncer : FontManager
	{
		[HideInInspector] public bool HighScoreAnnounced = false;
		public float DisplayTime = 1.33f;

		private StringInfo comboText, chainText, highScoreText;
		private float comboTime = 10f, chainTime = 10f, highScoreTime = 10f;
		private Vector2 comboPos = Vector2.right * (Screen.width * 0.5f) + Vector2.up * (Screen.height * 0.3f);
		private Vector2 highScorePos = Vector2.right * (Screen.width * 0.5f) + Vector2.up * (Screen.height * 0.2f);

		void Start()
		{
			SpriteMaterial = Constants.TextMat;
			CharacterMap = Constants.CharacterMap;
			gameObject.layer = 21;
			CameraDrawOrder = 19;
			Initialize();
			comboText = NewText();
			chainText = NewText();
			highScoreText = NewText();
		}

		public void AnnounceCombo(int amount)
		{
			if (comboText == null || amount < 1) return;
			comboText.Text = amount + "   COMBO!";
			comboText.Position = comboPos;
			comboTime = 0f;
		}

		/// screenPos is a Unity screen point (origin bottom-left); Constants.offScreenPos hides the chain.
		public void AnnounceChain(int chain, Vector2 screenPos)
		{
			if (chainText == null) return;
			if (chain < 1 || screenPos == Constants.offScreenPos)
			{
				chainText.Position = Constants.offScreenPos;
				chainTime = 10f;
				return;
			}
			chainText.Text = "CHAIN   X" + chain;
			chainText.ChangeMaterial(Constants.GreenTextMat);
			chainText.Position = new Vector2(Mathf.Clamp(screenPos.x, Screen.width * 0.25f, Screen.width * 0.75f),
				Mathf.Clamp(Screen.height - screenPos.y, Screen.height * 0.15f, Screen.height * 0.85f));
			chainTime = 0f;
		}

		/// Only once a game, and only when there was a high score to beat.
		public void AnnounceHighScore(int points)
		{
			if (HighScoreAnnounced) return;
			HighScoreAnnounced = true;
			if (!Constants.shouldAnnounceHighscore || highScoreText == null) return;
			highScoreText.Text = "NEW   HIGH   SCORE!";
			highScoreText.ChangeMaterial(Constants.GreenTextMat);
			highScoreText.Position = highScorePos;
			highScoreTime = 0f;
			Constants.SFXPowerupSource.PlayOneShot(Constants.SFXHighscore);
		}

		void Update()
		{
			if (comboText == null) return;
			comboTime += Time.deltaTime;
			chainTime += Time.deltaTime;
			highScoreTime += Time.deltaTime;
			if (comboTime <= DisplayTime)
				comboText.SetScale(Mathf.Lerp(2f, 1.3f, comboTime / 0.2f) * Constants.FontScale.x);
			else if (comboText.Position != Constants.offScreenPos)
				comboText.Position = Constants.offScreenPos;
			if (chainTime > DisplayTime && chainText.Position != Constants.offScreenPos)
				chainText.Position = Constants.offScreenPos;
			if (highScoreTime > DisplayTime * 2f && highScoreText.Position != Constants.offScreenPos)
				highScoreText.Position = Constants.offScreenPos;
		}

		private StringInfo NewText()
		{
			StringInfo s = CreateString("", 0, TextAnchor.MiddleCenter);
			s.Position = Constants.offScreenPos;
			s.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			s.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			s.Scale = Vector2.right * Constants.FontScale.x + Vector2.up * Constants.FontScale.y;
			return s;
		}
	}
}

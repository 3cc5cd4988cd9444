using UnityEngine;

namespace IxvaLia
{
	/// HUD: the score (top-left), Precision's lives or Harmony's time left (top-right), and the boost button
	/// (bottom-right) with the boosts owned; pressing it spends one to launch the Samurai.
	public sealed class PointDisplay : FontManager
	{
		[HideInInspector] public Vector2 LastDownPos;

		private StringInfo scoreText, boostText, timeText;
		private SpriteData boostButton, timeIcon;
		private SpriteData[] hearts;
		private int lives = 3, shownSeconds = -1;
		private bool boostWasReady;
		private Vector2 buttonPos, buttonSize;
		private Rect boostTexRect = Rect.MinMaxRect(0f, 0f, 256f, 256f);
		private Rect heartTexRect = Rect.MinMaxRect(0f, 0f, 128f, 128f);
		private Rect clockTexRect = Rect.MinMaxRect(0f, 0f, 128f, 128f);

		void Start()
		{
			SpriteMaterial = Constants.TextMat;
			CharacterMap = Constants.CharacterMap;
			gameObject.layer = 22;
			CameraDrawOrder = 20;
			Initialize();

			scoreText = NewText("0", TextAnchor.UpperLeft, Vector2.one * 15f);
			buttonSize = Vector2.one * (Screen.width / 6f);
			buttonPos = new Vector2(Screen.width - buttonSize.x - 10f, Screen.height - buttonSize.y - 10f);
			boostButton = GetSprite(boostTexRect);
			boostButton.Size = buttonSize;
			boostButton.Position = Constants.offScreenPos;
			boostButton.gObject.renderer.material = Constants.BoostButtonMat;
			boostText = NewText("", TextAnchor.LowerRight, Constants.offScreenPos);
			float iconSize = Screen.width / 12f;
			if (Constants.CurrentGameMode == GameMode.Precision)
			{
				hearts = new SpriteData[3];
				for (int i = 0; i < hearts.Length; i++)
				{
					hearts[i] = GetSprite(heartTexRect);
					hearts[i].Size = Vector2.one * iconSize;
					hearts[i].Position = new Vector2(Screen.width - (3 - i) * (iconSize + 5f) - 10f, 10f);
					hearts[i].gObject.renderer.material = Constants.PrecisionMat;
				}
			}
			if (Constants.CurrentGameMode == GameMode.Harmony)
			{
				timeIcon = GetSprite(clockTexRect);
				timeIcon.Size = Vector2.one * iconSize;
				timeIcon.Position = new Vector2(Screen.width - iconSize - 10f, 10f);
				timeIcon.gObject.renderer.material = Constants.HarmonyMat;
				timeText = NewText("", TextAnchor.UpperRight, new Vector2(Screen.width - iconSize - 20f, 15f));
			}
			UpdateScore();
			UpdateBoost();
			UpdateLives(Constants.Player.lives, false);
		}

		public void UpdateScore()
		{
			if (scoreText != null) scoreText.Text = PointManager.CurrentPoints.ToString();
		}

		public void UpdateBoost()
		{
			if (boostText != null) boostText.Text = "X" + PointManager.BoostAmount;
		}

		/// Precision's hearts; when announced, a lost life sounds and the lives left are shown.
		public void UpdateLives(int newLives, bool announce)
		{
			if (announce && newLives < lives)
			{
				Constants.SFXHazardSource.PlayOneShot(Constants.SFXLoseLife);
				if (Constants.CurrentGameMode == GameMode.Precision && (newLives == 1 || newLives == 2))
					Constants.PowerupText.DisplayText(newLives == 1 ? PowerupType.lives1 : PowerupType.lives2, null);
			}
			if (newLives == 1) PointManager.precisionDownToOne = true;
			if (newLives >= 3 && PointManager.precisionDownToOne) PointManager.PrecisionUpToThree = true;
			lives = newLives;
			for (int i = 0; hearts != null && i < hearts.Length; i++)
				hearts[i].Position = i < lives ? new Vector2(Screen.width - (3 - i) * (hearts[i].Size.x + 5f) - 10f, 10f) : Constants.offScreenPos;
		}

		/// A touch released on the boost button spends a boost: the Samurai launches, invulnerable, with the boost effect.
		public void CheckButtonUp(Vector2 pos)
		{
			if (boostButton == null || !BoostReady() || !OnButton(pos)) return;
			Avatar p = Constants.Player;
			PointManager.BoostAmount -= 1;
			AccountManager.UpdateAccount();
			p.Boost(true, 8);
			p.boostObject.active = true;
			for (int i = 0; i < 2; i++)
				p.boostObject.transform.GetChild(i).gameObject.GetComponent<ParticleEmitter>().emit = true;
			p.boostDuration = 1.5f;
			Constants.PowerupText.DisplayText(PowerupType.boost, null);
		}

		void Update()
		{
			if (scoreText == null) return;
			bool ready = BoostReady();
			if (ready && !boostWasReady) Constants.SFXPowerupSource.PlayOneShot(Constants.SFXBoostReady);
			boostWasReady = ready;
			bool shown = PointManager.BoostAmount > 0 && !Constants.Player.Dead;
			bool pressed = Input.touchCount > 0 && OnButton(LastDownPos);
			Vector2 pos = shown ? buttonPos + Vector2.up * (pressed ? 5f : 0f) : Constants.offScreenPos;
			if (boostButton.Position != pos) boostButton.Position = pos;
			pos = shown ? buttonPos + buttonSize : Constants.offScreenPos;
			if (boostText.Position != pos) boostText.Position = pos;
			if (timeText != null)
			{
				int secondsLeft = Mathf.Max(0, Mathf.CeilToInt(Constants.HarmonyTimeLimit + PointManager.ExtraHarmonyTime - PlacementManager.gameTime));
				if (secondsLeft != shownSeconds) timeText.Text = (secondsLeft / 60) + ":" + (secondsLeft % 60).ToString("00");
				shownSeconds = secondsLeft;
			}
		}

		private bool BoostReady()
		{
			Avatar p = Constants.Player;
			return PointManager.BoostAmount > 0 && !Constants.Paused && !p.cameraMove && !p.Dead && !p.Killing && !p.Dragonning;
		}

		private bool OnButton(Vector2 pos)
		{
			return pos.x > buttonPos.x && pos.x <= buttonPos.x + buttonSize.x
				&& Screen.height - pos.y > buttonPos.y && Screen.height - pos.y <= buttonPos.y + buttonSize.y;
		}

		private StringInfo NewText(string text, TextAnchor anchor, Vector2 pos)
		{
			StringInfo s = CreateString(text, 0, anchor);
			s.Position = pos;
			s.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			s.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			s.Scale = Vector2.right * Constants.FontScale.x + Vector2.up * Constants.FontScale.y;
			return s;
		}
	}
}

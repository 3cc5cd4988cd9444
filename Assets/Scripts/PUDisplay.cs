using UnityEngine;

namespace IxvaLia
{
	/// HUD of the running power-ups (tea, leaf, whirlwind or dragon, scratch-it icons in the top-right corner, each
	/// flying in from where it was picked up and blinking when about to run out) and the pause button (bottom-left).
	public sealed class PUDisplay : SpriteManager
	{
		[HideInInspector] public bool Active = true;
		[HideInInspector] public Vector2 LastDownPos;
		[HideInInspector] public bool Blinking, leafSet, leafBlinking, teaSet, teaBlinking;

		public PowerupType powerupType { get { return current; } }
		public bool powerupUsed { get { return used; } }

		private PowerupType current = PowerupType.none, mainType = PowerupType.none;
		private bool used, scratchSet;
		private SpriteData pauseButton;
		private SpriteData[] icons = new SpriteData[4];	// tea, leaf, whirlwind/dragon, scratch-it
		private Vector2[] flyFrom = new Vector2[4];
		private float[] flyTime = { 1f, 1f, 1f, 1f };
		private Vector2 iconSize, pauseSize;
		private Rect pauseTexRect = Rect.MinMaxRect(0f, 896f, 128f, 1024f);
		private Rect[] iconTexRects = {
			Rect.MinMaxRect(0f, 400f, 96f, 496f), Rect.MinMaxRect(96f, 400f, 192f, 496f), Rect.MinMaxRect(192f, 400f, 288f, 496f),
			Rect.MinMaxRect(384f, 400f, 480f, 496f), Rect.MinMaxRect(288f, 400f, 384f, 496f) };	// ..., scratch-it, dragon

		void Start()
		{
			SpriteMaterial = Constants.PUIconsMat;
			gameObject.layer = 23;
			CameraDrawOrder = 21;
			Initialize();
			iconSize = Vector2.one * (Screen.width / 10f);
			pauseSize = Vector2.one * (Screen.width / 10f);
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i] = GetSprite(iconTexRects[i]);
				icons[i].Size = iconSize;
				icons[i].Position = Constants.offScreenPos;
			}
			pauseButton = GetSprite(pauseTexRect);
			pauseButton.Size = pauseSize;
			pauseButton.gObject.renderer.material = Constants.GUIMat;
		}

		public void SetPUIcon(PowerupType type, Vector2 screenPos, float duration)
		{
			int slot = -1;
			switch (type)
			{
			case PowerupType.none: mainType = PowerupType.none; Blinking = false; break;
			case PowerupType.tea: teaSet = true; teaBlinking = false; slot = 0; break;
			case PowerupType.leaf: leafSet = true; leafBlinking = false; slot = 1; break;
			case PowerupType.scratchit: scratchSet = true; slot = 3; break;
			default:
				mainType = type; Blinking = false; slot = 2;
				if (icons[2] != null) { ConfigureSprite(icons[2], iconTexRects[type == PowerupType.dragon ? 4 : 2]); icons[2].Size = iconSize; }
				break;
			}
			current = type;
			used = type != PowerupType.none;
			if (slot < 0) return;
			flyFrom[slot] = screenPos == Vector2.zero ? SlotPos(slot) : new Vector2(screenPos.x, Screen.height - screenPos.y);
			flyTime[slot] = 0f;
			Constants.PowerupText.DisplayText(type, null);
		}

		public void RemoveIcons()
		{
			teaSet = leafSet = scratchSet = false;
			teaBlinking = leafBlinking = Blinking = false;
			mainType = current = PowerupType.none;
			used = false;
		}

		public void RemoveScratchIcon()
		{
			scratchSet = false;
		}

		/// A touch released (or Escape, which passes (5,5)) on the pause button pauses the game.
		public void CheckButtonUp(Vector2 pos)
		{
			Avatar p = Constants.Player;
			if (pauseButton == null || !Active || Constants.Paused || p.cameraMove || p.Dead || p.Killing || !OnPause(pos))
				return;
			Constants.SFXSource.PlayOneShot(Constants.SFXButton);
			p.Pause();
		}

		void Update()
		{
			if (pauseButton == null) return;
			if (!teaSet) teaBlinking = false;
			if (!leafSet) leafBlinking = false;
			bool blinkOff = Mathf.Repeat(Time.time, 0.4f) > 0.2f;
			ShowIcon(0, teaSet, teaBlinking && blinkOff);
			ShowIcon(1, leafSet, leafBlinking && blinkOff);
			ShowIcon(2, mainType != PowerupType.none, Blinking && blinkOff);
			ShowIcon(3, scratchSet, false);

			bool pressed = Input.touchCount > 0 && OnPause(LastDownPos);
			Vector2 pos = new Vector2(0f, Screen.height - pauseSize.y) + Vector2.up * (pressed ? 5f : 0f);
			pos = Active && !Constants.Player.Dead ? pos : Constants.offScreenPos;
			if (pauseButton.Position != pos) pauseButton.Position = pos;
		}

		private void ShowIcon(int slot, bool set, bool hidden)
		{
			if (flyTime[slot] < 1f) flyTime[slot] = Mathf.Min(flyTime[slot] + Time.deltaTime * 2f, 1f);
			Vector2 pos = set && !hidden ? Vector2.Lerp(flyFrom[slot], SlotPos(slot), flyTime[slot]) : Constants.offScreenPos;
			if (icons[slot].Position != pos) icons[slot].Position = pos;
		}

		private Vector2 SlotPos(int slot)
		{
			return new Vector2(Screen.width - (slot + 1) * (iconSize.x + 8f), Screen.height / 12f + 10f);
		}

		private bool OnPause(Vector2 pos)
		{
			return pos.x > 0f && pos.x <= pauseSize.x && Screen.height - pos.y > Screen.height - pauseSize.y - 10f;
		}
	}
}

/*
 * Builds and runs the end-of-run screen as a sprite-managed overlay. Start lays out the darkening
 * backdrop, the stat panel, the navigation and share buttons, a hidden share popup and an optional
 * banner. On its first frame, Update fills in the run statistics and credits them to the account;
 * after that it polls the first touch every frame. Touches are hit-tested against the stored
 * button positions in top-down screen space. While a finger is down the touched button drops 10
 * pixels, and on release the matching action loads a scene, opens the leaderboard dashboard or
 * opens the popup. Popup state lives in currentPopupType, buttonsActive, yesActive and noActive;
 * displayPopup and hidePopup switch between main buttons and popup buttons, and the public
 * Facebook and Twitter handlers rewrite the popup as login and posting progress.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxvaLia{
	public sealed class MenuDeath : SpriteManager {
		
		private Vector2 touchPos;
		
		/// <summary>
		/// Full-screen tint drawn behind the stat panel (Order 20). popUpDarken is a second
		/// full-screen tint, kept off screen until a popup opens. At Order 35 it sits above the
		/// main buttons and below the popup.
		/// </summary>
		private SpriteData darken;
		private SpriteData popUpDarken;
		
		private SpriteData BG;
		
		private Vector2 BGIPadPos = Vector2.right * (Screen.width / 9f) + Vector2.up * (Screen.height / 5f);
		private Vector2 BGPos = Vector2.up * (Screen.height / 5f);
		private Rect BGTexRect = Rect.MinMaxRect(0.0f, 310.0f, 809.0f, 633.0f);
		
		private SpriteData buttonRetry;
		private SpriteData buttonMainMenu;
		private SpriteData buttonLeaderboard;
		public SpriteData buttonUnlockPowerups;
		private SpriteData buttonFacebook;
		private SpriteData buttonTwitter;
		
		/// <summary>
		/// Three buttons of width W/4 share the row at 2H/3, with the main menu button centered.
		/// With W = 480, retry spans 52..172, main menu spans 180..300 and leaderboard spans
		/// 308..428, leaving gaps of W/60 = 8 pixels on each side of the center button.
		/// </summary>
		private Vector2 buttonRetryPos = Vector2.right * (Screen.width / 2f - Screen.width / 4f - Screen.width / 60f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonRetryTexRect = Rect.MinMaxRect(320, 153, 610, 305);
		
		private Vector2 buttonMainMenuPos = Vector2.right * (Screen.width / 2f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonMainMenuTexRect = Rect.MinMaxRect (636, 0, 930, 152);
		
		private Vector2 buttonLeaderboardPos = Vector2.right * (Screen.width / 2f + Screen.width / 8f + Screen.width / 60f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonLeaderboardTexRect = Rect.MinMaxRect (716, 677, 1003, 824);
		
		/// <summary>
		/// The powerups button is turned a quarter turn, so this x is the right edge of its hit
		/// area rather than the left. With W = 480 it is 480 - (240 - 160) = 400, and the hit test
		/// reaches left from there by the sprite's Size.y.
		/// </summary>
		public Vector2 buttonUnlockPowerupsPos = Vector2.right * (Screen.width - (Screen.width / 2f - Screen.width / 3f)) + Vector2.up * (Screen.height / 1.25f);
		private Rect buttonUnlockPowerupsTexRect = Rect.MinMaxRect (713, 131, 788, 711);
		
		/// <summary>
		/// Both share buttons take their vertical position from the screen width (W/7), not the
		/// height. Twitter sits at x = W/4 and Facebook at W/2 + W/12, so with W = 480 and size W/6
		/// they span 120..200 and 280..360. Start replaces both positions on 1024-tall screens.
		/// </summary>
		private Vector2 buttonFacebookPos = Vector2.right * (Screen.width / 2f + Screen.width / 12f) + Vector2.up * (Screen.width / 7f);
		private Rect buttonFacebookTexRect = Rect.MinMaxRect (936, 379, 1014, 465);
		
		private Vector2 buttonTwitterPos = Vector2.right * (Screen.width / 2f - Screen.width / 6f - Screen.width / 12f) + Vector2.up * (Screen.width / 7f);
		private Rect buttonTwitterTexRect = Rect.MinMaxRect (851, 379, 928, 465);
		
		
		/// <summary>
		/// False while a popup is open. Every main-button hit test and press animation checks it,
		/// and only displayPopup and hidePopup change it.
		/// </summary>
		private bool buttonsActive = true;
		
		/// <summary>
		/// These two flags gate the popup's Yes and No hit tests and their placement in Update.
		/// Both stay off until displayPopup. Yes is switched off while a post is in progress and
		/// switched back on when a login or post fails.
		/// </summary>
		private bool yesActive;
		private bool noActive;
		
		private Vector2 popUpBGPos = Vector2.right * (Screen.width / 6f) + Vector2.up *(Screen.height / 6f);
		private SpriteData popUpBG;
		private Rect popUpBGTexRect = Rect.MinMaxRect(83, 322, 484, 862);
		
		private StringInfo popUpText1;
		private StringInfo popUpText2;
		private StringInfo popUpText3;
		
		private StringInfo yesText;
		private StringInfo noText;
		
		/// <summary>
		/// Yes and No use the same texture rect and differ only in their labels. With W = 480, Yes
		/// sits at x = 480 - 160 - 60 = 260 and No at 480 / 3.5 ≈ 137, both on the 2H/3 row used by
		/// the main buttons.
		/// </summary>
		private Vector2 buttonYesPos = Vector2.right * (Screen.width - Screen.width / 3f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonYesTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		private SpriteData buttonYes;
		
		private Vector2 buttonNoPos = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonNoTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		private SpriteData buttonNo;
		
		/// <summary>
		/// Offset of the No label inside its button, changed to fit the current label: W/23 for
		/// "No", W/40 for "Done" and W/80 for "Cancel". With W = 480 these are about 20.9, 12 and 6
		/// pixels.
		/// </summary>
		private Vector2 noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
		
		private StringInfo heightSprite;
		private StringInfo veggiesSprite;
		private StringInfo comboSprite;
		private StringInfo chainSprite;
		private StringInfo pointSprite;
		private StringInfo storePointEarnedSprite;
		private StringInfo storePointTotalSprite;
		private StringInfo personalBestSprite;
		
		/// <summary>
		/// Set at the end of Update's one-time stats pass. That pass also adds this run to the
		/// account totals, so the flag keeps the run from being counted twice.
		/// </summary>
		private bool textInitialized = false;
		
		private float crFromHeightCoeff;
		/// <summary>
		/// Multiplier from points to store points. It stays at 1.0 for any mode Update does not
		/// list, such as FreePlay.
		/// </summary>
		private float crFromPointsCoeff = 1.0f;
		
		private Vector2 lastTouchPos;
		
		private MenuShopText textInstance;
		
		/// <summary>
		/// Set by displayPopup and read by the Yes handler. hidePopup leaves it unchanged, so the
		/// idle reset in Update relies on yesActive and noActive to skip a popup that is already
		/// closed.
		/// </summary>
		private PopUpType currentPopupType = PopUpType.none;
		
		private Vector2 motdPos = Vector2.up * (Screen.height - (Screen.height * 0.07f)) + (Vector2.right * (Screen.width * 0.05f));
		private Vector2 motdSize = (Vector2.right * (Screen.width * 0.9f)) + (Vector2.up * (Screen.height * 0.07f));
		
		/// <summary>
		/// motdDisplayed ends the banner slide, and motdDisplayTime counts the 0.5-second slide. If
		/// no banner sprite exists, the flag never becomes true, and ShowMotd keeps being called
		/// but does nothing.
		/// </summary>
		private bool motdDisplayed;
		private float motdDisplayTime;
		
		private SpriteData motdSprite;
		
		/// <summary>
		/// Seconds since this menu began updating. The banner slide starts once this passes 1.
		/// </summary>
		private float timeSinceMenuStart;
		
		/// <summary>
		/// True only when the powerups button was created. The idle reset in Update uses it so that
		/// it never moves a null sprite.
		/// </summary>
		private bool unlockPowerupsDisplay = true;
		
		/// <summary>
		/// Registers this instance with the Facebook and Twitter manager classes, which gives them
		/// a reference to the public result handlers below. It then reports the score and builds
		/// the text helper and all sprites. SpriteMaterial is assigned before Initialize, and
		/// sprites are requested only after Initialize; DisplayCache later reads the size of this
		/// material's main texture.
		/// </summary>
		void Start () {
			FacebookAndroidManager.menuInstance = this;
			TwitterAndroidManager.menuInstance = this;
			
			gameObject.name = "MenuDeath";
			
			// Runs before any stats are read, because Update reads PointManager values on its
			// first frame.
			PointManager.UpdateScore();
			PointManager.ReportStats(true);
			
			// A separate sprite manager draws the black text. It is initialised here so that
			// Update's first CreateString calls have a ready character map.
			textInstance = new GameObject().AddComponent<MenuShopText>();
			textInstance.SpriteMaterial = Constants.TextMatBlack;
			textInstance.CharacterMap = Constants.CharacterMap;
			textInstance.Init();
			SpriteMaterial = Constants.MenuButtonMat;
			
			gameObject.layer = 15;
			CameraDrawOrder = 17;
			
			Initialize();
			
			AutoUpdateMesh = true;
			
			//buttons
			darken = GetSprite(Rect.MinMaxRect(0, 0, 1, 1));
			// Sprite positions are screen pixels measured from the top-left corner, which is why
			// every hit test in Update flips the touch y.
			darken.Position = Vector2.zero;
			darken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
			darken.gObject.renderer.material = Constants.darkenMat;
			
			darken.Order = 20;
			
			
			// Starts off screen. displayPopup moves it to the origin to cover the main UI, and
			// hidePopup parks it again.
			popUpDarken = GetSprite(Rect.MinMaxRect(0, 0, 1, 1));
			popUpDarken.Position = Constants.offScreenPos;
			popUpDarken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
			popUpDarken.gObject.renderer.material = Constants.darkenMat;
			
			popUpDarken.Order = 35;
			
			
			// The stat panel is a full-width band H/3 tall whose top sits at H/5. It is drawn at
			// Order 25, under the stat text at Order 31.
			BG = GetSprite(BGTexRect);
			BG.Size = Vector2.right * Screen.width + Vector2.up * (Screen.height / 3f);
			BG.Position = BGPos;
			BG.Order = 25;
			
			buttonRetry = GetSprite(buttonRetryTexRect);
			buttonRetry.Position = buttonRetryPos;
			buttonRetry.Size = Vector2.right * (Screen.width / 4f) + Vector2.up * (Screen.height / 8f);
			buttonRetry.Order = 25;
			
			buttonMainMenu = GetSprite(buttonMainMenuTexRect);
			buttonMainMenu.Position = buttonMainMenuPos;
			buttonMainMenu.Size = Vector2.right * (Screen.width / 4f) + Vector2.up * (Screen.height / 8f);
			buttonMainMenu.Order = 25;
			
			buttonLeaderboard = GetSprite(buttonLeaderboardTexRect);
			buttonLeaderboard.Position = buttonLeaderboardPos;
			buttonLeaderboard.Size = Vector2.right * (Screen.width / 4f) + Vector2.up * (Screen.height / 8f);
			buttonLeaderboard.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			buttonLeaderboard.Order = 25;
			
			// The powerups button is created only while at least one of the four tiers differs
			// from 4. Otherwise the field stays null and unlockPowerupsDisplay is false, and each
			// later use in Update checks one of the two.
			if(AccountManager.TeaTier != 4 || AccountManager.LeafTier != 4 || AccountManager.WhirlwindTier != 4 || AccountManager.DragonTier != 4)
			{
				buttonUnlockPowerups = GetSprite(buttonUnlockPowerupsTexRect);
				buttonUnlockPowerups.Position = buttonUnlockPowerupsPos;
				// Size is given before rotation: a strip H/14 wide and 0.66W tall. The quarter
				// turn below lays it on its side, and the hit tests in Update swap Size.x and
				// Size.y to match.
				buttonUnlockPowerups.Size = Vector2.right * (Screen.height / 14f) + Vector2.up * (Screen.width * 0.66f);
				buttonUnlockPowerups.Order = 25;
				buttonUnlockPowerups.gObject.renderer.material = Constants.GUIMat;
				unlockPowerupsDisplay = true;
				
				buttonUnlockPowerups.Rotate((float)(System.Math.PI / 2));
			}
			else{unlockPowerupsDisplay = false;}
			
			buttonFacebook = GetSprite(buttonFacebookTexRect);
			buttonFacebook.Position = buttonFacebookPos;
			buttonFacebook.Size = Vector2.one * (Screen.width / 6f);
			buttonFacebook.Order = 25;
			
			buttonTwitter = GetSprite(buttonTwitterTexRect);
			buttonTwitter.Position = buttonTwitterPos;
			buttonTwitter.Size = Vector2.one * (Screen.width / 6f);
			buttonTwitter.Order = 25;
			
			// On 1024-tall screens the share buttons shrink to W/8 and move to mirror positions
			// W/16 either side of center. Only the position fields change here. The hit tests use
			// them at once, and the sprites move when Update's idle reset next assigns the fields.
			if(Screen.height == 1024)
			{
				buttonFacebook.Size = Vector2.one * (Screen.width / 8f);
				buttonFacebookPos = Vector2.right * (Screen.width / 2f + Screen.width / 16f) + Vector2.up * (Screen.width / 7f);
				
				buttonTwitter.Size = Vector2.one * (Screen.width / 8f);
				buttonTwitterPos = Vector2.right * (Screen.width / 2f - Screen.width / 8f - Screen.width / 16f) + Vector2.up * (Screen.width / 7f);
			}
			
			//popups
			popUpBG = GetSprite(popUpBGTexRect);
			// The popup parts start off screen. Orders 40 to 42 stack them above popUpDarken (35),
			// and the labels sit above the button faces.
			popUpBG.Position = Constants.offScreenPos;
			popUpBG.Order = 40;
			popUpBG.gObject.renderer.material = Constants.LargeBannerMat;
			popUpBG.Size = Vector2.right * (Screen.width * 0.66f) + Vector2.up * (Screen.height * 0.66f);
			
			buttonYes = GetSprite(buttonYesTexRect);
			buttonYes.Position = Constants.offScreenPos;
			buttonYes.Order = 41;
			buttonYes.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonYes.gObject.renderer.material = Constants.GUIMat;
			
			buttonNo = GetSprite(buttonNoTexRect);
			buttonNo.Position = Constants.offScreenPos;
			buttonNo.Order = 41;
			buttonNo.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonNo.gObject.renderer.material = Constants.GUIMat;
			
			// The banner is built only when a cached material exists. Otherwise motdSprite stays
			// null, and its hit test and slide are skipped.
			if(Constants.CacheMat != null)
			{
				DisplayCache(Constants.CacheImageMap.ImageArea);
			}
		}
		
		/// <summary>
		/// On its first call, Update builds the stat strings and records the run on the account.
		/// Every call advances the banner timer, acts on a released touch, and then either shows
		/// the held button as pressed or resets all enabled buttons to rest.
		/// </summary>
		void Update () {
			if(!textInitialized)
			{
				// The mode picks the points-to-store-points multiplier. Harmony and Samurai use 2,
				// Hardcore uses 5, and Precision and Match use 10.
				if(Constants.CurrentGameMode == GameMode.Harmony)
				{
					crFromPointsCoeff = 2.0f;
				}
				if(Constants.CurrentGameMode == GameMode.Hardcore)
				{
					crFromPointsCoeff = 5.0f;
				}
				if(Constants.CurrentGameMode == GameMode.Precision)
				{
					crFromPointsCoeff = 10.0f;
				}
				if(Constants.CurrentGameMode == GameMode.Match)
				{
					crFromPointsCoeff = 10.0f;
				}
				if(Constants.CurrentGameMode == GameMode.Samurai)
				{
					crFromPointsCoeff = 2.0f;
				}
				
				pointSprite = textInstance.CreateString(PointManager.CurrentPoints.ToString(), 0, TextAnchor.UpperLeft);
				pointSprite.Position = Vector2.right * (Screen.width / 4f) + Vector2.up * (Screen.height / 2.75f);
				pointSprite.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				pointSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				pointSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				pointSprite.Order = 31;
				if(Screen.width == 320)
				{
					pointSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				}
				pointSprite.Layer = 15;
				
				// Match mode shows no height line, but the altitude is still added to the account
				// on the next step.
				if(Constants.CurrentGameMode != GameMode.Match)
				{
					heightSprite = textInstance.CreateString("height: "+string.Format("{0:0}", PointManager.CurrentAltitude), 0, TextAnchor.UpperLeft);
					heightSprite.Position = Vector2.right * (Screen.width / 4.9f) + Vector2.up * (Screen.height / 2.35f);
					heightSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					heightSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
					heightSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
					heightSprite.Order = 31;
					heightSprite.Layer = 15;
					if(Screen.width == 320)
					{
						heightSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					}
				}
				AccountManager.pAltitude += PointManager.CurrentAltitude;
				
				veggiesSprite = textInstance.CreateString("veggies: "+PointManager.VeggiesSliced.ToString(), 0, TextAnchor.UpperLeft);
				veggiesSprite.Position = Vector2.right * (Screen.width / 4.9f) + Vector2.up * (Screen.height / 2.15f);
				veggiesSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				veggiesSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				veggiesSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				veggiesSprite.Order = 31;
				veggiesSprite.Layer = 15;
				if(Screen.width == 320)
				{
					veggiesSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				}
				AccountManager.pVeggiesSliced += PointManager.VeggiesSliced;
				
				// A highest combo below 3 is shown as 0, while the account record below keeps the
				// raw maximum.
				int highestCombo = 0;
				if(PointManager.HighestCombo >= 3){highestCombo = PointManager.HighestCombo;}
				comboSprite = textInstance.CreateString("combo: "+highestCombo.ToString(), 0, TextAnchor.UpperLeft);
				comboSprite.Position = Vector2.right * (Screen.width / 1.7f) + Vector2.up * (Screen.height / 2.35f);
				comboSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				comboSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				comboSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				comboSprite.Order = 31;
				comboSprite.Layer = 15;
				if(Screen.width == 320)
				{
					comboSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				}
				AccountManager.pHighestCombo = Mathf.Max(AccountManager.pHighestCombo, PointManager.HighestCombo);
				
				chainSprite = textInstance.CreateString("chain: "+PointManager.MostCombosInARow.ToString(), 0, TextAnchor.UpperLeft);
				chainSprite.Position = Vector2.right * (Screen.width / 1.7f) + Vector2.up * (Screen.height / 2.15f);
				chainSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				chainSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				chainSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				chainSprite.Order = 31;
				chainSprite.Layer = 15;
				if(Screen.width == 320)
				{
					chainSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				}
				AccountManager.pHighestChain = Mathf.Max(AccountManager.pHighestChain, PointManager.MostCombosInARow);
				
				// Store points from score are the whole ten-thousands of points times the mode
				// multiplier, floored, with a minimum of 10. For 73,500 points in Hardcore, 7.35
				// floors to 7, and 7 × 5 = 35. For 12,000 points in FreePlay, 1 × 1.0 = 1, which
				// is raised to 10. The "bonus" suffix appears only when crWon plus BonusSP is
				// nonzero.
				if(PointManager.crWon + PointManager.BonusSP == 0)
				{
					storePointEarnedSprite = textInstance.CreateString("SP  earned:  "+Mathf.Max(Mathf.FloorToInt(Mathf.FloorToInt(PointManager.CurrentPoints / 10000f) * crFromPointsCoeff), 10), 0, TextAnchor.MiddleCenter);
					storePointEarnedSprite.Position = Vector2.right * (Screen.width / 2f) + Vector2.up * (Screen.height / 1.8f);
					storePointEarnedSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					storePointEarnedSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
					storePointEarnedSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
					storePointEarnedSprite.Order = 31;
					storePointEarnedSprite.Layer = 15;
					if(Screen.width == 320)
					{
						storePointEarnedSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					}
				}
				else
				{
					storePointEarnedSprite = textInstance.CreateString("SP  earned:  "+Mathf.Max(Mathf.FloorToInt(Mathf.FloorToInt(PointManager.CurrentPoints / 10000f) * crFromPointsCoeff), 10)+" + "+(PointManager.crWon + PointManager.BonusSP).ToString()+" bonus", 0, TextAnchor.MiddleCenter);
					storePointEarnedSprite.Position = Vector2.right * (Screen.width / 2f) + Vector2.up * (Screen.height / 1.8f);
					storePointEarnedSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					storePointEarnedSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
					storePointEarnedSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
					storePointEarnedSprite.Order = 31;
					storePointEarnedSprite.Layer = 15;
					if(Screen.width == 320)
					{
						storePointEarnedSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					}
				}
				// Adds the same base amount that the text above shows. The bonus term is not part
				// of this sum.
				AccountManager.spTotal += Mathf.Max(Mathf.FloorToInt(Mathf.FloorToInt(PointManager.CurrentPoints / 10000f) * crFromPointsCoeff), 10);
				
				Dictionary<string, string> spData = new Dictionary<string, string>();
				spData.Add("SPearned", Mathf.Max(Mathf.FloorToInt(Mathf.FloorToInt(PointManager.CurrentPoints / 10000f) * crFromPointsCoeff), 10).ToString());
				spData.Add("SPbonus", (PointManager.crWon + PointManager.BonusSP).ToString());
				
				// Printed after the addition above, so the balance already includes this run.
				storePointTotalSprite = textInstance.CreateString("SP  balance:  "+AccountManager.spTotal, 0, TextAnchor.MiddleCenter);
				storePointTotalSprite.Position = Vector2.right * (Screen.width / 2f) + Vector2.up * (Screen.height / 1.6f);
				storePointTotalSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				storePointTotalSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				storePointTotalSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				storePointTotalSprite.Order = 31;
				storePointTotalSprite.Layer = 15;
				
				// FreePlay shows no high score. The other modes read their own stored best, and
				// any mode not in the switch would show 0.
				if(Constants.CurrentGameMode != GameMode.FreePlay)
				{
					int personalBest = 0;
					switch(Constants.CurrentGameMode)
					{
						case GameMode.Samurai: personalBest = AccountManager.pHighestPointsSamurai; break;
						case GameMode.Match: personalBest = AccountManager.pHighestPointsMatch; break;
						case GameMode.Hardcore: personalBest = AccountManager.pHighestPointsHardcore; break;
						case GameMode.Harmony: personalBest = AccountManager.pHighestPointsHarmony; break;
						case GameMode.Precision: personalBest = AccountManager.pHighestPointsPrecision; break;
					}
					
					personalBestSprite = textInstance.CreateString("High Score: "+personalBest.ToString(), 0, TextAnchor.MiddleCenter);
					personalBestSprite.Position = Vector2.right * (Screen.width / 2f) + Vector2.up * (Screen.height / 16f);
					personalBestSprite.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					personalBestSprite.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
					personalBestSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
					personalBestSprite.Order = 31;
					personalBestSprite.Layer = 15;
				}
				
				
				//pop ups
				yesText = textInstance.CreateString("YES", 0, TextAnchor.UpperLeft);
				// The popup labels are created off screen. displayPopup sets their text and places
				// them.
				yesText.Position = Constants.offScreenPos;
				yesText.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				yesText.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				yesText.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				yesText.Order = 42;
				yesText.Layer = 15;
				
				noText = textInstance.CreateString("NO", 0, TextAnchor.UpperLeft);
				noText.Position = Constants.offScreenPos;
				noText.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				noText.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				noText.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				noText.Order = 42;
				noText.Layer = 15;
				
				// Saves the account only after all the run totals above have been added.
				AccountManager.UpdateAccount();
				textInitialized = true;
			}
			
			// The banner waits one second after the menu starts, then ShowMotd is called every
			// frame until its slide completes.
			timeSinceMenuStart += Time.deltaTime;
			if(timeSinceMenuStart > 1.0f && !motdDisplayed)
			{
				ShowMotd();
			}
			
			if(Input.touchCount > 0)
			{
				// Actions fire on release, not on press. Each button's test is independent, and
				// the main buttons are skipped while buttonsActive is false.
				if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					// Touch y grows upward from the bottom, so each test compares Screen.height -
					// y with the top-down sprite position. On an 800-tall screen, a touch at y =
					// 200 maps to 600, which falls inside the button row spanning 533..633.
					touchPos = Input.GetTouch(0).position;
					
					if(touchPos.x > buttonRetryPos.x &&
					   touchPos.x <= buttonRetryPos.x + buttonRetry.Size.x &&
					   Screen.height - touchPos.y > buttonRetryPos.y &&
					   Screen.height - touchPos.y <= buttonRetryPos.y + buttonRetry.Size.y && buttonsActive)
					{
						buttonRetry.Position = buttonRetryPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						Application.LoadLevel("prototype_scene");
					}
					
					if(touchPos.x > buttonMainMenuPos.x &&
					   touchPos.x <= buttonMainMenuPos.x + buttonMainMenu.Size.x &&
					   Screen.height - touchPos.y > buttonMainMenuPos.y &&
					   Screen.height - touchPos.y <= buttonMainMenuPos.y + buttonMainMenu.Size.y && buttonsActive)
					{
						buttonMainMenu.Position = buttonMainMenuPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						Application.LoadLevel("mainMenu_scene");
					}
					
					if(touchPos.x > buttonLeaderboardPos.x &&
					   touchPos.x <= buttonLeaderboardPos.x + buttonLeaderboard.Size.x &&
					   Screen.height - touchPos.y > buttonLeaderboardPos.y &&
					   Screen.height - touchPos.y <= buttonLeaderboardPos.y + buttonLeaderboard.Size.y && buttonsActive)
					{
						buttonLeaderboard.Position = buttonLeaderboardPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						
						// Picks the leaderboard for the current mode. Any mode without a case
						// keeps the initial ID, which is the one Samurai uses.
						string leaderboardID = "921247";
						
						switch(Constants.CurrentGameMode)
						{
							case GameMode.Samurai: leaderboardID = "921247"; break;
							case GameMode.Match: leaderboardID = "921267"; break;
							case GameMode.Harmony: leaderboardID = "921257"; break;
							case GameMode.Hardcore: leaderboardID = "921287"; break;
							case GameMode.Precision: leaderboardID = "921277"; break;
						}
						
						OpenFeintBaseClass.LaunchDashboardWithLeaderboardID(leaderboardID);
						
					}
					
					// Hit test for the turned button. It spans horizontally from Pos.x - Size.y up
					// to Pos.x, and vertically from Pos.y to Pos.y + Size.x. With W = 480 and H =
					// 800, that is x in 83..400 and y in 640..697.
					if(buttonUnlockPowerups != null && touchPos.x < buttonUnlockPowerupsPos.x &&
					   touchPos.x >= buttonUnlockPowerupsPos.x - buttonUnlockPowerups.Size.y &&
					   Screen.height - touchPos.y > buttonUnlockPowerupsPos.y &&
					   Screen.height - touchPos.y <= buttonUnlockPowerupsPos.y + buttonUnlockPowerups.Size.x && buttonsActive)
					{
						buttonUnlockPowerups.Position = buttonUnlockPowerupsPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						Application.LoadLevel("upgrade_scene");
					}
					
					if(touchPos.x > buttonFacebookPos.x &&
					   touchPos.x <= buttonFacebookPos.x + buttonFacebook.Size.x &&
					   Screen.height - touchPos.y > buttonFacebookPos.y &&
					   Screen.height - touchPos.y <= buttonFacebookPos.y + buttonFacebook.Size.y && buttonsActive)
					{
						buttonFacebook.Position = buttonFacebookPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						displayPopup(PopUpType.facebook);
					}
					
					if(touchPos.x > buttonTwitterPos.x &&
					   touchPos.x <= buttonTwitterPos.x + buttonTwitter.Size.x &&
					   Screen.height - touchPos.y > buttonTwitterPos.y &&
					   Screen.height - touchPos.y <= buttonTwitterPos.y + buttonTwitter.Size.y && buttonsActive)
					{
						buttonTwitter.Position = buttonTwitterPos;
						Constants.SFXSource.PlayOneShot(Constants.SFXButton);
						displayPopup(PopUpType.twitter);
					}
					
					// Tapping the banner is not gated by buttonsActive, so it also works while a
					// popup is open. It saves the account and then opens the first link of the
					// cached image map.
					if(motdSprite != null &&
					   touchPos.x > motdSprite.Position.x &&
					   touchPos.x <= motdSprite.Position.x + motdSprite.Size.x &&
					   Screen.height - touchPos.y > motdSprite.Position.y &&
					   Screen.height - touchPos.y <= motdSprite.Position.y + motdSprite.Size.y)
					{
						AccountManager.UpdateAccount();
						Application.OpenURL(Constants.CacheImageMap.Links[0].Instructions);
					}
					
					if(touchPos.x > buttonYesPos.x &&
					   touchPos.x <= buttonYesPos.x + buttonYes.Size.x &&
					   Screen.height - touchPos.y > buttonYesPos.y &&
					   Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive)
					{
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos;
						// Yes behaves according to the open popup. Popup types without a case,
						// such as cantBuy, do nothing here.
						switch(currentPopupType)
						{
							case PopUpType.facebook:
							
								// Without a valid session, only the login dialog opens and the
								// popup stays as it is. facebookLogin below performs the same
								// posting steps as the else branch.
								if(!FacebookAndroid.isSessionValid())
								{
									FacebookAndroid.showLoginDialog();
								}
								else
								{
									//show post
									if(popUpText1 != null){popUpText1.Text = "Posting...";}
									if(popUpText2 != null){popUpText2.Text = "";}
									if(popUpText3 != null){popUpText3.Text = "";}
									// Once posting starts, Yes is hidden and disabled and No
									// becomes "Cancel". The result handlers below then offer
									// "Retry" on Yes or change No to "Done".
									FacebookAndroid.showPostMessageDialogWithOptions("I just scored "+PointManager.CurrentPoints+" points in Veggie Samurai: Uprising on "+Constants.CurrentGameMode.ToString()+" mode!", null, null, null, null);
									noText.Text = "Cancel";
									noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
									yesText.Position = Constants.offScreenPos;
									buttonYes.Position = Constants.offScreenPos;
									yesActive = false;
								}
							break;
							
							case PopUpType.twitter:
								// Same flow as the Facebook case: log in if needed, otherwise
								// post. twitterLogin repeats the posting steps.
								if(!TwitterAndroid.isLoggedIn())
								{
									TwitterAndroid.showLoginDialog();
								}
								else
								{
									//post to twitter
									if(popUpText1 != null){popUpText1.Text = "Posting...";}
									if(popUpText2 != null){popUpText2.Text = "";}
									if(popUpText3 != null){popUpText3.Text = "";}
									TwitterAndroid.postUpdate("I just scored "+PointManager.CurrentPoints+" points in Veggie Samurai: Uprising on "+Constants.CurrentGameMode.ToString()+" mode!");
									noText.Text = "Cancel";
									noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
									yesText.Position = Constants.offScreenPos;
									buttonYes.Position = Constants.offScreenPos;
									yesActive = false;
								}
							break;
						}
					}
					
					// No closes whichever popup is open. The labels set by the result handlers
					// ("Cancel", "Done", "Okay") all lead here.
					if(touchPos.x > buttonNoPos.x &&
					   touchPos.x <= buttonNoPos.x + buttonNo.Size.x &&
					   Screen.height - touchPos.y > buttonNoPos.y &&
					   Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive)
					{
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos;
						hidePopup();
					}
				}
			}
			// While the first touch is held, each enabled button under it is drawn 10 pixels lower
			// as pressed feedback, and every other enabled button is put back. Sliding a finger
			// off a button therefore releases it visually.
			if(Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled)
			{
				touchPos = Input.GetTouch(0).position;
				lastTouchPos = touchPos;
				
				if(touchPos.x > buttonRetryPos.x &&
				   touchPos.x <= buttonRetryPos.x + buttonRetry.Size.x &&
				   Screen.height - touchPos.y > buttonRetryPos.y &&
				   Screen.height - touchPos.y <= buttonRetryPos.y + buttonRetry.Size.y && buttonsActive)
				{
					buttonRetry.Position = buttonRetryPos + Vector2.up * 10;
				}
				else
				{
					buttonRetry.Position = buttonRetryPos;
				}
					
				if(touchPos.x > buttonMainMenuPos.x &&
				   touchPos.x <= buttonMainMenuPos.x + buttonMainMenu.Size.x &&
				   Screen.height - touchPos.y > buttonMainMenuPos.y &&
				   Screen.height - touchPos.y <= buttonMainMenuPos.y + buttonMainMenu.Size.y && buttonsActive)
				{
					buttonMainMenu.Position = buttonMainMenuPos + Vector2.up * 10;
				}
				else
				{
					buttonMainMenu.Position = buttonMainMenuPos;
				}
					
				if(touchPos.x > buttonLeaderboardPos.x &&
				   touchPos.x <= buttonLeaderboardPos.x + buttonLeaderboard.Size.x &&
				   Screen.height - touchPos.y > buttonLeaderboardPos.y &&
				   Screen.height - touchPos.y <= buttonLeaderboardPos.y + buttonLeaderboard.Size.y && buttonsActive)
				{
					buttonLeaderboard.Position = buttonLeaderboardPos + Vector2.up * 10;
				}
				else
				{
					buttonLeaderboard.Position = buttonLeaderboardPos;
				}
					
				if(buttonUnlockPowerups != null)
				{
					if(touchPos.x < buttonUnlockPowerupsPos.x &&
					   touchPos.x >= buttonUnlockPowerupsPos.x - buttonUnlockPowerups.Size.y &&
					   Screen.height - touchPos.y > buttonUnlockPowerupsPos.y &&
					   Screen.height - touchPos.y <= buttonUnlockPowerupsPos.y + buttonUnlockPowerups.Size.x && buttonsActive)
					{
						buttonUnlockPowerups.Position = buttonUnlockPowerupsPos + Vector2.up * 10;
					}
					else
					{
						buttonUnlockPowerups.Position = buttonUnlockPowerupsPos;
					}
				}
					
				if(touchPos.x > buttonFacebookPos.x &&
				   touchPos.x <= buttonFacebookPos.x + buttonFacebook.Size.x &&
				   Screen.height - touchPos.y > buttonFacebookPos.y &&
				   Screen.height - touchPos.y <= buttonFacebookPos.y + buttonFacebook.Size.y && buttonsActive)
				{
					buttonFacebook.Position = buttonFacebookPos + Vector2.up * 10;
				}
				else
				{
					buttonFacebook.Position = buttonFacebookPos;
				}
					
				if(touchPos.x > buttonTwitterPos.x &&
				   touchPos.x <= buttonTwitterPos.x + buttonTwitter.Size.x &&
				   Screen.height - touchPos.y > buttonTwitterPos.y &&
				   Screen.height - touchPos.y <= buttonTwitterPos.y + buttonTwitter.Size.y && buttonsActive)
				{
					buttonTwitter.Position = buttonTwitterPos + Vector2.up * 10;
				}
				else
				{
					buttonTwitter.Position = buttonTwitterPos;
				}
				
				if(touchPos.x > buttonYesPos.x &&
				   touchPos.x <= buttonYesPos.x + buttonYes.Size.x &&
				   Screen.height - touchPos.y > buttonYesPos.y &&
				   Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive)
				{
					buttonYes.Position = buttonYesPos + Vector2.up * 10;
					// The Yes label drops from a 5-pixel to a 15-pixel offset, so it moves with
					// the button's 10-pixel drop.
					yesText.Position = buttonYesPos + Vector2.up * 15 + Vector2.right * (Screen.width / 35f);
				}
				else if(yesActive)
				{
					buttonYes.Position = buttonYesPos;
					yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
				}
				
				if(touchPos.x > buttonNoPos.x &&
				   touchPos.x <= buttonNoPos.x + buttonNo.Size.x &&
				   Screen.height - touchPos.y > buttonNoPos.y &&
				   Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive)
				{
					buttonNo.Position = buttonNoPos + Vector2.up * 10;
					// The No label keeps noTextOffset in both states, so it does not follow the
					// button's press drop.
					noText.Position = buttonNoPos + noTextOffset;
				}
				else if(noActive)
				{
					buttonNo.Position = buttonNoPos;
					noText.Position = buttonNoPos + noTextOffset;
				}
			}
			else
			{
				// Reached with no touch, or on the frame a touch ends. The enabled main buttons
				// listed here return to their rest positions, and the powerups button is included
				// only if it exists.
				if(buttonsActive)
				{
					if(unlockPowerupsDisplay)
					{
						buttonUnlockPowerups.Position = buttonUnlockPowerupsPos;
					}
					
					buttonMainMenu.Position = buttonMainMenuPos;
					buttonRetry.Position = buttonRetryPos;
					buttonFacebook.Position = buttonFacebookPos;
					buttonTwitter.Position = buttonTwitterPos;
				}
				
				// The popup buttons are reset only while their own flags are on, so a closed popup
				// stays off screen.
				if(currentPopupType != PopUpType.none)
				{
					if(yesActive)
					{
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
					}
					if(noActive)
					{
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + noTextOffset;
					}
				}
			}
		}
		
		/// <summary>
		/// Fills up to three lines depending on the type; cantBuy and any other type leave all
		/// three blank. Lines are inset H/15 from the popup corner and spaced H/20 apart, so on an
		/// 800-tall screen they sit 40, 80 and 120 pixels below its top. Each call creates three
		/// new strings, and hidePopup only moves earlier ones off screen.
		/// </summary>
		private void displayPopup(PopUpType type)
		{
			string line1 = "";
			string line2 = "";
			string line3 = "";
			switch(type)
			{
				case PopUpType.twitter: line1 = "Do   you   want   to"; line2 = "tweet   your   score?"; break;
				case PopUpType.facebook: line1 = "Do   you   want   to"; line2 = "post   your   score   to"; line3 = "Facebook?"; break;
			}
			
			popUpBG.Position = popUpBGPos;
			
			popUpText1 = textInstance.CreateString(line1, 0, TextAnchor.UpperLeft);
			popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f);
			popUpText1.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			popUpText1.Spacing = Vector2.right * -20f + Vector2.up * -10f;
			popUpText1.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			popUpText1.Layer = 15;
			popUpText1.Order = 42;
			
			popUpText2 = textInstance.CreateString(line2, 0, TextAnchor.UpperLeft);
			popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 2;
			popUpText2.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			popUpText2.Spacing = Vector2.right * -20f + Vector2.up * -10f;
			popUpText2.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			popUpText2.Layer = 15;
			popUpText2.Order = 42;
			
			popUpText3 = textInstance.CreateString(line3, 0, TextAnchor.UpperLeft);
			popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 3;
			popUpText3.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			popUpText3.Spacing = Vector2.right * -20f + Vector2.up * -10f;
			popUpText3.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			popUpText3.Layer = 15;
			popUpText3.Order = 42;
			
			// Resets both buttons to their default labels and offsets. An earlier popup may have
			// left "Retry", "Cancel" or "Done" on them.
			yesActive = true;
			buttonYes.Position = buttonYesPos;
			yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
			yesText.Text = "Yes";
			noActive = true;
			buttonNo.Position = buttonNoPos;
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
			noText.Text = "No";
			if(type == PopUpType.cantBuy){noText.Text = "Okay";}
			
			// The tint covers the whole screen, and buttonsActive = false stops every main-button
			// test and press animation until hidePopup runs.
			popUpDarken.Position = Vector2.zero;
			buttonsActive = false;
			
			currentPopupType = type;
		}
		
		/// <summary>
		/// Parks every popup part off screen and returns control to the main buttons.
		/// currentPopupType is left as it was.
		/// </summary>
		private void hidePopup()
		{
			popUpBG.Position = Constants.offScreenPos;
			if(popUpText1 != null){popUpText1.Position = Constants.offScreenPos;}
			if(popUpText2 != null){popUpText2.Position = Constants.offScreenPos;}
			if(popUpText3 != null){popUpText3.Position = Constants.offScreenPos;}
			buttonYes.Position = Constants.offScreenPos;
			yesText.Position = Constants.offScreenPos;
			buttonNo.Position = Constants.offScreenPos;
			noText.Position = Constants.offScreenPos;
			popUpDarken.Position = Constants.offScreenPos;
			buttonsActive = true;
			yesActive = false;
			noActive = false;
		}
		
		/// <summary>
		/// Runs the same posting steps as the Yes branch for a user who is already logged in. It
		/// does not check that a popup is open. The null checks allow for popup strings that were
		/// never created.
		/// </summary>
		public void twitterLogin()
		{
			//show post
			if(popUpText1 != null){popUpText1.Text = "Posting...";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			TwitterAndroid.postUpdate("I just scored "+PointManager.CurrentPoints+" points in Veggie Samurai: Uprising on "+Constants.CurrentGameMode.ToString()+" mode!");
			noText.Text = "Cancel";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
			yesText.Position = Constants.offScreenPos;
			buttonYes.Position = Constants.offScreenPos;
			yesActive = false;
		}
		
		/// <summary>
		/// Shows a failed login and offers "Retry" on Yes. Pressing it re-enters the Yes branch,
		/// which checks the login again. No becomes "Cancel" with the narrow offset.
		/// </summary>
		public void twitterLoginFailed(string error)
		{
			if(popUpText1 != null){popUpText1.Text = "Failed to login.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			buttonYes.Position = buttonYesPos;
			yesText.Text = "Retry";
			yesText.Position = buttonYesPos;
			yesActive = true;
			noText.Text = "Cancel";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
		}
		
		/// <summary>
		/// Yes is already hidden from when posting began, so the only remaining action is No, now
		/// labelled "Done".
		/// </summary>
		public void twitterPost()
		{
			if(popUpText1 != null){popUpText1.Text = "Post success.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			noText.Text = "Done";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 40f);
		}
		
		/// <summary>
		/// Re-enables Yes as "Retry", which posts again through the Yes branch. No keeps the
		/// "Cancel" label set when posting began.
		/// </summary>
		public void twitterPostFailed(string error)
		{
			if(popUpText1 != null){popUpText1.Text = "Posting failed.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			buttonYes.Position = buttonYesPos;
			yesText.Text = "Retry";
			yesText.Position = buttonYesPos;
			yesActive = true;
		}
		
		/// <summary>
		/// Facebook counterpart of twitterLogin, with the same posting steps and the same popup
		/// changes.
		/// </summary>
		public void facebookLogin()
		{
			//show post
			if(popUpText1 != null){popUpText1.Text = "Posting...";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			FacebookAndroid.showPostMessageDialogWithOptions("I just scored "+PointManager.CurrentPoints+" points in Veggie Samurai: Uprising on "+Constants.CurrentGameMode.ToString()+" mode!", null, null, null, null);
			noText.Text = "Cancel";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
			yesText.Position = Constants.offScreenPos;
			buttonYes.Position = Constants.offScreenPos;
			yesActive = false;
		}
		
		/// <summary>
		/// Facebook counterpart of twitterLoginFailed.
		/// </summary>
		public void facebookLoginFailed(string error)
		{
			if(popUpText1 != null){popUpText1.Text = "Failed to login.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			buttonYes.Position = buttonYesPos;
			yesText.Text = "Retry";
			yesText.Position = buttonYesPos;
			yesActive = true;
			noText.Text = "Cancel";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
		}
		
		/// <summary>
		/// Facebook counterpart of twitterPost.
		/// </summary>
		public void facebookPost()
		{
			if(popUpText1 != null){popUpText1.Text = "Post successful.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			noText.Text = "Done";
			noTextOffset = Vector2.up * 5 + Vector2.right * (Screen.width / 40f);
		}
		
		/// <summary>
		/// Facebook counterpart of twitterPostFailed.
		/// </summary>
		public void facebookPostFailed(string error)
		{
			if(popUpText1 != null){popUpText1.Text = "Posting failed.";}
			if(popUpText2 != null){popUpText2.Text = "";}
			if(popUpText3 != null){popUpText3.Text = "";}
			buttonYes.Position = buttonYesPos;
			yesText.Text = "Retry";
			yesText.Position = buttonYesPos;
			yesActive = true;
		}
		
		/// <summary>
		/// Clears the static references so that the manager classes do not keep pointing at a
		/// disabled menu.
		/// </summary>
		void OnDisable()
		{
			SocialNetworkingManager.menuInstance = null;
			FacebookAndroidManager.menuInstance = null;
			TwitterAndroidManager.menuInstance = null;
		}
		
		/// <summary>
		/// Creates the banner sprite. Each texture-rect edge is scaled by the ratio of this
		/// manager's main texture size to the rect's own size. For a 1024×1024 texture and a rect
		/// of (0, 0, 256, 128), the ratios are 4 and 8, which gives the sprite rect (0, 0, 1024,
		/// 1024).
		/// </summary>
		public void DisplayCache(Rect texRect)
		{
			if(Constants.CacheMat != null)
			{
				float widthRatio = SpriteMaterial.GetTexture("_MainTex").width / texRect.width;
				float heightRatio = SpriteMaterial.GetTexture("_MainTex").height / texRect.height;
				
				motdSprite = GetSprite(Rect.MinMaxRect(texRect.xMin * widthRatio, texRect.yMin * heightRatio, texRect.xMax * widthRatio, texRect.yMax * heightRatio));
				// Starts below the bottom edge, so the slide in ShowMotd begins out of view. This
				// line reads Size before it is set below.
				motdSprite.Position = Vector2.up * (Screen.height + (motdSprite.Size.y * 1.5f));
				
				// Shrinks the banner only when both font-scale axes are below 1; otherwise it
				// keeps the rect's own size.
				if(Constants.FontScale.x < 1.0f && Constants.FontScale.y < 1.0f)
				{
					motdSprite.Size = new Vector2(texRect.width * Constants.FontScale.x, texRect.height * Constants.FontScale.y);
				}
				else
				{
					motdSprite.Size = new Vector2(texRect.width, texRect.height);
				}
				
				motdSprite.gObject.renderer.material = Constants.CacheMat;
				motdSprite.Order = 41;
			}
		}
		/// <summary>
		/// Slides the banner horizontally centered from 1.5 banner heights below the bottom edge up
		/// to rest against it, over 0.5 seconds. With H = 800 and a banner 100 pixels tall, y moves
		/// from 950 to 700 and is 825 at 0.25 seconds. Vector2.Lerp clamps its factor, so the last
		/// frame's overshoot lands exactly on 700.
		/// </summary>
		private void ShowMotd()
		{
			if(motdDisplayTime <= 0.5f && motdSprite != null)
			{
				motdDisplayTime += Time.deltaTime;
				motdPos = Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height - motdSprite.Size.y);
				motdSprite.Position = Vector2.Lerp(Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height + (motdSprite.Size.y * 1.5f)),
													Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height - motdSprite.Size.y),
					                                motdDisplayTime / 0.5f);
				if(motdDisplayTime >= 0.5f)
				{
					motdDisplayed = true;
				}
			}
		}
	}

}

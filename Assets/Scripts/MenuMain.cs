/*
 * Runs the main menu scene. It builds every button, banner, lock icon, text line and pop-up part
 * as sprites cut by texture rectangles, then each frame runs slide animations, hit-tests the first
 * touch against button rectangles and loads other scenes. Control moves through boolean flags that
 * Update polls: presentButtons and hideButtons slide the main page in and out, presentGameModes
 * and hideGameModes do the same for the game-mode page, and buttonsVisible and gameModesVisible
 * gate which taps count. A pop-up sets currentPopupType and clears buttonsActive so that only its
 * yes and no buttons respond. Scene changes go through the loadLevel coroutine, and purchases
 * spend the shared AccountManager SP total and save it with UpdateAccount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace IxvaLia {
	
	//Main class handles menu animations, transitions, and called OpenFeint api methods.
	public sealed class MenuMain : SpriteManager {
		/// <summary>
		/// Snapshots of the screen size taken when the component is built. The slide-in animations
		/// use them for their off-screen start points, while most layout values below read Screen
		/// directly.
		/// </summary>
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		/// <summary>
		/// Layout values are in screen pixels. The hit tests in Update compare x with touch x and y
		/// with Screen.height minus touch y, so these positions treat y as measured from the top
		/// edge. Start recomputes most of them, and its values replace these initializers.
		/// </summary>
		Vector2 loadingbannerPos = Vector2.right * (Screen.width / -19f) + Vector2.up * ((Screen.height / 3.4f) + Screen.height / 48f);
		/// <summary>
		/// Each *TexRect field is a pixel rectangle in a sprite texture. It is passed to GetSprite
		/// to cut a new sprite, or run through TextureToUV and handed to SetupBaseFrame to swap the
		/// frame of an existing sprite.
		/// </summary>
		Rect loadingBannerTexRect = Rect.MinMaxRect(216f, 0f, 1020f, 1024f);
		Vector2 loadingBannerSize = Vector2.right * Screen.width * .5f + Vector2.up * (Screen.height / 1.7f);
		
		Vector2 titlePos = Vector2.zero;
		Rect titleTexRect = Rect.MinMaxRect(0f, 638f, 768f, 1024f);
		
		/// <summary>
		/// Shared size of the large buttons: a third of the screen wide and an eighth of it high.
		/// On a 640 x 960 screen that is about 213 x 120 pixels.
		/// </summary>
		Vector2 largeIconSize = Vector2.right * (Screen.width / 3f) + Vector2.up * (Screen.height / 8f);
		
		/// <summary>
		/// Worked at 640 x 960: x = 640/30 ≈ 21.3 and y = 384 + 20 − 96 = 308. With the large icon
		/// size the play button covers y 308 to 428 in the hit tests.
		/// </summary>
		Vector2 buttonPlayPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f - Screen.height / 10f);
		Rect buttonPlayTexRect = Rect.MinMaxRect(0f, 0f, 290f, 152f);
		
		/// <summary>
		/// The game-mode buttons share one column at x = width/30 and step along y from height/3.5
		/// in height/8 or height/10 increments plus height/48 gaps. They are created off screen and
		/// reach these spots only when displayGameModes slides them in.
		/// </summary>
		Vector2 buttonSamuraiPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) - Screen.height / 8f * 2 + Screen.height / 48f);
		Rect buttonSamuraiTexRect = Rect.MinMaxRect(8f, 416f, 292f, 566f);
		
		Vector2 buttonMatchPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 2 + Screen.height / 10f);
		Rect buttonMatchTexRect = Rect.MinMaxRect(312f, 870f, 597f, 1012f);
		
		Vector2 buttonPrecisionPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f);
		Rect buttonPrecisionTexRect = Rect.MinMaxRect(312f, 723f, 597f, 865f);
		
		Vector2 buttonHarmonyPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 3 + Screen.height / 10f * 2);
		Rect buttonHarmonyTexRect = Rect.MinMaxRect(8f, 562f, 292f, 713f);
		
		Vector2 buttonHardcorePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) - Screen.height / 8f + Screen.height / 48f);
		Rect buttonHardcoreTexRect = Rect.MinMaxRect(8f, 860f, 292f, 1012f);
		
		Vector2 buttonPracticePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 4 + Screen.height / 10f * 3);
		Rect buttonPracticeTexRect = Rect.MinMaxRect(8f, 711f, 292f, 862f);
		
		/// <summary>
		/// Back sits at Screen.height minus Screen.height/14.8. On a 960-pixel-tall screen that is
		/// about 65 pixels short of the far edge.
		/// </summary>
		Vector2 buttonBackPos = Vector2.right * (Screen.width / 30f) + Vector2.up * (Screen.height - Screen.height / 14.8f);
		Rect buttonBackTexRect = Rect.MinMaxRect(936f, 473f, 1017f, 558f);
		
		Vector2 largeBannerPos = Vector2.right * (Screen.width * .37f) + Vector2.up * (Screen.height * .06f);
		Rect largeBannerTexRect = Rect.MinMaxRect(1011f, 10f, 613f, 522f);
		
		/// <summary>
		/// The mode page's play button and leaderboard button sit side by side. They start at 32%
		/// of the width and at 33% plus a third of the width, 15% of the height in from the far
		/// edge.
		/// </summary>
		Vector2 buttonGameModePlayPos = Vector2.right * (Screen.width * .32f) + Vector2.up * (Screen.height - Screen.height * .15f);
		/// <summary>
		/// UpdateDescription swaps this frame onto buttonGameModePlay when the selected mode is not
		/// owned. displayGameModes, UpdateDescription and GiveGameMode swap buttonPlayTexRect back.
		/// </summary>
		Rect buttonBuyTexRect = Rect.MinMaxRect(712f, 826f, 1002f, 976f);
		
		Vector2 buttonLeaderBoardPos = Vector2.right * (Screen.width * .33f + Screen.width / 3f) + Vector2.up * (Screen.height - Screen.height * .15f);
		Rect buttonLeaderBoardTexRect = Rect.MinMaxRect(716f, 677f, 1003f, 824f);
		
		Vector2 buttonGamecenterPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 2);
		Rect buttonGamecenterTexRect = Rect.MinMaxRect(320f, 0f, 610f, 152f);
		
		Vector2 buttonStorePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 3 + Screen.height / 10f);
		Rect buttonStoreTexRect = Rect.MinMaxRect(714f, 531f, 1002f, 676f);
		
		Vector2 buttonUpgradePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 4 + Screen.height / 10f * 2);
		Rect buttonUpgradeTexRect = Rect.MinMaxRect(0f, 153f, 290f, 305f);
		
		/// <summary>
		/// The bottom icon row (help, music, sound, info, more games) shares one y. Each x advances
		/// by one width/30 gap plus one width/12 step per icon, and more games is measured from the
		/// right edge instead.
		/// </summary>
		Vector2 buttonHelpPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 3.5f);
		Rect buttonHelpTexRect = Rect.MinMaxRect(936f, 926f, 1013f, 1013f);
		
		Vector2 buttonMusicPos = Vector2.right * ((Screen.width / 30f) * 2 + Screen.width / 12f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 3.5f);
		Rect buttonMusicTexRect = Rect.MinMaxRect(850f, 836f, 928f, 923f);
		
		Vector2 buttonSoundPos = Vector2.right * ((Screen.width / 30f) * 3 + Screen.width / 12f * 2) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 3.5f);
		Rect buttonSoundTexRect = Rect.MinMaxRect(850f, 746f, 928f, 833f);
		
		Vector2 buttonInfoPos = Vector2.right * ((Screen.width / 30f) * 4 + Screen.width / 12f * 3) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 3.5f);
		Rect buttonInfoTexRect = Rect.MinMaxRect(936f, 656f, 1013f, 743f);
		
		Vector2 buttonMoreGamesPos = Vector2.right * (Screen.width - Screen.width / 12f - Screen.width / 30f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 3.5f);
		Rect buttonMoreGamesTexRect = Rect.MinMaxRect(936f, 566f, 1013f, 653f);
		
		Vector2 buttonGetSPPos = Vector2.right * (Screen.width / 1.5f) + Vector2.up * ((Screen.height / 3.2f) + Screen.height / 48f);
		Rect buttonGetSPTexRect = Rect.MinMaxRect(641f, 922f, 986f, 1009f);
		
		Vector2 spTotalPos = Vector2.right * (Screen.width * .37f) + Vector2.up * (Screen.height - Screen.height * .19f);
		
		/// <summary>
		/// One lock per purchasable mode. displayGameModes, HideGameModes and GiveGameMode index
		/// them as hardcore 0, precision 1, match 2, harmony 3 and free play 4.
		/// </summary>
		SpriteData[] lockIcons = new SpriteData[5];
		Rect lockIconTexRect = Rect.MinMaxRect(499f, 628f, 684f, 840f);
		
		Vector2 smallIconSize = Vector2.right * (Screen.width / 12f) + Vector2.up * (Screen.width / 12f);
		
		/// <summary>
		/// Parks a sprite one full screen width left of the visible area. Hidden elements are moved
		/// here rather than destroyed, and some code compares against it, for example the
		/// leaderboard check in HideGameModes.
		/// </summary>
		Vector2 offScreenPos = Vector2.right * -1f * Screen.width;
		
		/// <summary>
		/// displayPopup clears this flag and hidePopup sets it again. While it is false, Update
		/// ignores every menu and mode button and the samurai drag, so only the pop-up's buttons
		/// react.
		/// </summary>
		bool buttonsActive = true;
		
		Vector2 popUpBGPos = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.height / 6f);
		Rect popUpBGTexRect = Rect.MinMaxRect(83f, 322f, 484f, 862f);

		Vector2 buttonYesPos = Vector2.right * (Screen.width - Screen.width / 3f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
		Rect buttonYesTexRect = Rect.MinMaxRect(641f, 922f, 986f, 1009f);

		Vector2 buttonNoPos = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 1.5f);
		Rect buttonNoTexRect = Rect.MinMaxRect(641f, 922f, 986f, 1009f);
		/// <summary>
		/// Offsets added to buttonNoPos to place the label. displayPopup copies one of them into
		/// currentNoTextPos, depending on whether the button reads "No" or "Cancel".
		/// </summary>
		Vector2 noTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
		Vector2 cancelTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
		
		
		
		/// <summary>
		/// Scales the per-frame step in HideButtons and HideGameModes, where finalDist =
		/// buttonSpeed × cos(5t) × t.
		/// </summary>
		float buttonSpeed = 15.0f;
		/// <summary>
		/// A hide runs while this timer goes from −2.95 up to −2, so it lasts about 0.95 seconds.
		/// It must be back at −2.95 before each hide; the play tap and the finishing branch of
		/// PresentButtons reset it.
		/// </summary>
		float timeHiding = -2.95f;
		/// <summary>
		/// Starts true, so the first Update frames slide the main page in from off screen with no
		/// other call needed.
		/// </summary>
		bool presentButtons = true;
		
		/// <summary>
		/// Same −2.95 to −2 window for HideGameModes. Only the finishing branch of displayGameModes
		/// resets it, so the mode page has to finish arriving before a hide starts from the
		/// beginning of the curve.
		/// </summary>
		float timeGameModesHiding = -2.95f;
		
		/// <summary>
		/// Start and UpdateDescription cut these strings into fixed 30-character slices, so the
		/// runs of spaces decide where each displayed line breaks. Rewording a description means
		/// re-padding it to keep the same breaks.
		/// </summary>
		string samuraiDesc = "-   Slice   veggies   to              climb                                               -   The   bigger   the                combo   the   higher          the   jump                                          -   Utilize   powerups                                      -   Avoid   hazards";
		string matchDesc = "-   Slice   combos   of               the   same   type   of        veggie                                              -   Get   as   many                   combos   as   you             can   before   you            land                                                -   Coins   offer                     bonus   SP";
		string harmonyDesc = "-   No   hazards                                            -   Time   is   your                  enemy                                               -   Get   as   high   as              you   can                                           -   Extra   coins                     for   bonus   SP";
		string precisionDesc = "-   Tactical   slicing                is   key                                            -   Only   bomb                       hazards                                             -   Three   lives                                           -   Bombs   take   one                life                  ";
		string hardcoreDesc = "-   More   hazards                                          -   Stronger hazards                                        -   Higher   Gravity                                        -   Higher   SP   awards      ";
		string freePlayDesc = "-   Unlimited   Play                                        -   No   hazards                                            -   No   SP   earned          ";
		/// <summary>
		/// Eleven lines of charsOnLine characters hold up to 330 characters of description. Text
		/// past that is not shown.
		/// </summary>
		StringInfo[] descriptionLines = new StringInfo[11];
		int charsOnLine = 30;
		float descScale = 0.66f;
		
		Rect selecterTexRect = Rect.MinMaxRect(183f, 766f, 464f, 889f);
		
		Vector2 motdPos = Vector2.up * (Screen.height - Screen.height * .07f) + Vector2.right * Screen.width * .05f;
		Vector2 motdSize = Vector2.right * Screen.width * .9f + Vector2.up * Screen.height * .07f;
		
		/// <summary>
		/// Records whether the current touch hit a button. On release it gates the click sound, and
		/// during a drag it stops the samurai from turning. It is cleared at the start of each
		/// release and after each drag frame.
		/// </summary>
		bool touched_a_button = false;
		
		GameObject samurai;
		
		AudioSource sfxSource;
		AudioSource musicSource;
		/// <summary>
		/// Set per button on release. Starting a game, help, credits, the leaderboard and the
		/// outside links set it false, so no click plays for them.
		/// </summary>
		bool playSound;
		
		Vector2 touchPos;
		float dragDeltaX;
		float targetRot;
		float LastIdleTime;
		Rect tempRect;
		
		SpriteData loadingBanner;
		/// <summary>
		/// Label that travels with loadingBanner. Only its x is set, through setX, and it trails
		/// the banner by a third of the screen width.
		/// </summary>
		LoadingText textInstance;
		
		SpriteData title;
		SpriteData buttonPlay;
		SpriteData buttonSamurai;
		SpriteData buttonMatch;
		SpriteData buttonPrecision;
		SpriteData buttonHarmony;
		SpriteData buttonHardcore;
		SpriteData buttonPractice;
		SpriteData buttonBack;
		SpriteData largeBanner;
		SpriteData buttonGameModePlay;
		SpriteData buttonLeaderBoard;
		SpriteData buttonGamecenter;
		SpriteData buttonStore;
		SpriteData buttonUpgrade;
		SpriteData buttonHelp;
		SpriteData buttonMusic;
		SpriteData buttonSound;
		SpriteData buttonInfo;
		SpriteData buttonMoreGames;
		SpriteData buttonGetSP;
		/// <summary>
		/// buttonGetSPText and spTotal are created on the first Update, not in Start, so code that
		/// can run earlier checks buttonGetSPText for null.
		/// </summary>
		StringInfo buttonGetSPText;
		StringInfo spTotal;
		
		/// <summary>
		/// yesActive and noActive say whether each pop-up button is shown and may be pressed.
		/// currentPopupType is PopUpType.none whenever no pop-up is open.
		/// </summary>
		bool yesActive;
		bool noActive;
		PopUpType currentPopupType;
		SpriteData popUpBG;
		StringInfo popUpText1;
		StringInfo popUpText2;
		StringInfo popUpText3;
		StringInfo popUpText4;
		StringInfo popUpText5;
		StringInfo yesText;
		StringInfo noText;
		SpriteData buttonYes;
		SpriteData buttonNo;
		/// <summary>
		/// Label offset currently used for the no button. The highlight and reset code in Update
		/// uses it so that "No" and "Cancel" each stay aligned on the button.
		/// </summary>
		Vector2 currentNoTextPos;
		SpriteData darken;
		
		/// <summary>
		/// Animation flags. While one is true, Update calls its routine every frame until the
		/// routine clears it. The *Visible flags become true only when a slide-in finishes.
		/// </summary>
		bool hideButtons;
		bool buttonsVisible;
		float timePresenting;
		bool presentGameModes;
		bool gameModesVisible;
		float timePresentingGameModes;
		bool hideGameModes;
		/// <summary>
		/// Makes the hide routines slide the loading banner and its text in. loadLevel sets it for
		/// scene changes.
		/// </summary>
		bool useLoading;
		
		StringInfo ModeTitle;
		StringInfo Highscore;
		MenuShopText textManager;
		SpriteData selector;
		
		Vector2 touchDown;
		/// <summary>
		/// loadLevel sets hideSamurai for the upgrade, SP and tutorial scenes, and HideButtons
		/// reads it to move the samurai aside.
		/// </summary>
		bool hideSamurai;
		/// <summary>
		/// Captured in Start after the samurai is found. It is the starting point for the lerps
		/// that move the samurai aside.
		/// </summary>
		Vector3 samuraiOriginalPos;
		/// <summary>
		/// Makes the Get SP label and the SP total text get created once, on the first Update.
		/// </summary>
		bool textInitialized;
		bool reviewAsked;
		
		AudioClip playerStartClip;
		
		/// <summary>
		/// Message-image state. motdDisplayed stops ShowMotd once the image has slid in, and
		/// HideButtons clears it so the image slides in again after the main page returns.
		/// </summary>
		bool motdDisplayed;
		float motdDisplayTime;
		SpriteData motdSprite;
		/// <summary>
		/// Seconds since the main page finished arriving. PresentButtons resets it to 0, and Update
		/// starts the message slide after one second.
		/// </summary>
		float timeSinceButtonsVisible;
	
		
		#region MonoDevelop Callbacks

		///<summary>
		///geometry and local variable initializations.
		///</summary>
		void Start () {
			
			// The start clip is loaded first because loadLevel uses its length to time the switch
			// to the game scene.
			playerStartClip = (AudioClip)Resources.Load("SFX/player start", typeof(AudioClip));
			
			//#region Initialization
			largeIconSize = Vector2.right * (Screen.width / 3f) + Vector2.up * (Screen.height / 8f);
			
			// Recomputes the layout from the current Screen size. Some values differ from the
			// field initializers. The bottom icon row moves to height/10 × 4 instead of × 3.5: at
			// 960 tall, 349.1 + 100 + 384 = 833.1 instead of 797.1. More games keeps a fixed
			// 20-pixel margin from the right edge.
			buttonGetSPPos = Vector2.right * (Screen.width / 1.5f) + Vector2.up * ((Screen.height / 3.2f) + Screen.height / 48f);
			
			buttonMoreGamesPos = Vector2.right * (Screen.width - Screen.width / 12f - 20f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 4);
			buttonInfoPos = Vector2.right * ((Screen.width / 30f) * 4 + Screen.width / 12f * 3) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 4);
			buttonSoundPos = Vector2.right * ((Screen.width / 30f) * 3 + Screen.width / 12f * 2) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 4);
			buttonMusicPos = Vector2.right * ((Screen.width / 30f) * 2 + Screen.width / 12f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 4);
			buttonHelpPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.75f) + Screen.height / 48f * 5 + Screen.height / 10f * 4);
			
			buttonUpgradePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 4 + Screen.height / 10f * 2);
			buttonStorePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 3 + Screen.height / 10f);
			buttonGamecenterPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f * 2);
			
			buttonGameModePlayPos = Vector2.right * (Screen.width * .32f) + Vector2.up * (Screen.height - Screen.height * .15f);
			largeBannerPos = Vector2.right * (Screen.width * .37f) + Vector2.up * (Screen.height * .06f);
			buttonBackPos = Vector2.right * (Screen.width / 30f) + Vector2.up * (Screen.height - Screen.height / 14.8f);
			
			buttonPracticePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 4 + Screen.height / 10f * 3);
			buttonHardcorePos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) - Screen.height / 8f + Screen.height / 48f);
			buttonHarmonyPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 3 + Screen.height / 10f * 2);
			buttonPrecisionPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f);
			buttonMatchPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) + Screen.height / 48f * 2 + Screen.height / 10f);
			buttonSamuraiPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 3.5f) - Screen.height / 8f * 2 + Screen.height / 48f);
			
			buttonPlayPos = Vector2.right * (Screen.width / 30f) + Vector2.up * ((Screen.height / 2.5f) + Screen.height / 48f - Screen.height / 10f);
			
			loadingbannerPos = Vector2.right * (Screen.width / -19f) + Vector2.up * ((Screen.height / 3.4f) + Screen.height / 48f);
			loadingBannerSize = Vector2.right * Screen.width * .5f + Vector2.up * (Screen.height / 1.7f);
			// smallIconSize becomes a width/10 square here, 64 pixels on a 640-wide screen,
			// replacing the width/12 initializer. The later check for width 640 assigns the same
			// value.
			smallIconSize = Vector2.right * (Screen.width / 10f) + Vector2.up * (Screen.width / 10f);
			
			buttonLeaderBoardPos = Vector2.right * (Screen.width * .33f + Screen.width / 3f) + Vector2.up * (Screen.height - Screen.height * .15f);
			spTotalPos = Vector2.right * (Screen.width * .37f) + Vector2.up * (Screen.height - Screen.height * .19f);
			
			buttonNoPos = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 1.5f);
			noTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
			cancelTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
			buttonYesPos = Vector2.right * (Screen.width - Screen.width / 3f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
			popUpBGPos = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.height / 6f);
			
			//#endregion
			
			//#region openFeint inits
			TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
			FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
			IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
			// The leaderboard and achievement calls in Update depend on this Init having run.
			OpenFeintBaseClass.Init();
			//#endregion
			
			//lock Orientation
			if(Input.deviceOrientation == DeviceOrientation.Portrait){
				// The orientation is locked only when the device reports portrait or upside-down
				// portrait. Other readings, such as face up or landscape, leave Screen.orientation
				// unchanged.
				Screen.orientation = ScreenOrientation.Portrait;
			}
			if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
			
			Costume.Initialize();
			
			//#region Local Sprites
			
			AccountManager.pTimesSeenMainMenu++;
			
			// Precondition: the scene must contain objects named MenuButtonSource, Samurai and
			// MenuShopText. GameObject.Find returns null for a missing one, and the member access
			// after it then throws.
			sfxSource = GameObject.Find("MenuButtonSource").GetComponent<AudioSource>();
			// The music source is looked up by name and created only if absent. It is kept with
			// DontDestroyOnLoad, so coming back to the menu finds the surviving source instead of
			// starting a second track.
			if(GameObject.Find("MenuMusicSource") == null){
				musicSource = new GameObject("MenuMusicSource").AddComponent<AudioSource>();
				musicSource.clip = (AudioClip)Resources.Load("Music/Veggie Samurai 2 - Menu", typeof(AudioClip));
				musicSource.volume = .18f;
				musicSource.playOnAwake = true;
				musicSource.loop = true;
			}
			else{
				musicSource = GameObject.Find("MenuMusicSource").GetComponent<AudioSource>();
			}
			// Play is called only when the source is stopped, so music carried over from another
			// scene keeps its place. loadLevel stops it when a game starts.
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
			
			// Mute follows the saved music setting. The music toggle in Update changes the same
			// flag and reapplies it.
			musicSource.mute = !Constants.PlayMusic;
			
			//don't have multiple sources/music after reload
			DontDestroyOnLoad(musicSource.gameObject);
			
			samurai = GameObject.Find("Samurai");
			
			LastIdleTime = Time.time;
			targetRot = samurai.transform.eulerAngles.y;
			
			
			//for small resolutions
			if(Screen.width == 640){
				smallIconSize = Vector2.right * (Screen.width / 10f) + Vector2.up * (Screen.width / 10f);
			}
			
			//#region Title Setup
			title = GetSprite(titleTexRect);
			title.Position = titlePos;
			// The title spans the full width and a third of the height from the origin.
			title.Size = Vector2.right * Screen.width + Vector2.up * (Screen.height / 3f);
			//#endregion
			
			//#region Buttons
			
			buttonPlay = GetSprite(buttonPlayTexRect);
			buttonPlay.Position = buttonPlayPos;
			buttonPlay.Size = largeIconSize;
			
			buttonGamecenter = GetSprite(buttonGamecenterTexRect);
			buttonGamecenter.Position = buttonGamecenterPos;
			buttonGamecenter.Size = largeIconSize;
			
			buttonStore = GetSprite(buttonStoreTexRect);
			buttonStore.Position = buttonStorePos;
			buttonStore.Size = largeIconSize;
			buttonStore.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			
			buttonUpgrade = GetSprite(buttonUpgradeTexRect);
			buttonUpgrade.Position = buttonUpgradePos;
			buttonUpgrade.Size = largeIconSize;
			
			
			buttonHelp = GetSprite(buttonHelpTexRect);
			buttonHelp.Position = buttonHelpPos;
			buttonHelp.Size = smallIconSize;
			
			buttonMusic = GetSprite(buttonMusicTexRect);
			buttonMusic.Position = buttonMusicPos;
			buttonMusic.Size = smallIconSize;
			
			buttonSound = GetSprite(buttonSoundTexRect);
			buttonSound.Position = buttonSoundPos;
			buttonSound.Size = smallIconSize;
			
			buttonInfo = GetSprite(buttonInfoTexRect);
			buttonInfo.Position = buttonInfoPos;
			buttonInfo.Size = smallIconSize;
			
			buttonMoreGames = GetSprite(buttonMoreGamesTexRect);
			buttonMoreGames.Position = buttonMoreGamesPos;
			buttonMoreGames.Size = smallIconSize;
			
			buttonGetSP = GetSprite(buttonGetSPTexRect);
			// Get SP starts off screen. PresentButtons slides it in from two widths to the right,
			// together with its label.
			buttonGetSP.Position = offScreenPos;
			buttonGetSP.Size = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 14.8f);
			
			buttonGetSP.gObject.renderer.material = (Material)Resources.Load("gui_Mat", typeof(Material));
			
			//#endregion
			
			//#region loadingbanner
			loadingBanner = GetSprite(loadingBannerTexRect);
			loadingBanner.Size = loadingBannerSize;
			// Parked off screen at its final y. HideButtons, HideGameModes and PresentButtons
			// animate only its x.
			loadingBanner.Position = offScreenPos + Vector2.up * loadingbannerPos.y;
			loadingBanner.gObject.renderer.material = (Material)Resources.Load("bannerMat", typeof(Material));
			
			// The LoadingText object is created with no parent and parked at the same off-screen x
			// as the banner.
			textInstance = new GameObject().AddComponent<LoadingText>();
			textInstance.setX(offScreenPos.x);
			//#endregion
			
			//Set Sound/Music toggle button on/off
			if(Constants.PlayMusic){
				// On and off frames share the button rectangle's y range and differ only in x
				// span: 850–928 for on and 936–1013 for off. The rectangle is converted to UV and
				// set as the base frame. The toggle taps in Update repeat this logic.
				tempRect = buttonMusicTexRect;
				tempRect.xMin = 850f;
				tempRect.xMax = 928f;
				TextureToUV(ref tempRect);
				buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			}
			else{
				tempRect = buttonMusicTexRect;
				tempRect.xMin = 936f;
				tempRect.xMax = 1013f;
				TextureToUV(ref tempRect);
				buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			}
			if(Constants.PlaySound){
				tempRect = buttonSoundTexRect;
				tempRect.xMin = 850f;
				tempRect.xMax = 928f;
				TextureToUV(ref tempRect);
				buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			}
			else{
				tempRect = buttonSoundTexRect;
				tempRect.xMin = 936f;
				tempRect.xMax = 1013f;
				TextureToUV(ref tempRect);
				buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			}
			
			//#region GameMode buttons / samurai
			
			buttonSamurai = GetSprite(buttonSamuraiTexRect);
			// Mode buttons are created off screen. Samurai always gets gameModeMat, and each other
			// mode picks gameModeMat or UnOwnedModeMat from its owned flag. GiveGameMode switches
			// the material after a purchase.
			buttonSamurai.Position = offScreenPos;
			buttonSamurai.Size = largeIconSize;
			buttonSamurai.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			
			buttonMatch = GetSprite(buttonMatchTexRect);
			buttonMatch.Position = offScreenPos;
			buttonMatch.Size = largeIconSize;
			if(AccountManager.MatchOwned)
				buttonMatch.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			else
				buttonMatch.gObject.renderer.material = (Material)Resources.Load("Menu/UnOwnedModeMat", typeof(Material));
			
			
			buttonPrecision = GetSprite(buttonPrecisionTexRect);
			buttonPrecision.Position = offScreenPos;
			buttonPrecision.Size = largeIconSize;
			if(AccountManager.PrecisionOwned)
				buttonPrecision.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			else
				buttonPrecision.gObject.renderer.material = (Material)Resources.Load("Menu/UnOwnedModeMat", typeof(Material));
			
			
			buttonHarmony = GetSprite(buttonHarmonyTexRect);
			buttonHarmony.Position = offScreenPos;
			buttonHarmony.Size = largeIconSize;
			if(AccountManager.HarmonyOwned)
				buttonHarmony.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			else
				buttonHarmony.gObject.renderer.material = (Material)Resources.Load("Menu/UnOwnedModeMat", typeof(Material));
			
			
			buttonHardcore = GetSprite(buttonHardcoreTexRect);
			buttonHardcore.Position = offScreenPos;
			buttonHardcore.Size = largeIconSize;
			if(AccountManager.HardcoreOwned)
				buttonHardcore.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			else
				buttonHardcore.gObject.renderer.material = (Material)Resources.Load("Menu/UnOwnedModeMat", typeof(Material));
			
			
			buttonPractice = GetSprite(buttonPracticeTexRect);
			buttonPractice.Position = offScreenPos;
			buttonPractice.Size = largeIconSize;
			if(AccountManager.FreeplayOwned)
				buttonPractice.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
			else
				buttonPractice.gObject.renderer.material = (Material)Resources.Load("Menu/UnOwnedModeMat", typeof(Material));
			//#endregion
			
			//#region Game Mode One-Timers
			largeBanner = GetSprite(largeBannerTexRect);
			// Backdrop for the mode title, description and highscore, which displayGameModes
			// places relative to largeBannerPos.
			largeBanner.Position = offScreenPos;
			largeBanner.Size =  Vector2.right * (Screen.width * .66f) + Vector2.up * (Screen.height * .75f);
			largeBanner.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			largeBanner.Order = 4f;
			
			
			// The mode page's play button reuses the play rectangle. Its frame and material are
			// swapped to the buy art when the selected mode is not owned.
			buttonGameModePlay = GetSprite(buttonPlayTexRect);
			buttonGameModePlay.Position = offScreenPos;
			buttonGameModePlay.Size = largeIconSize;
			
			
			buttonLeaderBoard = GetSprite(buttonLeaderBoardTexRect);
			buttonLeaderBoard.Position = offScreenPos;
			buttonLeaderBoard.Size = largeIconSize;
			buttonLeaderBoard.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			
			buttonBack = GetSprite(buttonBackTexRect);
			buttonBack.Position = offScreenPos;
			buttonBack.Size = smallIconSize;
			
			// Marks the selected mode. Once the mode page is shown, Update moves it onto the
			// button of Constants.CurrentGameMode each frame.
			selector = GetSprite(selecterTexRect);
			selector.Position = offScreenPos;
			selector.Size = largeIconSize;
			selector.gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));
			
			//#endregion
			
			//#endregion Local Sprites
			
			//#region STRINGS
			textManager = GameObject.Find("MenuShopText").GetComponent<MenuShopText>();
			
			//create each Stringinfo and set it off screen
			//#region Mode title string
			ModeTitle = textManager.CreateString("Samurai   Mode", 0, TextAnchor.UpperLeft);
			// Every StringInfo is created off screen and moved later. The same CharacterOffset,
			// Spacing and FontScale-based Scale recur across the class so all menu text matches.
			ModeTitle.Position = offScreenPos;
			ModeTitle.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
			ModeTitle.Spacing = Vector2.right * (-15f) + Vector2.up * (-10f);
			ModeTitle.Scale = Vector2.right * .7f * Constants.FontScale.x + Vector2.up * .7f * Constants.FontScale.y;
			ModeTitle.Layer = 12;
			ModeTitle.Order = 5f;
			//#endregion
			
			//#region descriptions
			for(int i = 0; i < descriptionLines.Length; i++){
				// Slice i starts at 30 × i and takes min(length − 30 × i, 30) characters. Once 30
				// × i passes the length, an empty string is created instead, so all eleven entries
				// exist for UpdateDescription to fill later.
				if(samuraiDesc.Length >= charsOnLine * i)
					descriptionLines[i] = textManager.CreateString(samuraiDesc.Substring(charsOnLine * i, Mathf.Min(samuraiDesc.Length - (charsOnLine * i), charsOnLine)), 0, TextAnchor.UpperLeft);
				else
					descriptionLines[i] = textManager.CreateString("", 0, TextAnchor.UpperLeft);
				descriptionLines[i].Position = offScreenPos;
				descriptionLines[i].CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				descriptionLines[i].Spacing = Vector2.right * (-15f) + Vector2.up * (-10f);
				descriptionLines[i].Scale = Vector2.right * descScale * Constants.FontScale.x + Vector2.up * descScale * Constants.FontScale.y;
				descriptionLines[i].Layer = 12;
				descriptionLines[i].Order = 5f;
			}
			
			//#endregion descriptions
			
			//#region Highscore
			Highscore = textManager.CreateString("Highscore:  " + AccountManager.pHighestPointsSamurai, 0, TextAnchor.UpperLeft);
			Highscore.Position = offScreenPos;
			Highscore.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
			Highscore.Spacing = Vector2.right * (-15f) + Vector2.up * (-10f);
			Highscore.Scale = Vector2.right * .5f * Constants.FontScale.x + Vector2.up * .5f * Constants.FontScale.y;
			Highscore.Layer = 12;
			Highscore.Order = 5f;
			//#endregion
			
			//#endregion STRINGS
			
			//#region Lock Icons
			for(int i = 0; i < lockIcons.Length; i++){
				// All lock sprites start off screen. displayGameModes slides in only those whose
				// mode is not owned.
				lockIcons[i] = GetSprite(lockIconTexRect);
				lockIcons[i].Position = offScreenPos;
				lockIcons[i].Size = smallIconSize;
				lockIcons[i].gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			}
			//#endregion
			
			samuraiOriginalPos = samurai.transform.position;
			
			//#region Pop ups
			popUpBG = GetSprite(popUpBGTexRect);
			// Pop-up parts park at Constants.offScreenPos, not the local offScreenPos, and
			// hidePopup returns them there. Their Orders of 50 and 51 compare with 45 for darken.
			popUpBG.Position = Constants.offScreenPos;
			popUpBG.Order = 50f;
			popUpBG.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			popUpBG.Size =  Vector2.right * (Screen.width * .66f) + Vector2.up * (Screen.height * .66f);
			
			buttonYes = GetSprite(buttonYesTexRect);
			buttonYes.Position = Constants.offScreenPos;
			buttonYes.Order = 51f;
			buttonYes.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonYes.gObject.renderer.material = (Material)Resources.Load("gui_Mat", typeof(Material));
			
			buttonNo = GetSprite(buttonNoTexRect);
			buttonNo.Position = Constants.offScreenPos;
			buttonNo.Order = 51f;
			buttonNo.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonNo.gObject.renderer.material = (Material)Resources.Load("gui_Mat", typeof(Material));
			
			// darken is a full-screen sprite cut from a 1 × 1 rectangle. It waits two widths left
			// of the screen until displayPopup moves it to the origin behind a pop-up.
			darken = GetSprite(Rect.MinMaxRect(0f,0f,1f,1f));
			darken.Position = offScreenPos - Vector2.right * Screen.width;
			darken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
			darken.gObject.renderer.material = (Material)Resources.Load("halfBlack", typeof(Material));
			darken.Order = 45f;
			
			//#endregion
			
			//#region Cache Image
			if(Constants.CacheMat != null){
				// If a cached image material already exists when the scene starts, its sprite is
				// built now, beyond the screen edge. ShowMotd later slides it in.
				DisplayCache(Constants.CacheImageMap.ImageArea);
			}
			//#endregion Cache Image
			
		}

		///<summary>
		///reads screen touches and performs button actions.
		///</summary>			
		void Update () {
			
			// The message slide starts one second after the main page finishes arriving. ShowMotd
			// is called every frame until it sets motdDisplayed.
			if(buttonsVisible)
				timeSinceButtonsVisible += Time.deltaTime;
			
			if(timeSinceButtonsVisible > 1f && !motdDisplayed && buttonsVisible)
				ShowMotd();
			
			// Unity reports the Android back key as Escape, so that key quits the app.
			if(Input.GetKey(KeyCode.Escape))
				Application.Quit();
			
			
			// Each flagged animation advances one frame here. A hide and a present can run in the
			// same frames: play hides the main page while the modes come in, and back does the
			// reverse. Each moves a different set of sprites.
			if(hideButtons){
				HideButtons();
			}
			if(presentButtons){
				PresentButtons();
			}
			
			if(presentGameModes){
				displayGameModes();
			}
			if(hideGameModes){
				HideGameModes();
			}
			
			// Skipped during the hide so that HideGameModes can slide the selector away instead of
			// having it pinned to a button.
			if(gameModesVisible && !hideGameModes){
				switch(Constants.CurrentGameMode){
				case GameMode.Samurai:
					if(selector.Position != buttonSamuraiPos){
						selector.Position = buttonSamuraiPos;
					}
					break;
				case GameMode.Match:
					if(selector.Position != buttonMatchPos){
						selector.Position = buttonMatchPos;
					}
					break;
				case GameMode.Harmony:
					if(selector.Position != buttonHarmonyPos){
						selector.Position = buttonHarmonyPos;
					}
					break;
				case GameMode.Precision:
					if(selector.Position != buttonPrecisionPos){
						selector.Position = buttonPrecisionPos;
					}
					break;
				case GameMode.Hardcore:
					if(selector.Position != buttonHardcorePos){
						selector.Position = buttonHardcorePos;
					}
					break;
				case GameMode.FreePlay:
					if(selector.Position != buttonPracticePos){
						selector.Position = buttonPracticePos;
					}
					break;
				}
			}
			
			//#region GetSP text
			if(!textInitialized){
				// Built here rather than in Start. PresentButtons runs earlier in this method, so
				// on the first frame buttonGetSPText is still null, which is why the code that
				// moves it checks for null.
				buttonGetSPText = textManager.DisplayText(buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f)), "Get SP", Vector2.one);
				buttonGetSPText.Anchor = TextAnchor.UpperCenter;
				buttonGetSPText.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				buttonGetSPText.Layer = 12;
				buttonGetSPText.Order = 12f;
				textInitialized = true;
				
				// The SP total starts off screen. displayGameModes slides it to spTotalPos with
				// the mode page, and purchases rewrite its text.
				spTotal = textManager.DisplayText(offScreenPos, "SP:   " + AccountManager.spTotal, Vector2.one);
				spTotal.Anchor = TextAnchor.UpperLeft;
				spTotal.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				spTotal.Spacing = Vector2.right * (-15f) + Vector2.up * (-10f);
				spTotal.Scale = Vector2.right * descScale * Constants.FontScale.x + Vector2.up * descScale * Constants.FontScale.y;
				spTotal.Layer = 12;
				spTotal.Order = 5f;
				textInitialized = true;
			}
			//#endregion
			
			//#region Orientation check
			if(Input.deviceOrientation == DeviceOrientation.Portrait){
				// Besides locking the screen, portrait records +1 and upside-down portrait records
				// −1 in Constants.AccelerometerDirection. Other device orientations keep the last
				// value.
				Screen.orientation = ScreenOrientation.Portrait;
				Constants.AccelerometerDirection = 1f;
			}
			if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				Constants.AccelerometerDirection = -1f;
			}
			//#endregion
			
			//#region Touch Logic
			if(Input.touchCount > 0){
				// Only the first touch is read. A tap acts on release; while the finger is down,
				// the drag block further on handles highlights and turning the samurai.
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Ended){
				
					#region Menu options
					touchPos = Input.GetTouch(0).position;
					dragDeltaX = 0;
					touched_a_button = false;
					// Every button uses the same test: touch x in (pos.x, pos.x + size.x] and
					// Screen.height − touch.y in (pos.y, pos.y + size.y], which flips Unity's
					// bottom-up touch y. At 640 x 960, a release at (100, 600) becomes y 360 from
					// the top. That is inside the play button's x 21.3–234.7 and y 308–428, so it
					// hits.
					if(buttonsActive){
						
						//Play Button
						if(touchPos.x > buttonPlayPos.x && touchPos.x <= buttonPlayPos.x + buttonPlay.Size.x){
							if(Screen.height - touchPos.y > buttonPlayPos.y && Screen.height - touchPos.y <= buttonPlayPos.y + buttonPlay.Size.y){
								// Taps count only after the main page has fully arrived, so a tap
								// during the slide does nothing. Play starts the main-page hide
								// and the mode-page slide together and preselects samurai.
								if(buttonsVisible){
									buttonPlay.Position = buttonPlayPos;
									//hide other option buttons
									hideButtons = true;
									timeHiding = -2.95f;
									
									timePresentingGameModes = 0f;
									Constants.CurrentGameMode = GameMode.Samurai;
									
									//present the next options
									presentGameModes = true;
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Samurai button
						if(touchPos.x > buttonSamuraiPos.x && touchPos.x <= buttonSamuraiPos.x + buttonSamurai.Size.x){
							if(Screen.height - touchPos.y > buttonSamuraiPos.y && Screen.height - touchPos.y <= buttonSamuraiPos.y + buttonSamurai.Size.y){
								if(gameModesVisible){
									buttonSamurai.Position = buttonSamuraiPos;
									
									// Mode buttons work in two steps. A tap on a different mode
									// selects it and refreshes the description; a tap on the mode
									// already selected starts the game. Samurai has no ownership
									// check.
									if(Constants.CurrentGameMode != GameMode.Samurai){
										Constants.CurrentGameMode = GameMode.Samurai;
										UpdateDescription();
										if(buttonLeaderBoard.Position != buttonLeaderBoardPos){
											buttonLeaderBoard.Position = buttonLeaderBoardPos;
										}
										playSound = true;
									}
									else{
										playSound = false;
										// The wait is three quarters of the start clip's length,
										// and the mode page slides out in the meantime.
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									touched_a_button = true;
								}
							}
						}
						
						//Match button
						if(touchPos.x > buttonMatchPos.x && touchPos.x <= buttonMatchPos.x + buttonMatch.Size.x){
							if(Screen.height - touchPos.y > buttonMatchPos.y && Screen.height - touchPos.y <= buttonMatchPos.y + buttonMatch.Size.y){
								if(gameModesVisible){
									buttonMatch.Position = buttonMatchPos;
									
									if(Constants.CurrentGameMode != GameMode.Match){
										Constants.CurrentGameMode = GameMode.Match;
										UpdateDescription();
										if(buttonLeaderBoard.Position != buttonLeaderBoardPos){
											buttonLeaderBoard.Position = buttonLeaderBoardPos;
										}
										playSound = true;
									}
									else if(AccountManager.MatchOwned){
										playSound = false;
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									else{
										playSound = true;
										// Unowned and already selected: the purchase pop-up
										// appears if the SP total covers the price, otherwise
										// cantBuy, which can route to the SP shop. Match is priced
										// at a literal 5000 SP; the other paid modes use
										// Constants.ModeCost. The same split appears in the
										// play-button handler, the confirm step and
										// UpdateDescription.
										if(AccountManager.spTotal >= 5000){
											displayPopup(PopUpType.MatchMode);
										}
										else{
											displayPopup(PopUpType.cantBuy);
										}
									}
									touched_a_button = true;
								}
							}
						}
						
						//Precision button
						if(touchPos.x > buttonPrecisionPos.x && touchPos.x <= buttonPrecisionPos.x + buttonPrecision.Size.x){
							if(Screen.height - touchPos.y > buttonPrecisionPos.y && Screen.height - touchPos.y <= buttonPrecisionPos.y + buttonPrecision.Size.y){
								if(gameModesVisible){
									buttonPrecision.Position = buttonPrecisionPos;
									
									if(Constants.CurrentGameMode != GameMode.Precision){
										Constants.CurrentGameMode = GameMode.Precision;
										UpdateDescription();
										if(buttonLeaderBoard.Position != buttonLeaderBoardPos){
											buttonLeaderBoard.Position = buttonLeaderBoardPos;
										}
										playSound = true;
									}
									else if(AccountManager.PrecisionOwned){
										playSound = false;
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									else{
										playSound = true;
										if(AccountManager.spTotal >= Constants.ModeCost){
											displayPopup(PopUpType.PrecisionMode);
										}
										else{
											displayPopup(PopUpType.cantBuy);
										}
									}
									touched_a_button = true;
								}
							}
						}
						
						//Harmony button
						if(touchPos.x > buttonHarmonyPos.x && touchPos.x <= buttonHarmonyPos.x + buttonHarmony.Size.x){
							if(Screen.height - touchPos.y > buttonHarmonyPos.y && Screen.height - touchPos.y <= buttonHarmonyPos.y + buttonHarmony.Size.y){
								if(gameModesVisible){
									buttonHarmony.Position = buttonHarmonyPos;
									
									if(Constants.CurrentGameMode != GameMode.Harmony){
										Constants.CurrentGameMode = GameMode.Harmony;
										UpdateDescription();
										if(buttonLeaderBoard.Position != buttonLeaderBoardPos){
											buttonLeaderBoard.Position = buttonLeaderBoardPos;
										}
										playSound = true;
									}
									else if(AccountManager.HarmonyOwned){
										playSound = false;
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									else{
										playSound = true;
										if(AccountManager.spTotal >= Constants.ModeCost){
											displayPopup(PopUpType.HarmonyMode);
										}
										else{
											displayPopup(PopUpType.cantBuy);
										}
									}
									touched_a_button = true;
								}
							}
						}
						
						//Hardcore button
						if(touchPos.x > buttonHardcorePos.x && touchPos.x <= buttonHardcorePos.x + buttonHardcore.Size.x){
							if(Screen.height - touchPos.y > buttonHardcorePos.y && Screen.height - touchPos.y <= buttonHardcorePos.y + buttonHardcore.Size.y){
								if(gameModesVisible){
									buttonHardcore.Position = buttonHardcorePos;
									
									if(Constants.CurrentGameMode != GameMode.Hardcore){
										Constants.CurrentGameMode = GameMode.Hardcore;
										UpdateDescription();
										if(buttonLeaderBoard.Position != buttonLeaderBoardPos){
											buttonLeaderBoard.Position = buttonLeaderBoardPos;
										}
										playSound = true;
									}
									else if(AccountManager.HardcoreOwned){
										playSound = false;
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									else{
										playSound = true;
										if(AccountManager.spTotal >= Constants.ModeCost){
											displayPopup(PopUpType.HardcoreMode);
										}
										else{
											displayPopup(PopUpType.cantBuy);
										}
									}
									touched_a_button = true;
								}
							}
						}
						
						//Practice button
						if(touchPos.x > buttonPracticePos.x && touchPos.x <= buttonPracticePos.x + buttonPractice.Size.x){
							if(Screen.height - touchPos.y > buttonPracticePos.y && Screen.height - touchPos.y <= buttonPracticePos.y + buttonPractice.Size.y){
								if(gameModesVisible){
									buttonPractice.Position = buttonPracticePos;
									
									// Selecting free play parks the leaderboard button off screen.
									// Selecting any other mode puts it back at
									// buttonLeaderBoardPos.
									if(Constants.CurrentGameMode != GameMode.FreePlay){
										Constants.CurrentGameMode = GameMode.FreePlay;
										UpdateDescription();
										buttonLeaderBoard.Position = offScreenPos;
										
										playSound = true;
									}
									else{
										playSound = false;
										StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
									}
									touched_a_button = true;
								}
							}
						}
						
						//GameMode play button
						if(touchPos.x > buttonGameModePlayPos.x && touchPos.x <= buttonGameModePlayPos.x + buttonGameModePlay.Size.x){
							if(Screen.height - touchPos.y > buttonGameModePlayPos.y && Screen.height - touchPos.y <= buttonGameModePlayPos.y + buttonGameModePlay.Size.y){
								if(gameModesVisible){
									buttonGameModePlay.Position = buttonGameModePlayPos;
									
									// Samurai counts as owned. Each paid mode takes its owned flag
									// and the pop-up type that would sell it.
									bool owned = false;
									PopUpType popUpType = PopUpType.none;
									
									switch(Constants.CurrentGameMode){
									case GameMode.Samurai:
										owned = true;
										break;
									case GameMode.Hardcore:
										owned = AccountManager.HardcoreOwned;
										popUpType = PopUpType.HardcoreMode;
										break;
									case GameMode.Precision:
										owned = AccountManager.PrecisionOwned;
										popUpType = PopUpType.PrecisionMode;
										break;
									case GameMode.Match:
										owned = AccountManager.MatchOwned;
										popUpType = PopUpType.MatchMode;
										break;
									case GameMode.Harmony:
										owned = AccountManager.HarmonyOwned;
										popUpType = PopUpType.HarmonyMode;
										break;
									case GameMode.FreePlay:
										owned = AccountManager.FreeplayOwned;
										break;
									}
									if(owned){
										playSound = false;
										AccountManager.pTimesStartedGame++;
										// Every reqTimesStartedGame-th start while no boosts are
										// owned shows the boost offer instead of loading. With a
										// requirement of 5, starts 5, 10 and 15 show it and start
										// 6 loads. The count is incremented first, so the offered
										// start still counts.
										if(AccountManager.pTimesStartedGame % AccountManager.reqTimesStartedGame == 0 && AccountManager.pTimesStartedGame != 0 && AccountManager.boostsOwned == 0){
											displayPopup(PopUpType.boostOffer);
										}
										else{
											StartCoroutine(loadLevel("prototype_scene", playerStartClip.length * .75f));
										}
									}
									else{
										playSound = true;
										if(Constants.CurrentGameMode != GameMode.Match){
											if(AccountManager.spTotal >= Constants.ModeCost){
												displayPopup(popUpType);
											}
											else{
												displayPopup(PopUpType.cantBuy);
											}
										}
										else{
											if(AccountManager.spTotal >= 5000){
												displayPopup(popUpType);
											}
											else{
												displayPopup(PopUpType.cantBuy);
											}
										}
									}
									touched_a_button = true;
								}
							}
						}
						
						//LeaderBoard button
						if(touchPos.x > buttonLeaderBoardPos.x && touchPos.x <= buttonLeaderBoardPos.x + buttonLeaderBoard.Size.x){
							if(Screen.height - touchPos.y > buttonLeaderBoardPos.y && Screen.height - touchPos.y <= buttonLeaderBoardPos.y + buttonLeaderBoard.Size.y){
								// The leaderboard responds only when the mode page is up and the
								// mode is not free play. Each mode maps to its own ID string, with
								// samurai's as the default.
								if(gameModesVisible && 
									(Constants.CurrentGameMode != GameMode.FreePlay &&
									Constants.CurrentGameMode != GameMode.FreePlay)){
									buttonLeaderBoard.Position = buttonLeaderBoardPos;
									
									string leaderboardId = "921247";
									switch(Constants.CurrentGameMode){
									case GameMode.Samurai:
										leaderboardId = "921247";
										break;
									case GameMode.Match:
										leaderboardId = "921267";
										break;
									case GameMode.Harmony:
										leaderboardId = "921257";
										break;
									case GameMode.Hardcore:
										leaderboardId = "921287";
										break;
									case GameMode.Precision:
										leaderboardId = "921277";
										break;
									}
									OpenFeintBaseClass.LaunchDashboardWithLeaderboardID(leaderboardId);
									touched_a_button = true;
									playSound = false;
								}
							}
						}
						
						//Back Button
						if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x){
							if(Screen.height - touchPos.y > buttonBackPos.y && Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y){
								if(gameModesVisible){
									buttonBack.Position = buttonBackPos;
									// Back slides the mode page out and the main page in over the
									// same frames. timePresenting is zeroed so PresentButtons
									// restarts its half-second slide.
									hideGameModes = true;
									presentButtons = true;
									timePresenting = 0f;
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//GameCenter Button
						if(touchPos.x > buttonGamecenterPos.x && touchPos.x <= buttonGamecenterPos.x + buttonGamecenter.Size.x){
							if(Screen.height - touchPos.y > buttonGamecenterPos.y && Screen.height - touchPos.y <= buttonGamecenterPos.y + buttonGamecenter.Size.y){
								if(buttonsVisible){
									buttonGamecenter.Position = buttonGamecenterPos;
									OpenFeintBaseClass.LaunchAchievements();
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Store button
						if(touchPos.x > buttonStorePos.x && touchPos.x <= buttonStorePos.x + buttonStore.Size.x){
							if(Screen.height - touchPos.y > buttonStorePos.y && Screen.height - touchPos.y <= buttonStorePos.y + buttonStore.Size.y){
								if(buttonsVisible){
									buttonStore.Position = buttonStorePos;
									// Scene switches from the main page wait one second. loadLevel
									// also slides the main page out and the loading banner in
									// during that time.
									StartCoroutine(loadLevel("store_scene", 1f));
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Upgrades Button
						if(touchPos.x > buttonUpgradePos.x && touchPos.x <= buttonUpgradePos.x + buttonUpgrade.Size.x){
							if(Screen.height - touchPos.y > buttonUpgradePos.y && Screen.height - touchPos.y <= buttonUpgradePos.y + buttonUpgrade.Size.y){
								if(buttonsVisible){
									buttonUpgrade.Position = buttonUpgradePos;
									StartCoroutine(loadLevel("upgrade_scene", 1f));
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						
						//Get SP Button
						if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x){
							if(Screen.height - touchPos.y > buttonGetSPPos.y && Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y){
								if(buttonsVisible){
									buttonGetSP.Position = buttonGetSPPos;
									// Opens the upgrade scene preset to the SP category through
									// Constants.initialShopCategory, the same route the cantBuy
									// pop-up takes.
									Constants.initialShopCategory = Category.SP;
									StartCoroutine(loadLevel("upgrade_scene", 1f));
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Help Button
						if(touchPos.x > buttonHelpPos.x && touchPos.x <= buttonHelpPos.x + buttonHelp.Size.x){
							if(Screen.height - touchPos.y > buttonHelpPos.y && Screen.height - touchPos.y <= buttonHelpPos.y + buttonHelp.Size.y){
								if(buttonsVisible){
									buttonHelp.Position = buttonHelpPos;
									// Loading tutorial_scene also makes loadLevel move the samurai
									// aside during the hide. This tap plays no click.
									StartCoroutine(loadLevel("tutorial_scene", 1f));
									touched_a_button = true;
									playSound = false;
								}
							}
						}
						
						//Music Button
						if(touchPos.x > buttonMusicPos.x && touchPos.x <= buttonMusicPos.x + buttonMusic.Size.x){
							if(Screen.height - touchPos.y > buttonMusicPos.y && Screen.height - touchPos.y <= buttonMusicPos.y + buttonMusic.Size.y){
								if(buttonsVisible){
									buttonMusic.Position = buttonMusicPos;
									// Flips the saved setting, swaps the icon frame and mutes or
									// unmutes the persistent music source at once. The click still
									// plays, because it depends on the sound setting, not the
									// music one.
									Constants.PlayMusic = !Constants.PlayMusic;
									
									if(Constants.PlayMusic){
										tempRect = buttonMusicTexRect;
										tempRect.xMin = 850f;
										tempRect.xMax = 928f;
										TextureToUV(ref tempRect);
										buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
									}
									else{
										tempRect = buttonMusicTexRect;
										tempRect.xMin = 936f;
										tempRect.xMax = 1013f;
										TextureToUV(ref tempRect);
										buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
									}
									
									musicSource.mute = !Constants.PlayMusic;
									
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Sound Button
						if(touchPos.x > buttonSoundPos.x && touchPos.x <= buttonSoundPos.x + buttonSound.Size.x){
							if(Screen.height - touchPos.y > buttonSoundPos.y && Screen.height - touchPos.y <= buttonSoundPos.y + buttonSound.Size.y){
								if(buttonsVisible){
									buttonSound.Position = buttonSoundPos;
									// Only the flag and the icon change here. The click check at
									// the end of the release reads the new value, so turning sound
									// off is silent and turning it on clicks.
									Constants.PlaySound = !Constants.PlaySound;
									
									if(Constants.PlaySound){
										tempRect = buttonSoundTexRect;
										tempRect.xMin = 850f;
										tempRect.xMax = 928f;
										TextureToUV(ref tempRect);
										buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
									}
									else{
										tempRect = buttonSoundTexRect;
										tempRect.xMin = 936f;
										tempRect.xMax = 1013f;
										TextureToUV(ref tempRect);
										buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
									}
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						//Credits Button
						if(touchPos.x > buttonInfoPos.x && touchPos.x <= buttonInfoPos.x + buttonInfo.Size.x){
							if(Screen.height - touchPos.y > buttonInfoPos.y && Screen.height - touchPos.y <= buttonInfoPos.y + buttonInfo.Size.y){
								if(buttonsVisible){
									buttonInfo.Position = buttonInfoPos;
									// Credits hides the main page and shows the loading banner
									// but, unlike help, leaves the samurai in place.
									StartCoroutine(loadLevel("credits_scene", 1f));
									touched_a_button = true;
									playSound = false;
								}
							}
						}
						
						//More Games Button
						if(touchPos.x > buttonMoreGamesPos.x && touchPos.x <= buttonMoreGamesPos.x + buttonMoreGames.Size.x){
							if(Screen.height - touchPos.y > buttonMoreGamesPos.y && Screen.height - touchPos.y <= buttonMoreGamesPos.y + buttonMoreGames.Size.y){
								if(buttonsVisible){
									buttonMoreGames.Position = buttonMoreGamesPos;
									
									//update account data pre-quit
									AccountManager.UpdateAccount();
									
									Application.OpenURL("market://search?q=pub:\"Example Games Studio\"");
									
									touched_a_button = true;
									playSound = false;
								}
							}
						}
						
						//OpenURL for Cache Image
						if(motdSprite != null){
							// When a cached image exists and the main page is shown, the image is
							// tappable like a button. It saves the account and opens the first
							// link in Constants.CacheImageMap.
							if(touchPos.x > motdSprite.Position.x && touchPos.x <= motdSprite.Position.x + motdSprite.Size.x){
								if(Screen.height - touchPos.y > motdSprite.Position.y && Screen.height - touchPos.y <= motdSprite.Position.y + motdSprite.Size.y){
									if(buttonsVisible){
										
										AccountManager.UpdateAccount();
										
										Application.OpenURL(Constants.CacheImageMap.Links[0].Instructions);
										
										touched_a_button = true;
										playSound = false;
									}
								}
							}
						}
					}
					#endregion
					
					#region Popups
					// The pop-up buttons are checked outside the buttonsActive block because
					// displayPopup clears buttonsActive.
					if(currentPopupType != PopUpType.none){
						
						//yes button
						if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x){
							if(Screen.height - touchPos.y > buttonYesPos.y && Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y){
								if(yesActive){
									buttonYes.Position = buttonYesPos;
									yesText.Position = buttonYesPos;
									
									// The yes action depends on the open pop-up. Most actions end
									// with hidePopup; cantBuy leaves the pop-up up while the
									// upgrade scene loads.
									switch(currentPopupType){
									case PopUpType.cantBuy:
										Constants.initialShopCategory = Category.SP;
										StartCoroutine(loadLevel("upgrade_scene", 1f));
										break;
									case PopUpType.reviewRequest:
										// Unity's integer Random.Range excludes its maximum, so
										// each call gives 500–2499 and the reward totals 1000–4998
										// SP. It is saved immediately.
										AccountManager.spTotal += Random.Range(500,2500) + Random.Range(500,2500);
										// The SP text is refreshed and its Layer and Order
										// reapplied, as this class does after every Text change.
										spTotal.Text = "SP:   " + AccountManager.spTotal; spTotal.Layer = 12; spTotal.Order = 5f;
										AccountManager.pAgreedToReview = true;
										AccountManager.UpdateAccount();
										hidePopup();
										break;
									case PopUpType.HardcoreMode:
									case PopUpType.PrecisionMode:
									case PopUpType.HarmonyMode:
										// Balances are checked again on confirm; if SP no longer
										// covers the cost, nothing is bought and the pop-up stays.
										// GiveGameMode reads currentPopupType, so it must run
										// before hidePopup resets that to none.
										if(AccountManager.spTotal >= Constants.ModeCost){
											switch(currentPopupType){
											case PopUpType.HardcoreMode:
												AccountManager.HardcoreOwned = true;
												break;
											case PopUpType.PrecisionMode:
												AccountManager.PrecisionOwned = true;
												break;
											case PopUpType.MatchMode:
												AccountManager.MatchOwned = true;
												break;
											case PopUpType.HarmonyMode:
												AccountManager.HarmonyOwned = true;
												break;
											}
											GiveGameMode();
											
											// The cost is taken after the unlock and saved through
											// UpdateAccount before the text refresh. For example,
											// 12000 SP with a ModeCost of 10000 leaves 2000.
											AccountManager.spTotal -= Constants.ModeCost;
											
											AccountManager.UpdateAccount();
											
											spTotal.Text = "SP:   " + AccountManager.spTotal; spTotal.Layer = 12; spTotal.Order = 5f;
											
											hidePopup();
										}
										break;
									case PopUpType.MatchMode:
										if(AccountManager.spTotal >= 5000){
											AccountManager.MatchOwned = true;
											GiveGameMode();
											
											AccountManager.spTotal -= 5000;
											
											AccountManager.UpdateAccount();
											
											spTotal.Text = "SP:   " + AccountManager.spTotal; spTotal.Layer = 12; spTotal.Order = 5f;
											
											hidePopup();
										}
										break;
									// Yes on the boost offer closes the pop-up and goes to the
									// upgrade scene after 0.05 s. The game the player asked for is
									// not started.
									case PopUpType.boostOffer:
										hidePopup();
										StartCoroutine(loadLevel("upgrade_scene", .05f));
										break;
									}
									touched_a_button = true;
									playSound = true;
									
								}
							}
						}
						
						//no button
						if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x){
							if(Screen.height - touchPos.y > buttonNoPos.y && Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y){
								if(noActive){
									buttonNo.Position = buttonNoPos;
									noText.Position = buttonNoPos;
							
									touched_a_button = true;
									playSound = true;
									
									// No, or Cancel, only closes the pop-up. The release still
									// plays a click when sound is on.
									hidePopup();
								}
							}
						}
						
					}
					
					// At most one click per release, however many rectangles matched.
					if(touched_a_button && playSound){
						if(Constants.PlaySound){
							sfxSource.Play();
						}
					}
					#endregion popups
				}
			}
			//#endregion
			
			
			//#region Drag logic
			if(Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled){
				// Runs while the first touch is down and not yet released or cancelled. A button
				// under the finger is shifted 10 units along y as a pressed look, and the other
				// visible buttons are put back at rest.
				touchPos = Input.GetTouch(0).position;
				dragDeltaX = Input.GetTouch(0).deltaPosition.x;
				touchDown = Input.GetTouch(0).position;
				if(buttonsActive){
					
					//Button Highlighting
					
					//Start Button highlight
					if(touchPos.x > buttonPlayPos.x && touchPos.x <= buttonPlayPos.x + buttonPlay.Size.x &&
						Screen.height - touchPos.y > buttonPlayPos.y && Screen.height - touchPos.y <= buttonPlayPos.y + buttonPlay.Size.y && buttonsVisible){
						buttonPlay.Position = buttonPlayPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonPlay.Position = buttonPlayPos;
					}
					//Samurai Button highlight
					if(touchPos.x > buttonSamuraiPos.x && touchPos.x <= buttonSamuraiPos.x + buttonSamurai.Size.x &&
						Screen.height - touchPos.y > buttonSamuraiPos.y && Screen.height - touchPos.y <= buttonSamuraiPos.y + buttonSamurai.Size.y && gameModesVisible){
						buttonSamurai.Position = buttonSamuraiPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonSamurai.Position = buttonSamuraiPos;
					}
					
					//Match Button highlight
					if(touchPos.x > buttonMatchPos.x && touchPos.x <= buttonMatchPos.x + buttonMatch.Size.x &&
						Screen.height - touchPos.y > buttonMatchPos.y && Screen.height - touchPos.y <= buttonMatchPos.y + buttonMatch.Size.y && gameModesVisible){
						buttonMatch.Position = buttonMatchPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonMatch.Position = buttonMatchPos;
					}
					
					//Precision Button highlight
					if(touchPos.x > buttonPrecisionPos.x && touchPos.x <= buttonPrecisionPos.x + buttonPrecision.Size.x &&
						Screen.height - touchPos.y > buttonPrecisionPos.y && Screen.height - touchPos.y <= buttonPrecisionPos.y + buttonPrecision.Size.y && gameModesVisible){
						buttonPrecision.Position = buttonPrecisionPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonPrecision.Position = buttonPrecisionPos;
					}
					
					//Harmony Button highlight
					if(touchPos.x > buttonHarmonyPos.x && touchPos.x <= buttonHarmonyPos.x + buttonHarmony.Size.x &&
						Screen.height - touchPos.y > buttonHarmonyPos.y && Screen.height - touchPos.y <= buttonHarmonyPos.y + buttonHarmony.Size.y && gameModesVisible){
						buttonHarmony.Position = buttonHarmonyPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonHarmony.Position = buttonHarmonyPos;
					}
					
					//Hardcore Button highlight
					if(touchPos.x > buttonHardcorePos.x && touchPos.x <= buttonHardcorePos.x + buttonHardcore.Size.x &&
						Screen.height - touchPos.y > buttonHardcorePos.y && Screen.height - touchPos.y <= buttonHardcorePos.y + buttonHardcore.Size.y && gameModesVisible){
						buttonHardcore.Position = buttonHardcorePos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonHardcore.Position = buttonHardcorePos;
					}
					
					//Practice Button highlight
					if(touchPos.x > buttonPracticePos.x && touchPos.x <= buttonPracticePos.x + buttonPractice.Size.x &&
						Screen.height - touchPos.y > buttonPracticePos.y && Screen.height - touchPos.y <= buttonPracticePos.y + buttonPractice.Size.y && gameModesVisible){
						buttonPractice.Position = buttonPracticePos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonPractice.Position = buttonPracticePos;
					}
					
					//GameMode play button highlight
					if(touchPos.x > buttonGameModePlayPos.x && touchPos.x <= buttonGameModePlayPos.x + buttonGameModePlay.Size.x &&
						Screen.height - touchPos.y > buttonGameModePlayPos.y && Screen.height - touchPos.y <= buttonGameModePlayPos.y + buttonGameModePlay.Size.y && gameModesVisible){
						buttonGameModePlay.Position = buttonGameModePlayPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible){
						buttonGameModePlay.Position = buttonGameModePlayPos;
					}
					
					//LeaderBoard button highlight
					if(touchPos.x > buttonLeaderBoardPos.x && touchPos.x <= buttonLeaderBoardPos.x + buttonLeaderBoard.Size.x &&
						Screen.height - touchPos.y > buttonLeaderBoardPos.y && Screen.height - touchPos.y <= buttonLeaderBoardPos.y + buttonLeaderBoard.Size.y &&
						gameModesVisible && Constants.CurrentGameMode != GameMode.FreePlay){
						buttonLeaderBoard.Position = buttonLeaderBoardPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(gameModesVisible && Constants.CurrentGameMode != GameMode.FreePlay){
						buttonLeaderBoard.Position = buttonLeaderBoardPos;
					}
					
					//Back Button highlight
					if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x &&
						Screen.height - touchPos.y > buttonBackPos.y && Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y && gameModesVisible){
						// The Back highlight does not set touched_a_button, so a drag over it
						// still turns the samurai.
						buttonBack.Position = buttonBackPos + (Vector2.up * 10);
					}
					else if(gameModesVisible){
						buttonBack.Position = buttonBackPos;
					}
					
					//GameCenter Button highlight
					if(touchPos.x > buttonGamecenterPos.x && touchPos.x <= buttonGamecenterPos.x + buttonGamecenter.Size.x &&
						Screen.height - touchPos.y > buttonGamecenterPos.y && Screen.height - touchPos.y <= buttonGamecenterPos.y + buttonGamecenter.Size.y && buttonsVisible){
						buttonGamecenter.Position = buttonGamecenterPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonGamecenter.Position = buttonGamecenterPos;
					}
					
					//Store Button highlight
					if(touchPos.x > buttonStorePos.x && touchPos.x <= buttonStorePos.x + buttonStore.Size.x &&
						Screen.height - touchPos.y > buttonStorePos.y && Screen.height - touchPos.y <= buttonStorePos.y + buttonStore.Size.y && buttonsVisible){
						buttonStore.Position = buttonStorePos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonStore.Position = buttonStorePos;
					}
					
					//Upgrade Button highlight
					if(touchPos.x > buttonUpgradePos.x && touchPos.x <= buttonUpgradePos.x + buttonUpgrade.Size.x &&
						Screen.height - touchPos.y > buttonUpgradePos.y && Screen.height - touchPos.y <= buttonUpgradePos.y + buttonUpgrade.Size.y && buttonsVisible){
						buttonUpgrade.Position = buttonUpgradePos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonUpgrade.Position = buttonUpgradePos;
					}
					
					//GetSP highlight
					if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x &&
						Screen.height - touchPos.y > buttonGetSPPos.y && Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y && buttonsVisible){
						buttonGetSP.Position = buttonGetSPPos + (Vector2.up * 10);
						// The Get SP label moves with its button: half the button width in from
						// its left edge and height/150 along y, which keeps the text centred on
						// the pressed or resting button.
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f));
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonGetSP.Position = buttonGetSPPos;
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f));
					}
					
					//Help Button highlight
					if(touchPos.x > buttonHelpPos.x && touchPos.x <= buttonHelpPos.x + buttonHelp.Size.x &&
						Screen.height - touchPos.y > buttonHelpPos.y && Screen.height - touchPos.y <= buttonHelpPos.y + buttonHelp.Size.y && buttonsVisible){
						buttonHelp.Position = buttonHelpPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonHelp.Position = buttonHelpPos;
					}
					
					//Music Button highlight
					if(touchPos.x > buttonMusicPos.x && touchPos.x <= buttonMusicPos.x + buttonMusic.Size.x &&
						Screen.height - touchPos.y > buttonMusicPos.y && Screen.height - touchPos.y <= buttonMusicPos.y + buttonMusic.Size.y && buttonsVisible){
						buttonMusic.Position = buttonMusicPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonMusic.Position = buttonMusicPos;
					}
					
					//Sound Button highlight
					if(touchPos.x > buttonSoundPos.x && touchPos.x <= buttonSoundPos.x + buttonSound.Size.x &&
						Screen.height - touchPos.y > buttonSoundPos.y && Screen.height - touchPos.y <= buttonSoundPos.y + buttonSound.Size.y && buttonsVisible){
						buttonSound.Position = buttonSoundPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonSound.Position = buttonSoundPos;
					}
					
					//Credits Button highlight
					if(touchPos.x > buttonInfoPos.x && touchPos.x <= buttonInfoPos.x + buttonInfo.Size.x &&
						Screen.height - touchPos.y > buttonInfoPos.y && Screen.height - touchPos.y <= buttonInfoPos.y + buttonInfo.Size.y && buttonsVisible){
						buttonInfo.Position = buttonInfoPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonInfo.Position = buttonInfoPos;
					}
					
					//More Games Button highlight
					if(touchPos.x > buttonMoreGamesPos.x && touchPos.x <= buttonMoreGamesPos.x + buttonMoreGames.Size.x &&
						Screen.height - touchPos.y > buttonMoreGamesPos.y && Screen.height - touchPos.y <= buttonMoreGamesPos.y + buttonMoreGames.Size.y && buttonsVisible){
						buttonMoreGames.Position = buttonMoreGamesPos + (Vector2.up * 10);
						touched_a_button = true;
					}
					else if(buttonsVisible){
						buttonMoreGames.Position = buttonMoreGamesPos;
					}
					//Cache Image Highlight (no real highlight)
					if(motdSprite != null && touchPos.x > motdSprite.Position.x && touchPos.x <= motdSprite.Position.x + motdSprite.Size.x &&
						Screen.height - touchPos.y > motdSprite.Position.y && Screen.height - touchPos.y <= motdSprite.Position.y + motdSprite.Size.y && buttonsVisible){
						// The cached image has no pressed look. It only counts as a touched button
						// so that dragging on it does not turn the samurai.
						touched_a_button = true;
					}
					
					//Rotate samurai
					if(touched_a_button == false){
						// With no button under the finger, the horizontal drag turns the samurai
						// about its up axis by −dragDeltaX degrees per frame, in its own space
						// (Rotate's default). Moving 12 pixels right in one frame turns it −12
						// degrees.
						samurai.transform.Rotate(Vector2.up, dragDeltaX * -1);
					}
					else{
						touched_a_button = false;
					}
				}
				
				#region popup
				// The yes label moves with its button: 15 units along y when pressed, 5 at rest,
				// width/35 across. The no label keeps the currentNoTextPos offset so that both
				// "No" and "Cancel" stay aligned.
				if(currentPopupType != PopUpType.none){
					
					//Yes button highlight
					if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x &&
						Screen.height - touchPos.y > buttonYesPos.y && Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive){
						// Pressed look for the yes button and its label.
						buttonYes.Position = buttonYesPos + (Vector2.up * 10);
						yesText.Position = buttonYesPos + Vector2.up * 15 + Vector2.right * (Screen.width / 35f);
					}
					else if(yesActive){
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
					}
					
					//No button highlight
					if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x &&
						Screen.height - touchPos.y > buttonNoPos.y && Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive){
						buttonNo.Position = buttonNoPos + (Vector2.up * 10);
						noText.Position = buttonNoPos + (Vector2.up * 10) + currentNoTextPos;
					}
					else if(noActive){
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + currentNoTextPos;
					}
					
				}
				#endregion
				
			}
			else{
				// No touch is down, including the release frame, since an ended touch fails the
				// test above. Every visible button goes back to rest, undoing highlights.
				LastIdleTime = Time.time;
				if(buttonsActive){
					if(buttonsVisible){
						buttonPlay.Position = buttonPlayPos;
						buttonGamecenter.Position = buttonGamecenterPos;
						buttonStore.Position = buttonStorePos;
						buttonUpgrade.Position = buttonUpgradePos;
						buttonGetSP.Position = buttonGetSPPos;
						if(buttonGetSPText != null)
							buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f));
						buttonHelp.Position = buttonHelpPos;
						buttonMusic.Position = buttonMusicPos;
						buttonSound.Position = buttonSoundPos;
						buttonInfo.Position = buttonInfoPos;
						buttonMoreGames.Position = buttonMoreGamesPos;
					}
					if(gameModesVisible){
						buttonSamurai.Position = buttonSamuraiPos;
						buttonMatch.Position = buttonMatchPos;
						buttonPrecision.Position = buttonPrecisionPos;
						buttonHarmony.Position = buttonHarmonyPos;
						buttonHardcore.Position = buttonHardcorePos;
						buttonPractice.Position = buttonPracticePos;
						
						buttonGameModePlay.Position = buttonGameModePlayPos;
						buttonBack.Position = buttonBackPos;
						
						// The leaderboard stays parked for free play.
						if(Constants.CurrentGameMode != GameMode.FreePlay)
							buttonLeaderBoard.Position = buttonLeaderBoardPos;
							
					}
				}
				if(currentPopupType != PopUpType.none){
					if(yesActive){
						// The pop-up buttons also return to rest when nothing is touched.
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
					}
					if(noActive){
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + currentNoTextPos;
					}
				}
			}
			//#endregion
		}
		
		/// <summary>
		/// Button handlers start this coroutine. Everything before the first yield runs in the same
		/// frame as the tap, so the flags it sets drive the exit animation from the next Update.
		/// Main-page scenes hide the main page and use the loading banner; any other name, such as
		/// the game scene, hides the mode page.
		/// </summary>
		private IEnumerator loadLevel(string levelName, float delay){
			
			if(levelName == "store_scene" ||
				levelName == "credits_scene" ||
				levelName == "tutorial_scene" ||
				levelName == "upgrade_scene" ||
				levelName == "getsp_scene"
				){
				hideButtons = true;
				useLoading = true;
			}
			else{
				hideGameModes = true;
			}
			
			// These scenes also move the samurai aside while HideButtons runs.
			if(levelName == "upgrade_scene" ||
			levelName == "getsp_scene" ||
			levelName == "tutorial_scene"){
				hideSamurai = true;
			}

			if(levelName == "prototype_scene")
			{
				// Starting the game stops the menu music, plays the start clip when sound is on,
				// uses the loading banner and falls back to samurai if no mode is set.
				musicSource.Stop();
				if(Constants.PlaySound)
				{
					sfxSource.PlayOneShot(playerStartClip);
				}
				useLoading = true;
				if(Constants.CurrentGameMode == GameMode.Null){
					Constants.CurrentGameMode = GameMode.Samurai;
				}
			}
			
			// The full delay is used when sound is on or the delay is at most one second;
			// otherwise the wait is one second. A 2-second start clip gives a delay of 1.5 s, and
			// with sound off the wait drops to 1 s.
			if(Constants.PlaySound || delay <= 1){
				yield return new WaitForSeconds(delay);
			}
			else{
				yield return new WaitForSeconds(1f);
			}
			
			// The scene is replaced here; the music object survives through DontDestroyOnLoad.
			Application.LoadLevel(levelName);
		}
		
		/// <summary>
		/// Called every frame while presentButtons is set. For half a second it lerps each
		/// main-page sprite from off screen to its target with t = timePresenting / 0.5, which Lerp
		/// clamps at 1. After that it clears the flags and marks the page visible.
		/// </summary>
		private void PresentButtons(){
			if(timePresenting <= .5f){//hide/present animations
				timePresenting += Time.deltaTime;
				
				gameModesVisible = false;//in case of quick touch
				
				// The title comes from two screen widths along negative y. Most buttons come from
				// one width left, while more games and Get SP come from two widths right. At
				// timePresenting 0.25, each is halfway there.
				title.Position = Vector3.Lerp(Vector2.up * -screenWidth * 2 + Vector2.right * titlePos.x, titlePos, (timePresenting / .5f));
				buttonPlay.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonPlayPos.y, buttonPlayPos, (timePresenting / .5f));
				buttonGamecenter.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonGamecenterPos.y, buttonGamecenterPos, (timePresenting / .5f));
				buttonStore.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonStorePos.y, buttonStorePos, (timePresenting / .5f));
				buttonUpgrade.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonUpgradePos.y, buttonUpgradePos, (timePresenting / .5f));
				
				buttonHelp.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonHelpPos.y, buttonHelpPos, (timePresenting / .5f));
				buttonMusic.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonMusicPos.y, buttonMusicPos, (timePresenting / .5f));
				buttonSound.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonSoundPos.y, buttonSoundPos, (timePresenting / .5f));
				buttonInfo.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonInfoPos.y, buttonInfoPos, (timePresenting / .5f));
				buttonMoreGames.Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * buttonMoreGamesPos.y, buttonMoreGamesPos, (timePresenting / .5f));
				buttonGetSP.Position = Vector3.Lerp(buttonGetSPPos.y * Vector2.up + Vector2.right * screenWidth * 2, buttonGetSPPos, (timePresenting / .5f));
				if(buttonGetSPText != null)
					buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f));
				
				//slide the loading banner out when returning from another scene
				if(Time.timeSinceLevelLoad < .5f && Time.time > .5f){
					// Time.time above 0.5 rules out the app's first launch, where the banner was
					// never shown. timeSinceLevelLoad below 0.5 limits this to the first half
					// second after the load.
					textInstance.setX(Mathf.Lerp(loadingbannerPos.x  + Screen.width * .33f, offScreenPos.x, (timePresenting / .5f)));
					loadingBanner.Position = (Vector2.right * Mathf.Lerp(loadingbannerPos.x, offScreenPos.x, (timePresenting / .5f)) + Vector2.up * loadingbannerPos.y);
				}
			}
			else{//setup for potential animation sessions
				// Resetting timeHiding and timeSinceButtonsVisible lets the next hide and the next
				// message slide start from the beginning.
				presentButtons = false;
				hideButtons = false;
				buttonsVisible = true;
				timeSinceButtonsVisible = 0f;
				timeHiding = -2.95f;
			}
		}
		
		/// <summary>
		/// Runs while timeHiding ≤ −2, about 0.95 s from −2.95. Each frame it adds finalDist to the
		/// x of each button, or the y of the title, tripling the step when it is negative. That
		/// gives a short rightward nudge followed by a fast leftward sweep. After the window,
		/// everything snaps to off-screen spots.
		/// </summary>
		private void HideButtons(){
			if(timeHiding <= -2){
				buttonsVisible = false;
				timeHiding += Time.deltaTime;
				float cosAmount = Mathf.Cos(timeHiding * 5);
				// Near t = −2.93, cos(−14.65) ≈ −0.49, so finalDist ≈ +22, a nudge right. At t =
				// −2.5, cos(−12.5) ≈ 1, so finalDist ≈ −37.5, tripled to about −112 pixels that
				// frame. Steps are per frame, so the distance covered depends on frame rate.
				float finalDist = buttonSpeed * cosAmount * timeHiding;
				if(finalDist < 0){
					finalDist *= 3;
				}
				title.Position = title.Position + Vector2.up * finalDist;
				buttonPlay.Position = buttonPlay.Position + Vector2.right * finalDist;
				buttonGamecenter.Position = buttonGamecenter.Position + Vector2.right * finalDist;
				buttonStore.Position = buttonStore.Position + Vector2.right * finalDist;
				buttonUpgrade.Position = buttonUpgrade.Position + Vector2.right * finalDist;
				buttonHelp.Position = buttonHelp.Position + Vector2.right * finalDist;
				buttonMusic.Position = buttonMusic.Position + Vector2.right * finalDist;
				buttonSound.Position = buttonSound.Position + Vector2.right * finalDist;
				buttonInfo.Position = buttonInfo.Position + Vector2.right * finalDist;
				// More games and Get SP move the opposite way, toward the right side they came in
				// from.
				buttonMoreGames.Position = buttonMoreGames.Position - Vector2.right * finalDist;
				buttonGetSP.Position = buttonGetSP.Position - Vector2.right * finalDist;
				if(buttonGetSPText != null){
					buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + (Vector2.up * (Screen.height / 150f));
				}
				//#region MotD animations
				if(motdSprite != null){
					// Unlike the buttons, the image is set from motdPos each frame, not
					// accumulated, and stops being updated once its y passes Screen.height.
					if(motdSprite.Position.y <= Screen.height){
						motdSprite.Position = motdPos - Vector2.up * finalDist;
					}
					motdDisplayed = false;
					motdDisplayTime = 0f;
				}
				//#endregion motd animations
				
				if(hideSamurai){
					// The lerp factor (timeHiding + 3) / 1 runs from 0.05 to 1 over the window, so
					// the samurai reaches the side position as the hide ends.
					samurai.transform.position = Vector3.Lerp(samuraiOriginalPos, Vector3.right * 8.230528f + Vector3.up * -2.206622f + Vector3.forward * -3.586552f, ((timeHiding + 3) / 1f));
				}
				
				if(useLoading){
					// The banner and its text slide in over the first 0.3 s: the factor
					// (timeHiding + 2.95) / 0.3 reaches 1 at t = −2.65, and Lerp clamps after
					// that.
					textInstance.setX(Mathf.Lerp(offScreenPos.x, loadingbannerPos.x  + Screen.width * .33f, ((timeHiding + 2.95f) / .3f)));
					loadingBanner.Position = (Vector2.right * Mathf.Lerp(offScreenPos.x, loadingbannerPos.x, ((timeHiding + 2.95f) / .3f)) + Vector2.up * loadingbannerPos.y);
				}
			}
			else{
				// The title parks two widths left and the message image just past Screen.height +
				// 10. timePresenting is zeroed so a later present starts fresh.
				title.Position = offScreenPos - Vector2.right * Screen.width;
				buttonPlay.Position = offScreenPos;
				buttonGamecenter.Position = offScreenPos;
				buttonStore.Position = offScreenPos;
				buttonUpgrade.Position = offScreenPos;
				buttonHelp.Position = offScreenPos;
				buttonMusic.Position = offScreenPos;
				buttonSound.Position = offScreenPos;
				buttonInfo.Position = offScreenPos;
				buttonMoreGames.Position = offScreenPos;
				buttonGetSP.Position = offScreenPos;
				
				if(motdSprite != null){
					motdSprite.Position = Vector2.up * (Screen.height + 10f);
				}
				
				hideButtons = false;
				buttonsVisible = false;
				timePresenting = 0f;
			}
		}
		
		/// <summary>
		/// Slides the mode page in over half a second. The mode column, back button and lock icons
		/// come from the left; the banner, texts, SP total, play and leaderboard buttons come from
		/// two widths right; the selector lands on samurai. When it finishes, it sets
		/// gameModesVisible and arms timeGameModesHiding for the next hide.
		/// </summary>
		private void displayGameModes(){
			
			// A timer of exactly 0 marks the first frame. The play tap and the end of
			// HideGameModes zero it, and the play art is restored on that frame.
			if(timePresentingGameModes == 0f){
				tempRect = buttonPlayTexRect;
				TextureToUV(ref tempRect);
				buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
				buttonGameModePlay.gObject.renderer.material = SpriteMaterial;
			}
			
			if(timePresentingGameModes <= .5f){
				timePresentingGameModes += Time.deltaTime;
				buttonSamurai.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonSamuraiPos.y, buttonSamuraiPos, (timePresentingGameModes / .5f));
				buttonMatch.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonMatchPos.y, buttonMatchPos, (timePresentingGameModes / .5f));
				buttonPrecision.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonPrecisionPos.y, buttonPrecisionPos, (timePresentingGameModes / .5f));
				buttonHarmony.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonHarmonyPos.y, buttonHarmonyPos, (timePresentingGameModes / .5f));
				buttonHardcore.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonHardcorePos.y, buttonHardcorePos, (timePresentingGameModes / .5f));
				buttonPractice.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonPracticePos.y, buttonPracticePos, (timePresentingGameModes / .5f));
				buttonBack.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonBackPos.y, buttonBackPos, (timePresentingGameModes / .5f));
				
				// Locks go to x 20 and y = height/3.5 + k × height/8 + 20, with k = −1 for
				// hardcore up to 3 for free play. On a 960-tall screen that is 294.3 + k × 120:
				// 174.3 for hardcore and 654.3 for free play.
				if(!AccountManager.HardcoreOwned)
					lockIcons[0].Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * ((Screen.height / 3.5f) + (-1 * (Screen.height / 8f) + 20)), Vector2.right * 20 + Vector2.up * ((Screen.height / 3.5f) + (-1 * (Screen.height / 8f) + 20)), (timePresentingGameModes / .5f));
				if(!AccountManager.PrecisionOwned)
					lockIcons[1].Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * ((Screen.height / 3.5f) + (0 * (Screen.height / 8f) + 20)), Vector2.right * 20 + Vector2.up * ((Screen.height / 3.5f) + (0 * (Screen.height / 8f) + 20)), (timePresentingGameModes / .5f));
				if(!AccountManager.MatchOwned)
					lockIcons[2].Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * ((Screen.height / 3.5f) + (1 * (Screen.height / 8f) + 20)), Vector2.right * 20 + Vector2.up * ((Screen.height / 3.5f) + (1 * (Screen.height / 8f) + 20)), (timePresentingGameModes / .5f));
				if(!AccountManager.HarmonyOwned)
					lockIcons[3].Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * ((Screen.height / 3.5f) + (2 * (Screen.height / 8f) + 20)), Vector2.right * 20 + Vector2.up * ((Screen.height / 3.5f) + (2 * (Screen.height / 8f) + 20)), (timePresentingGameModes / .5f));
				if(!AccountManager.FreeplayOwned)
					lockIcons[4].Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * ((Screen.height / 3.5f) + (3 * (Screen.height / 8f) + 20)), Vector2.right * 20 + Vector2.up * ((Screen.height / 3.5f) + (3 * (Screen.height / 8f) + 20)), (timePresentingGameModes / .5f));
				
				largeBanner.Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * largeBannerPos.y, largeBannerPos, (timePresentingGameModes / .5f));
				ModeTitle.Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * (largeBannerPos.y + (Screen.width / 17f) * 2), (largeBannerPos + Vector2.right * 10 + Vector2.up * (Screen.width / 17f) * 2), (timePresentingGameModes / .5f));
				for(int i = 0; i < descriptionLines.Length; i++){
					if(descriptionLines[i] != null) descriptionLines[i].Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * (largeBannerPos.y + ((Screen.width / 17f) * (i + 2) + (screenHeight / 12))), (largeBannerPos + Vector2.right * 10 + Vector2.up * ((Screen.width / 17f) * (i + 2) + (screenHeight / 12))), (timePresentingGameModes / .5f));
				}
				Highscore.Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * (largeBannerPos.y + largeBanner.Size.y - Screen.height / 12f), (Vector2.right * (largeBannerPos.x + 10) + Vector2.up * (largeBannerPos.y + largeBanner.Size.y - Screen.height / 12f)), (timePresentingGameModes / .5f));
				
				spTotal.Position = Vector3.Lerp(Vector2.right * Screen.width * 2 + Vector2.up * spTotalPos.y, spTotalPos, (timePresentingGameModes / .5f));
				buttonGameModePlay.Position = Vector3.Lerp(Vector2.right * screenWidth * 2 + Vector2.up * buttonGameModePlayPos.y, buttonGameModePlayPos, (timePresentingGameModes / .5f));
				buttonLeaderBoard.Position = Vector3.Lerp(Vector2.right * Screen.width * 2 + Vector2.up * buttonLeaderBoardPos.y, buttonLeaderBoardPos, (timePresentingGameModes / .5f));
				
				selector.Position = Vector3.Lerp(Vector2.right * -screenWidth + Vector2.up * buttonSamuraiPos.y, buttonSamuraiPos, (timePresentingGameModes / .5f));
				
				// The factor is time × 2, so the samurai arrives at 0.5 s, together with the
				// slide.
				samurai.transform.position = Vector3.Lerp(samuraiOriginalPos, Vector3.right * 8.230528f + Vector3.up * -2.206622f + Vector3.forward * -3.586552f, (timePresentingGameModes) * 2);
			}
			else{
				presentGameModes = false;
				gameModesVisible = true;
				timeGameModesHiding = -2.95f;
			}
		}
		
		/// <summary>
		/// Uses the same cosine curve as HideButtons, but once t passes −2.5 any positive step is
		/// negated, so the second half moves one way only. The left column moves by +finalDist and
		/// the right-side items by −finalDist. When done, it parks everything and zeros
		/// timePresentingGameModes.
		/// </summary>
		private void HideGameModes(){
			gameModesVisible = false;
			
			if(timeGameModesHiding <= -2){
				timeGameModesHiding += Time.deltaTime;
				float cosAmount = Mathf.Cos(timeGameModesHiding * 5);
				float finalDist = buttonSpeed * cosAmount * timeGameModesHiding;
				
				// Example: at t = −2.2, cos(−11) ≈ 0.004, so finalDist is tiny and negative. Just
				// after, the cosine turns negative, the step would turn positive, and this flips
				// it back.
				if(timeGameModesHiding > -2.5f){
					if(finalDist > 0){
						finalDist *= -1;
					}
				}
				if(finalDist < 0){
					finalDist *= 3;
				}
				
				buttonSamurai.Position = buttonSamurai.Position + Vector2.right * finalDist;
				buttonMatch.Position = buttonMatch.Position + Vector2.right * finalDist;
				buttonPrecision.Position = buttonPrecision.Position + Vector2.right * finalDist;
				buttonHarmony.Position = buttonHarmony.Position + Vector2.right * finalDist;
				buttonHardcore.Position = buttonHardcore.Position + Vector2.right * finalDist;
				buttonPractice.Position = buttonPractice.Position + Vector2.right * finalDist;
				buttonBack.Position = buttonBack.Position + Vector2.right * finalDist;
				
				if(!AccountManager.HardcoreOwned)
					lockIcons[0].Position = lockIcons[0].Position + Vector2.right * finalDist;
				if(!AccountManager.PrecisionOwned)
					lockIcons[1].Position = lockIcons[1].Position + Vector2.right * finalDist;
				if(!AccountManager.MatchOwned)
					lockIcons[2].Position = lockIcons[2].Position + Vector2.right * finalDist;
				if(!AccountManager.HarmonyOwned)
					lockIcons[3].Position = lockIcons[3].Position + Vector2.right * finalDist;
				if(!AccountManager.FreeplayOwned)
					lockIcons[4].Position = lockIcons[4].Position + Vector2.right * finalDist;
				
				largeBanner.Position = largeBanner.Position - Vector2.right * finalDist;
				ModeTitle.Position = ModeTitle.Position - Vector2.right * finalDist;
				for(int i = 0; i < descriptionLines.Length; i++){
					if(descriptionLines[i] != null) descriptionLines[i].Position = descriptionLines[i].Position - Vector2.right * finalDist;
				}
				Highscore.Position = Highscore.Position - Vector2.right * finalDist;
				
				spTotal.Position = spTotal.Position - Vector2.right * finalDist;
				buttonGameModePlay.Position = buttonGameModePlay.Position - Vector2.right * finalDist;
				// A leaderboard parked for free play is left alone, so it stays exactly at
				// offScreenPos.
				if(buttonLeaderBoard.Position != offScreenPos)
					buttonLeaderBoard.Position = buttonLeaderBoard.Position - Vector2.right * finalDist;
				
				selector.Position = selector.Position + Vector2.right * finalDist;
				
				if(useLoading){
					textInstance.setX(Mathf.Lerp(offScreenPos.x, loadingbannerPos.x  + Screen.width * .33f, ((timeGameModesHiding + 2.95f) / .6f)));
					loadingBanner.Position = (Vector2.right * Mathf.Lerp(offScreenPos.x, loadingbannerPos.x, ((timeGameModesHiding + 2.95f) / .6f)) + Vector2.up * loadingbannerPos.y);
				}
				else{
					// The factor (t + 2.95) grows from 0 to about 0.95, and each frame lerps from
					// the current position. The samurai therefore closes a growing fraction of the
					// remaining gap toward x 1.23.
					samurai.transform.position = Vector3.Lerp(samurai.transform.position, Vector3.right * 1.230528f + Vector3.up * -2.206622f + Vector3.forward * -3.586552f, (timeGameModesHiding + 2.95f));
				}
			}
			else{
				buttonSamurai.Position = offScreenPos;
				buttonMatch.Position = offScreenPos;
				buttonPrecision.Position = offScreenPos;
				buttonHarmony.Position = offScreenPos;
				buttonHardcore.Position = offScreenPos;
				buttonPractice.Position = offScreenPos;
				buttonBack.Position = offScreenPos;
				
				for(int i = 0; i < lockIcons.Length; i++){
					lockIcons[i].Position = offScreenPos;
				}
				
				largeBanner.Position = offScreenPos;
				for(int i = 0; i < descriptionLines.Length; i++){
					if(descriptionLines[i] != null) descriptionLines[i].Position = offScreenPos;
				}
				Highscore.Position = offScreenPos;
				
				buttonGameModePlay.Position = offScreenPos;
				buttonLeaderBoard.Position = offScreenPos;
				
				selector.Position = offScreenPos;
				
				hideGameModes = false;
				timePresentingGameModes = 0f;
			}
		}
		
		/// <summary>
		/// Called when a new mode is selected. It restores the play art, then for
		/// Constants.CurrentGameMode sets the title and the highscore or price, with buy art and
		/// material for unowned modes. Last, it re-slices the description into the eleven lines.
		/// </summary>
		private void UpdateDescription(){
			string description = "";
			
			tempRect = buttonPlayTexRect;
			TextureToUV(ref tempRect);
			buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			buttonGameModePlay.gObject.renderer.material = SpriteMaterial;
			
			
			switch(Constants.CurrentGameMode){
			case GameMode.Samurai:
				description = samuraiDesc;
				ModeTitle.Text = "Samurai   Mode";
				Highscore.Text = "Highscore:  " + AccountManager.pHighestPointsSamurai;
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			case GameMode.Match:
				description = matchDesc;
				ModeTitle.Text = "Match   Mode";
				if(!AccountManager.MatchOwned){
					tempRect = buttonBuyTexRect;
					TextureToUV(ref tempRect);
					buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					buttonGameModePlay.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
					Highscore.Text = "Cost:  " + 5000 + " SP";
				}
				else{
					Highscore.Text = "Highscore:  " + AccountManager.pHighestPointsMatch;
				}
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			case GameMode.Hardcore:
				description = hardcoreDesc;
				ModeTitle.Text = "Hardcore   Mode";
				if(!AccountManager.HardcoreOwned){
					tempRect = buttonBuyTexRect;
					TextureToUV(ref tempRect);
					buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					buttonGameModePlay.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
					Highscore.Text = "Cost:  " + Constants.ModeCost + " SP";
				}
				else{
					Highscore.Text = "Highscore:  " + AccountManager.pHighestPointsHardcore;
				}
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			case GameMode.Harmony:
				description = harmonyDesc;
				ModeTitle.Text = "Harmony   Mode";
				if(!AccountManager.HarmonyOwned){
					tempRect = buttonBuyTexRect;
					TextureToUV(ref tempRect);
					buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					buttonGameModePlay.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
					Highscore.Text = "Cost:  " + Constants.ModeCost + " SP";
				}
				else{
					Highscore.Text = "Highscore:  " + AccountManager.pHighestPointsHarmony;
				}
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			case GameMode.Precision:
				description = precisionDesc;
				ModeTitle.Text = "Precision   Mode";
				if(!AccountManager.PrecisionOwned){
					tempRect = buttonBuyTexRect;
					TextureToUV(ref tempRect);
					buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					buttonGameModePlay.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
					Highscore.Text = "Cost:  " + Constants.ModeCost + " SP";
				}
				else{
					Highscore.Text = "Highscore:  " + AccountManager.pHighestPointsPrecision;
				}
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			case GameMode.FreePlay:
				description = freePlayDesc;
				ModeTitle.Text = "Free   Play   Mode";
				Highscore.Text = "";
				if(!AccountManager.FreeplayOwned){
					tempRect = buttonBuyTexRect;
					TextureToUV(ref tempRect);
					buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					buttonGameModePlay.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
					Highscore.Text =  "Cost:  " + Constants.ModeCost + " SP";
				}
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				break;
			}
			
			ModeTitle.Layer = 12;
			ModeTitle.Order = 5f;
			
			// The second loop skips lines past the new text's end, so without this clear they
			// would keep the previous mode's words.
			for(int i = 0; i < descriptionLines.Length; i++){
				descriptionLines[i].Text = "";
			}
			for(int i = 0; i < descriptionLines.Length; i++){
				if(description.Length >= charsOnLine * i)
					descriptionLines[i].Text = description.Substring(charsOnLine * i, Mathf.Min(description.Length - (charsOnLine * i), charsOnLine));
				descriptionLines[i].Layer = 12;
				descriptionLines[i].Order = 5f;
			}
		}
		
		/// <summary>
		/// Shows a purchase on screen: play art back, the bought mode's button switched to the
		/// owned material, its highscore displayed and its lock icon parked. It picks the mode from
		/// currentPopupType, so it must be called while the purchase pop-up is still open.
		/// </summary>
		public void GiveGameMode(){
			tempRect = buttonPlayTexRect;
			TextureToUV(ref tempRect);
			buttonGameModePlay.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
			buttonGameModePlay.gObject.renderer.material = SpriteMaterial;
			
			switch(currentPopupType){
			case PopUpType.HardcoreMode:
				buttonHardcore.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
				Highscore.Text = "Highscore :  " + AccountManager.pHighestPointsHardcore.ToString();
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				lockIcons[0].Position = offScreenPos;
				break;
			case PopUpType.PrecisionMode:
				buttonPrecision.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
				Highscore.Text = "Highscore :  " + AccountManager.pHighestPointsPrecision.ToString();
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				lockIcons[1].Position = offScreenPos;
				break;
			case PopUpType.HarmonyMode:
				buttonHarmony.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
				Highscore.Text = "Highscore :  " + AccountManager.pHighestPointsHarmony.ToString();
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				lockIcons[3].Position = offScreenPos;
				break;
			case PopUpType.MatchMode:
				buttonMatch.gObject.renderer.material = (Material)Resources.Load("Menu/gameModeMat", typeof(Material));
				Highscore.Text = "Highscore :  " + AccountManager.pHighestPointsMatch.ToString();
				Highscore.Layer = 12;
				Highscore.Order = 5f;
				lockIcons[2].Position = offScreenPos;
				break;
			}
		}
		
		private void displayPopup(PopUpType type){
			
			// Lines a type does not use stay empty strings, so reused text objects are blanked
			// rather than keeping the previous pop-up's words.
			string line1 = "", line2 = "", line3 = "", line4 = "", line5 = "";
			
			switch(type){
			case PopUpType.HardcoreMode:
				line1 = "Would   you   like   to ";
				line2 = "permanently   unlock ";
				line3 = "Hardcore   mode?";
				line5 = "COST:   " + Constants.ModeCost + " SP";
				break;
			case PopUpType.PrecisionMode:
				line1 = "Would   you   like   to ";
				line2 = "permanently   unlock ";
				line3 = "Precision   mode?";
				line5 = "COST:   " + Constants.ModeCost + " SP";
				break;
			case PopUpType.MatchMode:
				line1 = "Would   you   like   to ";
				line2 = "permanently   unlock ";
				line3 = "Match   mode?";
				line5 = "COST:   " + 5000 + " SP";
				break;
			case PopUpType.HarmonyMode:
				line1 = "Would   you   like   to ";
				line2 = "permanently   unlock ";
				line3 = "Harmony   mode?";
				line5 = "COST:   " + Constants.ModeCost + " SP";
				break;
			case PopUpType.cantBuy:
				line1 = "You   dont   have ";
				line2 = "enough   SP.";
				line3 = "";
				line4 = "Would   you   like   to";
				line5 = "buy   SP?";
				break;
			case PopUpType.cantConnect:
				line1 = "Cannot   connect";
				line2 = "to   store.";
				
				line4 = "check   your";
				line5 = "connection.";
				break;
			case PopUpType.reviewRequest:
				line1 = "Would   you   like";
				line2 = "to   earn   between";
				line3 = "1000   and   5000";
				line4 = "SP   by   reviewing";
				line5 = "this   App?";
				break;
			case PopUpType.boostOffer:
				line1 = "You're   out   of";
				line2 = "boosts.   Would   you";
				line3 = "like   to   get";
				line4 = "more?";
				break;
			}
			

			// The background goes up before the texts. Each text's Layer and Order are reapplied
			// after its Text changes.
			popUpBG.Position = popUpBGPos;
			
			if(popUpText1 == null){
				popUpText1 = textManager.CreateString(line1, 0, TextAnchor.UpperLeft);
				popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f);
				popUpText1.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				popUpText1.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				popUpText1.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				popUpText1.Layer = 12;
				popUpText1.Order = 52f;
			}
			else{
				popUpText1.Text = line1;
				popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f);
				popUpText1.Layer = 12;
				popUpText1.Order = 52f;
			}
			
			if(popUpText2 == null){
				popUpText2 = textManager.CreateString(line2, 0, TextAnchor.UpperLeft);
				popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 2;
				popUpText2.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				popUpText2.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				popUpText2.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				popUpText2.Layer = 12;
				popUpText2.Order = 52f;
			}
			else{
				popUpText2.Text = line2;
				popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 2;
				popUpText2.Layer = 12;
				popUpText2.Order = 52f;
			}
			
			if(popUpText3 == null){
				popUpText3 = textManager.CreateString(line3, 0, TextAnchor.UpperLeft);
				popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 3;
				popUpText3.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				popUpText3.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				popUpText3.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				popUpText3.Layer = 12;
				popUpText3.Order = 52f;
			}
			else{
				popUpText3.Text = line3;
				popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 3;
				popUpText3.Layer = 12;
				popUpText3.Order = 52f;
			}
			
			if(popUpText4 == null){
				popUpText4 = textManager.CreateString(line4, 0, TextAnchor.UpperLeft);
				popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 4;
				popUpText4.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				popUpText4.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				popUpText4.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				popUpText4.Layer = 12;
				popUpText4.Order = 52f;
			}
			else{
				popUpText4.Text = line4;
				popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 4;
				popUpText4.Layer = 12;
				popUpText4.Order = 52f;
			}
			
			if(popUpText5 == null){
				popUpText5 = textManager.CreateString(line5, 0, TextAnchor.UpperLeft);
				popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 5;
				popUpText5.Scale = Vector2.right * .8f * Constants.FontScale.x + Vector2.up * .8f * Constants.FontScale.y;
				popUpText5.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				popUpText5.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				popUpText5.Layer = 12;
				popUpText5.Order = 52f;
			}
			else{
				popUpText5.Text = line5;
				popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 5;
				popUpText5.Layer = 12;
				popUpText5.Order = 52f;
			}
			
			// The yes and no labels are created once, on the first pop-up. hidePopup relies on
			// them existing.
			if(yesText == null){
				yesText = textManager.CreateString("Yes", 0, TextAnchor.UpperLeft);
				yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
				yesText.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				yesText.Scale = Vector2.right * .66f * Constants.FontScale.x + Vector2.up * .66f * Constants.FontScale.y;
				yesText.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				yesText.Order = 52f;
				yesText.Layer = 12;
			}
			if(noText == null){
				currentNoTextPos = noTextPos;
				noText = textManager.CreateString("No", 0, TextAnchor.UpperLeft);
				noText.Position = buttonNoPos + currentNoTextPos;
				noText.Spacing = Vector2.right * (-20f) + Vector2.up * (-10f);
				noText.Scale = Vector2.right * .66f * Constants.FontScale.x + Vector2.up * .66f * Constants.FontScale.y;
				noText.CharacterOffset = Rect.MinMaxRect(0, 2, 0 , 12);
				noText.Order = 52f;
				noText.Layer = 12;
			}
			
			// Normal pop-ups show both buttons. cantConnect shows only the no-slot button,
			// labelled "Cancel" and placed with cancelTextPos.
			if(type != PopUpType.cantConnect){
				
				yesActive = true;
				buttonYes.Position = buttonYesPos;
				yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
				yesText.Text = "Yes";
				yesText.Layer = 12;
				yesText.Order = 52f;
				
				currentNoTextPos = noTextPos;
				noActive = true;
				buttonNo.Position = buttonNoPos;
				noText.Position = buttonNoPos + currentNoTextPos;
				noText.Text = "No";
				noText.Layer = 12;
				noText.Order = 52f;
			}
			else{
				yesActive = false;
				buttonYes.Position = offScreenPos;
				yesText.Position = offScreenPos;
				
				currentNoTextPos = cancelTextPos;
				noActive = true;
				buttonNo.Position = buttonNoPos;
				noText.Position = buttonNoPos + currentNoTextPos;
				noText.Text = "Cancel";
				noText.Layer = 4;
			}
			// Darken moves to the origin behind the pop-up. Clearing buttonsActive stops menu
			// taps, highlights and the samurai drag until hidePopup.
			darken.Position = Vector2.zero;
			
			buttonsActive = false;
			
			// Set last; Update's pop-up handling keys off this value.
			currentPopupType = type;
		}
		
		/// <summary>
		/// Parks every pop-up part, re-enables the menu, disables yes and no, sends darken back two
		/// widths left and resets the type to none. It needs yesText and noText, which exist once
		/// any pop-up has been shown.
		/// </summary>
		private void hidePopup(){
			popUpBG.Position = Constants.offScreenPos;
			if(popUpText1 != null){
				popUpText1.Position = Constants.offScreenPos;
			}
			if(popUpText2 != null){
				popUpText2.Position = Constants.offScreenPos;
			}
			if(popUpText3 != null){
				popUpText3.Position = Constants.offScreenPos;
			}
			if(popUpText4 != null){
				popUpText4.Position = Constants.offScreenPos;
			}
			if(popUpText5 != null){
				popUpText5.Position = Constants.offScreenPos;
			}
			buttonYes.Position = Constants.offScreenPos;
			yesText.Position = Constants.offScreenPos;
			buttonNo.Position = Constants.offScreenPos;
			noText.Position = Constants.offScreenPos;
			
			buttonsActive = true;
			yesActive = false;
			noActive = false;
			darken.Position = offScreenPos - Vector2.right * Screen.width;
			
			currentPopupType = PopUpType.none;
		}
		
		
		/**
		* DisplayCache - displays the cache image, cut by the given texture rectangle,
		* using the CacheMat material. The sprite starts above the top of the screen.
		* 
		* @texRect	Rect, the texture rectangle to cut with.
		*/
		public void DisplayCache(Rect texRect){
			
			// Scale factors compare SpriteMaterial's main texture size with the rectangle. With a
			// 1024 x 1024 texture and a 512 x 128 rectangle at the origin, scaleX is 2 and scaleY
			// is 8, so (0,0)–(512,128) becomes (0,0)–(1024,1024), the texture's full size, before
			// GetSprite is called. The CacheMat material is applied afterwards.
			if(Constants.CacheMat != null){
				
				float scaleX = SpriteMaterial.GetTexture("_MainTex").width / texRect.width;
				float scaleY = SpriteMaterial.GetTexture("_MainTex").height / texRect.height;
				
				motdSprite = GetSprite(Rect.MinMaxRect(texRect.xMin * scaleX, texRect.yMin * scaleY, texRect.xMax * scaleX, texRect.yMax * scaleY));
				// The starting y is Screen.height plus 1.5 sprite heights, using the size
				// GetSprite gave, since the real size is set just after.
				motdSprite.Position = Vector2.up * (Screen.height + (motdSprite.Size.y * 1.5f));
				
				// The image shrinks by FontScale only when both axes are below 1; otherwise it
				// keeps the rectangle's own pixel size.
				if(Constants.FontScale.x < 1 && Constants.FontScale.y < 1){
					motdSprite.Size = new Vector2(texRect.width * Constants.FontScale.x, texRect.height * Constants.FontScale.y);
				}
				else{
					motdSprite.Size = new Vector2(texRect.width, texRect.height);
				}
				
				motdSprite.gObject.renderer.material = Constants.CacheMat;
			}
		}
		
		/// <summary>
		/// Over half a second it lerps the image, centred across the width, from 1.5 heights past
		/// Screen.height to Screen.height minus its height, and stores that end spot in motdPos for
		/// HideButtons. At 640 wide, a 400-wide image sits at x 120. With no cached image it does
		/// nothing, and Update keeps calling it.
		/// </summary>
		private void ShowMotd(){//present animations
			if(motdDisplayTime <= .5f && motdSprite != null){
				motdDisplayTime += Time.deltaTime;
				
				motdPos = Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height - motdSprite.Size.y);
				motdSprite.Position = Vector2.Lerp(Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height + (motdSprite.Size.y * 1.5f)), Vector2.right * (Screen.width / 2f - motdSprite.Size.x / 2) + Vector2.up * (Screen.height - (motdSprite.Size.y)), (motdDisplayTime / .5f));
				
				if(motdDisplayTime >= .5f){
					motdDisplayed = true;
				}
			}
		}

		#endregion
	}
}

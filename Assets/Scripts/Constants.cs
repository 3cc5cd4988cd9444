/*
 * Holds game-wide static state: feature flags, screen scaling, layer numbers, references to scene
 * components, audio sources and clips, prefabs, materials and achievement ids. Initialize fills
 * most of it. It finds scene objects by name, loads assets from Resources and sets the high-score
 * announcement flag from the current game mode, so it must run once the scene holding those named
 * objects is loaded. UpdateAudioSources, PauseSFX and UnPauseSFX then act on the sources
 * Initialize assigned. PauseSFX records which sources were playing so that UnPauseSFX restarts
 * only those. LoadCacheData builds a material from an image map and passes its area to the main
 * menu.
 */
using System;
using UnityEngine;

namespace IxvaLia
{
	/// <summary>
	/// Static, so every field is shared across scenes and keeps its value until reassigned;
	/// Initialize resets Paused but leaves flags such as PaidMode or CurrentGameMode as they are.
	/// </summary>
	public static class Constants
	{
        public static Category initialShopCategory;
		public static bool BillingSupported = false;
		public static bool PaidMode = false;
		public static bool ReviewMode = false;
		public static bool PowerupsUnlockedMode = false;
		public static bool DebugMode = false;
		public static float AccelerometerDirection = 1f;
		
		public static int ModeCost = 10000;
		
		/// <summary>
		/// Adding Vector2.right * 640 and Vector2.up * 960 gives (640, 960), the reference
		/// resolution the scale factors below divide by.
		/// </summary>
		public static Vector2 TargetScreenRes = Vector2.right * 640f + Vector2.up * 960f;
		/// <summary>
		/// Ratio of the actual screen to the 640x960 reference on each axis. For example, a 320x480
		/// screen gives (0.5, 0.5) and a 1280x1920 screen gives (2, 2). The value is computed once,
		/// when the class is first used, so a later change in screen size is not reflected.
		/// </summary>
		public static Vector2 FontScale = Vector2.right * (Screen.width/640f) + Vector2.up * (Screen.height * 1f/960f);
		
		/// <summary>
		/// Initialize's switch has no case for unset, so while the mode is unset
		/// shouldAnnounceHighscore keeps whatever value it had.
		/// </summary>
		public static GameMode CurrentGameMode = GameMode.unset;
		
		public static float HarmonyTimeLimit = 120f;
		
		/// <summary>
		/// 512 is 1 &lt;&lt; 9, the bit for VeggieLayer in a Unity layer mask. Changing VeggieLayer
		/// without changing this mask makes the two disagree.
		/// </summary>
		public static int VeggieCollisionMask = 512;	
		public static int VeggieLayer = 9;
		public static int ItemLayer = 11;
		public static int CullLayer = 20;
		
		/// <summary>
		/// These scene component references stay null until Initialize finds them by object name.
		/// </summary>
		public static Avatar Player;
		public static PlayerInput pInput;
        public static ComboAnnouncer CAnnouncer;
        public static PointDisplay PDisplay;
        public static PUDisplay PowerUpDisplay;
        public static PUDisplay PauseButton;
		public static PUText PowerupText;
        /// <summary>
        /// Initialize sets this back to false, so each run of Initialize starts unpaused.
        /// </summary>
        public static bool Paused = false;
		
		public static AudioSource SFXSource;
		public static AudioSource SFXPowerupSource;
		public static AudioSource SFXHazardSource;
		/// <summary>
		/// The WasPlaying flags are written by PauseSFX just before it pauses each source, and read
		/// by UnPauseSFX to decide which sources to restart.
		/// </summary>
		private static bool SFXSourceWasPlaying = false;
		private static bool SFXPowerupSourceWasPlaying = false;
		private static bool SFXHazardSourceWasPlaying = false;
		public static AudioSource SFXCutSource;
		private static bool SFXCutSourceWasPlaying = false;
		public static AudioSource SFXSwooshSource;
		private static bool SFXSwooshSourceWasPlaying = false;
		public static AudioSource SFXWhiffSource;
		private static bool SFXWhiffSourceWasPlaying = false;
		public static AudioSource SFXSelectSource;
		private static bool SFXSelectSourceWasPlaying = false;
		/// <summary>
		/// This source has no WasPlaying flag, and PauseSFX and UnPauseSFX leave it alone. Only
		/// UpdateAudioSources acts on it, by muting.
		/// </summary>
		public static AudioSource SFXRSGSource;
		
		public static AudioClip SFXBomb;
		public static AudioClip SFXDragon;
		public static AudioClip SFXLeaf;
		public static AudioClip SFXTea;
        public static AudioClip SFXWhirlwind;
        public static AudioClip SFXWhirlwindLoop;
        public static AudioClip SFXOni;
		
		public static AudioClip SFXMenuButton;
		public static AudioClip SFXPlayerStart;
		
		public static AudioClip SFXScratchAction;
		public static AudioClip SFXScratchWinRevive;
		public static AudioClip SFXScratchWinPoints;
		public static AudioClip SFXScratchLose;
		
		public static AudioClip SFXSpin;
		public static AudioClip SFXSpinLoop;
		public static AudioClip SFXJump;
		/// <summary>
		/// Fixed sizes of 4 and 3 match the indexed loads in Initialize; an index past the array
		/// size there would throw IndexOutOfRangeException.
		/// </summary>
		public static AudioClip[] SFXCuts = new AudioClip[4];
		public static AudioClip[] SFXSwooshes = new AudioClip[3];
		public static AudioClip SFXOverhangHit;
		public static AudioClip SFXVegSelect1;
		public static AudioClip SFXKoto1;
		public static AudioClip SFXKoto3;
		public static AudioClip SFXDeath;
		public static AudioClip SFXPoison;
        public static AudioClip SFXPoisonBreak;
		public static AudioClip SFXPowerUp;
		public static AudioClip SFXBoost;
		public static AudioClip SFXBoostReady;
		public static AudioClip SFXCoin;
		public static AudioClip SFXScratchPowerup;
		public static AudioClip SFXButton;
		public static AudioClip SFXLoseLife;
        public static AudioClip SFXHighscore;
        public static AudioClip SFXCantBuy;
		public static AudioClip SFXChainBreak;
		
		public static AudioClip MusicHardcore;
		public static AudioClip MusicHarmony;
		/// <summary>
		/// Only muting in UpdateAudioSources reaches this source; PauseSFX and UnPauseSFX do not
		/// pause or restart it.
		/// </summary>
		public static AudioSource MusicSource;
		public static bool PlayMusic = true;
		public static bool PlaySound = true;
		/// <summary>
		/// 0.1 holds only until Initialize runs, which replaces it with the volume already set on
		/// the MusicSource component.
		/// </summary>
		public static float MusicVolume = 0.1f;
        /// <summary>
        /// Initialize sets this from the stored best score for the current mode: true only when
        /// that score is nonzero.
        /// </summary>
        public static bool shouldAnnounceHighscore = false;

		/// <summary>
		/// Loaded without a type filter, so these hold plain UnityEngine.Object values. A missing
		/// resource path leaves the field null rather than throwing.
		/// </summary>
		public static UnityEngine.Object broccoliSlicedPrefab;
		public static UnityEngine.Object cabbageSlicedPrefab;
		public static UnityEngine.Object carrotSlicedPrefab;
		public static UnityEngine.Object cornSlicedPrefab;
		public static UnityEngine.Object eggplantSlicedPrefab;
		public static UnityEngine.Object onionSlicedPrefab;
		public static UnityEngine.Object peapodSlicedPrefab;
		public static UnityEngine.Object pepperSlicedPrefab;
		public static UnityEngine.Object potatoSlicedPrefab;
		public static UnityEngine.Object squashSlicedPrefab;
		
		public static UnityEngine.Object bombPrefab;
		public static UnityEngine.Object effectBomb;
		public static UnityEngine.Object oniPrefab;
		public static UnityEngine.Object leftOniPrefab;
        public static UnityEngine.Object poisonWholePrefab;
        public static UnityEngine.Object leftPoisonPrefab;
        public static UnityEngine.Object leafPrefab;
		public static UnityEngine.Object leftLeafPrefab;
		public static UnityEngine.Object dragonPrefab;
		public static UnityEngine.Object leftDragonPrefab;
		public static UnityEngine.Object teaPrefab;
		public static UnityEngine.Object leftTeaPrefab;
		public static UnityEngine.Object whirlwindPrefab;
		public static UnityEngine.Object leftWhirlwindPrefab;
		public static UnityEngine.Object chancePrefab;
		public static UnityEngine.Object coinPrefab;
		public static UnityEngine.Object boostPrefab;
		public static UnityEngine.Object extraTimePrefab;
		public static UnityEngine.Object extraLifePrefab;
		public static UnityEngine.Object leftChancePrefab;
		public static UnityEngine.Object overhangPrefab;
		public static UnityEngine.Object leftOverhangPrefab;
		
		/// <summary>
		/// Filled from the resources named PowerupNode and HazardNode.
		/// </summary>
		public static UnityEngine.Object powerupPrefab;
		public static UnityEngine.Object hazardPrefab;
		
		public static Material Main_Assets_Mat;
		public static Material Main_Assets_Selected_Mat;
		public static Material transparentsMat;
		public static Material scratch_it_mat;
		public static Material darkenMat;
		public static Material LoadingMat;
		public static Material MenuButtonMat;
		public static Material MenuBGMat;
		public static Material TextMat;
		public static Material TextMatBlack;
		public static TextAsset CharacterMap;
		public static Material GUIMat;
		public static Material TutorialMat;
		public static Material PUIconsMat;
		public static Material LargeBannerMat;
		public static Material HarmonyMat;
		public static Material PrecisionMat;
		public static Material GreenTextMat;
		public static Material RedTextMat;
		public static Material SliceMat;
		public static Material SlicePlaneMat;
		public static Material BombMat;
		public static Material BoostButtonMat;
		public static Material ComboMat;
		/// <summary>
		/// CacheMat and CacheImageMap stay null until LoadCacheData receives a non-null map.
		/// </summary>
		public static Material CacheMat;
		public static ImageMapData CacheImageMap;
		/// <summary>
		/// x is minus the screen width, read when the class is first used. A 640-wide screen gives
		/// (-640, 0), one full screen left of the origin.
		/// </summary>
		public static Vector2 offScreenPos = Vector2.right * -1 * Screen.width;
		
		/// <summary>
		/// Each GameObject.Find returns null if no object has that name, and the GetComponent call
		/// chained on it then throws a NullReferenceException, so every named object must exist in
		/// the loaded scene. Asset loads behave differently: a missing path only leaves its field
		/// null.
		/// </summary>
		public static void Initialize()
		{
			Paused = false;
			// Both Avatar and PlayerInput are taken from the same Samurai object, so that one
			// object must carry both components.
			Player = GameObject.Find("Samurai").GetComponent<Avatar>();
			pInput = GameObject.Find("Samurai").GetComponent<PlayerInput>();
            CAnnouncer = GameObject.Find("ComboAnnouncer").GetComponent<ComboAnnouncer>();
            PDisplay = GameObject.Find("Points").GetComponent<PointDisplay>();
			
			SFXSource = GameObject.Find("SFXSource").GetComponent<AudioSource>();
			SFXCutSource = GameObject.Find("SFXCutSource").GetComponent<AudioSource>();
			SFXSwooshSource = GameObject.Find("SFXSwooshSource").GetComponent<AudioSource>();
			SFXPowerupSource = GameObject.Find("SFXPowerupSource").GetComponent<AudioSource>();
			SFXHazardSource = GameObject.Find("SFXHazardSource").GetComponent<AudioSource>();
			SFXWhiffSource = GameObject.Find("SFXWhiffSource").GetComponent<AudioSource>();
			SFXSelectSource = GameObject.Find("SFXSelectSource").GetComponent<AudioSource>();
			SFXRSGSource = GameObject.Find("SFXRSGSource").GetComponent<AudioSource>();
			
            PauseButton = GameObject.Find("PowerUpDisplay").GetComponent<PUDisplay>();
			PowerUpDisplay = GameObject.Find("PowerUpDisplay").GetComponent<PUDisplay>();
			PowerupText = GameObject.Find("PowerupText").GetComponent<PUText>();
			
			// Resources.Load returns null for a missing path, and casting null to AudioClip
			// succeeds, so a missing clip shows up only later as a null clip.
			SFXBomb = (AudioClip)Resources.Load("SFX/bomb",typeof(AudioClip));
			SFXDragon = (AudioClip)Resources.Load("SFX/dragon",typeof(AudioClip));
			SFXLeaf = (AudioClip)Resources.Load("SFX/leaf",typeof(AudioClip));
			SFXTea = (AudioClip)Resources.Load("SFX/tea",typeof(AudioClip));
            SFXWhirlwind = (AudioClip)Resources.Load("SFX/tornado_new",typeof(AudioClip));
            SFXWhirlwindLoop = (AudioClip)Resources.Load("SFX/tornado_loop",typeof(AudioClip));
            SFXOni = (AudioClip)Resources.Load("SFX/oni",typeof(AudioClip));
			
			
			SFXMenuButton = (AudioClip)Resources.Load("SFX/menubutton",typeof(AudioClip));
			SFXPlayerStart = (AudioClip)Resources.Load("SFX/player start",typeof(AudioClip));
			
			SFXScratchAction = (AudioClip)Resources.Load("SFX/scratchAction",typeof(AudioClip));
			SFXScratchWinRevive = (AudioClip)Resources.Load("SFX/scratchWinLife",typeof(AudioClip));
			SFXScratchWinPoints = (AudioClip)Resources.Load("SFX/scratchWinMoney",typeof(AudioClip));
			SFXScratchLose = (AudioClip)Resources.Load("SFX/scratchLose",typeof(AudioClip));
			
			SFXSpin = (AudioClip)Resources.Load("SFX/spin2",typeof(AudioClip));
			SFXSpinLoop = (AudioClip)Resources.Load("SFX/spinloop",typeof(AudioClip));
			SFXJump = (AudioClip)Resources.Load("SFX/jump",typeof(AudioClip));
			SFXCuts[0] = (AudioClip)Resources.Load("SFX/cut_0" ,typeof(AudioClip));
			SFXCuts[1] = (AudioClip)Resources.Load("SFX/cut_1" ,typeof(AudioClip));
			SFXCuts[2] = (AudioClip)Resources.Load("SFX/cut_2" ,typeof(AudioClip));
			SFXCuts[3] = (AudioClip)Resources.Load("SFX/cut_3" ,typeof(AudioClip));
			SFXSwooshes[0] = (AudioClip)Resources.Load("SFX/swoosh_1" ,typeof(AudioClip));
			SFXSwooshes[1] = (AudioClip)Resources.Load("SFX/swoosh_2" ,typeof(AudioClip));
			SFXSwooshes[2] = (AudioClip)Resources.Load("SFX/swoosh_3" ,typeof(AudioClip));
			SFXOverhangHit = (AudioClip)Resources.Load("SFX/overhang_hit" ,typeof(AudioClip));
			SFXVegSelect1 = (AudioClip)Resources.Load("SFX/veggiSelect",typeof(AudioClip));
			SFXDeath = (AudioClip)Resources.Load("SFX/death",typeof(AudioClip));
			SFXPoison = (AudioClip)Resources.Load("SFX/poison",typeof(AudioClip));
            SFXPoisonBreak = (AudioClip)Resources.Load("SFX/poison_break",typeof (AudioClip));
			SFXPowerUp = (AudioClip)Resources.Load("SFX/powerUp",typeof(AudioClip));
			SFXBoost = (AudioClip)Resources.Load("SFX/boostButton",typeof(AudioClip));
			SFXBoostReady = (AudioClip)Resources.Load("SFX/boostReady",typeof(AudioClip));
			SFXCoin = (AudioClip)Resources.Load("SFX/coin",typeof(AudioClip));
			SFXKoto1 = (AudioClip)Resources.Load("SFX/koto1",typeof(AudioClip));
			SFXKoto3 = (AudioClip)Resources.Load("SFX/koto3",typeof(AudioClip));
			SFXScratchPowerup = (AudioClip)Resources.Load("SFX/scratchIt_powerup",typeof(AudioClip));
			SFXButton = (AudioClip)Resources.Load("SFX/menubutton",typeof(AudioClip));
			SFXLoseLife = (AudioClip)Resources.Load("SFX/loseLife",typeof(AudioClip));
			SFXHighscore = (AudioClip)Resources.Load("SFX/highscore",typeof(AudioClip));
			SFXCantBuy = (AudioClip)Resources.Load("SFX/cantBuy",typeof(AudioClip));
			SFXChainBreak = (AudioClip)Resources.Load("SFX/chainBreak",typeof(AudioClip));
			
			MusicHardcore = (AudioClip)Resources.Load("Music/Hardcore",typeof(AudioClip));
			MusicHarmony = (AudioClip)Resources.Load("Music/Harmony",typeof(AudioClip));
			
			MusicSource = GameObject.Find("MusicSource").GetComponent<AudioSource>();
			// Read before the clip is assigned, so MusicVolume holds the volume configured on the
			// scene's MusicSource and replaces the 0.1 default.
			MusicVolume = MusicSource.volume;
			// Only assigns the clip; nothing here calls Play, so playback has to be started
			// elsewhere.
			MusicSource.clip = (AudioClip)Resources.Load("Music/Veggie Samurai 2 - Gameplay",typeof(AudioClip));
			
			broccoliSlicedPrefab = Resources.Load("broccoliSlicedPrefab");
			cabbageSlicedPrefab = Resources.Load("cabbageSlicedPrefab");
			carrotSlicedPrefab = Resources.Load("carrotSlicedPrefab");
			cornSlicedPrefab = Resources.Load("cornSlicedPrefab");
			eggplantSlicedPrefab = Resources.Load("eggplantSlicedPrefab");
			onionSlicedPrefab = Resources.Load("onionSlicedPrefab");
			peapodSlicedPrefab = Resources.Load("peapodSlicedPrefab");
			pepperSlicedPrefab = Resources.Load("pepperSlicedPrefab");
			potatoSlicedPrefab = Resources.Load("potatoSlicedPrefab");
			squashSlicedPrefab = Resources.Load("squashSlicedPrefab");
			
			bombPrefab = Resources.Load("bombPrefab");
			effectBomb = Resources.Load("effectBomb");
			oniPrefab = Resources.Load("oniPrefab");
            poisonWholePrefab = Resources.Load("poisonWholePrefab");
            leafPrefab = Resources.Load("leafPrefab");
			leftLeafPrefab = Resources.Load("leftLeafPrefab");
			dragonPrefab = Resources.Load("dragonPrefab");
			leftDragonPrefab = Resources.Load("leftDragonPrefab");
			teaPrefab = Resources.Load("teaPrefab");
			leftTeaPrefab = Resources.Load("leftTeaPrefab");
			whirlwindPrefab = Resources.Load("whirlwindPrefab");
			leftWhirlwindPrefab = Resources.Load("leftWhirlwindPrefab");
			// The resource is named scratchitPrefab while the field is named chancePrefab; the
			// same pairing applies to the left variant on the next line.
			chancePrefab = Resources.Load("scratchitPrefab");
			leftChancePrefab = Resources.Load("leftScratchitPrefab");
			coinPrefab = Resources.Load("CoinPrefab");
			boostPrefab = Resources.Load("boostPrefab");
			extraTimePrefab = Resources.Load("extraTimePrefab");
			extraLifePrefab = Resources.Load("extraLifePrefab");
			overhangPrefab = Resources.Load("Overhang_prefab");
			leftOverhangPrefab = Resources.Load("leftOverhangPrefab");
			
			// Node prefabs loaded from PowerupNode and HazardNode.
			powerupPrefab = Resources.Load("PowerupNode");
			hazardPrefab = Resources.Load("HazardNode");
			
			scratch_it_mat = (Material)Resources.Load("scratch_it_mat",typeof(Material));
			MenuButtonMat = (Material)Resources.Load("Menu/TitleMenu",typeof(Material));
			MenuBGMat = (Material)Resources.Load("Menu/MenuBG",typeof(Material));
			TextMat = (Material)Resources.Load("circlineMat",typeof(Material));
			TextMatBlack = (Material)Resources.Load("circlineMat",typeof(Material));
			CharacterMap = (TextAsset)Resources.Load("circline36",typeof(TextAsset));
			Main_Assets_Mat = (Material)Resources.Load("main_assets",typeof(Material));
			Main_Assets_Selected_Mat = (Material)Resources.Load("main_assets_selected",typeof(Material));
			GUIMat = (Material)Resources.Load("gui_Mat",typeof(Material));
			TutorialMat = (Material)Resources.Load("Menu/TutorialMat",typeof(Material));
			LoadingMat = (Material)Resources.Load("Menu/LoadingMat",typeof(Material));
			darkenMat = (Material)Resources.Load("halfBlack",typeof(Material));
			transparentsMat = (Material)Resources.Load("transparentsMat",typeof(Material));
			PUIconsMat = (Material)Resources.Load("PUIconsMat",typeof(Material));
			LargeBannerMat = (Material)Resources.Load("Menu/LargeBannerMat",typeof(Material));
			HarmonyMat = (Material)Resources.Load("HarmonyMat",typeof(Material));
			PrecisionMat = (Material)Resources.Load("PrecisionMat",typeof(Material));			
			GreenTextMat = (Material)Resources.Load("circlineGreen",typeof(Material));
			RedTextMat = (Material)Resources.Load("circlineRed",typeof(Material));
			SliceMat = (Material)Resources.Load("slice",typeof(Material));
			SlicePlaneMat = (Material)Resources.Load("slicePlane",typeof(Material));
			BombMat = (Material)Resources.Load("bombMat",typeof(Material));
			BoostButtonMat = (Material)Resources.Load("boostButtonMat",typeof(Material));
			ComboMat = (Material)Resources.Load("combo_Mat",typeof(Material));
			
			// A nonzero stored best score for the current mode means there is a score to beat. For
			// example, pHighestPointsHardcore = 0 gives false, and 1500 gives true. FreePlay
			// always gives false. Modes with no case here, such as unset, leave the flag
			// unchanged.
			switch(CurrentGameMode)
			{
				case GameMode.Samurai:
					shouldAnnounceHighscore = (AccountManager.pHighestPointsSamurai != 0);
					break;
				case GameMode.Hardcore:
					shouldAnnounceHighscore = (AccountManager.pHighestPointsHardcore != 0);
					break;
				case GameMode.Precision:
					shouldAnnounceHighscore = (AccountManager.pHighestPointsPrecision != 0);
					break;
				case GameMode.Match:
					shouldAnnounceHighscore = (AccountManager.pHighestPointsMatch != 0);
					break;
				case GameMode.Harmony:
					shouldAnnounceHighscore = (AccountManager.pHighestPointsHarmony != 0);
					break;
				case GameMode.FreePlay:
					shouldAnnounceHighscore = false;
					break;
			}
		}
		
		/// <summary>
		/// Mutes rather than stops, so sources keep their playback position while muted. PlayMusic
		/// controls only MusicSource, and PlaySound controls all eight SFX sources. Call this again
		/// after changing either flag so the change takes effect.
		/// </summary>
		public static void UpdateAudioSources()
		{
			MusicSource.mute = !PlayMusic;
			SFXSource.mute = !PlaySound;
			SFXCutSource.mute = !PlaySound;
			SFXSwooshSource.mute = !PlaySound;
			SFXPowerupSource.mute = !PlaySound;
			SFXHazardSource.mute = !PlaySound;
			SFXWhiffSource.mute = !PlaySound;
			SFXSelectSource.mute = !PlaySound;
			SFXRSGSource.mute = !PlaySound;
		}
		
		/// <summary>
		/// isPlaying is read before each Pause because a paused source reports false. Calling this
		/// twice in a row overwrites every flag with false, so a later UnPauseSFX would restart
		/// nothing. MusicSource and SFXRSGSource are not touched.
		/// </summary>
		public static void PauseSFX()
		{
			SFXSourceWasPlaying = SFXSource.isPlaying;
			SFXSource.Pause();
			SFXCutSourceWasPlaying = SFXCutSource.isPlaying;
			SFXCutSource.Pause();
			SFXSwooshSourceWasPlaying = SFXSwooshSource.isPlaying;
			SFXSwooshSource.Pause();
			SFXPowerupSourceWasPlaying = SFXPowerupSource.isPlaying;
			SFXPowerupSource.Pause();
			SFXHazardSourceWasPlaying = SFXHazardSource.isPlaying;
			SFXHazardSource.Pause();
			SFXWhiffSourceWasPlaying = SFXWhiffSource.isPlaying;
			SFXWhiffSource.Pause();
			SFXSelectSourceWasPlaying = SFXSelectSource.isPlaying;
			SFXSelectSource.Pause();
		}
		
		/// <summary>
		/// The flags are not cleared after use, so calling this twice without a PauseSFX in between
		/// calls Play again on the same sources.
		/// </summary>
		public static void UnPauseSFX()
		{
			if(SFXSourceWasPlaying) SFXSource.Play();
			if(SFXCutSourceWasPlaying) SFXCutSource.Play();
			if(SFXSwooshSourceWasPlaying) SFXSwooshSource.Play();
			if(SFXPowerupSourceWasPlaying) SFXPowerupSource.Play();
			if(SFXHazardSourceWasPlaying) SFXHazardSource.Play();
			if(SFXWhiffSourceWasPlaying) SFXWhiffSource.Play();
			if(SFXSelectSourceWasPlaying) SFXSelectSource.Play();
		}
		
		/// <summary>
		/// A null mapData is ignored entirely, leaving any earlier CacheMat and CacheImageMap as
		/// they were.
		/// </summary>
		public static void LoadCacheData(ImageMapData mapData)
		{
			if(mapData!=null){
				CacheImageMap = mapData;
				MenuMain menuScript = GameObject.Find("MenuMain").GetComponent<MenuMain>();
				// Each call creates a new Material from the sprite_shader resource and gives it
				// the map's texture.
				CacheMat = new Material((Shader)Resources.Load("sprite_shader",typeof(Shader)));
				CacheMat.mainTexture = mapData.MapTexture;
				// Covers the case where the MenuMain object is found but carries no MenuMain
				// component; the cache material is still set up even when nothing displays it.
				if(menuScript!=null)
				{
					menuScript.DisplayCache(mapData.ImageArea);
				}
			}
		}
		#region achievements
        /// <summary>
        /// Numeric achievement ids grouped by theme. Nothing in this class derives or checks them,
        /// so each value is used exactly as written.
        /// </summary>
        public static int ofFashionistaId = 1257582;
        public static int ofAmateurSamuraiId = 1257602;
        public static int ofElderSamuraiId = 1257612;
        public static int ofMasterSamuraiId = 1257622;
        public static int ofSamuraiMasterId = 1257632;
        public static int ofHarmonyMasterId = 1257642;
        public static int ofMatchMasterId = 1257962;
        public static int ofHardcoreMasterId = 1257652;
        public static int ofPrecisionMasterId = 1257662;

        public static int ofComboProficiencyId = 1257672;
        public static int ofComboExcellencyId = 1257682;
        public static int ofComboMasteryId = 1257692;

        public static int ofChainProficiencyId = 1257702;
        public static int ofChainExcellencyId = 1257712;
        public static int ofChainMasteryId = 1257722;

        public static int ofGettingAirId = 1257732;
        public static int ofHangTimeId = 1257742;
        public static int ofSpaceFlightId = 1257752;

        public static int ofAllPowerfulId = 1257762;
        public static int ofFleetOfFootId = 1257772;
        public static int ofMasochistId = 1257782;

        public static int ofCoinHunterMId = 1257802;
        public static int ofCoinHunterHId = 1257812;

        public static int ofBroccoliSamuraiId = 1257832;
        public static int ofDragonSamuraiId = 1257842;
        public static int ofDarkSamuraiId = 1257852;

        public static int ofFavoritismId = 1257862;
        public static int ofNepotismId = 1257872;

        public static int ofComebackKingId = 1257892;

        public static int ofRasputinId = 1257902;

        public static int ofFashionablyLateId = 1257912;

        public static int ofExplosivesExpertId = 1257922;

        public static int ofConsolationPrizeId = 1257932;
        public static int ofPlayingTheOddsId = 1257942;
#endregion
	}
}

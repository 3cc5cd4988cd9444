/*
 * Runs a shop screen where the player browses hats, suits and weapons, previews each choice on a
 * 3D character and spends SP on items not yet owned. Start builds every sprite and text once and
 * parks most of them at an offscreen position. Update then lays out and clips the scrolling item
 * list each frame. A released touch counts as a tap on a category, list slot, Buy, Back, Get SP or
 * popup button, while a held touch gives press feedback, scrolls the list or turns the character.
 * displayList and textList point at one category's icon and text arrays at a time, so slot i also
 * indexes that category's price, ownership and texture-rect arrays. Showing a popup turns off
 * every other button until hidePopup runs, and leaving the scene goes through loadLevel, which
 * plays the HideButtons animation during a one-second wait.
 */
using UnityEngine;
using System.Collections;

namespace IxvaLia
{
    /// <summary>
    /// Every sprite here comes from GetSprite with a texture rectangle and is shown or hidden only
    /// by setting its Position, so a sprite at offScreenPos counts as hidden. Hit tests compare
    /// Screen.height minus the touch y against sprite positions, so sprite y runs downward from the
    /// top of the screen.
    /// </summary>
    public sealed class MenuShop : SpriteManager
    {
        /// <summary>
        /// Set when a tap or hold lands on a button. During a hold it stops list scrolling and
        /// character rotation for that frame and is then cleared.
        /// </summary>
        bool touched_a_button;
		/// <summary>
		/// Together with touched_a_button, decides whether a release plays the click sound.
		/// </summary>
		bool playSound;

		/// <summary>
		/// Found by name in Start. Horizontal drags outside the list rotate it, and HideButtons
		/// moves it when hideSamurai is set.
		/// </summary>
		GameObject samurai;
		AudioSource sfxSource;
		AudioSource musicSource;

		/// <summary>
		/// Set from Input.mousePosition when touch 0 begins. The Buy and Get SP taps compare it
		/// with the release point and ignore releases that moved Screen.height/12 or more.
		/// </summary>
		Vector2 touchDown;
		Vector2 touchPos;
		Vector2 lastTouchPos;
		/// <summary>
		/// Set in the hold section on TouchPhase.Began. A list slot is only selected if the finger
		/// moved less than maxTouchMov between this point and touchUpPos.
		/// </summary>
		Vector2 touchDownPos;
		Vector2 touchUpPos;

		/// <summary>
		/// Read once from the character's Y rotation in Start.
		/// </summary>
		float targetRot;
		float LastIdleTime;
		float deltaPosX;
		float deltaPosY;
		/// <summary>
		/// Grows with Time.deltaTime while a touch is held and is reset to 0 on every handled
		/// release.
		/// </summary>
		float timeBeforeRelease = 10;

		AudioClip cantBuy;

		SpriteData BG;
		SpriteData board;
		SpriteData rope1;
		SpriteData rope2;
		SpriteData banner;
		SpriteData buttonWeapon;
		SpriteData buttonHead;
		SpriteData buttonSuit;
		SpriteData buttonBack;
		SpriteData buttonBuyEquip;
		StringInfo buyEquipText;
		SpriteData buttonGetSP;
		StringInfo buttonGetSPText;
		Vector2 buttonGetSPTextPosOffset;

		/// <summary>
		/// Vertical scroll of the list. It is zero or negative and is clamped in Update before any
		/// layout is done.
		/// </summary>
		float listOffset;
		SpriteData categorySelector;
		StringInfo theSelected;
		/// <summary>
		/// Number of non-null slots in displayList for the current category: 5 hats, 7 suits or 6
		/// weapons.
		/// </summary>
		int currentIconNum;

		/// <summary>
		/// yesActive and noActive decide whether the popup buttons respond to touch or get hover
		/// feedback.
		/// </summary>
		bool yesActive;
		bool noActive;
		/// <summary>
		/// PopUpType.none means no popup is showing. Any other value enables popup touch handling
		/// even while buttonsActive is false.
		/// </summary>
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
		/// Offset of the No label from its button. displayPopup sets it to noTextPos or to
		/// cancelTextPos, depending on whether the button reads "No" or "Cancel".
		/// </summary>
		Vector2 currentNoTextPos;

		SpriteData upArrow;
		SpriteData downArrow;

        /// <summary>
        /// Screen size read when the component is constructed. The readonly positions below are
        /// also fixed at that time and do not follow later resolution changes.
        /// </summary>
        float screenWidth = Screen.width, screenHeight = Screen.height;
        /// <summary>
        /// The background is 0.75 of the screen width and is centred, so x = w/2 - 0.375w = 0.125w.
        /// On a 768 px wide screen that gives x = 96.
        /// </summary>
        readonly Vector2 BGPos = Vector2.right * (Screen.width / 2f - (Screen.width * 0.75f) / 2) + Vector2.up * (Screen.height / 200f);
        /// <summary>
        /// Rect.MinMaxRect takes xMin, yMin, xMax, yMax. These rectangles are handed to GetSprite
        /// to choose the texture area.
        /// </summary>
        readonly Rect BGTexRect = Rect.MinMaxRect(243, 868, 698, 984);
        readonly Vector2 boardPos = Vector2.right * (Screen.width / 20f) + Vector2.up * ((Screen.height / 8f) + Screen.height /48f );
        readonly Rect boardTexRect = Rect.MinMaxRect(524, 15, 687, 728);
        readonly Vector2 rope1Pos = Vector2.right * (Screen.width / 12.75f) + Vector2.up * -2;
        /// <summary>
        /// The right rope sits one ninth of the width in from the right edge, for example 768 -
        /// 85.3 = 682.7.
        /// </summary>
        readonly Vector2 rope2Pos = Vector2.right * ((Screen.width - Screen.width / 9f) - 0) + Vector2.up * -2;
        readonly Rect ropeTexRect = Rect.MinMaxRect(528, 772, 568, 987);
        readonly Vector2 bannerPos = Vector2.right * (Screen.width / -19f) + Vector2.up * ((Screen.height / 3.4f) + Screen.height / 48f);
        readonly Rect bannerTexRect = Rect.MinMaxRect(108, 0, 512, 512);
		/// <summary>
		/// The three category buttons share y = 0.16 of the height. The weapon button starts at
		/// 0.175 of the width, 134.4 px on a 768 px screen.
		/// </summary>
		readonly Vector2 buttonWeaponPos = Vector2.right * (Screen.width * 0.25f - Screen.width * 0.075f) + Vector2.up * (Screen.height * 0.16f);
		readonly Rect buttonWeaponTexRect = Rect.MinMaxRect(213, 735, 345, 861);
        readonly Vector2 buttonHeadPos = Vector2.right * (Screen.width * 0.45f - Screen.width * 0.075f) + Vector2.up * (Screen.height * 0.16f);
		readonly Rect buttonHeadTexRect = Rect.MinMaxRect(360, 338, 475, 471);
        readonly Vector2 buttonSuitPos = Vector2.right * (Screen.width * 0.75f - Screen.width * 0.15f) + Vector2.up *  (Screen.height * 0.16f);
		readonly Rect buttonSuitTexRect = Rect.MinMaxRect(800, 623, 1002, 749);
		/// <summary>
		/// Back and Buy share a row one 14.8th of the height above the bottom edge. On a 1024 px
		/// tall screen that is y = 954.8.
		/// </summary>
		readonly Vector2 buttonBackPos = Vector2.right * (Screen.width / 30f) + Vector2.up * (Screen.height - (Screen.height / 14.8f) - 0);
		readonly Rect buttonBackTexRect = Rect.MinMaxRect(936, 473, 1017, 558);
		readonly Vector2 buttonBuyEquipPos = Vector2.right * (Screen.width / 6.5f) + Vector2.up * (Screen.height - (Screen.height / 14.8f) - 0);
		readonly Rect buttonBuyEquipTexRect = Rect.MinMaxRect(641, 922, 986, 1009);

		/// <summary>
		/// Get SP's resting position. Press feedback and PresentButtons move the sprite relative to
		/// this point.
		/// </summary>
		Vector2 buttonGetSPPos = Vector2.right * (Screen.width / 1.5f) + Vector2.up * (Screen.height / 3.4f + 20);
		Rect buttonGetSPTexRect = Rect.MinMaxRect(641, 922, 986, 1009);

		//Listado de skins primitivos, instanciados en el primer frame
        SpriteData[] displayList = new SpriteData[7];
		StringInfo[] textList = new StringInfo[7];

		/// <summary>
		/// One divider between each neighbouring pair of up to seven items.
		/// </summary>
		SpriteData[] dividerSprite = new SpriteData[6];
		readonly Rect dividerTexRect = Rect.MinMaxRect(13, 998, 166, 1015);
		/// <summary>
		/// The divider height is also the gap between list rows. Row i starts at i * (iconSize.y +
		/// dividerSize.y) below the list top plus listOffset.
		/// </summary>
		readonly Vector2 dividerSize = Vector2.right * (Screen.width / 5f) + Vector2.up * (Screen.height / 40f);

		/// <summary>
		/// Clip window for the list. On 768x1024 it spans x 153.6 to 281.6 and y 393.8 to 853.3.
		/// PresentButtons and HideButtons animate xMin and xMax, and the slot and divider positions
		/// follow it.
		/// </summary>
		Rect listRect = Rect.MinMaxRect(Screen.width / 5f, Screen.height / 2.6f, ((Screen.width / 6f) + (Screen.width / 5f)), (Screen.height / 1.2f));
		/// <summary>
		/// Texture rectangle for the highlight drawn behind the active category button.
		/// </summary>
		readonly Rect selecterTexRect = Rect.MinMaxRect(183, 766, 464, 889);

        /// <summary>
        /// True when the selected item is owned or nothing is selected. While true the Buy button
        /// stays offscreen.
        /// </summary>
        bool selectedOwned = true;

		//Hats (las gorras) con sus precios, información y dueño/no dueño
        SpriteData[] hatIcons = new SpriteData[5];
		/// <summary>
		/// Hat slot i is cast to (Hat)i when tapped, so this array order must match the Hat enum
		/// order.
		/// </summary>
		StringInfo[] hatText = new StringInfo[5];
		bool[] hatOwned= new bool[5];
		int[] hatPrice = new int[5];
		Rect[] hatTexRects = new Rect[5];

		//Trajes con sus precios, información y dueño/no dueño
        SpriteData[] suitIcons = new SpriteData[7];
		/// <summary>
		/// Suit slot i is cast to (Suit)i, so this order must match the Suit enum.
		/// </summary>
		StringInfo[] suitText = new StringInfo[7];
		bool[] suitOwned= new bool[7];
		int[] suitPrice = new int[7];
		Rect[] suitTexRects = new Rect[7];

		//Traje por defecto
        int previousSuit = 1;

		//Armas con sus precios, información y dueño/no dueño
		SpriteData[] weaponIcons = new SpriteData[6];
		/// <summary>
		/// Weapon slot i is cast to (Weapon)i, so this order must match the Weapon enum.
		/// </summary>
		StringInfo[] weaponText = new StringInfo[6];
		bool[] weaponOwned= new bool[6];
		int[] weaponPrice = new int[6];
        Rect[] weaponTexRects = new Rect[6];

        /// <summary>
        /// Cleared by displayPopup and set again by hidePopup. While false, only popup buttons
        /// react to taps and holds.
        /// </summary>
        bool buttonsActive = true;

        readonly Vector2 popUpBGPos = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.height / 6f);
		readonly Rect popUpBGTexRect = Rect.MinMaxRect(83, 322, 484, 862);

		readonly Vector2 buttonYesPos = Vector2.right * (Screen.width - Screen.width / 3.0f - Screen.width / 8.0f) + Vector2.up * (Screen.height / 1.5f);
		readonly Rect buttonYesTexRect = Rect.MinMaxRect(641, 922, 986, 1009);

		readonly Vector2 buttonNoPos = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 1.5f);
		readonly Rect buttonNoTexRect = Rect.MinMaxRect(641, 922, 986, 1009);

		/// <summary>
		/// Label offsets inside the No button. The Cancel label sits further left (Screen.width/80
		/// instead of /23).
		/// </summary>
		readonly Vector2 noTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
    	readonly Vector2 cancelTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);

		readonly Vector2 arrowSize = Vector2.right * (Screen.width / 25f) + Vector2.up * (Screen.height / 15f);
		readonly Rect arrowTexRect = Rect.MinMaxRect(716, 30, 776, 113);
		/// <summary>
		/// Same texture area as arrowTexRect but with yMin and yMax swapped.
		/// </summary>
		readonly Rect downArrowTexRect = Rect.MinMaxRect(716, 113, 776, 30);

		/// <summary>
		/// A square icon whose sides are both one fifth of the screen width, for example 153.6 px
		/// on a 768 px screen.
		/// </summary>
		readonly Vector2 iconSize = Vector2.right * (Screen.width / 5f) + Vector2.up * (Screen.width / 5f);
		/// <summary>
		/// (-Screen.width, 0). A sprite placed here is fully left of the screen and counts as
		/// hidden for this class.
		/// </summary>
		readonly Vector2 offScreenPos = Vector2.right * -1 * Screen.width;
		/// <summary>
		/// Scratch rectangles reused each frame so clipping does not allocate.
		/// </summary>
		Rect tempRect = new Rect();
		Rect tempUV = new Rect();

        /// <summary>
        /// Scale of the per-frame displacement in HideButtons. It is applied per frame, not per
        /// second.
        /// </summary>
        readonly float buttonSpeed = 15;
		/// <summary>
		/// HideButtons runs while this is at most -2.0, so starting from -2.95 the hide animation
		/// lasts about 0.95 s.
		/// </summary>
		float timeHiding = -2.95f;
		/// <summary>
		/// True from the start, so the intro slide-in runs during the first half second.
		/// </summary>
		bool presentButtons = true;
		/// <summary>
		/// Size of the Back button. Start shrinks it to Screen.width/12 when the width is exactly
		/// 768.
		/// </summary>
		Vector2 smallIconSize = Vector2.right * (Screen.width / 10f) + Vector2.up * (Screen.width / 10f);

        //Texts && Setting text & prices
		MenuShopText textManager;
        public StringInfo pPoints;
		IconType displayIconType;

		/// <summary>
		/// Last list slot selected by a tap. The Buy check, the popup cost line and the purchase
		/// all index the current category's arrays with it.
		/// </summary>
		int selectedIndex;
		/// <summary>
		/// Costume being previewed. Taps change one part at a time and pass all three parts to
		/// Costume.ChangeCostume.
		/// </summary>
		CostumeSet tempCostume; 

		/// <summary>
		/// Starts at 1 so no blink happens. Setting it to 0 starts a 0.5 s red/gray blink of the SP
		/// text.
		/// </summary>
		float cantBuyTime = 1;
        /// <summary>
        /// Momentum loses this fraction each time friction is applied, so 10 becomes 8.
        /// </summary>
        float scrollFriction = .2f;

		bool hideButtons = false;

        /// <summary>
        /// The loading banner slides out during the intro and back in during the hide animation.
        /// </summary>
        readonly Vector2 loadingbannerPos = Vector2.right * (Screen.width / -19f) + Vector2.up * ((Screen.height / 3.4f) + Screen.height / 48f);
		readonly Rect loadingBannerTexRect = Rect.MinMaxRect(216, 0, 1020, 1024);
        readonly Vector2 loadingBannerSize = Vector2.right * ((float)Screen.width * 0.5f) + Vector2.up * (Screen.height / 1.7f);

		/// <summary>
		/// Elapsed intro time, counted up to 0.5 s.
		/// </summary>
		float timePresenting;
		/// <summary>
		/// False during the intro and the hide animation. Category, Back, Buy and Get SP taps and
		/// their press feedback require it.
		/// </summary>
		bool buttonsVisible;

		/// <summary>
		/// Material for the SP text. Its _TintColor is gray normally and blinks red after a failed
		/// purchase.
		/// </summary>
		Material colorTextMat;
		/// <summary>
		/// The SP material swap and the Yes/No strings are set up once, on the first Update.
		/// </summary>
		bool textInitialized;

		/// <summary>
		/// Set by the Get SP tap so the hide animation also moves the character.
		/// </summary>
		bool hideSamurai;
		Vector3 samuraiOriginalPos;

		SpriteData darken;

		/// <summary>
		/// Per-frame list velocity left over from the last drag. It keeps scrolling the list after
		/// release and decays through scrollFriction.
		/// </summary>
		float scrollMomentum;

		/// <summary>
		/// GreenTextMat marks the selected item's label and TextMat restores the others.
		/// </summary>
		Material GreenTextMat, TextMat;

        /// <summary>
        /// Largest finger travel that still counts as a tap on a list slot, 19.2 px on a 768 px
        /// screen.
        /// </summary>
        readonly float maxTouchMov = Screen.width / 40f;

		/// <summary>
		/// Once a hold scrolls the list, later frames of that touch do not rotate the character,
		/// even if the finger leaves the list.
		/// </summary>
		bool touchedList;
        /// <summary>
        /// Turns the finger's vertical delta into list offset. A 20 px upward move becomes -15,
        /// which moves the rows up.
        /// </summary>
        readonly float touchCoeff = -0.75f;

        SpriteData loadingBanner;
        LoadingText textInstance;

        /// <summary>
        /// Restores the previous selection's label to TextMat, records the new one and makes it
        /// green. selectedIcon must not be null, because its material is changed without a check.
        /// </summary>
        void Select(StringInfo selectedIcon, bool owned)
		{
			if(theSelected != null)
			{
				theSelected.ChangeMaterial(TextMat);

			}
			theSelected = selectedIcon;
			selectedOwned = owned;
			theSelected.ChangeMaterial(GreenTextMat);
		}
		
		/// <summary>
		/// Clears the highlight and sets selectedOwned back to true so the Buy button hides.
		/// </summary>
		void Deselect()
		{
			if(theSelected != null)
			{
				theSelected.ChangeMaterial(TextMat);
			}
			theSelected = null;
			selectedOwned = true;
		}

		//A las selecciones iniciales, les asigna sus texturas y cuestiona si ya fueron compradas por el usuario
		void SetPrices()
		{
			// Base price per slot. Slot 0 of every category costs 0 and so starts owned. Hats have
			// five slots, suits seven and weapons six.
			hatPrice[0] = 0;
			suitPrice[0] = 0;
			weaponPrice[0] = 0;
			hatPrice[1] = 500;
			suitPrice[1] = 1000;
			weaponPrice[1] = 1000;
			hatPrice[2] = 1000;
			suitPrice[2] = 2000;
			weaponPrice[2] = 2000;
			hatPrice[3] = 3000;
			suitPrice[3] = 4000;
			weaponPrice[3] = 4000;
			hatPrice[4] = 4000;
			suitPrice[4] = 8000;
			weaponPrice[4] = 6000;
			suitPrice[5] = 12000;
			weaponPrice[5] = 8000;
			suitPrice[6] = 25000;

			// Zeroes the price of every item the account already owns. Start then treats price 0
			// as owned. The AccountManager arrays must not be longer than the local price arrays.
			for(int i = 0; i < AccountManager.hatsOwned.Length; i++)
			{
				if(AccountManager.hatsOwned[i])
				{
					hatPrice[i] = 0;
				}
			}
			
			for(int i = 0; i < AccountManager.suitsOwned.Length; i++)
			{
				if(AccountManager.suitsOwned[i])
				{
					suitPrice[i] = 0;
				}
			}
			
			for(int i = 0; i < AccountManager.weaponsOwned.Length; i++)
			{
				if(AccountManager.weaponsOwned[i])
				{
					weaponPrice[i] = 0;
				}
			}

			//hats
			hatTexRects[0] = Rect.MinMaxRect(677, 631, 750, 709);
			hatTexRects[1] = Rect.MinMaxRect(482, 631, 565, 709);
			hatTexRects[2] = Rect.MinMaxRect(578, 631, 657, 709);
			hatTexRects[3] = Rect.MinMaxRect(789, 819, 922, 899);
			hatTexRects[4] = Rect.MinMaxRect(678, 810, 779, 887);

			//suits
			suitTexRects[0] = Rect.MinMaxRect(647, 733, 737, 805);
			suitTexRects[1] = Rect.MinMaxRect(738, 733, 828, 805);
			suitTexRects[2] = Rect.MinMaxRect(835, 733, 925, 805);
			suitTexRects[3] = Rect.MinMaxRect(928, 737, 1018, 810);
			suitTexRects[4] = Rect.MinMaxRect(581, 813, 672, 890);
			suitTexRects[5] = Rect.MinMaxRect(492, 813, 578, 890);
			suitTexRects[6] = Rect.MinMaxRect(843, 637, 915, 717);

			//weapons
			weaponTexRects[0] = Rect.MinMaxRect(78, 898, 144, 976);
			weaponTexRects[1] = Rect.MinMaxRect(4, 898, 69, 976);
			weaponTexRects[2] = Rect.MinMaxRect(236, 898, 308, 976);
			weaponTexRects[3] = Rect.MinMaxRect(314,898, 387, 976);
			weaponTexRects[4] = Rect.MinMaxRect(392, 898, 460, 976);
			weaponTexRects[5] = Rect.MinMaxRect(151, 898, 228, 976);
		}

        /// <summary>
        /// Sets up the whole screen once. SetPrices has to run before the icon loops because
        /// ownership is taken from a price of 0, and every sprite is created offscreen or at its
        /// final place before PresentButtons animates it.
        /// </summary>
        void Start()
		{
			Costume.Initialize();

			GreenTextMat = (Material)Resources.Load("circlineGreen", typeof(Material));
			TextMat = (Material)Resources.Load("circlineMat", typeof(Material));
			(colorTextMat = (Material)Resources.Load("colorTextMat", typeof(Material))).SetColor("_TintColor", Color.gray);

			cantBuy = (AudioClip)Resources.Load("SFX/cantBuy", typeof(AudioClip));
            // On a 768 px wide screen the Back icon becomes 64 px instead of 76.8 px.
            if(Screen.width == 768)
            {
                smallIconSize = Vector2.right * (Screen.width / 12f) + Vector2.up * (Screen.width / 12f);
            }

			// The text factory is found by object name. Every StringInfo on this screen comes from
			// it.
			textManager = GameObject.Find("MenuShopText").GetComponent<MenuShopText>();
			SetPrices();

			#region 2.- GameObject Creation

			//scratch-it! Materials
			for(int i = 0; i < dividerSprite.Length; i++)
			{
				// Dividers start hidden. Update positions the ones the current category needs.
				dividerSprite[i] = GetSprite( dividerTexRect, 0 );
				dividerSprite[i].Position = offScreenPos;
				dividerSprite[i].Size = dividerSize;
				dividerSprite[i].Order = 15;
				dividerSprite[i].gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));
			}

			// The highlight starts on the head button because the first list shown is hats.
			categorySelector = GetSprite( selecterTexRect, 0 );
			categorySelector.Position = buttonHeadPos - Vector2.one * iconSize.x * .05f;
			categorySelector.Size = Vector2.right * (Screen.width * 0.175f) + Vector2.up * (Screen.height * 0.115f);
			categorySelector.Order = 4;
			categorySelector.gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));

			//primitivos
			for( int i = 0; i < weaponIcons.Length; i++)
			{
				// Ownership is decided only by a price of 0, which SetPrices sets for slot 0 and
				// for items the account already owns.
				if(weaponPrice[i] == 0)
				{
					weaponOwned[i] = true;
				}

				weaponIcons[i] = GetSprite( weaponTexRects[i], 0 );
				weaponIcons[i].Position = offScreenPos;
				weaponIcons[i].Size = iconSize;
				weaponIcons[i].Order = 10;
				weaponIcons[i].gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));

				if( weaponOwned[i] == false )
				{
					// Unowned items show their price and owned ones show "owned". A purchase later
					// changes the text in place.
					weaponText[i] = textManager.DisplayText(offScreenPos, weaponPrice[i].ToString(), Vector2.one);
				}
				else
				{
					weaponText[i] = textManager.DisplayText(offScreenPos, "owned", Vector2.one);
				}

				// Layer 4 and order 12 put the labels above the icons, which use order 10.
				weaponText[i].Layer  = 4;
				weaponText[i].Order = 12;
			}

			// Same setup as the weapon loop, for hats.
			for( int i = 0; i < hatIcons.Length; i++)
			{
				if(hatPrice[i] == 0)
				{
					hatOwned[i] = true;
				}
				
				hatIcons[i] = GetSprite( hatTexRects[i], 0 );
				hatIcons[i].Position = offScreenPos;
				hatIcons[i].Size = iconSize;
				hatIcons[i].Order = 10;
				hatIcons[i].gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));
				
				if( hatOwned[i] == false )
				{
					hatText[i] = textManager.DisplayText(offScreenPos, hatPrice[i].ToString(), Vector2.one);
				}
				else
				{
					hatText[i] = textManager.DisplayText(offScreenPos, "owned", Vector2.one);
				}

				hatText[i].Layer  = 4;
				hatText[i].Order = 12;
			}

						// Same setup as the weapon loop, for suits.
						for( int i = 0; i < suitIcons.Length; i++)
			{
				if(suitPrice[i] == 0)
				{
					suitOwned[i] = true;
				}
				
				suitIcons[i] = GetSprite( suitTexRects[i], 0 );
				suitIcons[i].Position = offScreenPos;
				suitIcons[i].Size = iconSize;
				suitIcons[i].Order = 10;
				suitIcons[i].gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material));
				
				if( suitOwned[i] == false )
				{
					suitText[i] = textManager.DisplayText(offScreenPos, suitPrice[i].ToString(), Vector2.one);
				}
				else
				{
					suitText[i] = textManager.DisplayText(offScreenPos, "owned", Vector2.one);
				}

				suitText[i].Layer  = 4;
				suitText[i].Order = 12;
			}

			//primer listado
			for(int i = 0; i < displayList.Length; i ++)
			{
				// The first list shows the hats. Slots 5 and 6 stay null.
				if(i < hatIcons.Length)
				{
					displayList[i] = hatIcons[i];
					textList[i] = hatText[i];
				}
				else
				{
					displayList[i] = null;
					textList[i] = null;
				}
			}

			currentIconNum = hatIcons.Length;
			displayIconType = IconType.Hat;

			#endregion
			// The preview starts from the costume currently worn.
			tempCostume = Costume.CurrentSet;

			sfxSource = GameObject.Find("MenuButtonSource").GetComponent<AudioSource>();
            musicSource = GameObject.Find("MenuMusicSource").GetComponent<AudioSource>();
            // Music starts muted when music is disabled in Constants.
            musicSource.mute = !Constants.PlayMusic;
			samurai = GameObject.Find("Samurai");

			LastIdleTime = Time.time;
			targetRot = samurai.transform.eulerAngles.y;

			//Background:
			BG = GetSprite(BGTexRect, 0);
			BG.Position = BGPos;
			// The background is 0.75 of the width by one seventh of the height, matching the
			// centring in BGPos.
			BG.Size = Vector2.right * (float)Screen.width * 0.75f + Vector2.up * (Screen.height / 7f);
			BG.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			BG.Order = -1;

			board = GetSprite(boardTexRect, 0);
			board.Position = boardPos + Vector2.up * (Screen.height / 7f);
			// The width and height values are given the other way round and the sprite is rotated
			// by -π/2, so it ends up wide rather than tall.
			board.Size = Vector2.up * (float)Screen.width * 0.9f + Vector2.right * (Screen.height / 7f);
			board.Rotate(-Mathf.PI/2f);
			board.Order = 0;

			rope1 = GetSprite(ropeTexRect, 0);
			rope1.Position = rope1Pos;
			rope1.Size = Vector2.right * (Screen.width / 20f) + Vector2.up * (Screen.height / 5.25f);

			rope2 = GetSprite(ropeTexRect, 0);
			rope2.Position = rope2Pos;
			rope2.Size = Vector2.right * (Screen.width / 20f) + Vector2.up * (Screen.height / 5.25f);

			// The texture rectangle is written inline here, not taken from bannerTexRect.
			banner = GetSprite(Rect.MinMaxRect(216, 0, 1024, 1024), 0);
			banner.Position = bannerPos;
			banner.Size = Vector2.right * (float)Screen.width * 0.5f + Vector2.up * (Screen.height / 1.7f);
			banner.Order = 0;
			banner.gObject.renderer.material = (Material)Resources.Load("bannerMat", typeof(Material));

			buttonWeapon = GetSprite(buttonWeaponTexRect, 0);
			buttonWeapon.Position = buttonWeaponPos;
			buttonWeapon.Size = Vector2.right * (Screen.width * 0.15f) + Vector2.up * (Screen.height * 0.1125f);
			buttonWeapon.Order = 10;

			buttonHead = GetSprite(buttonHeadTexRect, 0);
			buttonHead.Position = buttonHeadPos;
			buttonHead.Size = Vector2.right * (Screen.width * 0.15f) + Vector2.up * (Screen.height * 0.115f);
			buttonHead.Order = 10;
			
			buttonSuit = GetSprite(buttonSuitTexRect, 0);
			buttonSuit.Position = buttonSuitPos;
			buttonSuit.Size = Vector2.right * (Screen.width * 0.3f) + Vector2.up * (Screen.height * 0.115f);
			buttonSuit.Order = 10;

			buttonBack = GetSprite(buttonBackTexRect, 0);
			buttonBack.Position = buttonBackPos;
			buttonBack.Size = smallIconSize;
			buttonBack.gObject.renderer.material = (Material)Resources.Load("Menu/TitleMenu", typeof(Material));
			
			buttonBuyEquip = GetSprite(buttonBuyEquipTexRect, 0);
			// Buy starts hidden because the first selection, hat 0, is always owned.
			buttonBuyEquip.Position = offScreenPos;
			buttonBuyEquip.Size = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 14.8f);

            // The SP total sits at half the screen width on the Buy/Back row.
            pPoints = textManager.DisplayText(buttonBuyEquipPos.y * Vector2.up + screenWidth * 0.5f * Vector2.right, "SP: " + AccountManager.spTotal.ToString(), Vector2.one);
			// The Buy label is offset by a fifth of the button width here. Every later update uses
			// a quarter.
			buyEquipText = textManager.DisplayText(buttonBuyEquip.Position + buttonBuyEquip.Size.x * .2f * Vector2.right, "Buy", Vector2.one);

			upArrow = GetSprite(arrowTexRect, 0);
			upArrow.Size = arrowSize;
			upArrow.Position = offScreenPos;
			upArrow.Order = 16;

			downArrow = GetSprite(downArrowTexRect, 0);
			downArrow.Size = arrowSize;
			downArrow.Position = offScreenPos;
			downArrow.Order = 16;

			// Get SP starts offscreen, and PresentButtons slides it in from the right.
			buttonGetSP = GetSprite(buttonGetSPTexRect, 0);
			buttonGetSP.Position = offScreenPos;
			buttonGetSP.Size = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 14.8f);
			// The label is centred on the button using the UpperCenter anchor at half the button
			// width.
			buttonGetSPText = textManager.DisplayText(buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f), "Get SP", Vector2.one);
			buttonGetSPText.Anchor = TextAnchor.UpperCenter;
			buttonGetSPText.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			buttonGetSPText.Order = 48;
			buttonGetSPText.Layer  = 4;

			#region POPUP Boxes
			// Popup sprites use Constants.offScreenPos for hiding, not this class's offScreenPos.
			popUpBG = GetSprite(popUpBGTexRect, 0);
			popUpBG.Position = Constants.offScreenPos;
			popUpBG.Order = 50;
			popUpBG.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material));
			popUpBG.Size = Vector2.right * (Screen.width * 0.66f) + Vector2.up * (Screen.height * 0.66f);
			
			buttonYes = GetSprite(buttonYesTexRect, 0);
			buttonYes.Position = Constants.offScreenPos;
			buttonYes.Order = 51;
			buttonYes.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonYes.gObject.renderer.material = (Material)Resources.Load("gui_Mat", typeof(Material));
			
			buttonNo = GetSprite(buttonNoTexRect, 0);
			buttonNo.Position = Constants.offScreenPos;
			buttonNo.Order = 51;
			buttonNo.Size = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.width / 12f);
			buttonNo.gObject.renderer.material = (Material)Resources.Load("gui_Mat", typeof(Material));

			(darken = GetSprite( Rect.MinMaxRect(0, 0, 1, 1) , 0 )).Position = offScreenPos;
			// Full-screen overlay at order 49, just under the popup background at 50.
			darken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
			darken.gObject.renderer.material = (Material)Resources.Load("halfBlack", typeof(Material));
			darken.Order = 49;

			#endregion

            // The loading banner starts at its on-screen y but offscreen x. PresentButtons and
            // HideButtons only change its x.
            loadingBanner = GetSprite(loadingBannerTexRect , 0);
            loadingBanner.Size = loadingBannerSize;
            loadingBanner.Position = offScreenPos + Vector2.up * loadingbannerPos.y;
            loadingBanner.gObject.renderer.material = (Material)Resources.Load("bannerMat", typeof(Material));

            // The LoadingText component gets its own new GameObject and is positioned only through
            // setX.
            textInstance = (new GameObject()).AddComponent<LoadingText>();
            textInstance.setX(offScreenPos.x);

			// Start position for the character's move in HideButtons.
			samuraiOriginalPos = samurai.transform.position;
		}

		/// <summary>
		/// Each frame: one-time text setup, intro or hide animation, the SP blink, list layout,
		/// then touch handling for release, hold and idle, and finally extra momentum decay.
		/// </summary>
		void Update()
		{
			// Runs once. displayPopup uses yesText and noText without creating them, so this setup
			// must come before any popup.
			if (!textInitialized)
			{
				pPoints.ChangeMaterial(colorTextMat);
				textInitialized = true;

				yesText = textManager.CreateString("YES", 0, TextAnchor.UpperLeft);
				yesText.Position = Constants.offScreenPos;
				yesText.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				yesText.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				yesText.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				yesText.Order = 52;
				yesText.Layer = 4;
					
				noText = textManager.CreateString("NO", 0, TextAnchor.UpperLeft);
				noText.Position = Constants.offScreenPos;
				noText.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				noText.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
				noText.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				noText.Order = 52;
				noText.Layer = 4;
			}

			// The Android back key leaves for the main menu through the same hide animation.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
                StartCoroutine(loadLevel("mainmenu_scene"));
			}

			if(hideButtons)
			{
				HideButtons();
			}

			if(presentButtons)
			{
				PresentButtons();
			}

			// Blinks while cantBuyTime < 0.5. sin(18t) is negative for t between about 0.175 s and
			// 0.349 s, so the text flashes red once and then returns to gray.
			if(cantBuyTime < 0.5f)
			{
				float blink = Mathf.Sin(cantBuyTime *  18);

				if(blink < 0)
				{
					colorTextMat.SetColor("_TintColor", Color.red);
				}
				else
				{
					colorTextMat.SetColor("_TintColor", Color.gray);
				}
				cantBuyTime += Time.deltaTime;
			}
			else if(colorTextMat.GetColor("_TintColor") != Color.gray)
			{
				// Puts the tint back to gray once after the blink window ends.
				colorTextMat.SetColor("_TintColor", Color.gray);
			}

			//MENÚ RESPONSIVE
			listOffset = Mathf.Clamp(listOffset, - (currentIconNum - 3) * iconSize.y - dividerSize.y * (currentIconNum- 1), 0);
			// Lays out every non-null slot: dividers, full-size icon, texture clipping against
			// listRect, then the price label.
			for(int i = 0; i < displayList.Length; i++)
			{
				if(displayList[i] != null)
				{
					for(int j = 0; j < dividerSprite.Length; j++)
					{
						// Divider j sits under item j, so only currentIconNum - 1 of them are used
						// and the rest are parked.
						if(j < currentIconNum - 1)
						{
							dividerSprite[j].Position = Vector2.right * listRect.xMin + Vector2.up * (listRect.yMin + listOffset + (j+1) * iconSize.y + j * dividerSize.y);
							// A divider that sticks out of the clip window is hidden instead of
							// clipped.
							if(dividerSprite[j].Position.y < listRect.yMin || dividerSprite[j].Position.y + dividerSize.y > listRect.yMax)
							{
								dividerSprite[j].Position = offScreenPos;
							}
						}
						else
						{
							dividerSprite[j].Position = offScreenPos;
						}
						
					}
					
					// Unclipped row position. The clipping blocks below may change it.
					displayList[i].Position = Vector2.right * listRect.xMin + Vector2.up * (listRect.yMin + listOffset + i * iconSize.y + i * dividerSize.y);
					displayList[i].Size = iconSize;

					// Slot i indexes the current category's rect array. This is in range because
					// only the first currentIconNum slots are non-null.
					Rect texRect = Rect.MinMaxRect(0, 0, 0, 0);
					if(displayIconType == IconType.Weapon)
					{
						texRect = weaponTexRects[i];
					}
					
					if(displayIconType == IconType.Hat)
					{
						texRect = hatTexRects[i];
					}
					
					if(displayIconType == IconType.Suit)
					{
						texRect = suitTexRects[i];
					}
					

					// Resets the full texture frame each frame so clipping from earlier frames
					// does not add up.
					tempRect = texRect;
					TextureToUV(ref tempRect);
					displayList[i].SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					
					//Texture scrolling A. If position.y is smaller than listRect.yMin, position.y = listRect.yMin and modify the texRect
                    //1. Scrolls up the zoomed in picture
					if(displayList[i].Position.y < listRect.yMin)
					{
						tempUV.xMin = 0;
						tempUV.xMax = 0;
						tempUV.yMax = 0;
						tempUV.yMin = Mathf.Min(texRect.yMin + (listRect.yMin - displayList[i].Position.y) * (texRect.height / iconSize.y), texRect.yMax);
						TextureToUV(ref tempUV);
						
						// Only the top V value changes. The other three are kept from meshUVs as
						// set by the full frame above.
						displayList[i].SetupBaseFrame(displayList[i].meshUVs[0].x, tempUV.yMin, displayList[i].meshUVs[2].x, displayList[i].meshUVs[2].y);

						// The row is above yMin here, so the sum is negative. A row 30 px above
						// gives 153.6 - 30 = 123.6, and a row more than a full icon above is
						// clamped to height 0.
						Vector2 clippedSize = iconSize + Vector2.up * Mathf.Min(( listOffset + i * iconSize.y + i * dividerSize.y), iconSize.y);
						if(clippedSize.y < 0)
						{
							clippedSize.y = 0;
						}
						
						displayList[i].Size = clippedSize;
						// The clipped icon is pinned to the top edge of the list so it shrinks in
						// place.
						displayList[i].Position = Vector2.right * listRect.xMin + Vector2.up * listRect.yMin;
					}
					
					//Texture scrolling B. If position + size is bigger than listRect.yMax, size = listRect.yMax and modify the texRect
                    //2. Scrolls up the unzoom picture from up to bot (of the smaller rect)
					if(displayList[i].Position.y + iconSize.y > listRect.yMax)
					{
						tempUV.xMin = 0;
						tempUV.xMax = 0;
						tempUV.yMin = 0;
						tempUV.yMax = Mathf.Max(texRect.yMax - (displayList[i].Position.y + iconSize.y - listRect.yMax) * (texRect.height / iconSize.y), texRect.yMin);
						TextureToUV(ref tempUV);
						
						displayList[i].SetupBaseFrame(displayList[i].meshUVs[0].x, displayList[i].meshUVs[0].y, displayList[i].meshUVs[2].x, tempUV.yMax);
						// Height is iconSize.y minus the overflow. For example, 40 px past yMax
						// gives 113.6.
						Vector2 clippedSize = iconSize + Vector2.up * Mathf.Min(listRect.yMax - (displayList[i].Position.y + iconSize.y), iconSize.y);
						
						if(clippedSize.y < 0)
						{
							clippedSize.y = 0;
						}
						displayList[i].Size = clippedSize;
					}

					// The label sits 0.4 of an icon above the bottom of its row and 2.5% of the
					// width left of the list.
					textList[i].Position = Vector2.right * (listRect.xMin - Screen.width * 0.025f) + Vector2.up * (listRect.yMin + listOffset + ((i+1) * iconSize.y + i * dividerSize.y - iconSize.y * 0.4f));
					// Labels are never clipped. They are hidden as soon as either edge leaves the
					// list window.
					if(textList[i].Position.y < listRect.yMin)
					{	
						textList[i].Position = offScreenPos;
					}
					if(textList[i].Position.y + iconSize.y * 0.2f > listRect.yMax)
					{
						textList[i].Position = offScreenPos;	
					}
				}
			}

			#region INPUT IPHONE
			// Records where touch 0 began, for the Buy and Get SP movement check.
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					touchDown = Input.mousePosition;
				}
			}

			// Follows the device between portrait and upside-down portrait only.
			if(Input.deviceOrientation == DeviceOrientation.Portrait)
			{
				Screen.orientation = ScreenOrientation.Portrait;
			}
			if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
			{
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}

			#region ONTOUCH
			// Handles a release of touch 0 as a tap. Nothing happens while the hide animation
			// runs.
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					if(!hideButtons)
					{
						touchPos = Input.GetTouch( 0 ).position;
						deltaPosX = 0;
						touchedList = false;
						touched_a_button = false;
						touchUpPos = touchPos;

						// Everything in this block is skipped while a popup is open. The popup
						// buttons are handled after it.
						if(buttonsActive)
						{
							for(int i = 0; i < displayList.Length; i ++)
							{
								if(displayList[i] != null)
								{
									// Hit test against the slot's current position and size, with
									// the touch y flipped into sprite space. Clipped slots
									// therefore only accept taps on their visible part.
									if(touchPos.x > displayList[i].Position.x && touchPos.x <= displayList[i].Position.x + displayList[i].Size.x && Screen.height - touchPos.y > displayList[i].Position.y && Screen.height - touchPos.y <= displayList[i].Position.y + displayList[i].Size.y)
									{
										Vector2 touchMov = touchDownPos - touchUpPos;
										// A drag that ends on an icon is not a selection.
										// buttonsVisible blocks taps during the intro.
										if( touchMov.magnitude < maxTouchMov && buttonsVisible)
										{
                                            selectedIndex = i;
											if(displayIconType == IconType.Weapon)
											{
												// Each branch updates one part of the preview and
												// calls ChangeCostume. The flag for that part's
												// category is true only when the tapped item is
												// owned.
												tempCostume.weapon = (Weapon)(i);
												
												if(weaponOwned[i])
												{
													Select(textList[i], true);
													buttonBuyEquip.Position = offScreenPos;
													buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, true);
												}
												else
												{
													Select(textList[i], false);
													buttonBuyEquip.Position = buttonBuyEquipPos;
													buyEquipText.Position = buttonBuyEquipPos + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
												}
											}
											
											if(displayIconType == IconType.Hat)
											{
												tempCostume.hat = (Hat)(i);
												
												if(hatOwned[i])
												{
													Select(textList[i], true);
													buttonBuyEquip.Position = offScreenPos;
													buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													// Picking a hat while BroccoliSuit is worn switches
													// the suit to Torso, and the suit flag is passed as
													// true along with it.
													if(tempCostume.suit == Suit.BroccoliSuit)
													{
														tempCostume.suit = Suit.Torso;
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, true, true, false);
													}
													else
													{
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, true, false, false);
													}
												}
												else
												{
													Select(textList[i], false);
													buttonBuyEquip.Position = buttonBuyEquipPos;
													buyEquipText.Position = buttonBuyEquipPos + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													if(tempCostume.suit == Suit.BroccoliSuit)
													{
														tempCostume.suit = Suit.Torso;
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, true, false);
													}
													else
													{
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
													}
												}
											}
											
											if(displayIconType == IconType.Suit)
											{
                                            	tempCostume.suit = (Suit)(i);
												
												if(suitOwned[i])
												{
                                                    previousSuit = (int)tempCostume.suit;
													Select(textList[i], true);
													buttonBuyEquip.Position = offScreenPos;
													buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													// BroccoliSuit always comes with the FlatTopKnot
													// hat, whether or not the suit is owned.
													if(tempCostume.suit == Suit.BroccoliSuit)
													{
														tempCostume.hat = Hat.FlatTopKnot;
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, true, true, false);
													}
													else
													{
														Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, true, false);
													}
												}
												else
												{
													Select(textList[i], false);
													buttonBuyEquip.Position = buttonBuyEquipPos;
													buyEquipText.Position = buttonBuyEquipPos + buttonBuyEquip.Size.x * .25f * Vector2.right;
													
													if(tempCostume.suit == Suit.BroccoliSuit)
													{
														tempCostume.hat = Hat.FlatTopKnot;
													}
													Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
												}
											} 
                            		    }
									}
								}
							}

							// Switching category first parks the old category's sprites. Update
							// only places sprites in displayList, so the old ones would otherwise
							// stay frozen at their last positions.
							if(touchPos.x > buttonWeaponPos.x && touchPos.x <= buttonWeaponPos.x + buttonWeapon.Size.x && Screen.height - touchPos.y > buttonWeaponPos.y && Screen.height - touchPos.y <= buttonWeaponPos.y + buttonWeapon.Size.y && buttonsVisible)
							{
								buttonWeapon.Position = buttonWeaponPos;
								categorySelector.Position = buttonWeaponPos + buttonWeapon.Size /2f - categorySelector.Size / 2f;
								// The new list starts scrolled to the top with nothing selected.
								listOffset = 0;
								Deselect();
								
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(displayList[i] != null)
									{
										displayList[i].Position = offScreenPos;
										textList[i].Position = offScreenPos;
									}
								}
								
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(i < weaponIcons.Length)
									{
										displayList[i] = weaponIcons[i];
										textList[i] = weaponText[i];
									}
									else
									{
										displayList[i] = null;
										textList[i] = null;
									}
								}
								currentIconNum = weaponIcons.Length;
								displayIconType = IconType.Weapon;

								// The preview is refreshed with all three flags false.
								Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
								
								touched_a_button = true;		
								playSound = true;
							}
							
							if(touchPos.x > buttonHeadPos.x && touchPos.x <= buttonHeadPos.x + buttonHead.Size.x && Screen.height - touchPos.y > buttonHeadPos.y && Screen.height - touchPos.y <= buttonHeadPos.y + buttonHead.Size.y && buttonsVisible)
							{
								buttonHead.Position = buttonHeadPos;
								categorySelector.Position = buttonHeadPos + buttonHead.Size /2f - categorySelector.Size / 2f;
								listOffset = 0;
								Deselect();
								
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(displayList[i] != null)
									{
										displayList[i].Position = offScreenPos;
										textList[i].Position = offScreenPos;
									}
								}
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(i < hatIcons.Length)
									{
										displayList[i] = hatIcons[i];
										textList[i] = hatText[i];
									}
									else
									{
										displayList[i] = null;
										textList[i] = null;
									}
								}
								currentIconNum = hatIcons.Length;
								displayIconType = IconType.Hat;
								Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
								
								touched_a_button = true;
								playSound = true;

							}
							
							if(touchPos.x > buttonSuitPos.x && touchPos.x <= buttonSuitPos.x + buttonSuit.Size.x && Screen.height - touchPos.y > buttonSuitPos.y && Screen.height - touchPos.y <= buttonSuitPos.y + buttonSuit.Size.y && buttonsVisible)
							{
								buttonSuit.Position = buttonSuitPos;
								categorySelector.Position = buttonSuitPos + buttonSuit.Size /2f - categorySelector.Size / 2f;
								listOffset = 0;
								Deselect();
								
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(displayList[i] != null)
									{
										displayList[i].Position = offScreenPos;
										textList[i].Position = offScreenPos;
									}
								}
								for(int i = 0; i < displayList.Length; i ++)
								{
									if(i < suitIcons.Length)
									{
										displayList[i] = suitIcons[i];
										textList[i] = suitText[i];
									}
									else
									{
										displayList[i] = null;
										textList[i] = null;
									}
								}
								currentIconNum = suitIcons.Length;
								displayIconType = IconType.Suit;
								Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, false);
								
								touched_a_button = true;
								playSound = true;
							}
							
							// Back leaves for the main menu after the hide animation.
							if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x && Screen.height - touchPos.y > buttonBackPos.y && Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y && buttonsVisible)
							{
								buttonBack.Position = buttonBackPos;
								StartCoroutine(loadLevel("mainmenu_scene"));
								touched_a_button = true;
								playSound = true;
							}

							// Hit test uses the resting position, because an offscreen Buy button
							// can't be compared. The check below skips the tap when Buy is
							// offscreen, which happens whenever the selection is owned.
							if(touchPos.x > buttonBuyEquipPos.x && touchPos.x <= buttonBuyEquipPos.x + buttonBuyEquip.Size.x && Screen.height - touchPos.y > buttonBuyEquipPos.y && Screen.height - touchPos.y <= buttonBuyEquipPos.y + buttonBuyEquip.Size.y)
							{
								Vector2 touchMovement = touchPos - touchDown;
								// The movement limit here is Screen.height/12, 85.3 px on a 1024
								// px screen, much looser than maxTouchMov for list slots.
								if( touchMovement.magnitude < Screen.height / 12f && buttonsVisible && buttonBuyEquip.Position != offScreenPos)
								{
									buttonBuyEquip.Position = offScreenPos;
									buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;

									if(displayIconType == IconType.Weapon)
									{
                                        // Compares the SP balance with the selected item's price
                                        // to choose between a confirm popup and the not-enough-SP
                                        // popup. Neither one spends anything yet.
                                        if(AccountManager.spTotal >= weaponPrice[selectedIndex])
                                        {
                                            displayPopup(PopUpType.shopItem);
                                        }
                                        else
                                        {
                                            displayPopup(PopUpType.cantBuy);
                                        }
									}
									if(displayIconType == IconType.Hat)
									{
										if(AccountManager.spTotal >= hatPrice[selectedIndex])
                                        {
                                            displayPopup(PopUpType.shopItem);
                                        }
                                        else
                                        {
                                            displayPopup(PopUpType.cantBuy);
                                        }
									}
									if(displayIconType == IconType.Suit)
									{
										if(AccountManager.spTotal >= suitPrice[selectedIndex])
										{
                                            displayPopup(PopUpType.shopItem);
										}
                                        else
										{
                                            displayPopup(PopUpType.cantBuy);
										}
									}
									
									buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
									touched_a_button = true;
									playSound = true;
								}
							}
							// Get SP opens the upgrade scene on its SP category and sends the
							// character away during the hide.
							if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x && Screen.height - touchPos.y > buttonGetSPPos.y && Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y)
							{
								Vector2 touchMovement = touchPos - touchDown;
								if( touchMovement.magnitude < Screen.height / 12f && buttonsVisible)
								{
									buttonGetSP.Position = buttonGetSPPos;
									buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
									
									hideSamurai = true;

                                    Constants.initialShopCategory = Category.SP;
                                    StartCoroutine(loadLevel("upgrade_scene"));
									touched_a_button = true;
									playSound = true;
								}
							}
						}
						
						// Popup buttons are handled whenever a popup is open, whatever
						// buttonsActive is.
						if(currentPopupType != PopUpType.none)
						{
							if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x && Screen.height - touchPos.y > buttonYesPos.y && Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive)
							{
								buttonYes.Position = buttonYesPos;
								yesText.Position = buttonYesPos;
								
								touched_a_button = true;
								playSound = true;
								
								// Confirming the not-enough-SP popup goes to the SP store. The
								// popup is left open because the scene is about to unload.
								if(currentPopupType == PopUpType.cantBuy)
								{
									// Load the upgrade scene
                                    Constants.initialShopCategory = Category.SP;
                                    StartCoroutine(loadLevel("upgrade_scene"));
								}
								
								if(currentPopupType == PopUpType.shopItem)
								{
									// Spends the price, marks the item owned locally and in
									// AccountManager, changes its label to "owned", re-equips it
									// with that category's flag true, and saves through
									// UpdateAccount. The price arrays stay unchanged.
									switch(displayIconType)
									{
										case IconType.Weapon:
											AccountManager.spTotal -= weaponPrice[selectedIndex];
											pPoints.Text = "sp: " + AccountManager.spTotal.ToString();
											weaponOwned[selectedIndex] = true;
											AccountManager.weaponsOwned[selectedIndex] = true;
											AccountManager.CheckItemsOwned();
											weaponText[selectedIndex].Text = "owned";
											weaponText[selectedIndex].Layer = 4;
											weaponText[selectedIndex].Order = 12f;
											Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, false, true);
											playSound = true;
                                            AccountManager.UpdateAccount();
										break;
										
										case IconType.Hat:
											AccountManager.spTotal -= hatPrice[selectedIndex];
											pPoints.Text = "sp: " + AccountManager.spTotal.ToString();
											hatOwned[selectedIndex] = true;
											AccountManager.hatsOwned[selectedIndex] = true;
											AccountManager.CheckItemsOwned();
											hatText[selectedIndex].Text = "owned";
											hatText[selectedIndex].Layer = 4;
											hatText[selectedIndex].Order = 12f;
											Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, true, false, false);
											playSound = true;
                                            AccountManager.UpdateAccount();
										break;
										
										case IconType.Suit:
											AccountManager.spTotal -= suitPrice[selectedIndex];
											pPoints.Text = "sp: " + AccountManager.spTotal.ToString();
											suitOwned[selectedIndex] = true;
											AccountManager.suitsOwned[selectedIndex] = true;
											AccountManager.CheckItemsOwned();
											suitText[selectedIndex].Text = "owned";
											suitText[selectedIndex].Layer = 4;
											suitText[selectedIndex].Order = 12f;
											Costume.ChangeCostume(tempCostume.hat, tempCostume.suit, tempCostume.weapon, false, true, false);
											playSound = true;
                                            AccountManager.UpdateAccount();
										break;
									}
									// The item is now owned, so Buy stays hidden.
									selectedOwned = true;
									hidePopup();
								}
							}
							// No or Cancel closes the popup without any other effect.
							if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x && Screen.height - touchPos.y > buttonNoPos.y && Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive)
							{
								buttonNo.Position = buttonNoPos;
								noText.Position = buttonNoPos;
								
								touched_a_button = true;
								playSound = true;
								
								hidePopup();
							}
						}
						
						#region TOUCHED BUTTON
						//(Se colocaron las pos normales, ya que si b.position es offScreen no puede compararse ya que size =0 )
						
						//PLAY A SOUND AFTER TOUCH
						if(touched_a_button && playSound)
						{
							if(Constants.PlaySound)
							{
								sfxSource.Play();
							}
						}

						#endregion

						timeBeforeRelease = 0;
					}
				}
			}
			#endregion

			#region ONHOLD
			// A held touch (any phase but Ended or Canceled) updates deltas and gives feedback. It
			// does nothing while hiding.
			if(Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled && !hideButtons)
			{
				touchPos = Input.GetTouch( 0 ).position;
				deltaPosX = Input.GetTouch(0).deltaPosition.x;
				deltaPosY = Input.GetTouch(0).deltaPosition.y;
				lastTouchPos = Input.GetTouch(0).position;
				if(Input.GetTouch(0).phase == TouchPhase.Began) touchDownPos = touchPos;
				
				timeBeforeRelease += Time.deltaTime;
				
				//Los momentos para agrandar botones cambies, pero es el comportamiento quiero
				if(buttonsActive)
				{
					// While the finger is over a button, the button is drawn 10 px lower.
					// Elsewhere it returns to rest. The flag then blocks scrolling for this frame.
					if(touchPos.x > buttonWeaponPos.x && touchPos.x <= buttonWeaponPos.x + buttonWeapon.Size.x && Screen.height - touchPos.y > buttonWeaponPos.y && Screen.height - touchPos.y <= buttonWeaponPos.y + buttonWeapon.Size.y && buttonsVisible)
					{
						buttonWeapon.Position = buttonWeaponPos + Vector2.up *10;
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						buttonWeapon.Position = buttonWeaponPos;
					}
					if(touchPos.x > buttonHeadPos.x && touchPos.x <= buttonHeadPos.x + buttonHead.Size.x && Screen.height - touchPos.y > buttonHeadPos.y && Screen.height - touchPos.y <= buttonHeadPos.y + buttonHead.Size.y && buttonsVisible)
					{
						buttonHead.Position = buttonHeadPos + Vector2.up *10;
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						buttonHead.Position = buttonHeadPos;
					}
					if(touchPos.x > buttonSuitPos.x && touchPos.x <= buttonSuitPos.x + buttonSuit.Size.x && Screen.height - touchPos.y > buttonSuitPos.y && Screen.height - touchPos.y <= buttonSuitPos.y + buttonSuit.Size.y && buttonsVisible)
					{
						buttonSuit.Position = buttonSuitPos + Vector2.up *10;
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						buttonSuit.Position = buttonSuitPos;
					}					
					if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x && Screen.height - touchPos.y > buttonBackPos.y && Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y && buttonsVisible)
					{
						buttonBack.Position = buttonBackPos + Vector2.up *10;
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						buttonBack.Position = buttonBackPos;
					}					
					if(touchPos.x > buttonBuyEquipPos.x && touchPos.x <= buttonBuyEquipPos.x + buttonBuyEquip.Size.x && Screen.height - touchPos.y > buttonBuyEquipPos.y && Screen.height - touchPos.y <= buttonBuyEquipPos.y + buttonBuyEquip.Size.y && buttonsVisible)
					{
						// Buy only shows press feedback when the selection is unowned. Otherwise
						// it stays parked.
						if(!selectedOwned)
						{
							buttonBuyEquip.Position = buttonBuyEquipPos + Vector2.up *10;
						}
						else
						{
							buttonBuyEquip.Position = offScreenPos;
						}
						buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						if(!selectedOwned)
						{
							buttonBuyEquip.Position = buttonBuyEquipPos;
						}
						else
						{
							buttonBuyEquip.Position = offScreenPos;
						}
						buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
					}

					if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x && Screen.height - touchPos.y > buttonGetSPPos.y && Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y && buttonsVisible)
					{
						buttonGetSP.Position = buttonGetSPPos + Vector2.up *10;
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
						touched_a_button = true;
					}
					else if(buttonsVisible)
					{
						buttonGetSP.Position = buttonGetSPPos;
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
					}
					
					//When any button was touched, don't modify the list vars.
					if(!touched_a_button)
					{
						//Allows slide from anywhere then check deltaPos and list's Rect in order to change the list
						if(touchPos.x > listRect.xMin && touchPos.x <= listRect.xMax && Screen.height - touchPos.y > listRect.yMin && Screen.height - touchPos.y <= listRect.yMax)
						{
							// A vertical drag inside the list sets both the offset change and the
							// momentum that continues after release.
							scrollMomentum = deltaPosY * touchCoeff;
							listOffset += deltaPosY * touchCoeff;
							touchedList = true;
						}
						else if(!touchedList )
						{
							// A horizontal drag outside the list turns the character around its up
							// axis by -deltaX degrees per frame. This stops once the touch has
							// scrolled the list.
							samurai.transform.Rotate(Vector3.up, deltaPosX * -1);
						}
					}
					else
					{
						// Cleared so the next held frame tests the buttons again.
						touched_a_button = false;
					}
				}

				// Yes/No press feedback moves each label along with its button.
				if(currentPopupType != PopUpType.none)
				{
            		if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x && Screen.height - touchPos.y > buttonYesPos.y && Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive)
					{
						buttonYes.Position = buttonYesPos + Vector2.up * 10;
						yesText.Position = buttonYesPos + Vector2.up * 15 + Vector2.right * (Screen.width / 35f);
					}
					else if(yesActive)
					{
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
					}
			
					if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x && Screen.height - touchPos.y > buttonNoPos.y && Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive)
					{
						buttonNo.Position = buttonNoPos + Vector2.up * 10;
						noText.Position = buttonNoPos + Vector2.up * 10 + currentNoTextPos;
					}
					else if(noActive)
					{
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + currentNoTextPos;
					}
				}
			}
			//DEFAULT
			else
			{
				// No active touch, or hiding: put buttons back at rest and let the list coast.
				LastIdleTime = Time.time;
				touchedList = false;

				#region BUTTONS
				//When not toching ANY button, they should go back to normal anywy
				if(buttonsActive && buttonsVisible)
				{
					// Only while buttons are active and visible, so the intro and hide animations
					// are not overridden.
					buttonWeapon.Position = buttonWeaponPos;
					buttonHead.Position = buttonHeadPos;
					buttonSuit.Position = buttonSuitPos;
					buttonBack.Position = buttonBackPos;
					if(!selectedOwned)
					{
						buttonBuyEquip.Position = buttonBuyEquipPos;
					}
					else
					{
						buttonBuyEquip.Position = offScreenPos;
					}
					buyEquipText.Position = buttonBuyEquip.Position + buttonBuyEquip.Size.x * .25f * Vector2.right;
					buttonGetSP.Position = buttonGetSPPos;
					buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
				}
				#endregion
				
				#region POPUP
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
						noText.Position = buttonNoPos + currentNoTextPos;
					}
				}
				#endregion

				#region LIST - Will Slowly stop Scrolling when user goes unputtouched
				// Coasting adds the momentum and then applies friction. Together with the decay
				// below, idle momentum shrinks to 64% per frame, so 10 adds 10 and then 6.4.
				if(scrollMomentum != 0)
				{
					listOffset += scrollMomentum;
					scrollMomentum -= scrollFriction * scrollMomentum;
				}
				#endregion
			}
			#endregion
			#endregion
			
			#region LIST - Will Slowly stop Scrolling when user goes unputtouched
			// Runs every frame. During a drag it has no effect, because the hold branch sets the
			// momentum again each frame.
			if(scrollMomentum != 0)
			{
				scrollMomentum -= scrollFriction * scrollMomentum;
			}
			#endregion
		}

		/// <summary>
		/// hideButtons makes Update play HideButtons and ignore touches. The scene loads after one
		/// second, about when the 0.95 s hide ends.
		/// </summary>
		IEnumerator loadLevel(string levelName)
		{
			hideButtons = true;
			yield return new WaitForSeconds(1f);
			Application.LoadLevel(levelName);
		}

		/// <summary>
		/// Slides every element in from offscreen over 0.5 s, with t = timePresenting/0.5.
		/// Vector3.Lerp and Mathf.Lerp clamp t, so the last frame lands exactly on the targets.
		/// </summary>
		void PresentButtons()
		{
			if(timePresenting <= 0.5f)
			{
				timePresenting += Time.deltaTime;
				categorySelector.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * (buttonHeadPos.x + buttonWeapon.Size.x / 2f - categorySelector.Size.x / 2f), buttonHeadPos + buttonWeapon.Size /2f - categorySelector.Size / 2f, timePresenting/0.5f);
				// The list window slides in from -screenWidth, and Update places slots within it,
				// so the list arrives with the rest.
				listRect.xMin = Mathf.Lerp(-screenWidth, Screen.width / 5f, timePresenting/0.5f);
				listRect.xMax = Mathf.Lerp(screenWidth / 6 - screenWidth, ((Screen.width / 6f) + (Screen.width / 5f)), timePresenting/0.5f);
				board.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * boardPos.x, boardPos + Vector2.up * (Screen.height / 7f), timePresenting/0.5f);
				rope1.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * rope1Pos.x, rope1Pos, timePresenting/0.5f);
				rope2.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * rope2Pos.x, rope2Pos, timePresenting/0.5f);
				BG.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * BGPos.x, BGPos, timePresenting/0.5f);
				buttonWeapon.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * buttonWeaponPos.x, buttonWeaponPos, timePresenting/0.5f);
				buttonHead.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * buttonHeadPos.x, buttonHeadPos, timePresenting/0.5f);
				buttonSuit.Position = Vector3.Lerp(Vector2.up *  -screenWidth + Vector2.right * buttonSuitPos.x, buttonSuitPos, timePresenting/0.5f);
				buttonBack.Position = Vector3.Lerp(offScreenPos + Vector2.up * buttonBackPos.y, buttonBackPos, timePresenting/0.5f);
				// The SP text and Get SP come in from twice the screen width on the right.
				pPoints.Position = Vector3.Lerp(buttonBuyEquipPos.y * Vector2.up + Vector2.right * screenWidth * 2, buttonBuyEquipPos.y * Vector2.up + screenWidth * 0.5f * Vector2.right, timePresenting/0.5f);
				buttonGetSP.Position = Vector3.Lerp(buttonGetSPPos.y * Vector2.up + Vector2.right * screenWidth * 2, buttonGetSPPos, timePresenting/0.5f);
				buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
				banner.Position = Vector3.Lerp(offScreenPos + Vector2.up * bannerPos.y, bannerPos, timePresenting/0.5f);
				upArrow.Position = Vector3.Lerp(offScreenPos + Vector2.up * listRect.yMin, Vector2.right * (listRect.xMin - arrowSize.x) + Vector2.up * listRect.yMin, timePresenting/0.5f);
				downArrow.Position = Vector3.Lerp(offScreenPos + Vector2.up * listRect.yMax, Vector2.right * (listRect.xMin - arrowSize.x) + Vector2.up * (listRect.yMax - arrowSize.y), timePresenting/0.5f);
				
				// The loading banner and its text slide out to offScreenPos.x while the menu
				// slides in.
				textInstance.setX(Mathf.Lerp(loadingbannerPos.x + Screen.width * 0.33f, offScreenPos.x, timePresenting / 0.5f));
                loadingBanner.Position = Vector2.right * Mathf.Lerp(loadingbannerPos.x, offScreenPos.x, timePresenting / 0.5f) + Vector2.up * loadingbannerPos.y;
            }
			else
			{
				// After the intro, buttons accept taps and hat 0, which is always owned, is shown
				// as selected.
				buttonsVisible = true;
				presentButtons = false;
				Select(hatText[0], true);
			}
		}

		/// <summary>
		/// Moves everything out over about 0.95 s. speed = 15*cos(5t)*t is briefly positive at
		/// first (until t is about -2.67), and any positive value after -2.5 is negated. Negative
		/// values are tripled, so at t = -2.5 a frame moves about -112 px.
		/// </summary>
		void HideButtons()
		{
			buttonsVisible = false;
			float speed;

			if(timeHiding <= -2.0f)
			{
				timeHiding += Time.deltaTime;
				speed = buttonSpeed * Mathf.Cos(timeHiding * 5) * (timeHiding);
				if(timeHiding > -2.5f && speed > 0)
				{
					speed = speed * -1;
				}

				if(speed < 0)
				{
					speed = speed * 3;
				}

				// List rows, labels and dividers move sideways. Divider i moves with slot i.
				for(int i = 0; i < displayList.Length; i ++)
				{
					if(displayList[i] != null)
					{
						displayList[i].Position = displayList[i].Position + Vector2.right * speed;
						textList[i].Position = textList[i].Position + Vector2.right * speed;
						if(i < dividerSprite.Length)
						{
							dividerSprite[i].Position = dividerSprite[i].Position + Vector2.right * speed;
						}

					}
				}
				
				// Board, ropes, background and category buttons leave upward, while Back, Buy and
				// the banner leave sideways.
				categorySelector.Position = categorySelector.Position + Vector2.up * speed;
				listRect.xMin = listRect.xMin + speed;
				listRect.xMax = listRect.xMax + speed;
				board.Position = board.Position + Vector2.up * speed;
				rope1.Position = rope1.Position + Vector2.up * speed;
				rope2.Position = rope2.Position + Vector2.up * speed;
				BG.Position = BG.Position + Vector2.up * speed;
				buttonWeapon.Position = buttonWeapon.Position + Vector2.up * speed;
				buttonHead.Position = buttonHead.Position + Vector2.up * speed;
				buttonSuit.Position = buttonSuit.Position + Vector2.up * speed;
				buttonBack.Position = buttonBack.Position + Vector2.right * speed;
				buttonBuyEquip.Position = buttonBuyEquip.Position + Vector2.right * speed;
				// The SP text and Get SP move the opposite way to the sign of speed, which sends
				// them right.
				pPoints.Position = pPoints.Position - Vector2.right * speed;
				buttonGetSP.Position = buttonGetSP.Position - Vector2.right * speed;
				buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * .5f * Vector2.right + Vector2.up * (Screen.height/150f);
				buyEquipText.Position = buyEquipText.Position + Vector2.right * speed;
				banner.Position = banner.Position + Vector2.right * speed;
				upArrow.Position = upArrow.Position + Vector2.right * speed;
				downArrow.Position = downArrow.Position + Vector2.right * speed;

                // The loading banner comes back in during the first 0.30 s of the hide: (t +
                // 2.95)/0.30 reaches 1 at t = -2.65.
                textInstance.setX(Mathf.Lerp(offScreenPos.x, loadingbannerPos.x + Screen.width * 0.33f, ((timeHiding + 2.95f) / 0.30f)));
                loadingBanner.Position = Vector2.right * Mathf.Lerp(offScreenPos.x, loadingbannerPos.x, ((timeHiding + 2.95f) / 0.30f)) + Vector2.up * loadingbannerPos.y;
                
				if(hideSamurai)
				{
					// t = timeHiding + 3 runs from 0.05 to about 1, and Vector3.Lerp clamps it, so
					// the character ends at the fixed world point.
					samurai.transform.position = Vector3.Lerp(samuraiOriginalPos, Vector3.right * 8.230528f + Vector3.up * -2.206622f + Vector3.forward * -3.586552f, timeHiding + 3.0f);
				}
			}
        }

        /// <summary>
        /// Fills the five popup lines and leaves unused lines as empty strings. Each line's
        /// StringInfo is created the first time it is needed and only updated after that. Shows
        /// Yes/No, or only Cancel for a connection error, and blocks the other buttons.
        /// </summary>
        void displayPopup(PopUpType type)
		{
			string text1 = "";
			string text2 = "";
			string text3 = "";
			string text4 = "";
			string text5 = "";

			if(type == PopUpType.cantBuy)
			{
				text1 = "You   dont   have ";
				text2 = "enough   SP.";
				text4 = "Would   you   like   to";
				text5 = "buy   SP?";
				// Starts the SP text blink and plays the refusal sound, if sound is on.
				cantBuyTime = 0;
				if(Constants.PlaySound) sfxSource.PlayOneShot(cantBuy);
			}
			if(type == PopUpType.shopItem)
			{
				text1 = "Are   you   sure";
				text2 = "you   want   to   buy";
				text3 = "this   item?";
				// The cost line reads the price at selectedIndex in the current category.
				switch(displayIconType)
				{
					case IconType.Hat:
                        text5 = "COST:   " + hatPrice[selectedIndex].ToString();
					    break;
					case IconType.Suit:
                        text5 = "COST:   " + suitPrice[selectedIndex].ToString();
					    break;
					case IconType.Weapon:
                        text5 = "COST:   " + weaponPrice[selectedIndex].ToString();
						break;				
				}
			}
			if(type == PopUpType.cantConnect)
			{
				text1 = "Cannot   connect";
				text2 = "to   store.";
				text4 = "check   your";
				text5 = "connection.";
			}


			popUpBG.Position = popUpBGPos;
			popUpBG.Order = 50;

			// Lines are spaced Screen.height/20 apart under the popup's top-left corner and
			// indented Screen.height/15.
			if(popUpText1==null)
			{
				popUpText1 = textManager.CreateString(text1, 0, TextAnchor.UpperLeft);
				popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f);
				popUpText1.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText1.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				popUpText1.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				popUpText1.Layer  = 4;
				popUpText1.Order = 52;
			}
			else
			{
				popUpText1.Text = text1;
				popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f);
				popUpText1.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText1.Layer  = 4;
				popUpText1.Order = 52;
			}

			if(popUpText2==null)
			{
				popUpText2 = textManager.CreateString(text2, 0, TextAnchor.UpperLeft);
				popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 2;
				popUpText2.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText2.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				popUpText2.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				popUpText2.Layer  = 4;
				popUpText2.Order = 52;
			}
			else
			{
				popUpText2.Text = text2;
				popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 2;
				popUpText2.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText2.Layer  = 4;
				popUpText2.Order = 52;
			}

			if(popUpText3==null)
			{
				popUpText3 = textManager.CreateString(text3, 0, TextAnchor.UpperLeft);
				popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 3;
				popUpText3.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText3.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				popUpText3.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				popUpText3.Layer  = 4;
				popUpText3.Order = 52;
			}
			else
			{
				popUpText3.Text = text3;
				popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 3;
				popUpText3.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText3.Layer  = 4;
				popUpText3.Order = 52;
			}

			if(popUpText4==null)
			{
				popUpText4 = textManager.CreateString(text4, 0, TextAnchor.UpperLeft);
				popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 4;
				popUpText4.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText4.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				popUpText4.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				popUpText4.Layer  = 4;
				popUpText4.Order = 52;
			}
			else
			{
				popUpText4.Text = text4;
				popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 4;
				popUpText4.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText4.Layer  = 4;
				popUpText4.Order = 52;
			}

			if(popUpText5==null)
			{
				popUpText5 = textManager.CreateString(text5, 0, TextAnchor.UpperLeft);
				popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 5;
				popUpText5.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText5.Spacing = Vector2.right * -20f + Vector2.up * -10f;
				popUpText5.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				popUpText5.Layer  = 4;
				popUpText5.Order = 52;
			}
			else
			{
				popUpText5.Text = text5;
				popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height / 15f) + Vector2.up * (Screen.height / 20f) * 5;
				popUpText5.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
				popUpText5.Layer  = 4;
				popUpText5.Order = 52;
			}
			
			// Both confirm popups offer Yes and No. The connection popup keeps only the No button
			// and labels it Cancel.
			if(type != PopUpType.cantConnect)
			{
				yesActive = true;
				buttonYes.Position = buttonYesPos;
				yesText.Position = buttonYesPos + Vector2.up * 5 + Vector2.right * (Screen.width / 35f);
				yesText.Text = "Yes";
				yesText.Layer = 4;

				currentNoTextPos = noTextPos;
				noActive = true;
				buttonNo.Position = buttonNoPos;
				noText.Position = buttonNoPos + currentNoTextPos;
				noText.Text = "No";
				noText.Layer = 4;
			}
			else
			{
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

			//Y Darken BG
			darken.Position = Vector2.zero;

			// Blocks every non-popup button and enables popup handling in Update.
			buttonsActive = false;
			currentPopupType = type;
		}
		
		/// <summary>
		/// Sends the popup, its texts, its buttons and the overlay offscreen. The line texts are
		/// checked for null because they are created on first use, but yesText and noText are
		/// expected to exist already.
		/// </summary>
		void hidePopup()
		{
			//Popup BG offScreenPos
			popUpBG.Position = Constants.offScreenPos;
			
			if(popUpText1 != null)
			{
				popUpText1.Position = Constants.offScreenPos;
			}
			if(popUpText2 != null)
			{
				popUpText2.Position = Constants.offScreenPos;
			}
			if(popUpText3 != null)
			{
				popUpText3.Position = Constants.offScreenPos;
			}
			if(popUpText4 != null)
			{
				popUpText4.Position = Constants.offScreenPos;
			}
            if(popUpText5 != null)
			{
				popUpText5.Position = Constants.offScreenPos;
			}
			buttonYes.Position = Constants.offScreenPos;
			yesText.Position = Constants.offScreenPos;
			buttonNo.Position = Constants.offScreenPos;
			noText.Position = Constants.offScreenPos;

			//To Enable the Buttons Again
			buttonsActive = true;
			// No popup button responds until displayPopup enables them again.
			yesActive = false;
			noActive = false;

			//Bring darken BG back
			darken.Position = offScreenPos;

			// Ends popup handling in Update.
			currentPopupType = PopUpType.none;
		}
	}
}

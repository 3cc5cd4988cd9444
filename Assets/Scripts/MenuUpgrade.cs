/*
 * Runs a touch-driven shop screen where SP is spent on power-up tiers, boost packs, a higher
 * chance of extra SP items and extra game modes. Start creates every sprite off screen and fills
 * the parallel per-product arrays through SetPrices. Update slides the screen in with
 * PresentButtons, lays out the scrollable list from listOffset, and handles touches in two passes:
 * one for a finished touch (row selection, Back, Buy, Get SP, popup Yes/No) and one for a held
 * touch (pressed-button offsets and scrolling). Buy opens displayPopup; Yes applies the purchase
 * to AccountManager, deducts SP and calls UpdateAccount before hidePopup re-enables input. Leaving
 * goes through loadLevel, which sets hideButtons so HideButtons animates everything out during the
 * one-second wait before the scene loads.
 */
using UnityEngine;
using System.Collections;

namespace IxvaLia {
	
	/// <summary>
	/// Screen layout uses a top-left origin. Hit tests compare Screen.height - touch.y against
	/// sprite and text Y, so a larger Y is lower on screen, and adding 10 to Y pushes a pressed
	/// button down.
	/// </summary>
	class MenuUpgrade : SpriteManager {
			
		// Sprite sizes
		private float screenWidth = Screen.width;
		private float screenHeight = Screen.height;
		/// <summary>
		/// The X works out to a quarter of the screen width (half minus a quarter), and the Y is
		/// one twentieth of the height from the top. PresentButtons drops BG down to this point
		/// from y = -screenWidth.
		/// </summary>
		private Vector2 BGPos = Vector2.right * (Screen.width * 0.5f - Screen.width * 0.25f) + Vector2.up * (Screen.height / 20f);
		/// <summary>
		/// Texture rects are pixel bounds given as min and max corners and passed to GetSprite.
		/// </summary>
		private Rect BGTexRect = Rect.MinMaxRect(635, 762, 1017, 906);
		/// <summary>
		/// The negative X lets the 0.8-width banner start slightly past the left edge. The Y is
		/// H/3.4 + H/48, e.g. 282.4 + 20 = 302.4 on a 960-high screen.
		/// </summary>
		private Vector2 bannerPos = Vector2.right * (Screen.width / -17f) + Vector2.up * ((Screen.height / 3.4f) + (Screen.height / 48f));
		private Rect bannerTexRect = Rect.MinMaxRect(575, 10, 1011, 522);
		/// <summary>
		/// Back and Buy share one row near the bottom at H - H/14.8, e.g. 960 - 64.9 = 895.1. Back
		/// starts at W/30 and Buy at W/6.5 (21.3 and 98.5 on a 640-wide screen). The same points
		/// serve as the top-left corners in the release and held hit tests.
		/// </summary>
		private Vector2 buttonBackPos = Vector2.right * (Screen.width / 30f) + Vector2.up * (Screen.height - (Screen.height / 14.8f));
		private Rect buttonBackTexRect = Rect.MinMaxRect(936, 473, 1017, 558);
		private Vector2 buttonBuyPos = Vector2.right * (Screen.width / 6.5f) + Vector2.up * (Screen.height - (Screen.height / 14.8f));
		private Rect buttonBuyTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		
		// Item List
		private Rect listRect = Rect.MinMaxRect(Screen.width / 5f, Screen.height / 2.6f, (Screen.width / 2f) + (Screen.width / 5f), Screen.height / 1.2f);
		/// <summary>
		/// listRect is the visible list band: x runs from W/5 to 0.7W and y from H/2.6 to H/1.2,
		/// measured from the top, e.g. 128-448 by 369-800 on 640x960. Rows laid out outside it are
		/// parked at offScreenPos. The 0.01 start differs from listOffset's 0, so the layout block
		/// in the first Update runs.
		/// </summary>
		private float currentListOffset = 0.01f; // This value is set every frame to listOffset for using in Repositioning only.
		/// <summary>
		/// These row arrays have one more slot than the twelve products. Start copies titles,
		/// prices and descriptions into slots 0-11 and nulls slot 12, and the layout and selection
		/// loops skip null rows.
		/// </summary>
		private StringInfo[] displayList = new StringInfo[13];
		private StringInfo[] descriptionsList = new StringInfo[13];
		private StringInfo[] textList = new StringInfo[13];
			
		// Dividers
		private SpriteData[] dividerSprite = new SpriteData[10];
		private Rect dividerTexRect = Rect.MinMaxRect(13, 998, 166, 1015);
		/// <summary>
		/// Each divider is W/5 wide and H/40 tall, e.g. 128 by 24 on 640x960. Its height is also
		/// added to every row's pitch in the layout maths.
		/// </summary>
		private Vector2 dividerSize = Vector2.right * (Screen.width / 5f) + Vector2.up * (Screen.height / 40f);
		
		// Hard-coded product info
		private bool selectedOwned = AccountManager.LeafOwned && AccountManager.LeafTier == 4;
		/// <summary>
		/// These are parallel arrays indexed 0-11 in list order: Tea, Leaf, Whirlwind, Dragon, 1,
		/// 10 and 25 boosts, extra SP items, then the Hardcore, Precision, Match and Harmony modes.
		/// selectedIndex reads all of them. The selectedOwned initializer above is replaced by
		/// productOwned[0] when the first Update calls Select.
		/// </summary>
		private StringInfo[] productTitles = new StringInfo[12];
		private StringInfo[] productPrices = new StringInfo[12];
		private PopUpType[] productTypes = new PopUpType[12];
		private StringInfo[] productDescriptions = new StringInfo[12];
		private bool[] productOwned = new bool[12];
		/// <summary>
		/// Costs are whole SP. Update copies the chosen one into a float so boost packs can be
		/// prorated when they would pass 99.
		/// </summary>
		private int[] productCosts = new int[12];
		
		// Scroll containers
		private Vector2 arrowSize = Vector2.right * (Screen.width / 25f) + Vector2.up * (Screen.height / 15f);
		private Rect arrowTexRect = Rect.MinMaxRect(716, 30, 776, 113);
		/// <summary>
		/// This covers the same region as arrowTexRect but with its y bounds swapped, which gives a
		/// negative height.
		/// </summary>
		private Rect downArrowTexRect = Rect.MinMaxRect(716, 113, 776, 30);
		
		/// <summary>
		/// Each row is a square W/5 tall (128 px on a 640-wide screen). One row plus one divider
		/// gives a pitch of 152 px.
		/// </summary>
		private Vector2 iconSize = Vector2.right * (Screen.width / 5f) + Vector2.up * (Screen.width / 5f);
		
		/// <summary>
		/// This point is one screen width left of the origin and is the hidden position for list
		/// text and main buttons. The layout and button code compare positions against it to tell
		/// whether an element is hidden.
		/// </summary>
		private Vector2 offScreenPos = Vector2.right * -1 * Screen.width;
		
		/// <summary>
		/// This is set when a touch lies on a button, so that the held-touch pass does not also
		/// scroll the list. It is cleared again after the scroll check.
		/// </summary>
		private bool touched_a_button = false;
	    private AudioSource sfxSource;
	    private AudioSource musicSource;
		/// <summary>
		/// Together with touched_a_button, this lets a release that hit a button play sfxSource
		/// when Constants.PlaySound is on.
		/// </summary>
		private bool playSound = false;
		private Vector2 touchPos;
		private float deltaPosY;
		
		/// <summary>
		/// Grows by deltaTime while a touch is held and is reset to 0 when the touch ends.
		/// </summary>
		private float timeBeforeRelease = 10;
		
		/// <summary>
		/// This is the amplitude of the cosine that drives HideButtons' per-frame displacement.
		/// </summary>
		private float buttonSpeed = 15;
		/// <summary>
		/// HideButtons keeps animating while this is at or below -2, so starting at -2.95 gives
		/// about 0.95 s of movement. That fits inside loadLevel's one-second wait.
		/// </summary>
		private float timeHiding = -2.95f;
		/// <summary>
		/// Starts true so that the first frames slide the screen in.
		/// </summary>
		private bool presentButtons = true;
		
		private SpriteData BG;
		private SpriteData banner;
		
		private SpriteData buttonBack;
		private SpriteData buttonBuy;
		
		private StringInfo buyText;
		private Vector2 buyTextOffset;
		
		/// <summary>
		/// Overwritten on every held frame. touchDown, set only when a touch begins, is the start
		/// point used to reject drags.
		/// </summary>
		private Vector2 touchDownPos;
		private Vector2 touchUpPos;
		
		/// <summary>
		/// Back button size, W/12 square. Start widens it to W/10 on 640-wide screens, from 53.3 to
		/// 64 px.
		/// </summary>
		private Vector2 smallIconSize = Vector2.right * (Screen.width / 12f) + Vector2.up * (Screen.width / 12f);
		
		/// <summary>
		/// Scroll distance in pixels, kept between a negative limit and 0 by the clamp in Update.
		/// More negative values move the rows up.
		/// </summary>
		private float listOffset = 0;
		/// <summary>
		/// The title text currently drawn with GreenTextMat. Select restores the previous one to
		/// TextMat before switching.
		/// </summary>
		private StringInfo theSelected;
		/// <summary>
		/// Row count used only by the scroll clamp and the divider cutoff. Start sets it to 13.
		/// </summary>
		private int currentIconNum;
		
		private SpriteData upArrow;
		private SpriteData downArrow;
		
		/// <summary>
		/// False while a popup is open or the screen is hiding. It gates row selection and the
		/// Back, Buy and Get SP buttons, but not the popup's own Yes and No.
		/// </summary>
		private bool buttonsActive = true;
		
		private MenuShopText textManager;
		/// <summary>
		/// Index into every per-product array. It starts at 0, which matches the first-frame Select
		/// of row 0.
		/// </summary>
		private int selectedIndex;
		
		/// <summary>
		/// The popup panel's top-left corner is at (W/6, H/6) and it is 0.66 of the screen on each
		/// side, so it sits roughly centred.
		/// </summary>
		private Vector2 popUpBGPos = Vector2.right * (Screen.width / 6f) + Vector2.up * (Screen.height / 6f);
		private Rect popUpBGTexRect = Rect.MinMaxRect(83, 322, 484, 862);
		
		/// <summary>
		/// Yes sits at W - W/3 - W/8 ≈ 0.54W and No at W/3.5, both at 2H/3, e.g. x 346.7 and 182.9,
		/// y 640 on 640x960.
		/// </summary>
		private Vector2 buttonYesPos = Vector2.right * (Screen.width - Screen.width / 3f - Screen.width / 8f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonYesTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		private Vector2 buttonNoPos = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 1.5f);
		private Rect buttonNoTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		/// <summary>
		/// This is the label's inset inside the No button. The longer "Cancel" label gets the
		/// smaller inset: W/80 against W/23, i.e. 8 px against 27.8 px on a 640-wide screen.
		/// </summary>
		private Vector2 noTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 23f);
		private Vector2 cancelTextPos = Vector2.up * 5 + Vector2.right * (Screen.width / 80f);
		
		/// <summary>
		/// Get SP sits at two thirds of the width, H/4.5 + H/48 from the top, e.g. 213.3 + 20 =
		/// 233.3 on a 960-high screen.
		/// </summary>
		private Vector2 buttonGetSPPos = Vector2.right * (Screen.width / 1.5f) + Vector2.up * ((Screen.height / 4.5f) + (Screen.height / 48f));
		private Rect buttonGetSPTexRect = Rect.MinMaxRect(641, 922, 986, 1009);
		
		/// <summary>
		/// Shows the SP total. It slides in to end just right of the Buy button, and a completed
		/// purchase rewrites it.
		/// </summary>
		private StringInfo pPoints;
		/// <summary>
		/// Captured when a touch begins. A release or hold counts as a press only if it is within
		/// H/12 of this point (80 px on 960), so drags that end on a button do not trigger it.
		/// </summary>
		private Vector2 touchDown;
		
		private Rect boostButtonGreenTexRect = Rect.MinMaxRect (686, 487, 754, 623);
		/// <summary>
		/// Corner of the boost counter sprite, H/9 in from the right edge and H/7 up from the
		/// bottom. PresentButtons slides it in from two screen widths to the right.
		/// </summary>
		private Vector2 boostButtonPos = Vector2.right * (Screen.width-(Screen.height/9f))+Vector2.up * (Screen.height -(Screen.height/7f));
		
		private Vector2 boostTextPos = Vector2.right * (Screen.width-(Screen.width/12f))+Vector2.up * (Screen.height -(Screen.height/200f));
		
		private Vector2 boostButtonSize = Vector2.right *	(Screen.height/14f) + Vector2.up * (Screen.height/7f);
		/// <summary>
		/// When true, HideButtons also moves the Samurai avatar. Pressing Get SP clears it so the
		/// avatar stays put.
		/// </summary>
		private bool hideSamurai = true;
		
		private bool hideButtons = false;
		private float timePresenting = 0;
		/// <summary>
		/// True only from the end of the slide-in until the end of the hide animation. Most hit
		/// tests require it, so taps during either animation are ignored.
		/// </summary>
		private bool buttonsVisible = false;
		
		/// <summary>
		/// Gets a gray tint in Start and is applied to the SP total text on the first frame.
		/// </summary>
		private Material colorTextMat;
		
		/// <summary>
		/// Guards the one-time text setup at the start of Update.
		/// </summary>
		private bool textInitialized = false;
		
		private GameObject avatar;
		
		/// <summary>
		/// Whether each popup button reacts to touch. The cantConnect popup leaves only No active,
		/// relabelled Cancel.
		/// </summary>
		private bool yesActive = false;
		private bool noActive = false;
		
		/// <summary>
		/// none means no popup is open. Otherwise it names the popup whose Yes action Update should
		/// carry out.
		/// </summary>
		private PopUpType currentPopupType = PopUpType.none;
	
		/// <summary>
		/// The eight popup lines are created on the first displayPopup call and reused afterwards,
		/// with only their text and position changing.
		/// </summary>
		private SpriteData popUpBG ;
		private StringInfo popUpText1;
		private StringInfo popUpText2;
		private StringInfo popUpText3;
		private StringInfo popUpText4;
		private StringInfo popUpText5;
		private StringInfo popUpText6;
		private StringInfo popUpText7;
		private StringInfo popUpText8;
		
		private StringInfo yesText;
		private StringInfo noText;
		private SpriteData buttonYes;
		private SpriteData buttonNo;
		/// <summary>
		/// Holds noTextPos or cancelTextPos, whichever matches the current No label, so the press
		/// and release handlers can re-place the label.
		/// </summary>
		private Vector2 currentNoTextPos;
		
		private SpriteData buttonGetSP;
		private StringInfo buttonGetSPText;
		private Vector2 buttonGetSPTextPosOffset;
		
		private SpriteData boostMeterButtonGreen;
		private StringInfo boostText;
		
		/// <summary>
		/// Each decay step removes 20% of the momentum, e.g. 10 becomes 8, then 6.4.
		/// </summary>
		private float scrollFriction = 0.2f;
		
		private bool firstTouch = true;
		private float maxTouchMov = Screen.width / 40f;
	
		/// <summary>
		/// A half-black quad stretched over the whole screen. Its order of 45 puts it above the
		/// list and below the popup parts at 50 and higher, so the popup reads as modal.
		/// </summary>
		private SpriteData darken;
		
		private float timeStartedLoading;
    	
		/// <summary>
		/// The finger's Y delta times this value becomes the scroll step. A finger moving up 20 px
		/// (Unity's touch Y grows upward) lowers listOffset by 15, which lifts the rows.
		/// </summary>
		private float touchCoeff = -0.75f;
		
		private float scrollMomentum = 0;
		private Vector2 selectorSize;
		
		Material GreenTextMat;
		Material TextMat;
		
		/// <summary>
		/// Moves the green highlight to the given title and records whether its product is owned.
		/// The held, idle and release handlers read selectedOwned to decide whether the Buy button
		/// shows.
		/// </summary>
		void Select(StringInfo selectedIcon, bool owned) {
			if (theSelected != null) theSelected.ChangeMaterial(TextMat);
			theSelected = selectedIcon;
			selectedOwned = owned;
			theSelected.ChangeMaterial(GreenTextMat);
		}
		
		/// <summary>
		/// Restores the normal material on the highlighted title and clears both the selection and
		/// the owned flag.
		/// </summary>
		void Deselect() {
			if (theSelected != null) theSelected.ChangeMaterial(TextMat);
			theSelected = null;
			selectedOwned = false;
		}
	
		Vector2 lastTouchPos;
		
		/// <summary>
		/// Creates the title, description and price text for all twelve products at offScreenPos
		/// and fills the cost, owned and popup-type arrays at matching indexes. textManager must
		/// already be set. Titles and descriptions use order 2, and prices are moved to order 40 by
		/// the loop at the end.
		/// </summary>
		private void SetPrices() {
			//Tea Boost
			productTitles[0] = textManager.DisplayText(offScreenPos, "Tea   Boost", Vector2.one);
			productTitles[0].Anchor = TextAnchor.MiddleCenter;
		    productTitles[0].Layer = 4;
		    productTitles[0].Order = 2;
			productDescriptions[0] = textManager.DisplayText(offScreenPos, "permanently   unlock", Vector2.one * 0.5f);
			// Tea has no owned flag, so the tier alone picks the text. Tiers 1-3 name the next
			// level, tier 4 clears the line, and any other value keeps "permanently unlock".
			switch (AccountManager.TeaTier) {
			case 1:
				productDescriptions[0].Text = "upgrade   to   level   2";
			break;
			case 2:
				productDescriptions[0].Text = "upgrade   to   level   3";
			break;
			case 3:
				productDescriptions[0].Text = "upgrade   to   level   4";
			break;
			case 4:
				productDescriptions[0].Text = "";
			break;
			}
		    productDescriptions[0].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[0].Layer = 4;
		    productDescriptions[0].Order = 2;
			productCosts[0] = 15000;
			productOwned[0] = AccountManager.TeaTier == 4;
			productPrices[0] = textManager.DisplayText(offScreenPos, "COST:   15000   SP", Vector2.one);
			productTypes[0] = PopUpType.Tea;
			
			//Leaf-A-Chute
			productTitles[1] = textManager.DisplayText(offScreenPos, "Leaf-A-Chute", Vector2.one);
			productTitles[1].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[1].Layer = 4;
		    productTitles[1].Order = 2;
			productDescriptions[1] = textManager.DisplayText(offScreenPos, "permanently   unlock", Vector2.one * 0.5f);
			// For the unlockable power-ups, the tier text applies only once the item is owned.
			// Before that, the description stays "permanently unlock".
			if(AccountManager.LeafOwned) {
				switch (AccountManager.LeafTier) {
				case 1:
					productDescriptions[1].Text = "upgrade   to   level   2";
				break;
				case 2:
					productDescriptions[1].Text = "upgrade   to   level   3";
				break;
				case 3:
					productDescriptions[1].Text = "upgrade   to   level   4";
				break;
				case 4:
					productDescriptions[1].Text = "";
				break;
				}
			}
		    productDescriptions[1].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[1].Layer = 4;
		    productDescriptions[1].Order = 2;
			productCosts[1] = 15000;
			// Counts as fully owned only at tier 4 with the owned flag set. Lower tiers stay
			// buyable as upgrades.
			productOwned[1] = AccountManager.LeafTier == 4 && AccountManager.LeafOwned;
			productPrices[1] = textManager.DisplayText(offScreenPos, "COST:   15000   SP", Vector2.one);
			productTypes[1] = PopUpType.Leaf;
			
			//Whirlwind
			productTitles[2] = textManager.DisplayText(offScreenPos, "Whirlwind", Vector2.one);
			productTitles[2].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[2].Layer = 4;
	    	productTitles[2].Order = 2;
			productDescriptions[2] = textManager.DisplayText(offScreenPos, "permanently   unlock", Vector2.one * 0.5f);	
			if(AccountManager.WhirlwindOwned) {
				switch (AccountManager.WhirlwindTier) {
				case 1:
					productDescriptions[2].Text = "upgrade   to   level   2";
				break;
				case 2:
					productDescriptions[2].Text = "upgrade   to   level   3";
				break;
				case 3:
					productDescriptions[2].Text = "upgrade   to   level   4";
				break;
				case 4:
					productDescriptions[2].Text = "";
				break;
				}
			}
		    productDescriptions[2].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[2].Layer = 4;
		    productDescriptions[2].Order = 2;
			productCosts[2] = 15000;
			productOwned[2] = AccountManager.WhirlwindTier == 4 && AccountManager.WhirlwindOwned;
			productPrices[2] = textManager.DisplayText(offScreenPos, "COST:   15000   SP", Vector2.one);
			productTypes[2] = PopUpType.Whirlwind;
			
			//Dragon Fire
			productTitles[3] = textManager.DisplayText(offScreenPos, "Dragon Fire", Vector2.one);
			productTitles[3].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[3].Layer = 4;
		    productTitles[3].Order = 2;
			productDescriptions[3] = textManager.DisplayText(offScreenPos, "permanently   unlock", Vector2.one * 0.5f);		
			if(AccountManager.DragonOwned) {
				switch (AccountManager.DragonTier) {
				case 1:
					productDescriptions[3].Text = "upgrade   to   level   2";
				break;
				case 2:
					productDescriptions[3].Text = "upgrade   to   level   3";
				break;
				case 3:
					productDescriptions[3].Text = "upgrade   to   level   4";
				break;
				case 4:
					productDescriptions[3].Text = "";
				break;
				}
			}
		    productDescriptions[3].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[3].Layer = 4;
		    productDescriptions[3].Order = 2;
			productCosts[3] = 15000;
			productOwned[3] = AccountManager.DragonTier == 4 && AccountManager.DragonOwned;
			productPrices[3] = textManager.DisplayText(offScreenPos, "COST:   15000   SP", Vector2.one);
			productTypes[3] = PopUpType.Dragon;
			
			//1 boost
			productTitles[4] = textManager.DisplayText(offScreenPos, "1   Boost", Vector2.one);
			productTitles[4].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[4].Layer = 4;
		    productTitles[4].Order = 2;
		    // Boost packs are consumables and are never marked owned. Update instead hides Buy
		    // when AccountManager.boostsOwned reaches 99.
		    productDescriptions[4] = textManager.DisplayText(offScreenPos, "help   when   in   trouble", Vector2.one * 0.5f);
		    productDescriptions[4].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[4].Layer = 4;
		    productDescriptions[4].Order = 2;
			productCosts[4] = 3000;
			productOwned[4] = false;
			// The label is built from the cost array, e.g. "COST:   3000   SP".
			productPrices[4] = textManager.DisplayText(offScreenPos, "COST:   " + productCosts[4] + "   SP", Vector2.one);
			productTypes[4] = PopUpType.Boost;
			
			//10 boost pack
			productTitles[5] = textManager.DisplayText(offScreenPos, "10   Boost Pack", Vector2.one);
			productTitles[5].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[5].Layer = 4;
		    productTitles[5].Order = 2;
		    productDescriptions[5] = textManager.DisplayText(offScreenPos, "good   deal", Vector2.one * 0.5f);
		    productDescriptions[5].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[5].Layer = 4;
		    productDescriptions[5].Order = 2;
			productCosts[5] = 25000;
			productOwned[5] = false;
			productPrices[5] = textManager.DisplayText(offScreenPos, "COST:   " + productCosts[5] + "   SP", Vector2.one);
			productTypes[5] = PopUpType.Boost10;
			
			//25 boost pack
			productTitles[6] = textManager.DisplayText(offScreenPos, "25   Boost Pack", Vector2.one);
			productTitles[6].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[6].Layer = 4;
		    productTitles[6].Order = 2;
		    productDescriptions[6] = textManager.DisplayText(offScreenPos, "best   deal", Vector2.one * 0.5f);
		    productDescriptions[6].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[6].Layer = 4;
		    productDescriptions[6].Order = 2;
			productCosts[6] = 50000;
			productOwned[6] = false;
			productPrices[6] = textManager.DisplayText(offScreenPos, "COST:   " + productCosts[6] + "   SP", Vector2.one);
			productTypes[6] = PopUpType.Boost25;
			
			//extra coin finding
			productTitles[7] = textManager.DisplayText(offScreenPos, "Extra   SP   items", Vector2.one);
			productTitles[7].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[7].Layer = 4;
		    productTitles[7].Order = 2;
		    productDescriptions[7] = textManager.DisplayText(offScreenPos, "increase   frequency", Vector2.one * 0.5f);
			// The chance grows by 0.75 per purchase up to 3.0, so each level is matched within 0.1
			// to allow for float error. 0.75 shows level 2, 1.5 level 3, 2.25 level 4, and 3.0
			// clears the line. At 0 the text stays "increase   frequency".
			if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 0.75f) < 0.1f) {
				productDescriptions[7].Text = "upgrade   to   level   2";
			}
			if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 1.5f) < 0.1f) {
				productDescriptions[7].Text = "upgrade   to   level   3";
			}
			if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 2.25f) < 0.1f) {
				productDescriptions[7].Text = "upgrade   to   level   4";
			}
			if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 3.0f) < 0.1f) {
				productDescriptions[7].Text = "";
			}
		    productDescriptions[7].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[7].Layer = 4;
		    productDescriptions[7].Order = 2;
			productCosts[7] = 25000;
			productOwned[7] = Mathf.Abs(AccountManager.extraCoinScratchitChance - 3.0f) < 0.1f;
			productPrices[7] = textManager.DisplayText(offScreenPos, "COST:   25000   SP", Vector2.one);
			productTypes[7] = PopUpType.extraChance3;
			
			//hardcore mode
			productTitles[8] = textManager.DisplayText(offScreenPos, "Hardcore Mode", Vector2.one);
			productTitles[8].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[8].Layer = 4;
		    productTitles[8].Order = 2;
		    productDescriptions[8] = textManager.DisplayText(offScreenPos, "tough   but   rewarding", Vector2.one * 0.5f);
		    productDescriptions[8].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[8].Layer = 4;
		    productDescriptions[8].Order = 2;
			// Hardcore, Precision and Harmony share Constants.ModeCost. Match uses its own 5000.
			productCosts[8] = Constants.ModeCost;
			productOwned[8] = AccountManager.HardcoreOwned;
			productPrices[8] = textManager.DisplayText(offScreenPos, "COST:   " + Constants.ModeCost + "   SP", Vector2.one);
			productTypes[8] = PopUpType.HardcoreMode;
			
			//precision mode
			productTitles[9] = textManager.DisplayText(offScreenPos, "Precision Mode", Vector2.one);
			productTitles[9].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[9].Layer = 4;
		    productTitles[9].Order = 2;
		    productDescriptions[9] = textManager.DisplayText(offScreenPos, "tactical   slicing", Vector2.one * 0.5f);
		    productDescriptions[9].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[9].Layer = 4;
		    productDescriptions[9].Order = 2;
			productCosts[9] = Constants.ModeCost;
			productOwned[9] = AccountManager.PrecisionOwned;
			productPrices[9] = textManager.DisplayText(offScreenPos, "COST:   " + Constants.ModeCost + "   SP", Vector2.one);
			productTypes[9] = PopUpType.PrecisionMode;
			
			//match mode
			productTitles[10] = textManager.DisplayText(offScreenPos, "Match Mode", Vector2.one);
			productTitles[10].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[10].Layer = 4;
		    productTitles[10].Order = 2;
		    productDescriptions[10] = textManager.DisplayText(offScreenPos, "fan   favorite", Vector2.one * 0.5f);
		    productDescriptions[10].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[10].Layer = 4;
		    productDescriptions[10].Order = 2;
			productCosts[10] = 5000;
			productOwned[10] = AccountManager.MatchOwned;
			productPrices[10] = textManager.DisplayText(offScreenPos, "COST:   " + 5000 + "   SP", Vector2.one);
			productTypes[10] = PopUpType.MatchMode;
			
			//harmony mode
			productTitles[11] = textManager.DisplayText(offScreenPos, "Harmony Mode", Vector2.one);
			productTitles[11].Anchor = TextAnchor.MiddleCenter;
	    	productTitles[11].Layer = 4;
		    productTitles[11].Order = 2;
		    productDescriptions[11] = textManager.DisplayText(offScreenPos, "relaxing   pace", Vector2.one * 0.5f);
		    productDescriptions[11].Anchor = TextAnchor.UpperCenter;
		    productDescriptions[11].Layer = 4;
		    productDescriptions[11].Order = 2;
			productCosts[11] = Constants.ModeCost;
			productOwned[11] = AccountManager.HarmonyOwned;
			productPrices[11] = textManager.DisplayText(offScreenPos, "COST:   " + Constants.ModeCost + "   SP", Vector2.one);
			productTypes[11] = PopUpType.HarmonyMode;
			
			// Owned products get a green "OWNED" in place of their cost. Every price then gets
			// half the font scale, upper-centre anchoring and order 40.
			for (int i = 0; i < productPrices.Length; i++) {
				if (productPrices[i] != null){ 
					if (productOwned[i]) {
						productPrices[i].Text = "OWNED";
						productPrices[i].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
					}
				    productPrices[i].Scale = Vector2.right * 0.5f * Constants.FontScale.x + Vector2.up * 0.5f * Constants.FontScale.y;
					productPrices[i].Anchor = TextAnchor.UpperCenter;
				    productPrices[i].Layer = 4;
				    productPrices[i].Order = 40;
				}
			}
		}
		
		/// <summary>
		/// Order matters here: textManager must be found before SetPrices builds the product text,
		/// and SetPrices must run before its arrays are copied into the row lists. All sprites
		/// start off screen until PresentButtons moves them in.
		/// </summary>
		void Start() {
	
			Costume.Initialize();
			
			GreenTextMat = Resources.Load("circlineGreen", typeof(Material)) as Material;
			TextMat = Resources.Load("circlineMat", typeof(Material)) as Material;
			avatar = GameObject.Find("Samurai");
			colorTextMat = Resources.Load("colorTextMat", typeof(Material)) as Material;
			// Tints the loaded material gray. The first Update applies it to the SP total.
			colorTextMat.SetColor("_TintColor", Color.gray);
			textManager = GameObject.Find("MenuShopText").GetComponent<MenuShopText>();
			// On 640-wide screens the Back button grows from W/12 to W/10, i.e. from 53.3 to 64
			// px.
			if (Screen.width == 640) {
				smallIconSize = Vector2.right * (Screen.width / 10f) + Vector2.up * (Screen.width / 10f);
			}
			
			// Each divider is its own sprite on scratch_it_mat at order 15, so the layout code can
			// place or park each one separately.
			for(int i = 0; i < dividerSprite.Length; i++) {
				dividerSprite[i] = GetSprite(dividerTexRect);
				dividerSprite[i].Position = offScreenPos;
				dividerSprite[i].Size = dividerSize;
				dividerSprite[i].Order = 15;
				dividerSprite[i].gObject.renderer.material = Resources.Load("scratch_it_mat", typeof(Material)) as Material;
			}
			
			SetPrices();
			
	
			// Rows 0-11 take the product text. Row 12 is nulled so the layout and selection loops
			// skip it.
			for(int i=0; i < displayList.Length; i++) { 
				if (i < productTitles.Length) {
					displayList[i] = productTitles[i];
					textList[i] = productPrices[i];
					if (productDescriptions[i] != null) {
						descriptionsList[i] = productDescriptions[i];
					}
				} else {
					displayList[i] = null;
					textList[i] = null;
					descriptionsList[i] = null;
				}
			}
			
			// Used by the scroll clamp in Update: with 13, the most negative offset is -(10 ×
			// iconSize.y) - 12 × dividerSize.y.
			currentIconNum = 13;
		    sfxSource = GameObject.Find("MenuButtonSource").GetComponent<AudioSource>();
			
			// BG is half the screen wide and H/7 tall and is moved in by PresentButtons.
			BG = GetSprite(BGTexRect);
			BG.Position = offScreenPos;
			BG.Size = Vector2.right * Screen.width * 0.5f + Vector2.up * (Screen.height / 7f);
			BG.gObject.renderer.material = (Resources.Load("gui_Mat", typeof(Material)) as Material);
			
			banner = GetSprite(bannerTexRect);
			banner.Position = offScreenPos;
			banner.Size = Vector2.right * Screen.width * 0.8f + Vector2.up * (Screen.height / 1.7f);
			banner.Order = 0f;
			banner.gObject.renderer.material = Resources.Load("Menu/LargeBannerMat", typeof(Material)) as Material;
			
			buttonBack = GetSprite(buttonBackTexRect);
			buttonBack.Position = offScreenPos;
			buttonBack.Size = smallIconSize;
			buttonBack.gObject.renderer.material = Resources.Load("Menu/TitleMenu", typeof(Material)) as Material;
			
			buttonBuy = GetSprite(buttonBuyTexRect);
			buttonBuy.Position = offScreenPos;
			buttonBuy.Size = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 14.8f);
			
			// SP total text. The held and hide code slides it opposite to the Buy button because
			// it enters from the right.
			pPoints = textManager.DisplayText(offScreenPos, "SP: " + AccountManager.spTotal, Vector2.one);
			
			buyText = textManager.DisplayText(buttonBuy.Position + buyTextOffset, "Buy", Vector2.one);
			buyText.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			buyText.Layer = 4;
			buyText.Order = 35f;
			// Puts the Buy label a third of the way across the button and a tenth of its height
			// down, e.g. (60.3, 6.5) for a 182.9 by 64.9 button.
			buyTextOffset = Vector2.right * (buttonBuy.Size.x * 0.33f) + Vector2.up * (buttonBuy.Size.y * 0.1f);
			
			upArrow = GetSprite(arrowTexRect);
			upArrow.Size = arrowSize;
			upArrow.Position = offScreenPos;
			upArrow.Order = 16f;
				
			downArrow = GetSprite(downArrowTexRect);
			downArrow.Size = arrowSize;
			downArrow.Position = offScreenPos;
			downArrow.Order = 16f;
				
			// Popup parts are hidden at Constants.offScreenPos, while the list and main buttons
			// use this class's offScreenPos.
			popUpBG = GetSprite(popUpBGTexRect);
			popUpBG.Position = Constants.offScreenPos;
			popUpBG.Order = 50;
			popUpBG.gObject.renderer.material = Resources.Load("Menu/LargeBannerMat", typeof(Material)) as Material;
			popUpBG.Size = Vector2.right * (Screen.width * 0.66f) + Vector2.up * (Screen.height * 0.66f);
				
			buttonYes = GetSprite(buttonYesTexRect);
			buttonYes.Position = Constants.offScreenPos;
			buttonYes.Order = 51;
			// Yes and No are each W/6 wide and W/12 tall, 106.7 by 53.3 on a 640-wide screen.
			buttonYes.Size = Vector2.right * Screen.width / 6f + Vector2.up * (Screen.width / 12f);
			buttonYes.gObject.renderer.material = Resources.Load("gui_Mat", typeof(Material)) as Material;

			buttonNo = GetSprite(buttonNoTexRect);
			buttonNo.Position = Constants.offScreenPos;
			buttonNo.Order = 51;
			buttonNo.Size = Vector2.right * Screen.width / 6f + Vector2.up * (Screen.width / 12f);
			buttonNo.gObject.renderer.material = Resources.Load("gui_Mat", typeof(Material)) as Material;
                
			buttonGetSP = GetSprite(buttonGetSPTexRect);
			buttonGetSP.Position = offScreenPos;
			buttonGetSP.Size = Vector2.right * (Screen.width / 3.5f) + Vector2.up * (Screen.height / 14.8f);
			buttonGetSP.gObject.renderer.material = Resources.Load("gui_Mat", typeof(Material)) as Material;
			
			// The Get SP label sits at the button's horizontal centre and H/150 down. This same
			// offset is recomputed wherever the button moves.
			buttonGetSPText = textManager.DisplayText(buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f), "Get SP", Vector2.one);
			buttonGetSPText.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
			buttonGetSPText.Anchor = TextAnchor.UpperCenter;
			buttonGetSPText.Layer = 4;
			buttonGetSPText.Order = 40f;
			
			// A 1 by 1 pixel region stretched to the full screen size. The halfBlack material
			// gives the dimming.
			darken = GetSprite(Rect.MinMaxRect(0, 0, 1, 1));
			darken.Position = offScreenPos;
			darken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
			darken.gObject.renderer.material = Resources.Load("halfBlack", typeof(Material)) as Material;
			darken.Order = 45f;
		    
			// The boost counter starts at its final spot, but PresentButtons immediately replays
			// it sliding in from the right.
			boostMeterButtonGreen = GetSprite(boostButtonGreenTexRect);
			boostMeterButtonGreen.Position = boostButtonPos;
			boostMeterButtonGreen.Size = boostButtonSize;
			boostMeterButtonGreen.Order = 5f;
            boostMeterButtonGreen.gObject.renderer.material = Resources.Load("boostButtonMat", typeof(Material)) as Material;
			
			firstTouch = true;
		}
	
		void Update () {
			// KeyCode.Escape also covers the Android back key. It leaves through loadLevel, so the
			// hide animation plays first.
			if (Input.GetKeyDown (KeyCode.Escape)) {
			    StartCoroutine(loadLevel("mainmenu_scene"));
			}
			
			// Runs once: highlights row 0, tints the SP text, and creates the Yes, No and
			// boost-count strings. hidePopup and the popup code need yesText and noText to exist.
			if(!textInitialized){
				Select(displayList[0], productOwned[0]);
				pPoints.ChangeMaterial(colorTextMat);
				textInitialized = true;
			
				//Yes-no pop-up buttons and popup message
				yesText = textManager.CreateString("YES", 0, TextAnchor.UpperLeft);
		        yesText.Position = Constants.offScreenPos;
		        yesText.Spacing = Vector2.right * -20 + Vector2.up * -10;
	    	    yesText.Scale = Vector2.right * 0.66f  * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y;
			    yesText.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				yesText.Order = 52;
		    	yesText.Layer = 4;
			    
				noText = textManager.CreateString("NO", 0, TextAnchor.UpperLeft);
		        noText.Position = Constants.offScreenPos;
		        noText.Spacing = Vector2.right * -20 + Vector2.up * -10;
	    	    noText.Scale = Vector2.right * 0.66f * Constants.FontScale.x + Vector2.up * 0.66f * Constants.FontScale.y; 
			    noText.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
				noText.Order = 52;
		    	noText.Layer = 4;
			    
				//boost text
				boostText = textManager.CreateString("x "+ PointManager.BoostAmount, 0, TextAnchor.LowerLeft);
				boostText.Position = boostTextPos;
				boostText.CharacterOffset = Rect.MinMaxRect (0, 2, 0, 12);
				boostText.Scale = (Vector2.right * 0.5f) * Constants.FontScale.x + (Vector2.up * 0.5f) * Constants.FontScale.y;
				boostText.Spacing = Vector2.right * -15;
				boostText.Layer = 4;
				boostText.Order = 6f;
			}
			
			// Only one of these is normally true: presentButtons is cleared after the slide-in,
			// and hideButtons is set later by loadLevel.
			if (hideButtons) HideButtons();
			if (presentButtons) PresentButtons();
			
			// The offset is kept between a negative limit and 0. On 640x960 the limit is -(13 - 3)
			// × 128 - 24 × 12 = -1568, and 0 keeps the first row at the top of the band.
			listOffset = Mathf.Clamp(listOffset, -(currentIconNum - 3) * iconSize.y - dividerSize.y * (currentIconNum - 1), 0);
			
			// Rows are re-placed only when the scroll moved or an animation is running, because
			// the animations move listRect itself.
			if(currentListOffset != listOffset || presentButtons || hideButtons) {
				currentListOffset = listOffset;
				for(int dividerInt = 0; dividerInt < dividerSprite.Length; dividerInt++) {
					if(displayList[dividerInt] != null) {
						// Row i's divider sits under row i. Only rows before the last of
						// currentIconNum get one, and only the ten divider sprites exist.
						if (dividerInt < currentIconNum - 1) {
							// The divider is centred on the list's x midpoint, and its top is at
							// the end of row i: yMin + offset + (i+1) × icon + i × divider. For
							// row 0 at offset 0 on 640x960 that is 369.2 + 128 = 497.2.
							dividerSprite[dividerInt].Position = Vector2.right * (listRect.xMin + listRect.xMax) / 2 - Vector2.right * dividerSprite[dividerInt].Size.x / 2 + 
								Vector2.up * (listRect.yMin + listOffset + (dividerInt + 1) * iconSize.y + (dividerInt) * dividerSize.y);
							
							// A divider is shown only if it fits wholly inside the band. Otherwise
							// it is parked.
							if (dividerSprite[dividerInt].Position.y < listRect.yMin || dividerSprite[dividerInt].Position.y + dividerSize.y > listRect.yMax) {
								dividerSprite[dividerInt].Position = offScreenPos;
							}
						}
						else {
							dividerSprite[dividerInt].Position = offScreenPos;
						}
					}
				}
					
				for(int textInt = 0; textInt < displayList.Length; textInt++) {
					if(displayList[textInt] != null) {
						Vector2 titlePos;
						// The title sits a quarter row below its row's top. For row 2 at offset 0
						// on 640x960: 369.2 + 2 × 128 + 2 × 24 + 32 = 705.2.
						titlePos = Vector2.right * (listRect.xMin + listRect.xMax) / 2 + Vector2.up * (
						(listRect.yMin) + 
						(listOffset) + 
						(textInt * iconSize.y) + 
						(textInt * dividerSize.y) + 
						iconSize.y / 4
						);
						
						// A title whose anchor leaves the band is parked. The description and
						// price checks below key off that parked position.
						if(titlePos.y < listRect.yMin) {
							displayList[textInt].Position = offScreenPos;
						}
						else if (titlePos.y > listRect.yMax) {
							displayList[textInt].Position = offScreenPos;
						}
						else {
							displayList[textInt].Position = titlePos;
						}
						
						// The description goes a further quarter row down (737.2 in the row-2
						// example). It is parked if it falls outside the band or if its title is
						// hidden.
						if(descriptionsList[textInt] != null) {
							if(displayList[textInt].Position != offScreenPos) {
								descriptionsList[textInt].Position = displayList[textInt].Position + Vector2.up * (iconSize.y/4);
								if(descriptionsList[textInt].Position.y < listRect.yMin) {
									descriptionsList[textInt].Position = offScreenPos;
								}
								if (descriptionsList[textInt].Position.y > listRect.yMax) {
									descriptionsList[textInt].Position = offScreenPos;
								}
							}
							else {
								if(descriptionsList[textInt].Position != offScreenPos) {
									descriptionsList[textInt].Position = offScreenPos;
								}
							}
						}
						
						// The price goes 0.75 of a row below the row's top (0.8 minus 0.05). It is
						// parked if its estimated bottom, 0.2 row lower, would pass yMax. In the
						// row-2 example it lands at 769.2, and 769.2 + 25.6 ≤ 800 keeps it
						// visible.
						if(displayList[textInt].Position != offScreenPos) {
							textList[textInt].Position = Vector2.right * (listRect.xMin + listRect.xMax) / 2 + Vector2.up * (
							(listRect.yMin) + 
							(listOffset) + 
							((textInt + 0.8f) * iconSize.y) + 
							(textInt * dividerSize.y) - 
							iconSize.y * 0.05f
							);
							
							if(textList[textInt].Position.y < listRect.yMin) {
								textList[textInt].Position = offScreenPos;
							}
							if(textList[textInt].Position.y + iconSize.y * 0.2f > listRect.yMax) {
								textList[textInt].Position = offScreenPos;
							}
						}
						else {
							if(textList[textInt].Position != offScreenPos) {
								textList[textInt].Position = offScreenPos;
							}
						}
					}
				}
			}
	
			// Records where the touch began. Later press tests use this to tell taps from drags.
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began)  {
					if(Input.GetTouch(0).phase != TouchPhase.Moved) {
					    touchDown = Input.GetTouch(0).position;
					}
				}
	    	}
			
			// Follows the device between the two portrait orientations only. Other device
			// orientations leave the screen orientation unchanged.
			if(Input.deviceOrientation == DeviceOrientation.Portrait) {
				Screen.orientation = ScreenOrientation.Portrait;
			}
			if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown) {
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
		
			// The release pass: a touch that just ended or was cancelled can select a row, press
			// Back, Buy or Get SP, or answer the popup.
			if (Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
					// Releases are ignored while the hide animation runs.
					if(!hideButtons) {
			    		touchPos =  Input.GetTouch(0).position;
			
			    		touched_a_button = false;
			
			    		touchUpPos = touchPos;
			
			    		if(buttonsActive) {
						
							// A row is chosen only if both the start and the end of the touch lie
							// in the list's x range and within half a row of that row's title Y. A
							// drag across rows therefore selects nothing.
							for(int i = 0; i < displayList.Length; i++) {
								if (displayList[i] != null) {
				    				if((touchPos.x > listRect.xMin) && touchPos.x <= listRect.xMax && Screen.height - touchPos.y > displayList[i].Position.y - iconSize.y / 2
				    						&& Screen.height - touchPos.y <= displayList[i].Position.y + iconSize.y / 2 && touchDown.x > listRect.xMin && touchDown.x <= listRect.xMax && Screen.height - touchDown.y > displayList[i].Position.y - iconSize.y / 2
				    						&& Screen.height - touchDown.y <= displayList[i].Position.y + iconSize.y / 2 && buttonsVisible) {
				    		    		selectedIndex = i;
										// For boost packs, Buy stays visible until 99 boosts are
										// owned. For other products it hides once owned.
										if(productTypes[i] == PopUpType.Boost ||
											productTypes[i] == PopUpType.Boost10 ||
											productTypes[i] == PopUpType.Boost25) {
											if (AccountManager.boostsOwned == 99) {
												buttonBuy.Position = offScreenPos;
											} else {
				    							buttonBuy.Position = buttonBuyPos;
											}
										} else {
											if(productOwned[i]) {
				    							buttonBuy.Position = offScreenPos;
											} else {
												buttonBuy.Position = buttonBuyPos;
											}
										}
				    		    		buyText.Position = buttonBuy.Position + buyTextOffset;
										Select(displayList[i], productOwned[i]);
				    				}
								}
							}
						
							// Back returns to the main menu through loadLevel, which also hides
							// the avatar because hideSamurai is set.
							if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x && Screen.height - touchPos.y > buttonBackPos.y &&
								 Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y && buttonsVisible) {
				    			buttonBack.Position = buttonBackPos;
								hideSamurai = true;
				    			StartCoroutine(loadLevel("mainmenu_scene"));
							    touched_a_button = true;
								playSound = true;
				    		}
						
							// Buy fires only for a short tap on an unowned product. With enough SP
							// it opens that product's confirm popup; otherwise it opens the
							// cantBuy popup.
							if(touchPos.x > buttonBuyPos.x && touchPos.x <= buttonBuyPos.x + buttonBuy.Size.x && Screen.height - touchPos.y > buttonBuyPos.y &&
								 Screen.height - touchPos.y <= buttonBuyPos.y + buttonBuy.Size.y) {
								Vector2 deltaTouch = touchPos - touchDown;
								if(deltaTouch.magnitude < (Screen.height / 12f) && !productOwned[selectedIndex] && buttonsVisible) { 
									buttonBuy.Position = buttonBuyPos;
									if (AccountManager.spTotal >= productCosts[selectedIndex]) {
										displayPopup(productTypes[selectedIndex]);
									}else {
										displayPopup(PopUpType.cantBuy);
									}
				    				buyText.Position = buttonBuy.Position + buyTextOffset;
								    touched_a_button = true;
									playSound = true;
						
								}
							}
						
							// Get SP opens the store scene only when the network is reachable and
							// billing is supported. Constants.ReviewMode bypasses both checks. Any
							// other case shows the cantConnect popup.
							if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x && Screen.height - touchPos.y > buttonGetSPPos.y &&
								 Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y) {
								Vector2 deltaTouch = touchPos - touchDown;
								if(deltaTouch.magnitude < (Screen.height / 12f)) { 
									buttonGetSP.Position = buttonGetSPPos;
								    buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
									hideSamurai = false;
									if (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable || Constants.ReviewMode) {
										if(Constants.BillingSupported || Constants.ReviewMode) {
											StartCoroutine(loadLevel("getsp_scene"));
										} else {
											displayPopup(PopUpType.cantConnect);
										}
									}
									else {
										displayPopup(PopUpType.cantConnect);
									}
								    touched_a_button = true;
						    		playSound = true;
								}
							}
						}
						
						// Popup buttons are handled even though buttonsActive is false while a
						// popup is open.
						if(currentPopupType != PopUpType.none) {
							if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x && Screen.height - touchPos.y > buttonYesPos.y
								 && Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive) {
								buttonYes.Position = buttonYesPos;
								yesText.Position = buttonYesPos;
								touched_a_button = true;
								playSound = true;
							
								// Copied as a float so that the boost-pack branches can scale it
								// down before it is deducted.
								float purchaseCost = (float)productCosts[selectedIndex];
								
								// Yes on cantBuy buys nothing. It goes to the same Get SP route as
								// the Get SP button.
								if (currentPopupType != PopUpType.cantBuy) {
									switch (currentPopupType)
									{
										case PopUpType.Tea:
											// Tier upgrades stop at 4, but the cost below is still
											// deducted whenever this branch runs.
											if (AccountManager.TeaTier < 4) {
												AccountManager.TeaTier+=1;
											}
										break;
										// The first Leaf purchase only sets the owned flag. Later
										// purchases raise the tier up to 4. Whirlwind and Dragon
										// follow the same pattern.
										case PopUpType.Leaf:
											if(!AccountManager.LeafOwned) {
												AccountManager.LeafOwned = true;
											} else {
												if (AccountManager.LeafTier < 4) {
													AccountManager.LeafTier+=1;
											}
											}
										break;
										case PopUpType.Whirlwind:
											if(!AccountManager.WhirlwindOwned) {
												AccountManager.WhirlwindOwned = true;
											} else {
												if (AccountManager.WhirlwindTier < 4) {
													AccountManager.WhirlwindTier+=1;
												}
											}
										break;
										case PopUpType.Dragon:
											if(!AccountManager.DragonOwned) {
												AccountManager.DragonOwned = true;
											} else {
												if (AccountManager.DragonTier < 4) {
													AccountManager.DragonTier+=1;
												}
											}
										break;
										case PopUpType.HardcoreMode:
											AccountManager.HardcoreOwned = true;
											selectedOwned = true;
										break;
										case PopUpType.PrecisionMode:
											AccountManager.PrecisionOwned = true;
											selectedOwned = true;
										break;
										case PopUpType.MatchMode:
											AccountManager.MatchOwned = true;
											selectedOwned = true;
										break;
										case PopUpType.HarmonyMode:
											AccountManager.HarmonyOwned = true;
											selectedOwned = true;
										break;
										// Single boosts add one. At 99, selectedOwned is set, and
										// the Buy button code hides Buy for boost types at that
										// count.
										case PopUpType.Boost:
											AccountManager.boostsOwned ++;
											boostText.Text = ("x "+ AccountManager.boostsOwned);
											if (AccountManager.boostsOwned == 99) {
												selectedOwned = true;
											}
										break;
										case PopUpType.Boost10:
										// Under 90 boosts the full pack is added. Otherwise the
										// count is filled to 99 and the cost is prorated: with 95
										// owned, (99 - 95) / 10 × 25000 = 10000 SP.
										if (AccountManager.boostsOwned < 90) {
											AccountManager.boostsOwned += 10;
										} else {
											purchaseCost = ((99 - AccountManager.boostsOwned) / 10f) * purchaseCost;
											AccountManager.boostsOwned = 99;
										}
											boostText.Text = ("x "+ AccountManager.boostsOwned);
											if (AccountManager.boostsOwned == 99) {
												selectedOwned = true;
											}
										break;
										case PopUpType.Boost25:
										// Same capping rule for the 25 pack: with 80 owned, (99 -
										// 80) / 25 × 50000 = 38000 SP for the 19 boosts added.
										if (AccountManager.boostsOwned < 75) {
											AccountManager.boostsOwned += 25;
										} else {
											purchaseCost = ((99 - AccountManager.boostsOwned) / 25f) * purchaseCost;
											AccountManager.boostsOwned = 99;
										}
											boostText.Text = ("x "+ AccountManager.boostsOwned);
											selectedOwned = true;
										break;
										
										case PopUpType.extraChance3:
											// Each purchase adds 0.75 until the chance reaches
											// 3.0. A value within 0.1 of 3.0 counts as maxed.
											if (AccountManager.extraCoinScratchitChance < 3.0) {
												AccountManager.extraCoinScratchitChance += 0.75f;
											}
											if (Mathf.Abs(AccountManager.extraCoinScratchitChance -3.0f) < 0.1f) {
												selectedOwned = true;
											}
										break;
										default:
										break;
									}
									// Boost packs keep their price label. One-time modes are
									// marked OWNED right away. Tiered items refresh their
									// description from the new tier below.
									if(currentPopupType != PopUpType.Boost && currentPopupType != PopUpType.Boost10 && currentPopupType != PopUpType.Boost25) {
										if(currentPopupType != PopUpType.Tea && currentPopupType != PopUpType.Leaf && currentPopupType != PopUpType.Whirlwind && currentPopupType != PopUpType.Dragon
											 && currentPopupType != PopUpType.extraChance3) {
											productPrices[selectedIndex].Text = " OWNED";
											productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
											productOwned[selectedIndex] = true;
										} else {
											// The description is read after the increment, so a
											// purchase that moves Tea from tier 1 to 2 shows
											// "upgrade to level 3". Reaching tier 4 clears the
											// line and marks the row OWNED.
											if(currentPopupType == PopUpType.Tea) {
									
												switch (AccountManager.TeaTier)
												{
												case 1:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   2";
												break;
												case 2:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   3";	
												break;
												case 3:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   4";
												break;
												case 4:
													productDescriptions[selectedIndex].Text = "";
													productPrices[selectedIndex].Text = " OWNED";
													productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
													productOwned[selectedIndex] = true;
													selectedOwned = true;
												break;
												}
											    productDescriptions[selectedIndex].Layer = 4;
					    						productDescriptions[selectedIndex].Order = 2;
										
											}
											if(currentPopupType == PopUpType.Leaf) {
										
												switch (AccountManager.LeafTier)
												{
												case 1:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   2";
												break;
												case 2:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   3";	
												break;
												case 3:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   4";
												break;
												case 4:
													productDescriptions[selectedIndex].Text = "";
													productPrices[selectedIndex].Text = " OWNED";
													productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
													productOwned[selectedIndex] = true;
													selectedOwned = true;
												break;
												}
											    productDescriptions[selectedIndex].Layer = 4;
					    						productDescriptions[selectedIndex].Order = 2;
										
											}
											if(currentPopupType == PopUpType.Whirlwind) {
										
												switch (AccountManager.WhirlwindTier)
												{
												case 1:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   2";
												break;
												case 2:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   3";	
												break;
												case 3:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   4";
												break;
												case 4:
													productDescriptions[selectedIndex].Text = "";
													productPrices[selectedIndex].Text = " OWNED";
													productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
													productOwned[selectedIndex] = true;
													selectedOwned = true;
												break;
												}
											    productDescriptions[selectedIndex].Layer = 4;
					    						productDescriptions[selectedIndex].Order = 2;
										
											}
											if(currentPopupType == PopUpType.Dragon) {
										
												switch (AccountManager.DragonTier)
												{
												case 1:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   2";
												break;
												case 2:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   3";	
												break;
												case 3:
													productDescriptions[selectedIndex].Text = "upgrade   to   level   4";
												break;
												case 4:
													productDescriptions[selectedIndex].Text = "";
													productPrices[selectedIndex].Text = " OWNED";
													productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
													productOwned[selectedIndex] = true;
													selectedOwned = true;
												break;
												}
											    productDescriptions[selectedIndex].Layer = 4;
					    						productDescriptions[selectedIndex].Order = 2;
										
											}
											if(currentPopupType == PopUpType.extraChance3) {
										
												if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 0.75f) < 0.1f) {
													productDescriptions[selectedIndex].Text = "upgrade   to   level   2";
												}
												if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 1.5f) < 0.1f) {
													productDescriptions[selectedIndex].Text = "upgrade   to   level   3";
												}
												if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 2.25f) < 0.1f) {
													productDescriptions[selectedIndex].Text = "upgrade   to   level   4";
												}
												if (Mathf.Abs(AccountManager.extraCoinScratchitChance - 3f) < 0.1f) {
													productDescriptions[selectedIndex].Text = "";
													productPrices[selectedIndex].Text = " OWNED";
													productPrices[selectedIndex].ChangeMaterial(Resources.Load("circlineGreen", typeof(Material)) as Material);
													productOwned[selectedIndex] = true;
													selectedOwned = true;
												}
										
											}
											
										}
								}
										
									// The cast to int drops any fraction of a prorated cost. The
									// SP text and the account update follow every purchase except
									// cantBuy.
									AccountManager.spTotal -= (int)purchaseCost;
									pPoints.Text = "SP: " + AccountManager.spTotal;
						    		AccountManager.UpdateAccount();
									hidePopup();
								} else {
									// Same reachability and billing test as the Get SP button,
									// with ReviewMode bypassing both.
									if (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable || Constants.ReviewMode) {
										if(Constants.BillingSupported || Constants.ReviewMode) {
											StartCoroutine(loadLevel("getsp_scene"));
										} else {
											displayPopup(PopUpType.cantConnect);
										}
									}
									else {
										displayPopup(PopUpType.cantConnect);
									}
								}
							}
							
							// No, or Cancel on the cantConnect popup, only closes the popup.
							if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x && Screen.height - touchPos.y > buttonNoPos.y
								 && Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive) {
								buttonNo.Position = buttonNoPos;
								noText.Position = buttonNoPos;
								touched_a_button = true;
								playSound = true;
								hidePopup();
							}
						}
				
						// Only a release that hit a button plays the click, and only if sound is
						// enabled.
						if(touched_a_button && playSound) {
							
							if(Constants.PlaySound) {
								sfxSource.Play();	
							}
						}
				
						timeBeforeRelease = 0;
					}
				}
			}
			
			// The held pass: while a finger is down and the screen is not hiding, it shows pressed
			// states and scrolls the list.
			if (Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled && !hideButtons) {
			    touchPos = Input.GetTouch(0).position;
				deltaPosY = Input.GetTouch(0).deltaPosition.y;
				
			    touchDownPos = touchPos;
				
				timeBeforeRelease += Time.deltaTime;
		
		    	if(buttonsActive) {
					if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x + buttonBack.Size.x && Screen.height - touchPos.y > buttonBackPos.y &&
			    			Screen.height - touchPos.y <= buttonBackPos.y + buttonBack.Size.y && buttonsVisible)
					{
				    	// A held button is drawn 10 px lower to look pressed, and is put back once
				    	// the finger leaves it.
				    	buttonBack.Position = buttonBackPos + Vector2.up * 10f;
				    	touched_a_button = true;
					} else {
				    	buttonBack.Position = buttonBackPos;
					}
					
					if (touchPos.x > buttonBuyPos.x && touchPos.x <= buttonBuyPos.x + buttonBuy.Size.x && Screen.height - touchPos.y > buttonBuyPos.y &&
						 Screen.height - touchPos.y <= buttonBuyPos.y + buttonBuy.Size.y && (touchPos - touchDown).magnitude < (Screen.height / 12f) && buttonsVisible) {
						// Buy shows as pressed only if it can still be bought. An owned product,
						// or a boost pack at 99, moves it off screen instead.
						if (!selectedOwned || ((productTypes[selectedIndex] == PopUpType.Boost ||
									productTypes[selectedIndex] == PopUpType.Boost10 ||
									productTypes[selectedIndex] == PopUpType.Boost25) && AccountManager.boostsOwned != 99)) {
			    			buttonBuy.Position = buttonBuyPos + Vector2.up * 10f;
						} else {
			    			buttonBuy.Position = offScreenPos;	
						}
			    		buyText.Position = buttonBuy.Position + buyTextOffset;	
			    		touched_a_button = true;
					} else {
						// With the finger elsewhere, Buy follows the same visibility rules as on
						// release, touching the sprite only when its position needs to change.
						if(productTypes[selectedIndex] == PopUpType.Boost ||
										productTypes[selectedIndex] == PopUpType.Boost10 ||
										productTypes[selectedIndex] == PopUpType.Boost25) {
							if(AccountManager.boostsOwned == 99) {
								if(buttonBuy.Position != offScreenPos) {
									buttonBuy.Position = offScreenPos;
								}
							} else {
								if(buttonBuy.Position != buttonBuyPos) {
									buttonBuy.Position = buttonBuyPos;
								}
							}
						} else {
							if(!selectedOwned && buttonsVisible) {
								if(buttonBuy.Position != buttonBuyPos) {
									buttonBuy.Position = buttonBuyPos;
								}
							} else {
								if(buttonBuy.Position != offScreenPos) {
									buttonBuy.Position = offScreenPos;
								}
							}
						}
				    	buyText.Position = buttonBuy.Position + buyTextOffset;	
					}
					
					// Get SP shows as pressed only while the finger is within H/12 of where the
					// touch began.
					if(touchPos.x > buttonGetSPPos.x && touchPos.x <= buttonGetSPPos.x + buttonGetSP.Size.x && Screen.height - touchPos.y > buttonGetSPPos.y &&
			    			Screen.height - touchPos.y <= buttonGetSPPos.y + buttonGetSP.Size.y && (touchPos - touchDown).magnitude < (Screen.height / 12f))
					{
			    		buttonGetSP.Position = buttonGetSPPos + Vector2.up * 10f;
					    buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
			    		touched_a_button = true;
					} else {
				    	buttonGetSP.Position = buttonGetSPPos;
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
					}


					// The list scrolls only when no button is under the finger and the touch is
					// inside listRect. The frame's delta also becomes the momentum that carries on
					// after release.
					if(!touched_a_button) {
			    		if(touchPos.x > listRect.xMin && touchPos.x <= listRect.xMax && Screen.height - touchPos.y > listRect.yMin && Screen.height - touchPos.y <= listRect.yMax)
			    		{
							scrollMomentum = deltaPosY * touchCoeff;
			    			listOffset += deltaPosY * touchCoeff;
			    		}
					} else {
				    	touched_a_button = false;
					}

				}
				
				// The Yes label drops 10 px together with its pressed button, from 5 to 15 px
				// below the button's top.
				if(currentPopupType != PopUpType.none)
				{
					if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x + buttonYes.Size.x && Screen.height - touchPos.y > buttonYesPos.y &&
			    			Screen.height - touchPos.y <= buttonYesPos.y + buttonYes.Size.y && yesActive)
					{
				    	buttonYes.Position = buttonYesPos + Vector2.up * 10f;
						yesText.Position = buttonYesPos + Vector2.up * 15f + Vector2.right * (Screen.width / 35f);
					} else if(yesActive) {
				    	buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5f + Vector2.right * (Screen.width / 35f);
					}
					
					if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x + buttonNo.Size.x && Screen.height - touchPos.y > buttonNoPos.y &&
			    			Screen.height - touchPos.y <= buttonNoPos.y + buttonNo.Size.y && noActive)
					{
				    	buttonNo.Position = buttonNoPos + Vector2.up * 10f;
						noText.Position = buttonNoPos + Vector2.up * 10f + currentNoTextPos;
					} else if(noActive) {
				    	buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + currentNoTextPos;
					}
				
				}
			} else {
				// With no finger down, the main buttons return to their resting or hidden spots.
				// changeBuy avoids moving the Buy label when nothing changed.
				if(buttonsActive && buttonsVisible) {
					if(buttonBack.Position != buttonBackPos) {
						buttonBack.Position = buttonBackPos;
					}
					
					bool changeBuy = false;
					
					if(productTypes[selectedIndex] == PopUpType.Boost ||
												productTypes[selectedIndex] == PopUpType.Boost10 ||
												productTypes[selectedIndex] == PopUpType.Boost25) {
						if (AccountManager.boostsOwned == 99) {
							if(buttonBuy.Position != offScreenPos) {
								buttonBuy.Position = offScreenPos;
								changeBuy = true;
							}
						} else {
							if(buttonBuy.Position != buttonBuyPos) {
								buttonBuy.Position = buttonBuyPos;
								changeBuy = true;
							}
						}
					} else {
						if(selectedOwned) {
							if(buttonBuy.Position != offScreenPos) {
								buttonBuy.Position = offScreenPos;
								changeBuy = true;
							}
						} else {
							if(buttonBuy.Position != buttonBuyPos) {
								buttonBuy.Position = buttonBuyPos;
								changeBuy = true;
							}
						}
					}

					if(changeBuy) {
						buyText.Position = buttonBuy.Position + buyTextOffset;	
					}
					
					if(buttonGetSP.Position != buttonGetSPPos) {
						buttonGetSP.Position = buttonGetSPPos;
						buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
					}
				}
				
				if(currentPopupType != PopUpType.none) {
					if(yesActive && buttonYes.Position != buttonYesPos) {
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos + Vector2.up * 5f + Vector2.right * (Screen.width / 35f);
					}
						
					if(noActive && buttonNo.Position != buttonNoPos) {
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos + currentNoTextPos;
					}
				}
				
				// After release the list keeps gliding by the remaining momentum while it exceeds
				// 0.1 px per frame.
				if(Mathf.Abs(scrollMomentum) > 0.1f) {
					listOffset += scrollMomentum;
					scrollMomentum -= scrollFriction * scrollMomentum;
				}
			}
			
			if(Mathf.Abs(scrollMomentum) > 0.1f) {
					scrollMomentum -= scrollFriction * scrollMomentum;
			}
			
		}
		
		
	
		/// <summary>
		/// Sets hideButtons so HideButtons runs during the one-second wait, then loads the named
		/// scene.
		/// </summary>
		IEnumerator loadLevel(string levelName) {
		    hideButtons = true;
		    yield return new WaitForSeconds(1f);
			
		    Application.LoadLevel(levelName);
		}
		
		/// <summary>
		/// Interpolates every element from off screen to its resting place over 0.5 s, with t =
		/// timePresenting / 0.5. Lerp clamps t at 1, so the last step lands exactly. At about 60
		/// fps this takes roughly 30 frames.
		/// </summary>
		void PresentButtons() {
			if(timePresenting <= 0.5f) {
				timePresenting += Time.deltaTime;
			
				// The list band slides in from the left. The layout pass in Update re-places the
				// rows each frame while presentButtons is set.
				listRect.xMin = Mathf.Lerp(-screenWidth, Screen.width / 5f, timePresenting / 0.5f);
				listRect.xMax = Mathf.Lerp(Screen.width / 6f - screenWidth, Screen.width / 2f + Screen.width / 5f, timePresenting / 0.5f);
			
				// BG drops from y = -screenWidth above the top edge to BGPos.
				BG.Position = Vector3.Lerp(Vector2.up * -screenWidth + Vector2.right * (BGPos.x), BGPos, timePresenting / 0.5f);
			
				buttonBack.Position = Vector3.Lerp(offScreenPos + Vector2.up * (buttonBackPos.y), buttonBackPos, timePresenting / 0.5f);
			
				// The SP text comes in from two screen widths to the right and stops just right of
				// the Buy button.
				pPoints.Position = Vector3.Lerp(buttonBuyPos.y * Vector2.up + Vector2.right * (screenWidth * 2f), buttonBuyPos.y * Vector2.up + (buttonBuyPos.x + buttonBuy.Size.x) * Vector2.right, timePresenting / 0.5f);
			
				banner.Position = Vector3.Lerp(offScreenPos + Vector2.up * (bannerPos.y), bannerPos, timePresenting / 0.5f);
			
				// Both arrows sit just left of the list, the up arrow at the band's top and the
				// down arrow one arrow height above its bottom. They are placed from listRect as
				// it moves this frame.
				upArrow.Position = Vector3.Lerp(offScreenPos + Vector2.up * (listRect.yMin), Vector2.right * (listRect.xMin - arrowSize.x) + Vector2.up * (listRect.yMin), timePresenting / 0.5f);
			
				downArrow.Position = Vector3.Lerp(offScreenPos + Vector2.up * (listRect.yMax), Vector2.right * (listRect.xMin - arrowSize.x) + Vector2.up * (listRect.yMax - arrowSize.y), timePresenting / 0.5f);
				
				buttonGetSP.Position = Vector3.Lerp(buttonGetSPPos.y * Vector2.up + Vector2.right * (screenWidth * 2f), buttonGetSPPos, timePresenting / 0.5f);
				buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
				
				boostMeterButtonGreen.Position = Vector3.Lerp (boostButtonPos.y * Vector2.up + Vector2.right * (screenWidth * 2f), boostButtonPos, timePresenting/0.5f);
				boostText.Position = Vector3.Lerp (boostTextPos.y * Vector2.up + Vector2.right * (screenWidth * 2f), boostTextPos, timePresenting/0.5f);
			}
			else {
				presentButtons = false;
				buttonsVisible = true;
			}
		}
		
		/// <summary>
		/// Disables input, then shifts everything by a damped cosine each frame until timeHiding
		/// passes -2. Near the start (timeHiding ≈ -2.93) deltaPos ≈ 15 × cos(-14.67) × -5.87 ≈
		/// +44, so elements first move about 44 px the other way.
		/// </summary>
		void HideButtons() {
			buttonsActive = false;
			
			if(timeHiding <= -2f) {
				timeHiding += Time.deltaTime;
				
				float deltaPos = (buttonSpeed * Mathf.Cos(timeHiding * 5) * (timeHiding * 2));
				// After timeHiding passes -2.3, any step smaller than -5 in magnitude or positive
				// becomes -5, which is then tripled to -15. For example, at -2.2 the raw value is
				// about -0.3 and becomes -15 px, so elements keep leaving.
				if(timeHiding > -2.3f && deltaPos > -5) {
					deltaPos = -5;
				}
				if(deltaPos < 0) {
					deltaPos *= 3;
				}
			
				listRect.xMin += deltaPos;
				listRect.xMax += deltaPos;
			
				BG.Position += Vector2.up * deltaPos;
			
				buttonBack.Position += Vector2.right * deltaPos;
			
				buttonBuy.Position += Vector2.right * deltaPos;
				
				// The SP text, the boost counter and Get SP came in from the right, so they move
				// the opposite way to leave.
				pPoints.Position -= Vector2.right * deltaPos;
			
				buyText.Position += Vector2.right * deltaPos;
			
				banner.Position += Vector2.right * deltaPos;
			
				upArrow.Position += Vector2.right * deltaPos;
			
				downArrow.Position += Vector2.right * deltaPos;
				
				boostMeterButtonGreen.Position -= Vector2.right * deltaPos;
				boostText.Position -= Vector2.right * deltaPos;
				
				buttonGetSP.Position -= Vector2.right * deltaPos;
				buttonGetSPText.Position = buttonGetSP.Position + buttonGetSP.Size.x * 0.5f * Vector2.right + Vector2.up * (Screen.height / 150f);
				
				// Moves the avatar toward a fixed point, using timeHiding + 3 as the Lerp factor,
				// which grows from about 0.05 to 1 over the animation.
				if (hideSamurai) {
					avatar.transform.position = Vector3.Lerp(avatar.transform.position, Vector3.right * 1.230528f + Vector3.up * (-2.206622f) + Vector3.forward * (-3.586552f), timeHiding + 3);
				}
			}
			else {
				// Ending the hide also clears buttonsVisible, so no tap registers before the scene
				// changes.
				hideButtons = false;
			    buttonsVisible = false;
			}
	
		}
		
		/// <summary>
		/// Picks up to eight lines of text for the popup type, shows the panel and Yes/No (or
		/// Cancel only), dims the screen and blocks the main buttons. currentPopupType records the
		/// type for the Yes handler in Update.
		/// </summary>
		void displayPopup(PopUpType type) {
			Debug.Log ("displayPopup");
			// A none request is ignored and leaves any open popup as it is.
			if (type == PopUpType.none) return;
			string text1 = "";
			string text2 = "";
			string text3 = "";
			string text4 = "";
			string text5 = "";
			string text6 = "";
			string text7 = "";
			string text8 = "";
			
			switch (type) {
			case PopUpType.cantBuy:
				text1 = "You   dont   have ";
				text2 = "enough   SP.";
				text3 = "";
				text4 = "Would   you   like   to";
				text5 = "buy   SP?";
				break;
			case PopUpType.Tea:
				// Only tiers 1-3 fill the lines. Any other tier leaves them all empty.
				switch (AccountManager.TeaTier) {
					case 1:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "TEA   BOOST";
						text4 = "level   2?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 2:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "TEA   BOOST";
						text4 = "level   3?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 3:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "TEA   BOOST";
						text4 = "level   4?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					default:
					break;
				}
				break;
			case PopUpType.Leaf:
				if (!AccountManager.LeafOwned) {
					text1 = "Would   you   like   to ";
					text2 = "permanently   unlock   ";
					text3 = "LEAF-A-CHUTE";
					text4 = "powerup?";
					text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				} else {
					switch (AccountManager.LeafTier) {
					case 1:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "LEAF-A-CHUTE";
						text4 = "level   2?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 2:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "LEAF-A-CHUTE";
						text4 = "level   3?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 3:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "LEAF-A-CHUTE";
						text4 = "level   4?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					}
				}
				break;
			case PopUpType.Whirlwind:
				if (!AccountManager.WhirlwindOwned) {
					text1 = "Would   you   like   to ";
					text2 = "permanently   unlock   ";
					text3 = "WHIRLWIND";
					text4 = "powerup?";
					text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				} else {
					switch (AccountManager.WhirlwindTier) {
					case 1:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "WHIRLWIND";
						text4 = "level   2?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 2:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "WHIRLWIND";
						text4 = "level   3?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 3:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "WHIRLWIND";
						text4 = "level   4?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					}
				}
				break;
			case PopUpType.Dragon:
				if (!AccountManager.DragonOwned) {
					text1 = "Would   you   like   to ";
					text2 = "permanently   unlock   ";
					text3 = "DRAGON   FIRE";
					text4 = "powerup?";
					text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				} else {
					switch (AccountManager.DragonTier) {
					case 1:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "DRAGON   FIRE";
						text4 = "level   2?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 2:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "DRAGON   FIRE";
						text4 = "level   3?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					case 3:
						text1 = "Would   you   like   to ";
						text2 = "upgrade   to   ";
						text3 = "DRAGON   FIRE";
						text4 = "level   4?";
						text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
					break;
					}
				}
				break;
			case PopUpType.HardcoreMode:
				text1 = "Would   you   like   to ";
				text2 = "permanently   unlock";
				text3 = "Hardcore   Mode?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.PrecisionMode:
				text1 = "Would   you   like   to ";
				text2 = "permanently   unlock";
				text3 = "Precision   Mode?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.MatchMode:
				text1 = "Would   you   like   to ";
				text2 = "permanently   unlock";
				text3 = "Match   Mode?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.HarmonyMode:
				text1 = "Would   you   like   to ";
				text2 = "permanently   unlock";
				text3 = "Harmony   Mode?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.Boost:
				text1 = "Would   you   like   to ";
				text2 = "buy         1";
				text3 = "Samurai   Boost?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.Boost10:
				text1 = "Would   you   like   to ";
				text2 = "buy         10";
				text3 = "Samurai   Boosts?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.Boost25:
				text1 = "Would   you   like   to ";
				text2 = "buy         25";
				text3 = "Samurai   Boosts?";
				text6 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			case PopUpType.cantConnect:
				text1 = "Cannot   connect";
				text2 = "to   store.";
				text3 = "";
				text4 = "check   your";
				text5 = "connection.";
				break;
			case PopUpType.extraChance3:
				// The "permanently increase" wording appears only at exactly 0. Any other value
				// uses the "upgrade" wording, with the level line chosen below within 0.1 of each
				// step.
				if (AccountManager.extraCoinScratchitChance == 0) {
					text1 = "Would   you   like   to ";
					text2 = "permanently";
					text3 = "increase   the";
					text4 = "chance   of   ";
					text5 = "finding   bonus";
					text6 = "SP   Items?";
				} else {
					text1 = "Would   you   like   to ";
					text2 = "upgrade   extra";
					text3 = "SP   item   chance";
				}
				if (Mathf.Abs (AccountManager.extraCoinScratchitChance - 0.75f) < 0.1f) {
					text4 = "to   LEVEL   2?";
				}
				if (Mathf.Abs (AccountManager.extraCoinScratchitChance - 1.5f) < 0.1f) {
					text4 = "to   LEVEL   3?";
				}
				if (Mathf.Abs (AccountManager.extraCoinScratchitChance - 2.25f) < 0.1f) {
					text4 = "to   LEVEL   4?";
				}
				text8 = "COST:   " + productCosts[selectedIndex] + "   SP";
				break;
			default:
				break;
			}
			
			popUpBG.Position = popUpBGPos;
			if(popUpText1 == null) {
				popUpText1 = textManager.CreateString(text1, 0, TextAnchor.UpperLeft);
		        popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f);
	    	    popUpText1.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText1.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText1.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText1.Layer = 4;
		    	popUpText1.Order = 52;
			} else {
				popUpText1.Text = text1;
				popUpText1.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f);
                popUpText1.Layer = 4;
		    	popUpText1.Order = 52;
			}
				
			if(popUpText2 == null) {
				popUpText2 = textManager.CreateString(text2, 0, TextAnchor.UpperLeft);
		        popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 2;
	    	    popUpText2.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText2.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText2.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText2.Layer = 4;
		    	popUpText2.Order = 52;
			} else {
				popUpText2.Text = text2;
				popUpText2.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 2;
                popUpText2.Layer = 4;
		    	popUpText2.Order = 52;
			}
				
			if(popUpText3 == null) {
				popUpText3 = textManager.CreateString(text3, 0, TextAnchor.UpperLeft);
		        popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 3;
	    	    popUpText3.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText3.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText3.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText3.Layer = 4;
		    	popUpText3.Order = 52;
			} else {
				popUpText3.Text = text3;
				popUpText3.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 3;
                popUpText3.Layer = 4;
		    	popUpText3.Order = 52;
			}
				
			if(popUpText4 == null) {
				popUpText4 = textManager.CreateString(text4, 0, TextAnchor.UpperLeft);
		        popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 4;
	    	    popUpText4.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText4.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText4.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText4.Layer = 4;
		    	popUpText4.Order = 52;
			} else {
				popUpText4.Text = text4;
				popUpText4.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 4;
                popUpText4.Layer = 4;
		    	popUpText4.Order = 52;
			}
				
			if(popUpText5 == null) {
				popUpText5 = textManager.CreateString(text5, 0, TextAnchor.UpperLeft);
		        popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 5;
	    	    popUpText5.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText5.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText5.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText5.Layer = 4;
		    	popUpText5.Order = 52;
			} else {
				popUpText5.Text = text5;
				popUpText5.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 5;
                popUpText5.Layer = 4;
		    	popUpText5.Order = 52;
			}
				
			if(popUpText6 == null) {
				popUpText6 = textManager.CreateString(text6, 0, TextAnchor.UpperLeft);
		        popUpText6.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 6;
	    	    popUpText6.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText6.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText6.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText6.Layer = 4;
		    	popUpText6.Order = 52;
			} else {
				popUpText6.Text = text6;
				popUpText6.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 6;
                popUpText6.Layer = 4;
		    	popUpText6.Order = 52;
			}
				
			if(popUpText7 == null) {
				popUpText7 = textManager.CreateString(text7, 0, TextAnchor.UpperLeft);
		        popUpText7.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 7;
	    	    popUpText7.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText7.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText7.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText7.Layer = 4;
		    	popUpText7.Order = 52;
			} else {
				popUpText7.Text = text7;
				popUpText7.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 7;
                popUpText7.Layer = 4;
		    	popUpText7.Order = 52;
			}
			if(popUpText8 == null) {
				popUpText8 = textManager.CreateString(text8, 0, TextAnchor.UpperLeft);
		        popUpText8.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 8;
	    	    popUpText8.Scale = Vector2.right * 0.8f * Constants.FontScale.x + Vector2.up * 0.8f * Constants.FontScale.y;
		        popUpText8.Spacing = Vector2.right * -20 + Vector2.up * -10;
			    popUpText8.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		    	popUpText8.Layer = 4;
		    	popUpText8.Order = 52;
			} else {
				popUpText8.Text = text8;
				popUpText8.Position = popUpBGPos + Vector2.right * (Screen.height/15f) + Vector2.up * (Screen.height / 20f) * 8;
                popUpText8.Layer = 4;
		    	popUpText8.Order = 52;
			}
			
			// Every type except cantConnect gets Yes and No. cantConnect hides Yes and relabels No
			// as "Cancel" with the smaller inset.
			if(type != PopUpType.cantConnect) {
				yesActive = true;
				buttonYes.Position = buttonYesPos;
				yesText.Position = buttonYesPos + Vector2.up * 5f + Vector2.right * (Screen.width / 35f);
                yesText.Text = "Yes";
                yesText.Layer = 4;
			
				currentNoTextPos = noTextPos;
				noActive = true;
				buttonNo.Position = buttonNoPos;
				noText.Position = buttonNoPos + currentNoTextPos;
                noText.Text = "No";
                noText.Layer = 4;
			} else {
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
			
			// Darken covers the screen from the origin. buttonsActive is cleared so that only the
			// popup buttons react until hidePopup.
			darken.Position = Vector2.zero;
			buttonsActive = false;
			currentPopupType = type;
		}
		
		/// <summary>
		/// Parks the panel, all created lines and both buttons, lifts the dimming, re-enables the
		/// main buttons and resets the popup type to none. It does nothing when no popup is open.
		/// </summary>
		void hidePopup () {
			Debug.Log ("hidePopup");
			if(currentPopupType == PopUpType.none) return;
			popUpBG.Position = Constants.offScreenPos;
			
			if(popUpText1 != null) {
			    popUpText1.Position = Constants.offScreenPos;
			}
			if(popUpText2 != null) {
			    popUpText2.Position = Constants.offScreenPos;
			}
			if(popUpText3 != null) {
			    popUpText3.Position = Constants.offScreenPos;
			}
			if(popUpText4 != null) {
			    popUpText4.Position = Constants.offScreenPos;
			}
			if(popUpText5 != null) {
			    popUpText5.Position = Constants.offScreenPos;
			}
			if(popUpText6 != null) {
			    popUpText6.Position = Constants.offScreenPos;
			}
			if(popUpText7 != null) {
			    popUpText7.Position = Constants.offScreenPos;
			}
			if(popUpText8 != null) {
			    popUpText8.Position = Constants.offScreenPos;
			}
			
			buttonYes.Position = Constants.offScreenPos;
			yesText.Position = Constants.offScreenPos;
			
			buttonNo.Position = Constants.offScreenPos;
			noText.Position = Constants.offScreenPos;
			
			buttonsActive = true;
			yesActive = false;
			noActive = false;
			
			darken.Position = offScreenPos;
			
			currentPopupType = PopUpType.none;
		}
	}
}

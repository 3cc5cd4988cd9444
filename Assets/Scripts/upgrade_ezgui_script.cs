/*
 * Runs the shop screen: it builds list items for four categories (upgrades, modes, boosts and SP
 * packs), shows one category at a time in a scroll list, and lets the player expand an item's
 * detail tile and buy it. Start builds every item through initializeItems, fills the list for the
 * starting category and moves the panels to their off-screen start points. Update then slides the
 * panels in after a delay, keeps item descriptions in step with the selection, and runs the 0.1
 * second open and close tweens that ItemSelect sets up. ItemBuy either stores a purchase delegate
 * that spends SP or starts a store purchase for SP packs, and the overridden store callbacks
 * credit SP and swap popups. Most state is static or reached through the static instance, so the
 * static calls act on the shop whose Start ran last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxvaLia;

/// <summary>
/// Shop menu behaviour. The store callback methods near the end override members of baseShopMenu,
/// and Start hands this object to IABAndroidManager.
/// </summary>
public class upgrade_ezgui_script : baseShopMenu {

	/// <summary>
	/// Set in Start and used by the static ItemSelect and ItemBuy, which reach this object's fields
	/// only through it.
	/// </summary>
	public static upgrade_ezgui_script instance;

	/// <summary>
	/// Slot of the expanded item within its category array. It starts at -1, is set by ItemSelect,
	/// and is passed to ScrollToItem when an open tween ends.
	/// </summary>
	public int CurrentIndex = -1;
	/// <summary>
	/// Static so the static entry points can play the button sound; Start finds it and mutes it
	/// when Constants.PlaySound is false.
	/// </summary>
	public static AudioSource sfxSource;
	/// <summary>
	/// Store product IDs for the five SP packs, indexed by the sp*Index fields and filled at the
	/// end of initializeItems.
	/// </summary>
	private string[] productIDs = new string[5];

	/// <summary>
	/// One prefab instance per item per category. The arrays are built once, and the same objects
	/// are moved into and out of the scroll list when the category changes.
	/// </summary>
	private GameObject[] upgradeItems;
	/// <summary>
	/// Description labels of the five upgrade items, kept so the buy delegates can swap text
	/// without searching the hierarchy again.
	/// </summary>
	private SpriteText[] upgradeTexts;
	private GameObject[] modeItems;
	private GameObject[] boostItems;
	private GameObject[] spItems;

	/// <summary>
	/// Popups are never enabled or disabled here. They are shown by moving them to one fixed local
	/// position and hidden by moving them to x -1000.
	/// </summary>
	private GameObject spPopup;
	private GameObject pfPopup;
	private GameObject cnPopup;
	private GameObject psPopup;
	private GameObject confirmPopup;

	/// <summary>
	/// Labels for the SP balance, the boost count and the cost in the confirmation popup; each is
	/// rewritten after every change to the matching AccountManager value.
	/// </summary>
	private SpriteText spTotal;
	private SpriteText boostAmount;
	private SpriteText confirmPopupPrice;

	/// <summary>
	/// Top-level pieces of the screen that slide in and out; the i*Pos fields below record where
	/// each one rests so PresentGUI can bring it back there.
	/// </summary>
	private Transform banner;
	private Transform board;
	private Transform boost;
	private Transform shop;
	private Transform backButton;

	/// <summary>
	/// Recorded in initializeItems before initializeGUI moves anything, so they hold the resting
	/// layout.
	/// </summary>
	private Vector3 iBoardPos;
	private Vector3 iShopPos;
	private Vector3 iBannerPos;
	private Vector3 iBoostPos;
	private Vector3 iScrollListPos;
	private Vector3 iSPTotalPos;
	private Vector3 iBackButtonPos;

	private UIScrollList scrollList;

	/// <summary>
	/// Which array the list shows. The category handlers compare against it, so pressing the tab
	/// that is already shown does nothing.
	/// </summary>
	[HideInInspector]
	public Category CurrentCategory;
	/// <summary>
	/// Item whose detail tile is open or opening, or NONE when nothing is expanded. Update shows
	/// the description only on the item whose select child carries this type.
	/// </summary>
	public ListItemType CurrentlySelectedItem;

	/// <summary>
	/// Slots within each category's own array. Several categories reuse 0, so an index means
	/// something only alongside its matching array.
	/// </summary>
	private static int teaIndex = 0;
	private static int hardcoreIndex = 0;
	private static int boost1Index = 0;
	private static int sp25kIndex = 0;

	/// <summary>
	/// Seconds of level time before the slide-in starts. Update checks it against
	/// Time.timeSinceLevelLoad once and then sets delayed.
	/// </summary>
	private float loadDelay = 1.0f;
	private bool hideGUI;
	private bool presentGUI;
	private bool delayed;
	/// <summary>
	/// Multiplier for the per-frame distance computed in HideGUI.
	/// </summary>
	private float guiSpeed = 15.0f;
	private float timePresenting;
	/// <summary>
	/// HideGUI keeps moving things while this is at or below -2.0, so starting at -2.95 gives about
	/// 0.95 seconds of exit motion.
	/// </summary>
	private float timeHiding = -2.95f;

	/// <summary>
	/// Found by name in Start; PresentGUI slides its text and banner out and HideGUI slides them
	/// back.
	/// </summary>
	private loadingBanner LoadingBanner;

	/// <summary>
	/// True until PresentGUI finishes, and set again on leaving the scene or when the player lacks
	/// SP. Every button handler, ItemSelect and ItemBuy do nothing while it is set.
	/// </summary>
	public bool blockInput = true;

	/* BEGIN TWEEN CODE */

	private Transform translateOpenTweenTransform;
	/// <summary>
	/// Mover and tile of the item being expanded (translateOpenTweenTransform sits just above).
	/// ItemSelect assigns the pair and Update animates it while opening is set.
	/// </summary>
	private Transform scaleOpenTweenTransform;

	/// <summary>
	/// Mover and tile of the item being collapsed. ItemSelect copies the open pair here before
	/// replacing it, so one tile can close while another waits to open.
	/// </summary>
	private Transform translateCloseTweenTransform;
	private Transform scaleCloseTweenTransform;

	/// <summary>
	/// The mover slides from local zero down 25 units as its tile opens. Example: halfway through
	/// the tween it sits at y -12.5.
	/// </summary>
	private Vector3 translateBeginPos = Vector3.zero;
	private Vector3 translateEndPos = Vector3.up * -25.0f;

	/// <summary>
	/// Height range of the tile's UIButton. The buy button's sub-mover moves by (scaleMax -
	/// scaleMin) / -2, which is -22, half of the height gain from 22 to 66.
	/// </summary>
	private float scaleMin = 22.0f;
	private float scaleMax = 66.0f;

	/// <summary>
	/// Time.time stamps that start each tween; Update divides the elapsed time by tweenDuration to
	/// get the lerp factor.
	/// </summary>
	private float openTweenBegin;
	private float closeTweenBegin;
	private float tweenDuration = 0.1f;

	/// <summary>
	/// detailOpen becomes true once an open tween has finished; opening and closing mark tweens in
	/// flight. ItemSelect ignores taps while either of those two is set.
	/// </summary>
	private bool detailOpen;
	private bool closing;
	private bool opening;

	/// <summary>
	/// Rank texts chosen by AccountManager.TeaTier from 1 to 4. Tea has no unowned text because it
	/// has no owned flag.
	/// </summary>
	static	string teaTier1Description 			    = @"Buff that adds extra height to every combo.          Upgrade to Rank 2 to increase duration and boost.";
	static  string teaTier2Description 			    = @"Upgrade to Rank 3. Increases the duration and boost of the TEA.";
	static  string teaTier3Description 				= @"Upgrade to Rank 4. Increases duration and boost to maximum.";
	static  string teaTier4Description 				= @"Rank 4 - maximum duration and boost. Adds extra height to every combo.";

	/// <summary>
	/// Public prices. initializeItems prints them with the {0:00,000} pattern, so 15000 shows as
	/// 15,000 where the culture's group separator is a comma.
	/// </summary>
	public static int teaPrice = 15000;

	/// <summary>
	/// Leaf, whirlwind and dragon keep an owned flag beside the tier. An unowned item at tier 1
	/// shows the unowned text, the first purchase sets the flag without raising the tier, and later
	/// purchases raise it up to 4.
	/// </summary>
	private static string leafUnownedDescription   	= @"Slows you down when falling. Unlocks LEAF-A-CHUTE powerup.";
	private static string leafTier1Description 		= @"Upgrade to Rank 2. Increases the duration of the LEAF-A-CHUTE.";
	private static string leafTier2Description 		= @"Upgrade to Rank 3. Increases the duration further.";
	private static string leafTier3Description 		= @"Upgrade to Rank 4. Increases the duration to maximum.";
	private static string leafTier4Description 		= @"Rank 4 - maximum duration. Slows you down when falling.";
	private static int leafIndex = 1;
	public static int leafPrice = 15000;

	private static string whirlwindUnownedDescription = @"A whirlwind of slicing. No veggie will be spared. Unlocks WHIRLWIND powerup.";
	private static string whirlwindTier1Description   = @"Upgrade to Rank 2. Increases the distance and boost of the WHIRLWIND.";
	private static string whirlwindTier2Description   = @"Upgrade to Rank 3. Increases the distance and boost further.";
	private static string whirlwindTier3Description   = @"Upgrade to Rank 4. Increases the distance and boost to maximum.";
	private static string whirlwindTier4Description   = @"Rank 4 - maximum distance and boost. Whirlwind of veggie slicing carnage.";
	private static int whirlwindIndex = 2;
	public static int whirlwindPrice = 15000;

	private static string dragonUnownedDescription 	= @"Rocket upwards, slicing everything in your path. Unlocks DRAGON FIRE powerup.";
	private static string dragonTier1Description 	= @"Upgrade to Rank 2. Increases the distance of the DRAGON FIRE.";
	private static string dragonTier2Description 	= @"Upgrade to Rank 3. Increase the distance further.";
	private static string dragonTier3Description 	= @"Upgrade to Rank 4. Increases the distance to maximum.";
	private static string dragonTier4Description 	= @"Rank 4 - maximum distance. Rocket upwards, slicing everything in your path.";
	private static int dragonIndex = 3;
	public static int dragonPrice = 15000;

	/// <summary>
	/// Extra SP has no tier counter. Its rank is extraCoinScratchitChance in steps of 0.75 (0,
	/// 0.75, 1.5, 2.25, 3.0), and these texts are picked by formatting that value.
	/// </summary>
	private static string extraSPUnownedDescription = @"Permanently increases the chance of finding coins and tap-it tickets.";
	private static string extraSPTier1Description   = @"Upgrade to Rank 2. Increase chances of finding coins and tap-it tickets further.";
	private static string extraSPTier2Description   = @"Upgrade to Rank 3. Increase chances of finding coins and tap-it tickets even more.";
	private static string extraSPTier3Description   = @"Upgrade to Rank 4. Increase chances of finding coins and tap-it tickets to maximum.";
	private static string extraSPTier4Description   = @"Rank 4 - maximum chance. Increased chance of finding coins and tap-it tickets.";
	private static int extraSPIndex = 4;
	public static int extraSPPrice = 25000;

	/// <summary>
	/// Slots in modeItems after hardcoreIndex at 0.
	/// </summary>
	private static int precisionIndex = 1;
	private static int matchIndex = 2;
	private static int harmonyIndex = 3;

	/// <summary>
	/// Boost prices. boost1Price is printed with {0:0,000} because {0:00,000} would turn 3000 into
	/// 03,000.
	/// </summary>
	public static int boost1Price = 3000;

	private static int boost10Index = 1;
	public static int boost10Price = 25000;

	private static int boost25Index = 2;
	public static int boost25Price = 50000;

	/// <summary>
	/// Slots in spItems and productIDs after sp25kIndex at 0; the same index picks both the prefab
	/// and its product ID.
	/// </summary>
	private static int sp60kIndex = 1;
	private static int sp120kIndex = 2;
	private static int sp225kIndex = 3;
	private static int sp500kIndex = 4;

	/* END TWEEN CODE */

	// Use this for initialization
	void Start () {

		// Set before anything else so the static ItemSelect and ItemBuy act on this object.
		instance = this;

		// Must run before the scrollList check below, because it assigns scrollList and builds the
		// arrays the switch picks from.
		initializeItems();

		// Hands this menu to IABAndroidManager; loadLevel sets shopMenu back to null when leaving.
		IABAndroidManager.shopMenu = this;
		// Needed before initializeGUI, which positions the loading banner's text and sprite.
		LoadingBanner = GameObject.Find("LoadingBanner").GetComponent<loadingBanner>();

		if(scrollList != null)
		{
			GameObject[] itemList = null;

			// Picks the opening category from Constants.initialShopCategory. NONE and any other
			// value not listed fall back to UPGRADE and write it back, so the tab lookup below
			// finds a real child.
			switch(Constants.initialShopCategory)
			{
			case Category.UPGRADE:
			case Category.NONE:
				itemList = upgradeItems;
				Constants.initialShopCategory = Category.UPGRADE;
				break;
			case Category.MODE:
				itemList = modeItems;
				break;
			case Category.BOOST:
				itemList = boostItems;
				break;
			case Category.SP:
				itemList = spItems;
				break;
			default:
				itemList = upgradeItems;
				Constants.initialShopCategory = Category.UPGRADE;
				break;
			}

			// Adds the chosen array in index order, so a list position equals the array slot that
			// CurrentIndex later refers to.
			for(int i = 0; i < itemList.Length; i++)
			{
				scrollList.AddItem(itemList[i]);
			}
				CurrentCategory = Constants.initialShopCategory;
				// Lights the matching category tab. The board's child is named category followed
				// by the enum's integer value.
				transform.FindChild("board").FindChild("category" + (int)Constants.initialShopCategory).GetComponent<UIRadioBtn>().SetState(0);
		}
		sfxSource = GameObject.Find("MenuButtonSource").GetComponent<AudioSource>();

		// Mutes the shared sound source once instead of checking the setting before each Play
		// call.
		sfxSource.mute = !Constants.PlaySound;

		// Runs last because it needs the recorded positions, the scroll list and LoadingBanner; it
		// moves each panel to the start point PresentGUI lerps from.
		initializeGUI();

	}

	/// <summary>
	/// Finds the screen's children by name, records their resting positions, and instantiates every
	/// list item from Resources with price, rank lamps and description matching AccountManager. A
	/// renamed child makes FindChild return null, and the following member access throws a
	/// NullReferenceException.
	/// </summary>
	private void initializeItems()
	{
		spTotal = transform.FindChild("spTotal").GetComponent<SpriteText>();
		// The balance label uses the raw number, with no group separator.
		spTotal.Text = "SP: " + AccountManager.spTotal;
		boostAmount = transform.FindChild("boost").GetChild(0).GetComponent<SpriteText>();
		boostAmount.Text = "x" + AccountManager.boostsOwned;

		banner = transform.FindChild("banner");
		board = transform.FindChild("board");
		boost = transform.FindChild("boost");
		shop = transform.FindChild("Shop");
		backButton = transform.FindChild("buttonBack");

		spPopup = transform.FindChild("popup_sp").gameObject;
		pfPopup = transform.FindChild("popup_purchaseFail").gameObject;
		cnPopup = transform.FindChild("popup_connecting").gameObject;
		psPopup = transform.FindChild("popup_purchaseSuccessful").gameObject;
		confirmPopup = transform.FindChild("popup_purchaseConfirm").gameObject; 
		confirmPopupPrice = confirmPopup.transform.FindChild("popupPrice").GetComponent<SpriteText>();

		scrollList = transform.FindChild("ScrollList").GetComponent<UIScrollList>();

		// Captured before initializeGUI and PresentGUI move anything, so these are the resting
		// spots both work toward.
		iBoardPos = board.position;
		iShopPos = shop.position;
		iBannerPos = banner.position;
		iBoostPos = boost.position;
		iScrollListPos = scrollList.transform.position;
		iSPTotalPos = spTotal.transform.position;
		iBackButtonPos = backButton.position;

		// Upgrade slots follow the *Index statics: tea 0, leaf 1, whirlwind 2, dragon 3, extra SP
		// 4.
		upgradeItems = new GameObject[5];

		upgradeItems[teaIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Tea"));
		upgradeItems[teaIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", teaPrice) + " SP";
		// Rank lamps: tierN turns white once TeaTier reaches N and stays black otherwise. Example:
		// TeaTier 2 lights tier1 and tier2 only.
		upgradeItems[teaIndex].transform.FindChild("tier1").GetComponent<UIButton>().Color = (AccountManager.TeaTier >= 1) ? Color.white : Color.black;
		upgradeItems[teaIndex].transform.FindChild("tier2").GetComponent<UIButton>().Color = (AccountManager.TeaTier >= 2) ? Color.white : Color.black;
		upgradeItems[teaIndex].transform.FindChild("tier3").GetComponent<UIButton>().Color = (AccountManager.TeaTier >= 3) ? Color.white : Color.black;
		upgradeItems[teaIndex].transform.FindChild("tier4").GetComponent<UIButton>().Color = (AccountManager.TeaTier == 4) ? Color.white : Color.black;
		// Starts hidden; Update sets every description's visibility again each frame.
		upgradeItems[teaIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
		// Created inside the tea block, before any slot of it is filled.
		upgradeTexts = new SpriteText[5];
		upgradeTexts[teaIndex] = upgradeItems[teaIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").GetComponent<SpriteText>();

		// TeaTier 0 matches no case, so the label keeps the prefab's text; tier 4 also replaces
		// the price with OWNED.
		switch(AccountManager.TeaTier)
		{
		case 1:
			upgradeTexts[teaIndex].Text = teaTier1Description;
			break;
		case 2:
			upgradeTexts[teaIndex].Text = teaTier2Description;
			break;
		case 3:
			upgradeTexts[teaIndex].Text = teaTier3Description;
			break;
		case 4: 
			upgradeTexts[teaIndex].Text = teaTier4Description;
			upgradeItems[teaIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";

			break;
		}

		upgradeItems[leafIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Leaf"));
		upgradeItems[leafIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", leafPrice) + " SP";
		// tier1 also needs LeafOwned, because an unowned leaf sits at tier 1. Example: LeafTier 1
		// with LeafOwned false leaves all four lamps black.
		upgradeItems[leafIndex].transform.FindChild("tier1").GetComponent<UIButton>().Color = (AccountManager.LeafTier >= 1 && AccountManager.LeafOwned) ? Color.white : Color.black;
		upgradeItems[leafIndex].transform.FindChild("tier2").GetComponent<UIButton>().Color = (AccountManager.LeafTier >= 2) ? Color.white : Color.black;
		upgradeItems[leafIndex].transform.FindChild("tier3").GetComponent<UIButton>().Color = (AccountManager.LeafTier >= 3) ? Color.white : Color.black;
		upgradeItems[leafIndex].transform.FindChild("tier4").GetComponent<UIButton>().Color = (AccountManager.LeafTier == 4) ? Color.white : Color.black;

		upgradeTexts[leafIndex] = upgradeItems[leafIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").GetComponent<SpriteText>();

		// Tier 1 splits on ownership to pick the unowned or rank-1 text; whirlwind and dragon
		// repeat this pattern.
		switch(AccountManager.LeafTier)
		{
		case 1:
			if(AccountManager.LeafOwned)
				upgradeTexts[leafIndex].Text = leafTier1Description;
			else
				upgradeTexts[leafIndex].Text = leafUnownedDescription;
			break;
		case 2:
			upgradeTexts[leafIndex].Text = leafTier2Description;
			break;
		case 3:
			upgradeTexts[leafIndex].Text = leafTier3Description;
			break;
		case 4: 
			upgradeTexts[leafIndex].Text = leafTier4Description;
			upgradeItems[leafIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
			break;
		}

		upgradeItems[whirlwindIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Whirlwind"));
		upgradeItems[whirlwindIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", whirlwindPrice) + " SP";
		upgradeItems[whirlwindIndex].transform.FindChild("tier1").GetComponent<UIButton>().Color = (AccountManager.WhirlwindTier >= 1 && AccountManager.WhirlwindOwned) ? Color.white : Color.black;
		upgradeItems[whirlwindIndex].transform.FindChild("tier2").GetComponent<UIButton>().Color = (AccountManager.WhirlwindTier >= 2) ? Color.white : Color.black;
		upgradeItems[whirlwindIndex].transform.FindChild("tier3").GetComponent<UIButton>().Color = (AccountManager.WhirlwindTier >= 3) ? Color.white : Color.black;
		upgradeItems[whirlwindIndex].transform.FindChild("tier4").GetComponent<UIButton>().Color = (AccountManager.WhirlwindTier == 4) ? Color.white : Color.black;
		upgradeItems[whirlwindIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
		upgradeTexts[whirlwindIndex] = upgradeItems[whirlwindIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").GetComponent<SpriteText>();

		switch(AccountManager.WhirlwindTier)
		{
		case 1:
			if(AccountManager.WhirlwindOwned)
				upgradeTexts[whirlwindIndex].Text = whirlwindTier1Description;
			else
				upgradeTexts[whirlwindIndex].Text = whirlwindUnownedDescription;
			break;
		case 2:
			upgradeTexts[whirlwindIndex].Text = whirlwindTier2Description;
			break;
		case 3:
			upgradeTexts[whirlwindIndex].Text = whirlwindTier3Description;
			break;
		case 4: 
			upgradeTexts[whirlwindIndex].Text = whirlwindTier4Description;
			upgradeItems[whirlwindIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
			break;
		}

		upgradeItems[dragonIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Dragon"));
		upgradeItems[dragonIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", dragonPrice) + " SP";
		upgradeItems[dragonIndex].transform.FindChild("tier1").GetComponent<UIButton>().Color = (AccountManager.DragonTier >= 1 && AccountManager.DragonOwned) ? Color.white : Color.black;
		upgradeItems[dragonIndex].transform.FindChild("tier2").GetComponent<UIButton>().Color = (AccountManager.DragonTier >= 2) ? Color.white : Color.black;
		upgradeItems[dragonIndex].transform.FindChild("tier3").GetComponent<UIButton>().Color = (AccountManager.DragonTier >= 3) ? Color.white : Color.black;
		upgradeItems[dragonIndex].transform.FindChild("tier4").GetComponent<UIButton>().Color = (AccountManager.DragonTier == 4) ? Color.white : Color.black;
		upgradeItems[dragonIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
		upgradeTexts[dragonIndex] = upgradeItems[dragonIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").GetComponent<SpriteText>();

		switch(AccountManager.DragonTier)
		{
		case 1:
			if(AccountManager.DragonOwned)
				upgradeTexts[dragonIndex].Text = dragonTier1Description;
			else
				upgradeTexts[dragonIndex].Text = dragonUnownedDescription;
			break;
		case 2:
			upgradeTexts[dragonIndex].Text = dragonTier2Description;
			break;
		case 3:
			upgradeTexts[dragonIndex].Text = dragonTier3Description;
			break;
		case 4: 
			upgradeTexts[dragonIndex].Text = dragonTier4Description;
			upgradeItems[dragonIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
			break;
		}

		upgradeItems[extraSPIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_ExtraSP"));
		upgradeItems[extraSPIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", extraSPPrice) + " SP";
		// Lamps compare the chance with each 0.75 step. tier4 uses == 3.0, which holds for values
		// built by adding 0.75, since those sums are exact in binary floating point.
		upgradeItems[extraSPIndex].transform.FindChild("tier1").GetComponent<UIButton>().Color = (AccountManager.extraCoinScratchitChance >= 0.75f) ? Color.white : Color.black;
		upgradeItems[extraSPIndex].transform.FindChild("tier2").GetComponent<UIButton>().Color = (AccountManager.extraCoinScratchitChance >= 1.5f) ? Color.white : Color.black;
		upgradeItems[extraSPIndex].transform.FindChild("tier3").GetComponent<UIButton>().Color = (AccountManager.extraCoinScratchitChance >= 2.25f) ? Color.white : Color.black;
		upgradeItems[extraSPIndex].transform.FindChild("tier4").GetComponent<UIButton>().Color = (AccountManager.extraCoinScratchitChance == 3.0f) ? Color.white : Color.black;

		upgradeItems[extraSPIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
		upgradeTexts[extraSPIndex] = upgradeItems[extraSPIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").GetComponent<SpriteText>();

		// Formats to two decimals so a float can pick a string case: 1.5 becomes 1.50 and selects
		// the rank-2 text. A value off the 0.75 steps matches no case and keeps the prefab text.
		switch(string.Format("{0:0.00}", AccountManager.extraCoinScratchitChance))
		{
		case "0.00":
			upgradeTexts[extraSPIndex].Text = extraSPUnownedDescription;
			break;
		case "0.75":
			upgradeTexts[extraSPIndex].Text = extraSPTier1Description;
			break;
		case "1.50":
			upgradeTexts[extraSPIndex].Text = extraSPTier2Description;
			break;
		case "2.25":
			upgradeTexts[extraSPIndex].Text = extraSPTier3Description;
			break;
		case "3.00": 
			upgradeTexts[extraSPIndex].Text = extraSPTier4Description;
			upgradeItems[extraSPIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
			break;

		}

		// Modes show OWNED instead of a price once bought; Match is priced by a literal 5000
		// rather than Constants.ModeCost.
		modeItems = new GameObject[4];

		modeItems[hardcoreIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Hardcore"));
		modeItems[hardcoreIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = (!AccountManager.HardcoreOwned ? string.Format("{0:00,000}", Constants.ModeCost) + " SP" : "OWNED");

		modeItems[precisionIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Precision"));
		modeItems[precisionIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = (!AccountManager.PrecisionOwned ? string.Format("{0:00,000}", Constants.ModeCost) + " SP" : "OWNED");

		modeItems[matchIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Match"));
		modeItems[matchIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = (!AccountManager.MatchOwned ? string.Format("{0:0,000}", 5000) + " SP" : "OWNED");

		modeItems[harmonyIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Harmony"));
		modeItems[harmonyIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = (!AccountManager.HarmonyOwned ? string.Format("{0:00,000}", Constants.ModeCost) + " SP" : "OWNED");

		// Boosts have no owned state, so their price labels never change.
		boostItems = new GameObject[3];

		boostItems[boost1Index] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Boost1"));
		boostItems[boost1Index].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:0,000}", boost1Price) + " SP";

		boostItems[boost10Index] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Boost10"));
		boostItems[boost10Index].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", boost10Price) + " SP";

		boostItems[boost25Index] = (GameObject)Instantiate(Resources.Load("listItems/listItem_Boost25"));
		boostItems[boost25Index].transform.FindChild("price").GetComponent<SpriteText>().Text = string.Format("{0:00,000}", boost25Price) + " SP";

		// SP pack items get no price text from this code.
		spItems = new GameObject[5];

		spItems[sp25kIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_sp25k"));
		spItems[sp60kIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_sp60k"));
		spItems[sp120kIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_sp120k"));
		spItems[sp225kIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_sp225k"));
		spItems[sp500kIndex] = (GameObject)Instantiate(Resources.Load("listItems/listItem_sp500k"));

		// Parks every item at x -1000 (the Vector2 widens with z 0) until the scroll list places
		// it.
		for(int i = 0; i < upgradeItems.Length; i++)
		{
			upgradeItems[i].transform.position = Vector2.right * -1000.0f;
		}

		for(int i = 0; i < modeItems.Length; i++)
		{
			modeItems[i].transform.position = Vector2.right * -1000.0f;
		}

		for(int i = 0; i < boostItems.Length; i++)
		{
			boostItems[i].transform.position = Vector2.right * -1000.0f;
		}

		for(int i = 0; i < spItems.Length; i++)
		{
			spItems[i].transform.position = Vector2.right * -1000.0f;
		}

		// These IDs line up with spItems through the shared indices; ProductPurchaseSuccessful
		// matches the same strings to decide how much SP to credit.
		productIDs[sp25kIndex] = "com.dravotia.vsu.sp25000";
		productIDs[sp60kIndex] = "com.dravotia.vsu.sp60000";
		productIDs[sp120kIndex] = "com.dravotia.vsu.sp120000";
		productIDs[sp225kIndex] = "com.dravotia.vsu.sp225000";
		productIDs[sp500kIndex] = "com.dravotia.vsu.sp500000";


	}

	// Update is called once per frame
	void Update () {

	    // Starts the slide-in once, one second after the level loads; delayed stops it from firing
	    // again.
	    if(Time.timeSinceLevelLoad > loadDelay && !delayed)
	    {
	      delayed = true;
	      presentGUI = true;
	    }

	    // HideGUI and PresentGUI clear their own flags when their motion ends.
	    if(hideGUI)
	    {
	      HideGUI();
	    }

	    if(presentGUI)
	    {
	      PresentGUI();
	    }

		// Each frame, shows the description of the selected item in every array and hides the
		// rest; with NONE selected, only an item whose select child carries NONE would show.
		for(int i = 0; i < upgradeItems.Length; i++)
		{
			if(upgradeItems[i].transform.FindChild("select").GetComponent<listSelectItem>().type != CurrentlySelectedItem)
			{
				upgradeItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
			}
			else
			{
				upgradeItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = true;
			}
				
		}

		for(int i = 0; i < modeItems.Length; i++)
		{
			if(modeItems[i].transform.FindChild("select").GetComponent<listSelectItem>().type != CurrentlySelectedItem)
			{
				modeItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
			}
			else
			{
				modeItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = true;
			}
		}

		for(int i = 0; i < boostItems.Length; i++)
		{
			if(boostItems[i].transform.FindChild("select").GetComponent<listSelectItem>().type != CurrentlySelectedItem)
			{
				boostItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
			}
			else
			{
				boostItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = true;
			}
		}

		for(int i = 0; i < spItems.Length; i++)
		{
			if(spItems[i].transform.FindChild("select").GetComponent<listSelectItem>().type != CurrentlySelectedItem)
			{
				spItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = false;
			}
			else
			{
				spItems[i].transform.FindChild("detail_tile").FindChild("mover").FindChild("description").gameObject.active = true;
			}
		}

		// Open tween. It runs only while opening, with no tile fully open and nothing closing, so
		// a new tile waits for the old one to collapse.
		if(translateOpenTweenTransform != null && scaleOpenTweenTransform != null && !detailOpen && opening && !closing)
		{
			// The lerp factor is elapsed / 0.1 s. Example: 0.05 s in, the mover sits at y -12.5,
			// the buy-button sub-mover at y -11, and the tile height is 44.
			if(Time.time - openTweenBegin <= tweenDuration)
			{
				translateOpenTweenTransform.localPosition = Vector3.Lerp(translateBeginPos, translateEndPos, (Time.time - openTweenBegin) / tweenDuration);
				for(int i = 0; i < translateOpenTweenTransform.childCount; i++)
				{
					if(translateOpenTweenTransform.GetChild(i).name == "secMover_buttonBuy")
					{
						translateOpenTweenTransform.GetChild(i).localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * ((scaleMax - scaleMin) / -2.0f), (Time.time - openTweenBegin) / tweenDuration);
					}
				}
				// UpdateCamera is called after each height change, and RepositionItems lays out
				// the list again around the new height.
				scaleOpenTweenTransform.GetComponent<UIButton>().height = Mathf.Lerp(scaleMin, scaleMax, (Time.time - openTweenBegin) / tweenDuration);
				scaleOpenTweenTransform.GetComponent<UIButton>().UpdateCamera();
				scrollList.RepositionItems();
			}
			else
			{

				// Last frame: the factor is past 1, and Vector3.Lerp and Mathf.Lerp clamp it, so
				// every value lands exactly on its end before the flags change.
				translateOpenTweenTransform.localPosition = Vector3.Lerp(translateBeginPos, translateEndPos, (Time.time - openTweenBegin) / tweenDuration);
				for(int i = 0; i < translateOpenTweenTransform.childCount; i++)
				{
					if(translateOpenTweenTransform.GetChild(i).name == "secMover_buttonBuy")
					{
						translateOpenTweenTransform.GetChild(i).localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * ((scaleMax - scaleMin) / -2.0f), (Time.time - openTweenBegin) / tweenDuration);
					}
				}
				scaleOpenTweenTransform.GetComponent<UIButton>().height = Mathf.Lerp(scaleMin, scaleMax, (Time.time - openTweenBegin) / tweenDuration);
				scaleOpenTweenTransform.GetComponent<UIButton>().UpdateCamera();
				scrollList.RepositionItems();
				detailOpen = true;
				opening = false;

				// Scrolls the expanded item into view over 0.2 s; CurrentIndex works as a list
				// position because the list is filled in array order.
				scrollList.ScrollToItem(CurrentIndex, 0.2f);
			}
		}

		// While a close runs, the waiting open keeps restarting its clock, so its 0.1 s starts
		// about when the close ends instead of being cut short.
		if(opening && closing)
		{
			openTweenBegin = Time.time;
		}

		 // The close tween mirrors the open one in reverse and requires detailOpen, so it only
		 // collapses a tile that finished opening.
		 if(translateCloseTweenTransform != null && scaleCloseTweenTransform != null && detailOpen && closing)
		{
			if(Time.time - closeTweenBegin <= tweenDuration)
			{
				translateCloseTweenTransform.localPosition = Vector3.Lerp(translateEndPos, translateBeginPos, (Time.time - closeTweenBegin) / tweenDuration);
		
				for(int i = 0; i < translateCloseTweenTransform.childCount; i++)
				{
					if(translateCloseTweenTransform.GetChild(i).name == "secMover_buttonBuy")
					{
						translateCloseTweenTransform.GetChild(i).localPosition = Vector3.Lerp(Vector3.up * ((scaleMax - scaleMin) / -2.0f) , Vector3.zero, (Time.time - closeTweenBegin) / tweenDuration);
					}
				}
				scaleCloseTweenTransform.GetComponent<UIButton>().height = Mathf.Lerp(scaleMax, scaleMin, (Time.time - closeTweenBegin) / tweenDuration);
				scaleCloseTweenTransform.GetComponent<UIButton>().UpdateCamera();
				scrollList.RepositionItems();
			}
			else
			{
				translateCloseTweenTransform.localPosition = Vector3.Lerp(translateEndPos, translateBeginPos, (Time.time - closeTweenBegin) / tweenDuration);

				for(int i = 0; i < translateCloseTweenTransform.childCount; i++)
				{
					if(translateCloseTweenTransform.GetChild(i).name == "secMover_buttonBuy")
					{
						translateCloseTweenTransform.GetChild(i).localPosition = Vector3.Lerp(Vector3.up * ((scaleMax - scaleMin) / -2.0f) , Vector3.zero, (Time.time - closeTweenBegin) / tweenDuration);
					}
				}
				scaleCloseTweenTransform.GetComponent<UIButton>().height = Mathf.Lerp(scaleMax, scaleMin, (Time.time - closeTweenBegin) / tweenDuration);
				scaleCloseTweenTransform.GetComponent<UIButton>().UpdateCamera();
				scrollList.RepositionItems();
				// Clearing both flags lets a waiting open tween begin on the next frame.
				detailOpen = false;
				closing = false;
			}
		}
	}

	/// <summary>
	/// Removes entries from the front until the count is zero, passing false on each removal; the
	/// category handlers then add the stored objects from their arrays again.
	/// </summary>
	public void EmptyList()
    {
      while(scrollList.Count != 0)
      {
        scrollList.RemoveItem(0, false);
      }
    }

    #region ButtonHandling

    	/// <summary>
    	/// Every category tab follows one pattern: it is ignored while input is blocked or the tab
    	/// is already shown; otherwise the list is emptied and refilled from the category array,
    	/// the sound plays and the selection resets to NONE.
    	/// </summary>
    	public void ButtonUpgrades()
	    {
	      if(!blockInput && CurrentCategory != Category.UPGRADE)
	      {
	        EmptyList();

	          for(int i = 0; i < upgradeItems.Length; i++)
	          {
	              scrollList.AddItem(upgradeItems[i]);
	          }
	        CurrentCategory = Category.UPGRADE;
	        sfxSource.Play();
	        // With NONE selected, Update hides every description in the new list.
	        instance.CurrentlySelectedItem = ListItemType.NONE;
	      }
	    }

	    public void ButtonModes()
	    {
	      if(!blockInput && CurrentCategory != Category.MODE)
	      {
	        EmptyList();

	          for(int i = 0; i < modeItems.Length; i++)
	          {
	              scrollList.AddItem(modeItems[i]);
	          }
	        CurrentCategory = Category.MODE;
	        
	        sfxSource.Play();
	        instance.CurrentlySelectedItem = ListItemType.NONE;
	      }
	    }

	    public void ButtonBoosts()
	    {
	      if(!blockInput && CurrentCategory != Category.BOOST)
	      {
	        EmptyList();

	          for(int i = 0; i < boostItems.Length; i++)
	          {
	              scrollList.AddItem(boostItems[i]);
	          }
	        CurrentCategory = Category.BOOST;
	       
	        sfxSource.Play();
	        instance.CurrentlySelectedItem = ListItemType.NONE;
	      }
	    }

	    public void ButtonSP()
	    {
	      if(!blockInput && CurrentCategory != Category.SP)
	      {
	        EmptyList();

	          for(int i = 0; i < spItems.Length; i++)
	          {
	              scrollList.AddItem(spItems[i]);
	          }
	        CurrentCategory = Category.SP;

	        sfxSource.Play();
	        instance.CurrentlySelectedItem = ListItemType.NONE;
	      }
	    }

	    /// <summary>
	    /// Blocks input at once so a second tap can't start another load, then runs loadLevel,
	    /// which plays the hide motion before switching scenes.
	    /// </summary>
	    public void ButtonBack()
	    {
	      if(!blockInput)
	      {
	        blockInput = true;
	        StartCoroutine(instance.loadLevel("mainMenu_Scene"));
	        sfxSource.Play();
	      }
	    }

	#endregion

	/// <summary>
	/// Expands or collapses an item's detail tile. Tapping the selected item again hands its tile
	/// to the close tween. Tapping another item closes the current tile if one is set and targets
	/// the new one, whose open waits in Update until the close ends. Taps are dropped while input
	/// is blocked or a tween runs.
	/// </summary>
	public static void ItemSelect(ListItemType type)
	{
		if(!instance.blockInput && !instance.closing && !instance.opening)
		{
			if(type == instance.CurrentlySelectedItem)
			{
				// Moves the open pair to the close pair and clears the open pair, so Update's open
				// branch leaves that tile alone.
				instance.translateCloseTweenTransform = instance.translateOpenTweenTransform;
				instance.translateOpenTweenTransform = null;
				instance.scaleCloseTweenTransform = instance.scaleOpenTweenTransform;
				instance.scaleOpenTweenTransform = null;
				instance.closeTweenBegin = Time.time;

				instance.CurrentlySelectedItem = ListItemType.NONE;
				sfxSource.Play();
				instance.closing = true;
				return;
			}
			else
			{

				instance.CurrentlySelectedItem = type;
				// Only when a tile was targeted before; on the first selection there is nothing to
				// close.
				if(instance.translateOpenTweenTransform != null && instance.scaleOpenTweenTransform != null)
				{
					instance.translateCloseTweenTransform = instance.translateOpenTweenTransform;
					instance.scaleCloseTweenTransform = instance.scaleOpenTweenTransform;
					instance.closeTweenBegin = Time.time;
					instance.closing = true;
				}

				// Stays true for SP packs, which have no limit in this switch.
				bool buyButtonActive = true;

				switch(type)
				{
				case ListItemType.TEA:
					instance.translateOpenTweenTransform = instance.upgradeItems[teaIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.upgradeItems[teaIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					// Rank 4 is the top rank for tea, leaf, whirlwind and dragon, so the buy
					// button hides there.
					if(AccountManager.TeaTier > 3)
						buyButtonActive = false;
					instance.CurrentIndex = teaIndex;
					break;
				case ListItemType.LEAF:
					instance.translateOpenTweenTransform = instance.upgradeItems[leafIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.upgradeItems[leafIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					if(AccountManager.LeafTier > 3)
						buyButtonActive = false;
					instance.CurrentIndex = leafIndex;
					break;
				case ListItemType.WHIRLWIND:
					instance.translateOpenTweenTransform = instance.upgradeItems[whirlwindIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.upgradeItems[whirlwindIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					if(AccountManager.WhirlwindTier > 3)
						buyButtonActive = false;
					instance.CurrentIndex = whirlwindIndex;
					break;
				case ListItemType.DRAGON:
					instance.translateOpenTweenTransform = instance.upgradeItems[dragonIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.upgradeItems[dragonIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					if(AccountManager.DragonTier > 3)
						buyButtonActive = false;
					instance.CurrentIndex = dragonIndex;
					break;
				case ListItemType.EXTRA_SP:
					instance.translateOpenTweenTransform = instance.upgradeItems[extraSPIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.upgradeItems[extraSPIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					// The 2.75 threshold sits between 2.25 and 3.0, so only the fourth step, 3.0,
					// hides the buy button.
					if(AccountManager.extraCoinScratchitChance > 2.75f)
						buyButtonActive = false;
					instance.CurrentIndex = extraSPIndex;
					break;
				case ListItemType.HARDCORE:
					instance.translateOpenTweenTransform = instance.modeItems[hardcoreIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.modeItems[hardcoreIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					buyButtonActive = !AccountManager.HardcoreOwned;
					instance.CurrentIndex = hardcoreIndex;
					break;
				case ListItemType.PRECISION:
					instance.translateOpenTweenTransform = instance.modeItems[precisionIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.modeItems[precisionIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					buyButtonActive = !AccountManager.PrecisionOwned;
					instance.CurrentIndex = precisionIndex;
					break;
				case ListItemType.MATCH:
					instance.translateOpenTweenTransform = instance.modeItems[matchIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.modeItems[matchIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					buyButtonActive = !AccountManager.MatchOwned;
					instance.CurrentIndex = matchIndex;
					break;
				case ListItemType.HARMONY:
					instance.translateOpenTweenTransform = instance.modeItems[harmonyIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.modeItems[harmonyIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					buyButtonActive = !AccountManager.HarmonyOwned;
					instance.CurrentIndex = harmonyIndex;
					break;
				case ListItemType.BOOST1:
					instance.translateOpenTweenTransform = instance.boostItems[boost1Index].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.boostItems[boost1Index].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = boost1Index;
					// Boost limits: single boosts stop at exactly 99, packs of 10 need fewer than
					// 90 and packs of 25 fewer than 75, so a pack can take the count from 89 or 74
					// up to 99 at most.
					buyButtonActive = (AccountManager.boostsOwned == 99) ? false : true;
					break;
				case ListItemType.BOOST10:
					instance.translateOpenTweenTransform = instance.boostItems[boost10Index].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.boostItems[boost10Index].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = boost10Index;
					buyButtonActive = (AccountManager.boostsOwned < 90) ? true : false;
					break;
				case ListItemType.BOOST25:
					instance.translateOpenTweenTransform = instance.boostItems[boost25Index].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.boostItems[boost25Index].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = boost25Index;
					buyButtonActive = (AccountManager.boostsOwned < 75) ? true : false;
					break;
				case ListItemType.SP25K:
					instance.translateOpenTweenTransform = instance.spItems[sp25kIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.spItems[sp25kIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = sp25kIndex;
					break;
				case ListItemType.SP60K:
					instance.translateOpenTweenTransform = instance.spItems[sp60kIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.spItems[sp60kIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = sp60kIndex;
					break;
				case ListItemType.SP120K:
					instance.translateOpenTweenTransform = instance.spItems[sp120kIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.spItems[sp120kIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = sp120kIndex;
					break;
				case ListItemType.SP225K:
					instance.translateOpenTweenTransform = instance.spItems[sp225kIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.spItems[sp225kIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = sp225kIndex;
					break;
				case ListItemType.SP500K:
					instance.translateOpenTweenTransform = instance.spItems[sp500kIndex].transform.FindChild("detail_tile").FindChild("mover");
					instance.scaleOpenTweenTransform = instance.spItems[sp500kIndex].transform.FindChild("detail_tile").FindChild("mover").FindChild("tile");
					instance.CurrentIndex = sp500kIndex;
					break;
				}
				// The buy button and its control_text child are shown or hidden together.
				instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
				instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;

				if(!buyButtonActive)
				{
					// parent.parent climbs from the mover through detail_tile to the item root,
					// where the price label lives.
					instance.translateOpenTweenTransform.parent.parent.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
				}

				// Starts the open clock now; if a close was just started, Update keeps resetting
				// it until the close finishes.
				instance.openTweenBegin = Time.time;
				instance.opening = true;
				sfxSource.Play();
				return;
			}
		}
	}

	/// <summary>
	/// Pending purchase built by ItemBuy; it is only assigned here, and SP is spent when the
	/// delegate is invoked.
	/// </summary>
	public delegate void buyDelegate();
	public static buyDelegate CurrentBuyDelegate;

	/// <summary>
	/// Called with the selected item's price. If the balance covers it, SP-spending items set the
	/// confirm popup's cost text and a CurrentBuyDelegate that applies the purchase when run; SP
	/// packs start a store purchase. If the balance is short, input is blocked and the SP popup
	/// appears. The balance check applies to every type, packs included.
	/// </summary>
	public static void ItemBuy(int price)
	{
		if(!instance.blockInput)
		{
			if(AccountManager.spTotal >= price)
			{
				switch(instance.CurrentlySelectedItem)
				{
				case ListItemType.TEA:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					// The delegate captures price from this call, so it charges the amount passed
					// in rather than the static price field.
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						// Checks the rank limit again when the delegate runs rather than relying
						// on the button state set in ItemSelect.
						if(AccountManager.TeaTier < 4) //Should never not be
						{
								AccountManager.spTotal -= price;
								AccountManager.TeaTier++;

								// Reaching rank 4 swaps the price for OWNED and hides the buy
								// button below.
								if(AccountManager.TeaTier == 4)
								{
									instance.upgradeItems[teaIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
									buyButtonActive = false;
								}

								switch(AccountManager.TeaTier)
								{
								case 1:
									instance.upgradeTexts[teaIndex].Text = teaTier1Description;
									break;
								case 2:
									instance.upgradeTexts[teaIndex].Text = teaTier2Description;
									break;
								case 3:
									instance.upgradeTexts[teaIndex].Text = teaTier3Description;
									break;
								case 4: 
									instance.upgradeTexts[teaIndex].Text = teaTier4Description;
									break;
								}
						}

						// Lights the lamp named after the new rank. Example: TeaTier going from 2
						// to 3 turns tier3 white.
						instance.upgradeItems[teaIndex].transform.FindChild("tier" + AccountManager.TeaTier).GetComponent<UIButton>().Color = Color.white;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						// Saves after updating the balance label, then applies the buy button
						// visibility to the open tile.
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.LEAF:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(AccountManager.LeafTier < 4) //Should never not be
						{
								AccountManager.spTotal -= price;
								// The first purchase only sets the owned flag and leaves the tier
								// where it is; later ones raise the tier. Example: LeafTier 1
								// unowned becomes owned with tier1 lit, and the next buy makes it
								// tier 2.
								if(!AccountManager.LeafOwned)
									AccountManager.LeafOwned = true;
								else
									AccountManager.LeafTier++;

								if(AccountManager.LeafTier == 4)
								{
									instance.upgradeItems[leafIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
									buyButtonActive = false;
								}

								switch(AccountManager.LeafTier)
								{
								case 1:
									instance.upgradeTexts[leafIndex].Text = leafTier1Description;
									break;
								case 2:
									instance.upgradeTexts[leafIndex].Text = leafTier2Description;
									break;
								case 3:
									instance.upgradeTexts[leafIndex].Text = leafTier3Description;
									break;
								case 4: 
									instance.upgradeTexts[leafIndex].Text = leafTier4Description;
									break;
								}
						}

						instance.upgradeItems[leafIndex].transform.FindChild("tier" + AccountManager.LeafTier).GetComponent<UIButton>().Color = Color.white;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.WHIRLWIND:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(AccountManager.WhirlwindTier < 4) //Should never not be
						{
								AccountManager.spTotal -= price;
								if(!AccountManager.WhirlwindOwned)
									AccountManager.WhirlwindOwned = true;
								else
									AccountManager.WhirlwindTier++;

								if(AccountManager.WhirlwindTier == 4)
								{
									instance.upgradeItems[whirlwindIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
									buyButtonActive = false;
								}

								switch(AccountManager.WhirlwindTier)
								{
								case 1:
									instance.upgradeTexts[whirlwindIndex].Text = whirlwindTier1Description;
									break;
								case 2:
									instance.upgradeTexts[whirlwindIndex].Text = whirlwindTier2Description;
									break;
								case 3:
									instance.upgradeTexts[whirlwindIndex].Text = whirlwindTier3Description;
									break;
								case 4: 
									instance.upgradeTexts[whirlwindIndex].Text = whirlwindTier4Description;
									break;
								}
						}

						instance.upgradeItems[whirlwindIndex].transform.FindChild("tier" + AccountManager.WhirlwindTier).GetComponent<UIButton>().Color = Color.white;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.DRAGON:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(AccountManager.DragonTier < 4) //Should never not be
						{
							AccountManager.spTotal -= price;
							if(!AccountManager.DragonOwned)
								AccountManager.DragonOwned = true;
							else
								AccountManager.DragonTier++;

							if(AccountManager.DragonTier == 4)
							{
								instance.upgradeItems[dragonIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
								buyButtonActive = false;
							}

							switch(AccountManager.DragonTier)
							{
							case 1:
								instance.upgradeTexts[dragonIndex].Text = dragonTier1Description;
								break;
							case 2:
								instance.upgradeTexts[dragonIndex].Text = dragonTier2Description;
								break;
							case 3:
								instance.upgradeTexts[dragonIndex].Text = dragonTier3Description;
								break;
							case 4: 
								instance.upgradeTexts[dragonIndex].Text = dragonTier4Description;
								break;
							}
						}

						instance.upgradeItems[dragonIndex].transform.FindChild("tier" + AccountManager.DragonTier).GetComponent<UIButton>().Color = Color.white;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.EXTRA_SP:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(AccountManager.extraCoinScratchitChance < 3.0f) //Should never not be
						{
								AccountManager.spTotal -= price;
								// Each rank adds 0.75; 2.25 + 0.75 reaches exactly 3.0.
								AccountManager.extraCoinScratchitChance += 0.75f;

								// The exact comparison works because every step adds 0.75;
								// reaching 3.0 swaps the price for OWNED and hides the buy button.
								if(AccountManager.extraCoinScratchitChance == 3.0f)
								{
									instance.upgradeItems[extraSPIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
									buyButtonActive = false;
								}

								// Rank from chance: 2.25 / 0.75 = 3 lights tier3.
								instance.upgradeItems[extraSPIndex].transform.FindChild("tier" + (int)(AccountManager.extraCoinScratchitChance / 0.75f)).GetComponent<UIButton>().Color = Color.white;

								switch(string.Format("{0:0.00}", AccountManager.extraCoinScratchitChance))
								{
								case "0.00":
									instance.upgradeTexts[extraSPIndex].Text = extraSPUnownedDescription;
									break;
								case "0.75":
									instance.upgradeTexts[extraSPIndex].Text = extraSPTier1Description;
									break;
								case "1.50":
									instance.upgradeTexts[extraSPIndex].Text = extraSPTier2Description;
									break;
								case "2.25":
									instance.upgradeTexts[extraSPIndex].Text = extraSPTier3Description;
									break;
								case "3.00": 
									instance.upgradeTexts[extraSPIndex].Text = extraSPTier4Description;
									break;
								}
						}


						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.HARDCORE:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						// Mode purchases are one-off: the owned flag is set, the price label reads
						// OWNED and the buy button hides.
						if(!AccountManager.HardcoreOwned)
						{
								AccountManager.spTotal -= price;
								AccountManager.HardcoreOwned = true;
								instance.modeItems[hardcoreIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
								buyButtonActive = false;
						}

						
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.HARMONY:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(!AccountManager.HarmonyOwned)
						{
								AccountManager.spTotal -= price;
								AccountManager.HarmonyOwned = true;
								instance.modeItems[harmonyIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
								buyButtonActive = false;
						}

						
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.MATCH:
					// Match uses {0:0,000}, so a four-digit price prints without a leading zero.
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:0,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(!AccountManager.MatchOwned)
						{
								AccountManager.spTotal -= price;
								AccountManager.MatchOwned = true;
								instance.modeItems[matchIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
								buyButtonActive = false;
						}

						
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.PRECISION:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						if(!AccountManager.PrecisionOwned)
						{
								AccountManager.spTotal -= price;
								AccountManager.PrecisionOwned = true;
								instance.modeItems[precisionIndex].transform.FindChild("price").GetComponent<SpriteText>().Text = "OWNED";
								buyButtonActive = false;
						}

						
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.BOOST1:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:0,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						// Adds the pack size, then works out the button's visibility again from
						// the new count.
						AccountManager.spTotal -= price;
						AccountManager.boostsOwned++;
						instance.boostAmount.Text = "x" + AccountManager.boostsOwned;

						// Hides the button only at exactly 99 owned.
						buyButtonActive = (AccountManager.boostsOwned == 99) ? false : true;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.BOOST10:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						AccountManager.spTotal -= price;
						AccountManager.boostsOwned+=10;
						instance.boostAmount.Text = "x" + AccountManager.boostsOwned;

						// Buying 10 more stays possible below 90.
						buyButtonActive = (AccountManager.boostsOwned < 90) ? true : false;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.BOOST25:
					instance.confirmPopupPrice.Text = "Cost: " + string.Format("{0:00,000}", price) + " SP";
					CurrentBuyDelegate = delegate()
					{
						bool buyButtonActive = true;

						AccountManager.spTotal -= price;
						AccountManager.boostsOwned+=25;
						instance.boostAmount.Text = "x" + AccountManager.boostsOwned;

						buyButtonActive = (AccountManager.boostsOwned < 75) ? true : false;
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").gameObject.active = buyButtonActive;
						instance.translateOpenTweenTransform.FindChild("secMover_buttonBuy").FindChild("buttonBuy").FindChild("control_text").gameObject.active = buyButtonActive;
					};
					break;
				case ListItemType.SP25K:
					// With the Constants mode flag false, asks IABAndroid to buy the product and
					// shows the connecting popup; with it true, credits the SP directly with no
					// store call.
					if(!Constants.ReviewMode)
	                { 
	                    IABAndroid.purchaseProduct(instance.productIDs[sp25kIndex]);
	                    // The connecting popup stays up until a store callback moves it away.
	                    instance.cnPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
	                }
	                else
	                    AccountManager.spTotal += 25000;
					break;
				case ListItemType.SP60K:
					if(!Constants.ReviewMode)
	                { 
	                    IABAndroid.purchaseProduct(instance.productIDs[sp60kIndex]);
	                    instance.cnPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
	                }
	                else
	                    AccountManager.spTotal += 60000;
					break;
				case ListItemType.SP120K:
					if(!Constants.ReviewMode)
	                { 
	                    IABAndroid.purchaseProduct(instance.productIDs[sp120kIndex]);
	                    instance.cnPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
	                }
	                else
	                    AccountManager.spTotal += 120000;
					break;
				case ListItemType.SP225K:
					if(!Constants.ReviewMode)
	                { 
	                    IABAndroid.purchaseProduct(instance.productIDs[sp225kIndex]);
	                    instance.cnPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
	                }
	                else
	                    AccountManager.spTotal += 225000;
					break;
				case ListItemType.SP500K:
					if(!Constants.ReviewMode)
	                { 
	                    IABAndroid.purchaseProduct(instance.productIDs[sp500kIndex]);
	                    instance.cnPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
	                }
	                else
	                    AccountManager.spTotal += 500000;
					break;
				}

				// Enum values below 13 bring up the confirmation popup; other types skip it, and
				// when the Constants mode flag is set, their direct credit is shown and saved
				// here.
				if((int)instance.CurrentlySelectedItem < 13)
				{
					instance.confirmPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
				}
					else
				{
					if(Constants.ReviewMode)
					{
						instance.spTotal.Text = "SP: " + AccountManager.spTotal;
						AccountManager.UpdateAccount();
					}
				}
				return;

			}
			else
			{
				// Input stays blocked while the not-enough-SP popup is shown.
				instance.blockInput = true;
				instance.spPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
				return;
			}
		}
	}

    /// <summary>
    /// Receives the product list; nothing is done with it.
    /// </summary>
    public override void ProductListReceived (List<StoreKitProduct> productList)
    {
      
    }

    /// <summary>
    /// Only logs the failure.
    /// </summary>
    public override void   ProductListRequestFailed (string error)
    {
      Debug.Log("Product List request failure: "+error);
    }

    /// <summary>
    /// Credits the SP that matches the bought product ID. An unknown ID adds nothing but still
    /// saves, refreshes the label and shows the success popup. The receipt and quantity are not
    /// used.
    /// </summary>
    public override void   ProductPurchaseSuccessful (string productIdentifier, string receipt, int quantity)
    {
		switch(productIdentifier)
		{
			case "com.dravotia.vsu.sp25000":
				AccountManager.spTotal += 25000;
				break;
			case "com.dravotia.vsu.sp60000":
				AccountManager.spTotal += 60000;
				break;
			case "com.dravotia.vsu.sp120000":
				AccountManager.spTotal += 120000;
				break;
			case "com.dravotia.vsu.sp225000":
				AccountManager.spTotal += 225000;
				break;
			case "com.dravotia.vsu.sp500000":
				AccountManager.spTotal += 500000;
				break;
			default:
				break;
		}
		// Saves the credited balance, then shows it.
		AccountManager.UpdateAccount();
		instance.spTotal.Text = "SP: " + AccountManager.spTotal;
		// Hides the connecting popup opened by ItemBuy and shows the success popup at the same
		// spot the other popups use.
		instance.cnPopup.transform.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
		instance.psPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
    }

    /// <summary>
    /// Same crediting as the overload above, for callers that pass only the product ID.
    /// </summary>
    public override void   ProductPurchaseSuccessful (string productIdentifier)
    {
		switch(productIdentifier)
		{
			case "com.dravotia.vsu.sp25000":
				AccountManager.spTotal += 25000;
				break;
			case "com.dravotia.vsu.sp60000":
				AccountManager.spTotal += 60000;
				break;
			case "com.dravotia.vsu.sp120000":
				AccountManager.spTotal += 120000;
				break;
			case "com.dravotia.vsu.sp225000":
				AccountManager.spTotal += 225000;
				break;
			case "com.dravotia.vsu.sp500000":
				AccountManager.spTotal += 500000;
				break;
			default:
				break;
		}
		AccountManager.UpdateAccount();
		instance.spTotal.Text = "SP: " + AccountManager.spTotal;
		instance.cnPopup.transform.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
		instance.psPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
    }

    /// <summary>
    /// Swaps the connecting popup for the failure popup; the balance is unchanged.
    /// </summary>
    public override void   ProductPurchaseFailure (string error)
    {
      instance.cnPopup.transform.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
      instance.pfPopup.transform.localPosition = new Vector3(-6.396561f, -43.6413f, 5.651093f);
    }

    /// <summary>
    /// Cancelling only hides the connecting popup, with no further message.
    /// </summary>
    public override void   ProductPurchaseCancel (string error)
    {
      instance.cnPopup.transform.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Receipt validation results are ignored.
    /// </summary>
    public override void   ReceiptValidationSuccessful ()
    {

    }

    public override void   ReceiptValidationFailure (string error)
    {

    }

    #region Internals

	/// <summary>
	/// Starts the hide motion and waits one second, while HideGUI runs about 0.95 s. It then resets
	/// the start category so the next visit opens on UPGRADE, clears the IABAndroidManager link and
	/// loads the scene.
	/// </summary>
	IEnumerator loadLevel(string levelName)
	{
	  hideGUI = true;
	  yield return new WaitForSeconds(1.0f);
	  Constants.initialShopCategory = Category.NONE;
	  IABAndroidManager.shopMenu = null;
	  Application.LoadLevel(levelName);
	}

	/// <summary>
	/// Slides each panel over 0.5 s from 200 units off its resting spot back to it, and pushes the
	/// loading banner out to -Screen.width. Example: 0.25 s in, the board is 100 units above its
	/// rest. When time runs out, input is unblocked and one last RepositionItems runs.
	/// </summary>
	void PresentGUI()
	{
	  if(timePresenting <= 0.5f)
	  {
	    timePresenting += Time.deltaTime;
	    board.position = Vector3.Lerp(Vector3.up * (iBoardPos.y + 200.0f) + Vector3.right * iBoardPos.x, iBoardPos, timePresenting/0.5f);
	    shop.position = Vector3.Lerp(Vector3.up * (iShopPos.y + 200.0f) + Vector3.right * iShopPos.x, iShopPos, timePresenting/0.5f);   
	    banner.position = Vector3.Lerp(Vector3.right * (iBannerPos.x - 200.0f) + Vector3.up * iBannerPos.y, iBannerPos, timePresenting/0.5f);
	    boost.position = Vector3.Lerp(Vector3.right * (iBoostPos.x + 200.0f) + Vector3.up * iBoostPos.y, iBoostPos, timePresenting/0.5f);
	    scrollList.transform.position = Vector3.Lerp(Vector3.right * (iScrollListPos.x - 200.0f) + Vector3.up * iScrollListPos.y, iScrollListPos, timePresenting/0.5f);
	    spTotal.transform.position = Vector3.Lerp(Vector3.up * (iSPTotalPos.y - 200.0f) + Vector3.right * iSPTotalPos.x, iSPTotalPos, timePresenting/0.5f);
	    backButton.position = Vector3.Lerp(Vector3.right * (iBackButtonPos.x - 200.0f) + Vector3.up * iBackButtonPos.y, iBackButtonPos, timePresenting/0.5f);
	    // The banner text starts a third of the screen width right of the banner position, and
	    // both it and the banner end at -Screen.width.
	    LoadingBanner.textInstance.setX(Mathf.Lerp(LoadingBanner.bannerPos.x + Screen.width * 0.33f, -Screen.width, timePresenting/0.5f));
	    LoadingBanner.banner.Position = Vector2.right * Mathf.Lerp(LoadingBanner.bannerPos.x, -Screen.width, timePresenting/0.5f ) + Vector2.up * LoadingBanner.bannerPos.y;
	    scrollList.RepositionItems();
	  }
	  else
	  {
	    // Stops further calls and opens the screen to input.
	    presentGUI = false;
	    blockInput = false;
	    scrollList.RepositionItems();
	  }
	}

	/// <summary>
	/// Puts every panel at the point PresentGUI lerps from: board and shop 200 up, banner, list and
	/// back button 200 left, boost 200 right, SP label 200 down; the loading banner goes to its own
	/// stored position.
	/// </summary>
	void initializeGUI()
	{
	    board.position = Vector3.up * (iBoardPos.y + 200.0f) + Vector3.right * iBoardPos.x;
	    shop.position = Vector3.up * (iShopPos.y + 200.0f) + Vector3.right * iShopPos.x;   
	    banner.position = Vector3.right * (iBannerPos.x - 200.0f) + Vector3.up * iBannerPos.y;
	    boost.position = Vector3.right * (iBoostPos.x + 200.0f) + Vector3.up * iBoostPos.y;
	    scrollList.transform.position = Vector3.right * (iScrollListPos.x - 200.0f) + Vector3.up * iScrollListPos.y;
	    spTotal.transform.position = Vector3.up * (iSPTotalPos.y - 200.0f) + Vector3.right * iSPTotalPos.x;
	    backButton.position = Vector3.right * (iBackButtonPos.x - 200.0f) + Vector3.up * iBackButtonPos.y;
	    LoadingBanner.textInstance.setX(LoadingBanner.bannerPos.x + Screen.width * 0.33f);
	    LoadingBanner.banner.Position = LoadingBanner.bannerPos;
	    scrollList.RepositionItems();
	}

	/// <summary>
	/// Exit motion. Each frame, from timeHiding -2.95 until it passes -2.0, panels move along their
	/// axes by dist, and the loading banner returns from -Screen.width to its position over the
	/// first 0.3 s. Once time passes -2.0, the flag is cleared.
	/// </summary>
	void HideGUI()
	{
	  if(timeHiding <= -2.0f)
	  {
	    timeHiding += Time.deltaTime;  
	    // dist follows cos(5t), scaled by 0.33t and by the frame's length relative to 1/60 s.
	    // Example at 60 fps on the first frame, t about -2.95: 15 * cos(-14.75) * -0.97 comes to
	    // about +8.4.
	    float dist = guiSpeed * Mathf.Cos(timeHiding * 5.0f) * (timeHiding * 0.33f) * (Time.deltaTime/0.016666668f);
	    
	    // After t -2.3, any dist above -5 is forced to -5, and every negative dist is tripled, so
	    // late frames move at least 15 units in the negative direction at 60 fps.
	    if(timeHiding > -2.3f && dist > -5.0f)
	      dist = -5.0f;
	    if(dist < 0.0f)
	      dist *= 3.0f;
	    
	    // Signs differ per panel, so that with negative dist each panel leaves toward the side it
	    // entered from in initializeGUI.
	    board.position = board.position + Vector3.up * -dist;
	    shop.position = shop.position + Vector3.up * -dist;
	    banner.position = banner.position + Vector3.right * dist;
	    boost.position = boost.position + Vector3.right * -dist;
	    scrollList.transform.position = scrollList.transform.position + Vector3.right * dist; 
	    spTotal.transform.position = spTotal.transform.position + Vector3.up * dist;
	    backButton.position = backButton.position + Vector3.right * dist;
	    // The factor (t + 2.95) / 0.3 runs from 0 to 1 over the first 0.3 s and is clamped after
	    // that.
	    LoadingBanner.textInstance.setX(Mathf.Lerp(-Screen.width, LoadingBanner.bannerPos.x + Screen.width * 0.33f, (timeHiding + 2.95f) / 0.3f));
	    LoadingBanner.banner.Position = Vector2.right * Mathf.Lerp(-Screen.width, LoadingBanner.bannerPos.x, (timeHiding + 2.95f)/0.3f ) + Vector2.up * LoadingBanner.bannerPos.y;
	  }
	  else
	  {
	    // Leaves input blocked once the motion ends.
	    hideGUI = false;
	    blockInput = true;
	  }
	}

	/// <summary>
	/// Scales every UIButton and UIRadioBtn under t, children first, by the screen's ratio to 640
	/// by 960, and SpriteText character size by the width ratio alone. Example: on a 320 by 480
	/// screen every button halves in both directions. Calling it twice compounds the scaling.
	/// </summary>
	void resizeRecursively(Transform t)
	{
	  for(int i = 0; i < t.childCount; i++)
	  {
	    resizeRecursively(t.GetChild(i));
	  }

	  if(t.GetComponent<UIButton>() != null)
	  {
	    UIButton button = t.GetComponent<UIButton>();
	    button.width *= Screen.width / 640.0f;
	    button.height *= Screen.height / 960.0f;
	  }

	   if(t.GetComponent<UIRadioBtn>() != null)
	  {
	    UIRadioBtn button = t.GetComponent<UIRadioBtn>();
	    button.width *= Screen.width / 640.0f;
	    button.height *= Screen.height / 960.0f;
	  }

	  if(t.GetComponent<SpriteText>() != null)
	  {
	    SpriteText text = t.GetComponent<SpriteText>();
	    text.characterSize *= Screen.width / 640.0f;
	    text.UpdateCamera();
	  }

	}

    #endregion



} // class

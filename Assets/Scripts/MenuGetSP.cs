/*
 * Runs a scrolling purchase screen for SP point packs. Five product titles sit in a vertically
 * scrolling list, a buy button opens a modal popup that starts a store purchase, and store
 * callbacks credit AccountManager.spTotal and rewrite the popup text. Start builds every sprite
 * off-screen. Update then runs frame-based slide animations chosen by boolean flags, lays out the
 * list from listOffset, and tests touch hold and release against hand-computed hit rectangles.
 * While a popup is open, buttonsActive is false, so only the popup buttons respond until hidePopup
 * restores it. Leaving the screen goes through loadLevel, which starts the slide-out and loads the
 * next scene one second later.
 */
using UnityEngine;
using System.Collections;

namespace IxvaLia{
public class MenuGetSP : SpriteManager {
	
	/// <summary>
	/// Set when a touch lands on a button, so the same frame does not also scroll the list. The
	/// held-touch branch clears it again at the end of each frame.
	/// </summary>
	private bool touched_a_button;
	private AudioSource sfxSource;
	private AudioSource musicSource;
	private bool playSound;
	/// <summary>
	/// Current position of touch 0 in Unity touch coordinates, where y grows upward. Hit tests
	/// compare it with sprite rectangles as Screen.height - y.
	/// </summary>
	private Vector2 touchPos;
	private float deltaPosX;
	private float deltaPosY;
	private float LastIdleTime;
	private SpriteData BG;
	private SpriteData banner;
	private SpriteData buttonBack;
	private SpriteData buttonBuy;
	private StringInfo buyText;
	private Vector2 buyTextOffset;
	/// <summary>
	/// Vertical scroll of the list in pixels. Update clamps it to a range that ends at 0, so it is
	/// never positive and scrolling only moves the items upward from their rest position.
	/// </summary>
	private float listOffset;
	private StringInfo theSelected;
	/// <summary>
	/// Number of list entries used by the scroll clamp and by divider placement. Start sets it to
	/// 5, which matches the five products.
	/// </summary>
	private int currentIconNum;
	private SpriteData upArrow;
	private SpriteData downArrow;
	private MenuShopText textManager;
	/// <summary>
	/// Index into productIDs of the highlighted entry. It stays 0 until a list tap changes it, so
	/// Buy with no tap targets the first product.
	/// </summary>
	private int selectedIndex;
	/// <summary>
	/// Set when the held touch begins. The release branch compares it with the release point to
	/// tell a tap from a drag on the list.
	/// </summary>
	private Vector2 touchDownPos;
	private Vector2 touchUpPos;
	private StringInfo pPoints;
	/// <summary>
	/// Start point for the buy-button drift test, taken from Input.mousePosition rather than from
	/// the touch itself.
	/// </summary>
	private Vector2 touchDown;
	/// <summary>
	/// When true, Update calls HideButtons every frame. Nothing in this class clears it, so once
	/// set the screen is leaving.
	/// </summary>
	private bool hideButtons;
	private float timePresenting;
	/// <summary>
	/// False until PresentButtons finishes and again from the first HideButtons frame. List taps,
	/// the back button and the buy button are ignored while it is false.
	/// </summary>
	private bool buttonsVisible;
	private Material colorTextMat;
	/// <summary>
	/// Guards the one-time creation of the popup YES/NO strings in the first Update.
	/// </summary>
	private bool textInitialized;
	private SpriteData loadingBanner;
	private LoadingText textInstance;
	private bool presentLoading;
	private bool hideLoading;
	private float timePresentingLoading;
	private GameObject avatar;
	private bool yesActive;
	private bool noActive;
	/// <summary>
	/// PopUpType.none means no popup. Any other value enables the yes/no hit tests in Update.
	/// </summary>
	private PopUpType currentPopupType;
	private SpriteData popUpBG;
	private StringInfo popUpText1;
	private StringInfo popUpText2;
	private StringInfo popUpText3;
	private StringInfo popUpText4;
	private StringInfo yesText;
	private StringInfo noText;
	private SpriteData buttonYes;
	private SpriteData buttonNo;
	private SpriteData darken;
	private bool loaded;
	/// <summary>
	/// Set by productListFailure. The popup's no button then leaves for the main menu instead of
	/// only closing the popup.
	/// </summary>
	private bool returnToMainMenu;
	private float timeStartedLoading;
	private Material GreenTextMat;
	private Material TextMat;
	/// <summary>
	/// Per-frame scroll carried on after release. Update multiplies it by (1 - scrollFriction) each
	/// time it is decayed.
	/// </summary>
	private float scrollMomentum;
	private Vector2 lastTouchPos;
	
	void Start() {
		// Publishes this instance through a static field so store callbacks can reach
		// purchaseSuccessful, productListFailure and cantConnect. loadLevel clears it again before
		// the scene changes.
		IABAndroidManager.menuInstance = this;
		Costume.Initialize();
		GreenTextMat = (Material)Resources.Load("circlineGreen", typeof(Material));
		TextMat = (Material)Resources.Load("circlineMat", typeof(Material));
		avatar = GameObject.Find("Samurai");
		
		colorTextMat = (Material)Resources.Load("colorTextMat",typeof(Material));
		// The gray tint goes to the shared material asset, so anything else using colorTextMat
		// also turns gray.
		colorTextMat.SetColor("_TintColor",Color.gray);
		textManager = GameObject.Find("MenuShopText").GetComponent<MenuShopText>();
		
		textInstance = new GameObject().AddComponent<LoadingText>();
		loadingBanner = GetSprite(loadingBannerTexRect);
		loadingBanner.Position = offScreenPos;
		loadingBanner.Size = loadingBannerSize;
		loadingBanner.gObject.renderer.material = (Material)Resources.Load("bannerMat",typeof(Material));
		// On 640-wide screens the small icons use width/10 instead of the default width/12. For
		// example, a 640-wide screen gives 64 px instead of about 53 px.
		if(Screen.width == 640)
			smallIconSize = Vector2.right*(Screen.width/10f)+Vector2.up*(Screen.width/10f);
		
		// The divider sprites start off-screen. Update positions them between list rows only while
		// buttonsVisible.
		for(int i = 0; i < dividerSprite.Length; i++){
			dividerSprite[i] = GetSprite(dividerTexRect);
			dividerSprite[i].Position = offScreenPos;
			dividerSprite[i].Size = dividerSize;
			dividerSprite[i].Order = 15;
			dividerSprite[i].gObject.renderer.material = (Material)Resources.Load("scratch_it_mat",typeof(Material));
		}
		
		// SetPrices must run before the copy below, because it fills productTitles, and
		// displayList takes its entries from there.
		SetPrices();
		
		// Slots past the end of productTitles become null, and Update skips null entries when
		// laying out and hit-testing.
		for(int i = 0; i < displayList.Length; i++){
			if(i < productTitles.Length)
				displayList[i] = productTitles[i];
			else
				displayList[i] = null;
		}
		
		// Select dereferences its argument, so this needs productTitles[0] to have been created by
		// SetPrices.
		Select(displayList[0]);
		currentIconNum = 5;
		
		sfxSource = GameObject.Find("MenuButtonSource").GetComponent<AudioSource>();
		musicSource = GameObject.Find("MenuMusicSource").GetComponent<AudioSource>();
		// Mutes the background music when music is turned off, but the music source keeps playing
		// silently.
		musicSource.mute = !Constants.PlayMusic;
		
		LastIdleTime = Time.time;
		
		BG = GetSprite(BGTexRect);
		BG.Position = offScreenPos;
		BG.Size = Vector2.right*Screen.width*0.5f+Vector2.up*(Screen.height/8f);
		BG.gObject.renderer.material = (Material)Resources.Load("scratch_it_mat", typeof(Material) );
		
		banner = GetSprite(bannerTexRect);
		banner.Position = offScreenPos;
		banner.Size = Vector2.right*Screen.width*0.8f+Vector2.up*(Screen.height/1.7f);
		banner.Order = 0;
		banner.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat", typeof(Material) );
		
		buttonBack = GetSprite(buttonBackTexRect);
		buttonBack.Position = offScreenPos;
		buttonBack.Size = smallIconSize;
		buttonBack.gObject.renderer.material = (Material)Resources.Load("Menu/TitleMenu", typeof(Material) );
		
		buttonBuy = GetSprite(buttonBuyTexRect);
		buttonBuy.Position = offScreenPos;
		buttonBuy.Size = Vector2.right*Screen.width/3.5f+Vector2.up*Screen.height/14.8f;
		
		// The SP total is shown once here. Every later change writes pPoints.Text directly after
		// changing AccountManager.spTotal.
		pPoints = textManager.DisplayText(offScreenPos, "SP: "+AccountManager.spTotal, Vector2.one);
		
		/* Setup the Buy Button */
		buyText = textManager.DisplayText(buttonBuy.Position+buyTextOffset, "Buy", Vector2.one);
		buyText.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
		
		// Places the label about a third of the way across the buy button and a tenth of the way
		// down. Every later move of the button reapplies this offset to buyText.
		buyTextOffset = Vector2.right*(buttonBuy.Size.x*0.33f)+Vector2.up*(buttonBuy.Size.y*0.1f);
		
		upArrow = GetSprite(arrowTexRect);
		upArrow.Size = arrowSize;
		upArrow.Position = offScreenPos;
		// Order 16 draws the arrows above the dividers, which use order 15.
		upArrow.Order = 16f;
		
		downArrow = GetSprite(downArrowTexRect);
		downArrow.Size = arrowSize;
		downArrow.Position = offScreenPos;
		downArrow.Order = 16f;
		
		popUpBG = GetSprite(popUpBGTexRect);
		popUpBG.Position = Constants.offScreenPos;
		// The popup parts stack by order: the background at 50, the buttons at 51 and their text
		// at 52, all above the darkening overlay at 45.
		popUpBG.Order = 50;
		
		popUpBG.gObject.renderer.material = (Material)Resources.Load("Menu/LargeBannerMat",typeof(Material));
		popUpBG.Size = Vector2.right*(Screen.width*0.66f)+Vector2.up*(Screen.height*0.66f);
		
		buttonYes = GetSprite(buttonYesTexRect);
		buttonYes.Position = Constants.offScreenPos;
		buttonYes.Order = 51;
		buttonYes.gObject.layer = 17;
		buttonYes.Size = Vector2.right*(Screen.width/6f)+Vector2.up*(Screen.width/12f);

		buttonYes.gObject.renderer.material = (Material)Resources.Load("gui_Mat",typeof(Material));
		
		buttonNo = GetSprite(buttonNoTexRect);
		buttonNo.Position = Constants.offScreenPos;
		buttonNo.Order = 51;
		buttonNo.gObject.layer = 17;
		buttonNo.Size = Vector2.right*(Screen.width/6f)+Vector2.up*(Screen.width/12f);

		buttonNo.gObject.renderer.material = (Material)Resources.Load("gui_Mat",typeof(Material));
		
		
		Camera cam = GameObject.Find("TopCamera").GetComponent<Camera>();
		// The camera sits over the screen center. With orthographicSize set to half the screen
		// height, one world unit equals one pixel.
		cam.gameObject.transform.localPosition = new Vector3(Screen.width*0.5f, Screen.height*0.5f, -500);
		// The 180° turn about X flips the view vertically, so sprite y grows downward from the top
		// of the screen. This is why every touch test uses Screen.height - touchPos.y.
		cam.gameObject.transform.localEulerAngles = new Vector3(180, 0, 0);
		cam.clearFlags = CameraClearMode;
		cam.backgroundColor = CameraClearColor;
		cam.nearClipPlane = 0.1f;
		cam.farClipPlane = 1000.0f;
		cam.orthographic = true;
		cam.orthographicSize = Screen.height*0.5f;
		
		// A unit texture rect stretched to full screen. It is parked off-screen and moved to the
		// origin by displayPopup to dim everything behind the popup.
		darken = GetSprite(Rect.MinMaxRect(0,0,1,1));
		darken.Position = offScreenPos;
		darken.Size = Vector2.right*(float)Screen.width+Vector2.up*(float)Screen.height;
		darken.gObject.renderer.material = (Material)Resources.Load("halfBlack",typeof(Material));
		darken.gObject.layer = 17;
		darken.Order = 45;
		
		// textPositions and guiPricePositions each hold five entries, so one loop resets both.
		for(int i = 0; i < guiPricePositions.Length; i++) {
			guiPricePositions[i] = offScreenPos;
			textPositions[i] = offScreenPos;
		}
		
		// On 1024-tall screens the list rows shrink to width/7 tall while staying width/5 wide.
		if(Screen.height == 1024)
			iconSize = Vector2.right*(Screen.width/5f)+Vector2.up*(Screen.width/7f);
	}
	
	void Update () {
		// The hardware back key (Escape) runs the same exit path as the on-screen back button.
		if(Input.GetKeyDown(KeyCode.Escape))
			StartCoroutine(loadLevel("mainmenu_scene"));
			
		// Runs once, on the first frame, to build the popup YES/NO strings and recolor the SP
		// label. Both strings stay off-screen until a popup places them.
		if(!textInitialized) {
			pPoints.ChangeMaterial(colorTextMat);
			textInitialized = true;
			
			yesText = textManager.CreateString("YES",0,TextAnchor.UpperLeft);
	    	yesText.Position = Constants.offScreenPos;
	    	yesText.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
	    	yesText.Scale = Vector2.right*0.66f*Constants.FontScale.x + Vector2.up*0.66f*Constants.FontScale.y;
	    	yesText.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			yesText.Order = 52;
			yesText.Layer = 17;
			
			noText = textManager.CreateString("NO",0,TextAnchor.UpperLeft);
	    	noText.Position = Constants.offScreenPos;
	    	noText.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
	    	noText.Scale = Vector2.right*0.66f*Constants.FontScale.x + Vector2.up*0.66f*Constants.FontScale.y;
	    	noText.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			noText.Order = 52;
			noText.Layer= 17;
		}
		
		// At most one hide/present pair is usually active at a time. Each function clears or sets
		// the next flag when its timed animation ends.
		if(hideButtons)
			HideButtons();
		if(presentButtons)
			PresentButtons();
		
		if(presentLoading)
			PresentLoading();
		if(hideLoading)
			HideLoading();

		// The lower bound lets the list scroll far enough to show its last rows. For example, with
		// 5 items, 192 px rows and 16 px dividers, the bound is -(2·192) - 4·16 = -448, so
		// listOffset stays in [-448, 0].
		listOffset = Mathf.Clamp(listOffset, -(currentIconNum-3)*(iconSize.y)-((currentIconNum-1)*dividerSize.y), 0);
		
		// Layout runs only after the slide-in finishes (buttonsVisible). Until then,
		// PresentButtons alone moves the list frame.
		for(int i = 0; i < displayList.Length; i++){
			if(displayList[i] != null && buttonsVisible){
				for(int j = 0; j < dividerSprite.Length; j++){
					if(j < currentIconNum - 1){
						// Divider j sits right below row j: yMin + listOffset + (j+1)·rowHeight +
						// j·dividerHeight. Any part of a divider outside listRect sends it
						// off-screen.
						dividerSprite[j].Position = Vector2.right*((listRect.xMin+listRect.xMax)/2)-Vector2.right*(dividerSprite[j].Size.x/2)+Vector2.up*(listRect.yMin+listOffset+((j+1)*iconSize.y)+((j)*(dividerSize.y)));
						if(dividerSprite[j].Position.y < listRect.yMin || dividerSprite[j].Position.y + dividerSize.y > listRect.yMax){
							dividerSprite[j].Position = offScreenPos;
						}
					}
					else{
						dividerSprite[j].Position = offScreenPos;
					}
				}
								
				// The row center is yMin + listOffset + i·(rowHeight + dividerHeight) +
				// rowHeight/2. For example, with i = 1, offset 0, 192 px rows and 16 px dividers,
				// it is yMin + 304.
				displayList[i].Position = Vector2.right*((listRect.xMin+listRect.xMax)/2)+Vector2.up*(listRect.yMin+listOffset+(i*iconSize.y)+(i*dividerSize.y)+(iconSize.y/2));
				if(displayList[i].Position.y<listRect.yMin){
					displayList[i].Position = offScreenPos;
				}
				if(displayList[i].Position.y>listRect.yMax){
					displayList[i].Position = offScreenPos;
				}
				
				// Text anchor for row i, 0.75 of a row height below the row's top edge.
				textPositions[i] = Vector2.right*((listRect.xMin+listRect.xMax)/2)+Vector2.up*(listRect.yMin+listOffset+(iconSize.y*(0.8f+i))+(i*dividerSize.y)- iconSize.y*0.05f);
				if(productPrices[i] != null){
					// GUIText uses viewport coordinates from 0 to 1 with y upward, so the pixel
					// position is divided by the screen size and y is flipped.
					productPrices[i].transform.position = Vector3.right*(textPositions[i].x/Screen.width)
					+Vector3.up*((Screen.height-textPositions[i].y)/Screen.height);
					
					// A price label outside the list band moves to viewport x = -1, which is fully
					// off-screen.
					if(productPrices[i].transform.position.y>(Screen.height-listRect.yMin)/Screen.height||
					   productPrices[i].transform.position.y<(Screen.height-listRect.yMax)/Screen.height)
						productPrices[i].transform.position = Vector3.right*-1;
						
				}
				
				if(textPositions[i].y<listRect.yMin){
					textPositions[i] = offScreenPos;
				}
				// The text is also dropped when its bottom, 0.2 row heights below the anchor,
				// would cross listRect.yMax.
				if(textPositions[i].y+iconSize.y*0.2f>listRect.yMax){
					textPositions[i] = offScreenPos;
				}
					
			}
		}
		
		if(Input.touchCount > 0){
			Touch currentTouch = Input.GetTouch(0);
			if(currentTouch.phase == TouchPhase.Began){
				touchDown = Input.mousePosition;
			}
		}
		
		// The screen follows the device only between the two landscape orientations. Other device
		// orientations leave it unchanged.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight){
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		if(Input.touchCount > 0){
			// Release branch: every tap action fires on Ended or Canceled, not on touch-down.
			if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended){
				// Once hideButtons is set, releases are ignored, so the screen cannot start a
				// second exit or purchase.
				if(!hideButtons){
					touchPos = Input.GetTouch(0).position;
					deltaPosX = 0;
					touched_a_button = false;
					touchUpPos = touchPos;
					if(buttonsActive){
						for(int i = 0; i < displayList.Length; i++){
							if(displayList[i] != null)
								if(touchPos.x > listRect.xMin && touchPos.x <= listRect.xMax &&
								  Screen.height-touchPos.y > displayList[i].Position.y-iconSize.y/2 && Screen.height-touchPos.y <= displayList[i].Position.y+iconSize.y/2 && timeBeforeRelease < 0.2f){
									if((touchDownPos - touchUpPos).magnitude < maxTouchMov && buttonsVisible){
										selectedIndex = i;
										buyText.Position = buttonBuy.Position + buyTextOffset;
										Select(displayList[i]);
										touched_a_button = true;
										playSound = true;
										}
								}
						}
					
						if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x+buttonBack.Size.x &&
				   		Screen.height-touchPos.y > buttonBackPos.y && Screen.height-touchPos.y <= buttonBackPos.y+buttonBack.Size.y
						&& buttonsVisible){
							buttonBack.Position = buttonBackPos;
							StartCoroutine(loadLevel("mainmenu_scene"));
							touched_a_button = true;
							playSound = true;
						}
						// The buy release is accepted only if the finger drifted less than
						// Screen.height/12 from touchDown. For example, on a 640-tall screen that
						// is about 53 px.
						if(touchPos.x > buttonBuyPos.x && touchPos.x <= buttonBuyPos.x+buttonBuy.Size.x &&
				   		Screen.height-touchPos.y > buttonBuyPos.y && Screen.height-touchPos.y <= buttonBuyPos.y+buttonBuy.Size.y){
							Vector2 dif = touchPos-touchDown;
							if(dif.magnitude < Screen.height/12f && buttonsVisible){
								buttonBuy.Position = buttonBuyPos;
								
								// A purchase popup opens only when billing is supported and the
								// network is reachable, or in ReviewMode. Otherwise the cantBuy
								// notice is shown.
								if((Constants.BillingSupported && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
								   || Constants.ReviewMode) {
									// Maps the selected product ID to its popup type. An ID
									// outside these five cases opens no popup.
									switch(productIDs[selectedIndex]) {
										case "com.dravotia.vsu.sp25000":
											displayPopup(PopUpType.sp25000);
											break;
										case "com.dravotia.vsu.sp60000":
											displayPopup(PopUpType.sp60000);
											break;
										case "com.dravotia.vsu.sp120000":
											displayPopup(PopUpType.sp120000);
											break;
										case "com.dravotia.vsu.sp225000":
											displayPopup(PopUpType.sp225000);
											break;
										case "com.dravotia.vsu.sp500000":
											displayPopup(PopUpType.sp500000);
											break;
									}
								} else
									displayPopup(PopUpType.cantBuy);
									
								buyText.Position = buttonBuy.Position + buyTextOffset;
								touched_a_button = true;
								playSound = true;
							}
						}
					}
					// Popup buttons are tested even though buttonsActive is false. They respond
					// only while yesActive or noActive is set.
					if(currentPopupType != PopUpType.none) {
						if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x+buttonYes.Size.x &&
				   		Screen.height-touchPos.y > buttonYesPos.y && Screen.height-touchPos.y <= buttonYesPos.y+buttonYes.Size.y
						&& yesActive){
							buttonYes.Position = buttonYesPos;
							yesText.Position = buttonYesPos;
							touched_a_button = true;
							playSound = true;
							
							// Outside ReviewMode, the yes button starts the store call, shows
							// "Loading..." on the first line and turns the no button into Cancel.
							// The credit itself arrives later through purchaseSuccessful.
							if(!Constants.ReviewMode) {
								IABAndroid.testPurchaseProduct();
								if(popUpText1 != null) {
									popUpText1.Text = "Loading...";
									popUpText1.Layer = 17;
									popUpText1.Order = 52;
								}
								if(popUpText2 != null)
									popUpText2.Text = "";
								if(popUpText3 != null)
									popUpText3.Text = "";
								buttonYes.Position = offScreenPos;
								yesText.Position = offScreenPos;
								yesActive = false;
								noText.Text = "Cancel";
								noText.Layer = 17;
							} else {
								// In ReviewMode the SP is credited at once, saved through
								// AccountManager.UpdateAccount, and the popup closes.
								switch(productIDs[selectedIndex]) {
									case "com.dravotia.vsu.sp25000":
										AccountManager.spTotal+=25000;
										pPoints.Text = "SP: "+AccountManager.spTotal;
										break;
									case "com.dravotia.vsu.sp60000":
										AccountManager.spTotal+=60000;
										pPoints.Text = "SP: "+AccountManager.spTotal;
										break;
									case "com.dravotia.vsu.sp120000":
										AccountManager.spTotal+=120000;
										pPoints.Text = "SP: "+AccountManager.spTotal;
										break;
									case "com.dravotia.vsu.sp225000":
										AccountManager.spTotal+=225000;
										pPoints.Text = "SP: "+AccountManager.spTotal;
										break;
									case "com.dravotia.vsu.sp500000":
										AccountManager.spTotal+=500000;
										pPoints.Text = "SP: "+AccountManager.spTotal;
										break;
								}
								AccountManager.UpdateAccount();
								hidePopup();
							}
						}
						if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x+buttonNo.Size.x &&
				   		Screen.height-touchPos.y > buttonNoPos.y && Screen.height-touchPos.y <= buttonNoPos.y+buttonNo.Size.y
						&& noActive){
							// Normally the no button only closes the popup. After
							// productListFailure it hides the screen and loads the main menu
							// scene.
							if(!returnToMainMenu) {
								buttonNo.Position = buttonNoPos;
								noText.Position = buttonNoPos;
								touched_a_button = true;
								playSound = true;
							} else {
								hideButtons = true;
								StartCoroutine(loadLevel("mainMenu_scene"));
							}
							
							hidePopup();
						}
					}
					// The click sound needs a button hit on this release, the playSound flag and
					// the global sound setting.
					if(touched_a_button && playSound && Constants.PlaySound){
						sfxSource.Play();
					}
					// Resetting the hold timer here makes the next touch start its 0.2 s tap
					// window from zero.
					timeBeforeRelease = 0;
				}
			}
		}
			
				
		// Hold branch: runs every frame a touch is down. It tracks movement, shows pressed buttons
		// and scrolls the list.
		if(Input.touchCount > 0 && !(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended) && !hideButtons){
			touchPos = Input.GetTouch(0).position;
			deltaPosX = Input.GetTouch(0).deltaPosition.x;
			deltaPosY = Input.GetTouch(0).deltaPosition.y;
			lastTouchPos = Input.GetTouch(0).position;
			if(Input.GetTouch(0).phase == TouchPhase.Began) touchDownPos = touchPos;
			// Accumulates how long the current touch has been held. The release branch reads it
			// for the 0.2 s tap limit.
			timeBeforeRelease += Time.deltaTime;
			if(buttonsActive){
				if(touchPos.x > buttonBackPos.x && touchPos.x <= buttonBackPos.x+buttonBack.Size.x &&
		   		Screen.height-touchPos.y > buttonBackPos.y && Screen.height-touchPos.y <= buttonBackPos.y+buttonBack.Size.y
				&& buttonsVisible){
					// Pressed look: the button moves 10 px lower on screen, since sprite y grows
					// downward, and moves back when the finger leaves it.
					buttonBack.Position = buttonBackPos + Vector2.up*10;
					touched_a_button = true;
				}
				else
					buttonBack.Position = buttonBackPos;
				bool buyPressed = false;
				if(touchPos.x > buttonBuyPos.x && touchPos.x <= buttonBuyPos.x+buttonBuy.Size.x &&
		   		Screen.height-touchPos.y > buttonBuyPos.y && Screen.height-touchPos.y <= buttonBuyPos.y+buttonBuy.Size.y){
					if((touchPos-touchDown).magnitude < Screen.height/12f && buttonsVisible){
						buttonBuy.Position = buttonBuyPos+Vector2.up*10;
						buyText.Position = buttonBuy.Position + buyTextOffset;
						touched_a_button = true;
						buyPressed = true;
					}
				}
				// When the buy button is not pressed, the label still follows the button, so it
				// stays attached during slide animations.
				if(!buyPressed){
					if(buttonsVisible)
						buttonBuy.Position = buttonBuyPos;
					buyText.Position = buttonBuy.Position + buyTextOffset;
				}

				
				// Scrolling applies only when this frame's touch did not press a button and lies
				// inside listRect.
				if(!touched_a_button){
					if(touchPos.x > listRect.xMin && touchPos.x <= listRect.xMax &&
			   		Screen.height-touchPos.y > listRect.yMin && Screen.height-touchPos.y <= listRect.yMax){
				       	// touchCoeff is -1. A finger moving up, which is positive deltaPosition.y,
				       	// lowers listOffset, which moves the rows up on screen with the finger.
				       	// The same step becomes the release momentum.
				       	scrollMomentum = deltaPosY*touchCoeff;
						listOffset+=deltaPosY*touchCoeff;
					}
				} else
					touched_a_button = false;
			}
			// Pressed and resting popup labels use different insets. YES is shifted right by
			// width/40 and NO by width/80, and pressing adds 10 px to the downward shift.
			if(currentPopupType != PopUpType.none) {
				if(touchPos.x > buttonYesPos.x && touchPos.x <= buttonYesPos.x+buttonYes.Size.x &&
					Screen.height-touchPos.y > buttonYesPos.y && Screen.height-touchPos.y <= buttonYesPos.y+buttonYes.Size.y && yesActive) {
					buttonYes.Position = buttonYesPos+Vector2.up*10;
					yesText.Position = buttonYesPos+Vector2.up*15+Vector2.right*(Screen.width/40f);
				} else {
					if(yesActive) {
						buttonYes.Position = buttonYesPos;
						yesText.Position = buttonYesPos+Vector2.up*5+Vector2.right*(Screen.width/40f);
					}
				}
				if(touchPos.x > buttonNoPos.x && touchPos.x <= buttonNoPos.x+buttonNo.Size.x &&
					Screen.height-touchPos.y > buttonNoPos.y && Screen.height-touchPos.y <= buttonNoPos.y+buttonNo.Size.y && noActive) {
					buttonNo.Position = buttonNoPos+Vector2.up*10;
					noText.Position = buttonNoPos+Vector2.up*15+Vector2.right*(Screen.width/80f);
				} else {
					if(noActive) {
						buttonNo.Position = buttonNoPos;
						noText.Position = buttonNoPos+Vector2.up*5+Vector2.right*(Screen.width/80f);
					}
				}
			}
		} else {
			LastIdleTime = Time.time;
			if(buttonsActive && buttonsVisible) {
				buttonBack.Position = buttonBackPos;
				buttonBuy.Position = buttonBuyPos;
				buyText.Position = buttonBuy.Position + buyTextOffset;
			}
			if(currentPopupType != PopUpType.none) {
				if(yesActive) {
					buttonYes.Position = buttonYesPos;
					yesText.Position = buttonYesPos+Vector2.up*5+Vector2.right*(Screen.width/40f);
				}
				if(noActive) {
					buttonNo.Position = buttonNoPos;
					noText.Position = buttonNoPos+Vector2.up*5+Vector2.right*(Screen.width/80f);
				}
			}
			if(scrollMomentum != 0) {
				listOffset += scrollMomentum;
				// Each idle frame decays momentum here and again in the check below, so it keeps
				// 0.8 × 0.8 = 0.64 of its value. For example, 10 px moves the list 10, then 6.4,
				// then about 4.1 px.
				scrollMomentum -= (scrollFriction)*scrollMomentum;
			}
		}
		
		// While a touch is held, this is the only decay step, but the scroll line above overwrites
		// momentum whenever the finger moves inside the list.
		if(scrollMomentum != 0)
				scrollMomentum-=(scrollFriction)*scrollMomentum;
	}
	
	/// <summary>
	/// Sets hideButtons so the slide-out plays during the one-second wait, then drops the static
	/// menu reference before the scene changes.
	/// </summary>
	IEnumerator loadLevel(string levelName){
		hideButtons = true;
		yield return new WaitForSeconds(1);
		IABAndroidManager.menuInstance = null;
		Application.LoadLevel(levelName);
	}
	
	/// <summary>
	/// Slides the loading banner and its text in from offScreenPos over 0.6 s. When it finishes, it
	/// primes timeHidingLoading for HideLoading. In ReviewMode it starts that hide step at once.
	/// </summary>
	void PresentLoading() {
		if(timePresentingLoading <= 0.6f){
			timePresentingLoading+=Time.deltaTime;
			
			// The text tracks the banner, a third of the screen width to its right.
			textInstance.setX(Mathf.Lerp(offScreenPos.x, loadingbannerPos.x+Screen.width*0.33f, timePresentingLoading/0.6f));
			loadingBanner.Position = Vector2.right*(Mathf.Lerp(offScreenPos.x, loadingbannerPos.x, timePresentingLoading/0.6f))
				+Vector2.up*loadingbannerPos.y;
		} else {
			presentLoading = false;
			timeHidingLoading = -2.95f;
			if(Constants.ReviewMode) {
				loaded = true;
				hideLoading = true;
			}
		}	
	}
	
	/// <summary>
	/// Moves the banner by a damped cosine step while timeHidingLoading rises from -2.95 to -2,
	/// about 0.95 s. It then sends the banner away and sets presentButtons, so the list slides in
	/// next.
	/// </summary>
	void HideLoading() {
		if(timeHidingLoading <= -2f) {
			timeHidingLoading+=Time.deltaTime;
			// Step = 15·cos(5t)·t px. For example, at t = -2.6, cos(-13) ≈ 0.91 and the step is
			// about -35 px, doubled below to about -71 px. Early frames give positive steps, so
			// the banner first moves right.
			float val = buttonSpeed*Mathf.Cos(timeHidingLoading*5f)*timeHidingLoading;
			// After t = -2.3, small or positive steps are forced to -5 px, which doubles to -10
			// px. This stops the motion from reversing near the end.
			if(timeHidingLoading > -2.3f && val > -5f)
				val = -5f;
			if(val < 0)
				val*=2f;
				
			loadingBanner.Position = loadingBanner.Position + Vector2.right*val;
			textInstance.setX(loadingBanner.Position.x+Screen.width*0.33f);
		} else {
			hideLoading = false;
			presentButtons = true;
			
			loadingBanner.Position = offScreenPos;
			textInstance.setX(offScreenPos.x);
		}
	}
	
	/// <summary>
	/// Slides the list frame, background, back and buy buttons, SP label, banner and arrows from
	/// off-screen to their layout positions over 0.5 s. Afterwards buttonsVisible enables input and
	/// row layout.
	/// </summary>
	void PresentButtons(){
		if(timePresenting <= 0.5f){
			timePresenting+=Time.deltaTime;

			// Lerp clamps its fraction to 1, so the last frame, whose fraction can pass 1, lands
			// exactly on the target.
			listRect.xMin = Mathf.Lerp(-screenWidth, Screen.width/5f, timePresenting/0.5f);
			listRect.xMax = Mathf.Lerp(Screen.width/6f-screenWidth, Screen.width/2f+Screen.width/5f, timePresenting/0.5f);
			BG.Position = Vector3.Lerp(Vector2.up*-screenWidth+Vector2.right*BGPos.x, BGPos, timePresenting/0.5f);
			buttonBack.Position = Vector3.Lerp(offScreenPos+Vector2.up*buttonBackPos.y, buttonBackPos, timePresenting/0.5f);
			// The SP label slides in from the right, starting two screen widths out and ending at
			// the screen's center x, level with the buy button.
			pPoints.Position = Vector3.Lerp(buttonBuyPos.y*Vector2.up+Vector2.right*screenWidth*2, buttonBuyPos.y*Vector2.up+screenWidth*0.5f*Vector2.right, timePresenting/0.5f);
			banner.Position = Vector3.Lerp(offScreenPos+Vector2.up*bannerPos.y, bannerPos, timePresenting/0.5f);
			buttonBuy.Position = Vector3.Lerp(offScreenPos+Vector2.up*buttonBuyPos.y, buttonBuyPos, timePresenting/0.5f);
			buyText.Position = buttonBuy.Position + buyTextOffset;
			// The arrows hang half their width left of the list's left edge: the up arrow at its
			// top, the down arrow ending at its bottom.
			upArrow.Position = Vector3.Lerp(offScreenPos+Vector2.up*listRect.yMin, Vector2.right*(listRect.xMin-arrowSize.x/2)+Vector2.up*listRect.yMin, timePresenting/0.5f);
			downArrow.Position = Vector3.Lerp(offScreenPos+Vector2.up*listRect.yMax, Vector2.right*(listRect.xMin-arrowSize.x/2)+Vector2.up*(listRect.yMax-arrowSize.y), timePresenting/0.5f);
		} else {
			presentButtons = false;
			buttonsVisible = true;
		}
	}
	
	/// <summary>
	/// Slide-out used when leaving. It reuses the damped-cosine step of HideLoading with a ×3
	/// factor for leftward steps. It runs while timeHiding rises from -2.95 to -2, then the parts
	/// stay where they are.
	/// </summary>
	void HideButtons(){
		if(timeHiding <= -2f){
			// Input and row layout stop on the first hide frame, so Update no longer repositions
			// the rows over the slide.
			buttonsVisible = false;
			timeHiding+=Time.deltaTime;
			float val = buttonSpeed*Mathf.Cos(timeHiding*5f)*timeHiding;
			if(timeHiding > -2.3f && val > -5)
				val = -5;
			if(val < 0)
				val*=3;
			for(int i = 0; i < displayList.Length; i++){
				if(displayList[i] != null){
					displayList[i].Position+= Vector2.right*val;
					// Divider i moves with row i. There is one divider fewer than rows, so the
					// last row has none.
					if(i < dividerSprite.Length)
						dividerSprite[i].Position+=Vector2.right*val;
				}
			}
			listRect.xMin +=val;
			listRect.xMax +=val;
			BG.Position+=Vector2.up*val;
			buttonBack.Position+=Vector2.right*val;
			buttonBuy.Position+=Vector2.right*val;
			// The SP label moves the opposite way to the rest, toward the right edge, where it
			// slid in from.
			pPoints.Position-=Vector2.right*val;
			buyText.Position+=Vector2.right*val;
			banner.Position+=Vector2.right*val;
			upArrow.Position+=Vector2.right*val;
			downArrow.Position+=Vector2.right*val;
			
			for(int i = 0; i < productPrices.Length; i++){
				if(productPrices[i]!=null)
					productPrices[i].transform.position+= Vector3.right*(val/Screen.width);
			}
			
			// The fraction timeHiding + 3 grows from about 0.05 to 1 over the slide, so the 3D
			// avatar eases onto the fixed point.
			avatar.transform.position = Vector3.Lerp(avatar.transform.position, Vector3.right*1.230528f+Vector3.up*-2.206622f+Vector3.forward*-3.586552f, timeHiding+3);
		}
	}
	
	/// <summary>
	/// Store callback for a finished purchase. It credits the SP matching the ID, saves the account
	/// on every path, including unknown IDs, and turns an open popup into a thank-you message with
	/// a Done button.
	/// </summary>
	public void purchaseSuccessful(string productIdentifier, string receipt, int quantity) {
		Debug.Log("MenuGetSP::purchaseSuccessful");
		switch(productIdentifier) {
			case "com.dravotia.vsu.sp25000":
				AccountManager.spTotal+=25000;
				pPoints.Text = "SP: "+AccountManager.spTotal;
				break;
			case "com.dravotia.vsu.sp60000":
				AccountManager.spTotal+=60000;
				pPoints.Text = "SP: "+AccountManager.spTotal;
				break;
			case "com.dravotia.vsu.sp120000":
				AccountManager.spTotal+=120000;
				pPoints.Text = "SP: "+AccountManager.spTotal;
				break;
			case "com.dravotia.vsu.sp225000":
				AccountManager.spTotal+=225000;
				pPoints.Text = "SP: "+AccountManager.spTotal;
				break;
			case "com.dravotia.vsu.sp500000":
				AccountManager.spTotal+=500000;
				pPoints.Text = "SP: "+AccountManager.spTotal;
				break;
			// The test product ID credits nothing and only replaces the SP label with "Success!".
			case "android.test.purchased":
				pPoints.Text = "Success!";
				break;
			default:
				Debug.Log(productIdentifier);
				break;
		}
		AccountManager.UpdateAccount();
		
		if(currentPopupType != PopUpType.none) {
			if(popUpText1 != null) {
				popUpText1.Text = "Thank   you   for"; 
				popUpText1.Layer = 17;
				popUpText1.Order = 52;
			}
			if(popUpText2 != null) {
				popUpText2.Text = "your   purchase.";
				popUpText2.Layer = 17;
				popUpText2.Order = 52;
			} else {
				// The second line may not exist yet, for example after a cantBuy popup whose text
				// was built elsewhere. It is created here at the same place displayPopup would
				// use.
				popUpText2 = textManager.CreateString("your   purchase.",0,TextAnchor.UpperLeft);
				popUpText2.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*2;
				popUpText2.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
				popUpText2.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
				popUpText2.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
				popUpText2.Layer = 17;
				popUpText2.Order = 52;
			}
			if(popUpText3 != null)
				popUpText3.Text = "";
			noText.Text = "Done";
			noText.Layer = 17;
		}
	}
	
	/// <summary>
	/// Store callback for a failed product list. The returnToMainMenu guard makes it act once: it
	/// shows the cantBuy notice, makes the no button return to the main menu, and slides the
	/// loading banner away.
	/// </summary>
	public void productListFailure() {
		if(!returnToMainMenu) {
			displayPopup(PopUpType.cantBuy);
			returnToMainMenu = true;
			hideLoading = true;
		}
	}
	
	/// <summary>
	/// Shows a modal popup: four text lines, an always-active no button, the darkening overlay, and
	/// list input disabled. For purchase types it also starts the store purchase, or in ReviewMode
	/// credits SP and closes the popup at once.
	/// </summary>
	void displayPopup(PopUpType type) {
		string s1 = "";
		string s2 = "";
		string s3 = "";
		string s4 = "";
		// Only cantBuy fills all four lines. Purchase types set only the first, so stale text from
		// an earlier popup is cleared to "".
		switch(type) {
			case PopUpType.cantBuy:
				s1 = "Cannot   connect";
				s2 = "to   store.";
				s3 = "check   your";
				s4 = "connection.";
				break;
			case PopUpType.sp25000:
				s1 = "Accessing   Store... ";
				break;
			case PopUpType.sp60000:
				s1 = "Accessing   Store... ";
				break;
			case PopUpType.sp120000:
				s1 = "Accessing   Store... ";
				break;
			case PopUpType.sp225000:
				s1 = "Accessing   Store... ";
				break;
			case PopUpType.sp500000:
				s1 = "Accessing   Store... ";
				break;
		}
		popUpBG.Position = popUpBGPos;
		popUpBG.gObject.layer = 17;
		// Each line is created on first use and reused after that. Line n sits
		// n·(Screen.height/20) below the popup's top and Screen.height/15 in from its left.
		if(popUpText1 == null) {
			popUpText1 = textManager.CreateString(s1,0,TextAnchor.UpperLeft);
			popUpText1.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f);
			popUpText1.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText1.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText1.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText1.Layer = 17;
			popUpText1.Order = 52;
		} else {
			popUpText1.Text = s1;
			popUpText1.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f);
			popUpText1.Layer = 17;
			popUpText1.Order = 52;
		}
		
		if(popUpText2 == null) {
			popUpText2 = textManager.CreateString(s2,0,TextAnchor.UpperLeft);
			popUpText2.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*2;
			popUpText2.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText2.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText2.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText2.Layer = 17;
			popUpText2.Order = 52;
		} else {
			popUpText2.Text = s2;
			popUpText2.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*2;
			popUpText2.Layer = 17;
			popUpText2.Order = 52;
		}
		
		if(popUpText3 == null) {
			popUpText3 = textManager.CreateString(s3,0,TextAnchor.UpperLeft);
			popUpText3.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*3;
			popUpText3.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText3.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText3.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText3.Layer = 17;
			popUpText3.Order = 52;
		} else {
			popUpText3.Text = s3;
			popUpText3.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*3;
			popUpText3.Layer = 17;
			popUpText3.Order = 52;
		}
		
		if(popUpText4 == null) {
			popUpText4 = textManager.CreateString(s4,0,TextAnchor.UpperLeft);
			popUpText4.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*4;
			popUpText4.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText4.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText4.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText4.Layer = 17;
			popUpText4.Order = 52;
		} else {
			popUpText4.Text = s4;
			popUpText4.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*4;
			popUpText4.Layer = 17;
			popUpText4.Order = 52;
		}
		
		// Both branches activate the no button. Only the label ("Okay" or "Cancel") and its
		// horizontal inset differ.
		if(type == PopUpType.cantBuy) {
			noActive = true;
			buttonNo.Position = buttonNoPos;
			noText.Position = buttonNoPos+Vector2.up*5+Vector2.right*(Screen.width/60f);
			noText.Text = "Okay";
			noText.Layer = 17;
			noText.Order = 52;
		} else {
			noActive = true;
			buttonNo.Position = buttonNoPos;
			noText.Position = buttonNoPos+Vector2.up*5+Vector2.right*(Screen.width/80f);
			noText.Text = "Cancel";
			noText.Layer = 17;
			noText.Order = 52;
		}
		
		darken.Position = Vector2.zero;
		// buttonsActive = false turns off the list, back and buy hit tests in Update until
		// hidePopup runs.
		buttonsActive = false;
		currentPopupType = type;
		
		switch(type) {
			case PopUpType.cantBuy:
				break;
			case PopUpType.cantConnect:
				break;
			default:				
				if(!Constants.ReviewMode) {
					// The purchase uses productIDs[selectedIndex], so selectedIndex must still
					// match the entry that opened the popup.
					IABAndroid.purchaseProduct(productIDs[selectedIndex]);
					noText.Text = "Cancel";
					noText.Layer = 17;
				} else {
					switch(productIDs[selectedIndex]) {
						case "com.dravotia.vsu.sp25000":
							AccountManager.spTotal+=25000;
							pPoints.Text = "SP: "+AccountManager.spTotal;
							break;
						case "com.dravotia.vsu.sp60000":
							AccountManager.spTotal+=60000;
							pPoints.Text = "SP: "+AccountManager.spTotal;
							break;
						case "com.dravotia.vsu.sp120000":
							AccountManager.spTotal+=120000;
							pPoints.Text = "SP: "+AccountManager.spTotal;
							break;
						case "com.dravotia.vsu.sp225000":
							AccountManager.spTotal+=225000;
							pPoints.Text = "SP: "+AccountManager.spTotal;
							break;
						case "com.dravotia.vsu.sp500000":
							AccountManager.spTotal+=500000;
							pPoints.Text = "SP: "+AccountManager.spTotal;
							break;
					}
					// ReviewMode saves the account and closes the popup before returning, so
					// currentPopupType ends as none, not as this purchase type.
					AccountManager.UpdateAccount();
					hidePopup();
				}
				break;
		}
	}
	
	/// <summary>
	/// Parks every popup part at Constants.offScreenPos, disables both popup buttons, lifts the
	/// overlay and re-enables list input. It also runs when no popup is open.
	/// </summary>
	public void hidePopup() {
		popUpBG.Position = Constants.offScreenPos;
		if(popUpText1 != null)
			popUpText1.Position = Constants.offScreenPos;
		if(popUpText2 != null)
			popUpText2.Position = Constants.offScreenPos;
		if(popUpText3 != null)
			popUpText3.Position = Constants.offScreenPos;
		if(popUpText4 != null)
			popUpText4.Position = Constants.offScreenPos;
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
	
	/// <summary>
	/// Creates one GUIText price label per entry of guiPricePositions, using guiPrices for the
	/// text. Pixel positions become viewport coordinates, with y flipped, as in Update.
	/// </summary>
	void DisplayGUI(){
		for(int i = 0; i < guiPricePositions.Length; i++){
			productPrices[i] = new GameObject().AddComponent<GUIText>();
			productPrices[i].anchor = TextAnchor.UpperCenter;
			productPrices[i].transform.position = Vector3.right*(guiPricePositions[i].x/Screen.width)
				+Vector3.up*((Screen.height-guiPricePositions[i].y)/Screen.height);
			productPrices[i].pixelOffset = Vector2.up*-4;
			productPrices[i].text = guiPrices[i];
			productPrices[i].font = (Font)Resources.Load("Arial",typeof(Font));
		}
	}
	
	/// <summary>
	/// Store callback for a connection error. It rewrites the first three popup lines and moves the
	/// fourth away. popUpText1 is used without a null check, so displayPopup must have built it
	/// first. The error text is not shown.
	/// </summary>
	public void cantConnect(string error) {
		string s1 = "Cannot   connect";
		string s2 = "to   store   at   this";
		string s3 = "time.";
		
		popUpText1.Text = s1;
		
		if(popUpText2 == null) {
			popUpText2 = textManager.CreateString(s2,0,TextAnchor.UpperLeft);
			popUpText2.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*2;
			popUpText2.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText2.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText2.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText2.Layer = 17;
			popUpText2.Order = 52;
		} else {
			// Existing lines keep their current positions; only text, layer and order are reset.
			popUpText2.Text = s2;
			popUpText2.Layer = 17;
			popUpText2.Order = 52;
		}
		
		if(popUpText3 == null) {
			popUpText3 = textManager.CreateString(s3,0,TextAnchor.UpperLeft);
			popUpText3.Position = popUpBGPos + Vector2.right*(Screen.height/15f)+Vector2.up*(Screen.height/20f)*3;
			popUpText3.Scale = Vector2.right*0.8f*Constants.FontScale.x + Vector2.up*0.8f*Constants.FontScale.y;
			popUpText3.Spacing = Vector2.right*(-20)+Vector2.up*(-10);
			popUpText3.CharacterOffset = Rect.MinMaxRect(0,2,0,12);
			popUpText3.Layer = 17;
			popUpText3.Order = 52;
		} else {
			popUpText3.Text = s3;
			popUpText3.Layer = 17;
			popUpText3.Order = 52;
		}
		
		if(popUpText4 != null)
			popUpText4.Position = offScreenPos;
	}
	
	/// <summary>
	/// Highlights one list title: the previous title goes back to TextMat and the new one takes
	/// GreenTextMat. The argument must not be null, because it is dereferenced.
	/// </summary>
	void Select(StringInfo selectedIcon) {
		if(theSelected != null){
			theSelected.ChangeMaterial(TextMat);
		}
		theSelected = selectedIcon; 
		theSelected.ChangeMaterial(GreenTextMat);
	}
	
	void Deselect() {
		if(theSelected != null) {
			theSelected.ChangeMaterial(TextMat);
		}
		theSelected = null;
	}
	
	/// <summary>
	/// Builds the five product titles and their store IDs. Index i pairs title i with ID i, and
	/// selectedIndex and the popup switches depend on that pairing.
	/// </summary>
	private void SetPrices() {
		productTitles[0] = textManager.DisplayText(offScreenPos, "25,000 SP", Vector2.one);
		productTitles[0].Anchor = TextAnchor.MiddleCenter;
		// Layer 4 and order 2 keep the titles below the popup text, which uses layer 17 and order
		// 52.
		productTitles[0].Layer = 4;
		productTitles[0].Order = 2;
		productIDs[0] = "com.dravotia.vsu.sp25000";
		
		productTitles[1] = textManager.DisplayText(offScreenPos, "60,000 SP", Vector2.one);
		productTitles[1].Anchor = TextAnchor.MiddleCenter;
		productTitles[1].Layer = 4;
		productTitles[1].Order = 2;
		productIDs[1] = "com.dravotia.vsu.sp60000";
		
		productTitles[2] = textManager.DisplayText(offScreenPos, "120,000 SP", Vector2.one);
		productTitles[2].Anchor = TextAnchor.MiddleCenter;
		productTitles[2].Layer = 4;
		productTitles[2].Order = 2;
		productIDs[2] = "com.dravotia.vsu.sp120000";
		
		productTitles[3] = textManager.DisplayText(offScreenPos, "225,000 SP", Vector2.one);
		productTitles[3].Anchor = TextAnchor.MiddleCenter;
		productTitles[3].Layer = 4;
		productTitles[3].Order = 2;
		productIDs[3] = "com.dravotia.vsu.sp225000";
		
		productTitles[4] = textManager.DisplayText(offScreenPos, "500,000 SP", Vector2.one);
		productTitles[4].Anchor = TextAnchor.MiddleCenter;
		productTitles[4].Layer = 4;
		productTitles[4].Order = 2;
		productIDs[4] = "com.dravotia.vsu.sp500000";
		
		timeStartedLoading = Time.time;
	}
	
	/** Base string information for the menu. */
	private float screenWidth = Screen.width;
	private float screenHeight = Screen.height;
	
	/// <summary>
	/// For example, on a 960×640 screen the background sits at (240, 32).
	/// </summary>
	private Vector2 BGPos = Vector2.right*(Screen.width*0.25f)+Vector2.up*(Screen.height/20f);
	private Rect BGTexRect = Rect.MinMaxRect(654, 911, 1008, 1017);
	
	private Vector2 bannerPos = Vector2.right*(Screen.width/-17f)+Vector2.up*(Screen.height / 3.4f + Screen.height/48f);
	private Rect bannerTexRect = Rect.MinMaxRect(575,10,1011,522);
	
	private Vector2 buttonBackPos = Vector2.right*(Screen.width/30f)+Vector2.up*(Screen.height- Screen.height/14.8f);
	private Rect buttonBackTexRect = Rect.MinMaxRect(936,473,1017,558);
	
	private Vector2 buttonBuyPos = Vector2.right*(Screen.width/6.5f)+Vector2.up*(Screen.height - Screen.height/14.8f);
	private Rect buttonBuyTexRect = Rect.MinMaxRect(641,922,986,1009);
	
	/// <summary>
	/// The scrolling band, in sprite pixels with y downward. For example, on 960×640 it spans x
	/// 192–672 and y about 246–533. PresentButtons and HideButtons move its x edges.
	/// </summary>
	private Rect listRect = Rect.MinMaxRect(Screen.width/5f,Screen.height/2.6f, Screen.width/2f+Screen.width/5f, Screen.height/1.2f);
	
	/// <summary>
	/// Five list slots, one per product. The dividers, text positions and price arrays use the same
	/// indexing.
	/// </summary>
	private StringInfo[] displayList = new StringInfo[5];
	private Vector2[] textPositions = new Vector2[5];
	
	/// <summary>
	/// Four dividers fit between five rows.
	/// </summary>
	private SpriteData[] dividerSprite = new SpriteData[4];
	private Rect dividerTexRect = Rect.MinMaxRect(13, 998, 166, 1015);
	private Vector2 dividerSize = Vector2.right*(Screen.width/5f)+Vector2.up*(Screen.height/40f);
	
	/* GUI Stuff Primarily*/
	private string[] guiPrices = new string[5];
	private Vector2[] guiPricePositions = new Vector2[5];
	
	private StringInfo[] productTitles = new StringInfo[5];
	private GUIText[] productPrices = new GUIText[5];
	private string[] productIDs = new string[5];
	
	private Vector2 arrowSize = Vector2.right*(Screen.width/25f)+Vector2.up*(Screen.height/15f);
	private Rect arrowTexRect = Rect.MinMaxRect(716, 30, 776, 113);
	/// <summary>
	/// The same region as arrowTexRect with its y bounds swapped.
	/// </summary>
	private Rect downArrowTexRect = Rect.MinMaxRect(716, 113, 776, 30);
	
	/* Other String positions */
	Vector2 iconSize = Vector2.right*(Screen.width/5f)+Vector2.up*(Screen.width/5f);
	
	/// <summary>
	/// One screen width to the left of the screen, with y = 0. This is the parking spot for every
	/// hidden sprite.
	/// </summary>
	Vector2 offScreenPos = Vector2.right*-1*Screen.width;
	float timeBeforeRelease = 0;
	float buttonSpeed = 15;
	/// <summary>
	/// Start value for HideButtons' timer. The slide ends when it passes -2, about 0.95 s later.
	/// </summary>
	float timeHiding = -2.95f;
	/// <summary>
	/// True at start, so the list slides in on the first frames without waiting for the loading
	/// banner.
	/// </summary>
	bool presentButtons = true;
	Vector2 smallIconSize = Vector2.right*(Screen.width/12f)+Vector2.up*(Screen.width/12f);
	
	Vector2 loadingbannerPos = Vector2.right*(Screen.width/-19f)+Vector2.up*(Screen.height / 3.4f + Screen.height/48f);
	
	Rect loadingBannerTexRect = Rect.MinMaxRect(216, 0, 1023, 1024);
	Vector2 loadingBannerSize = Vector2.right*Screen.width*0.5f+Vector2.up*(Screen.height/1.7f);
	/// <summary>
	/// Reset to -2.95 by PresentLoading, so each HideLoading pass lasts about 0.95 s.
	/// </summary>
	float timeHidingLoading = -2.95f;
	
	/// <summary>
	/// False while a popup is open. Only displayPopup and hidePopup change it.
	/// </summary>
	bool buttonsActive = true;
	
	Vector2 popUpBGPos = Vector2.right*(Screen.width/6f) + Vector2.up*(Screen.height/6f);
	Rect popUpBGTexRect = Rect.MinMaxRect(83,322,484,862);
	
	/// <summary>
	/// YES sits on the right of the popup and NO at x = width/3.5, both two thirds of the way down
	/// the screen.
	/// </summary>
	Vector2 buttonYesPos = Vector2.right*(Screen.width-Screen.width/3f-Screen.width/8f) + Vector2.up*(Screen.height/1.5f);
	Rect buttonYesTexRect = Rect.MinMaxRect(641,922,986,1009);
	
	Vector2 buttonNoPos = Vector2.right*(Screen.width/3.5f) + Vector2.up*(Screen.height/1.5f);
	Rect buttonNoTexRect = Rect.MinMaxRect(641,922,986,1009);
	
	/// <summary>
	/// Share of scroll momentum removed per decay step, with two steps per idle frame.
	/// </summary>
	private float scrollFriction = 0.2f;
	/// <summary>
	/// Largest finger travel, a third of the screen width, that still counts as a tap on a list
	/// row.
	/// </summary>
	private float maxTouchMov = Screen.width/3f;
	/// <summary>
	/// Maps finger movement to listOffset. Its sign makes the list follow the finger.
	/// </summary>
	private float touchCoeff = -1f;
}
}

/*
 * Runs the in-game pause overlay. Start lays a full-screen darkening sprite under return,
 * main-menu, music and sound buttons. Each frame, Update shows the PAUSED text once, follows
 * portrait orientation and handles the first touch. While a finger is down, whichever button lies
 * under it is offset by 10 on y; on release, every button under the finger acts. Return calls
 * UnPause, which resumes the player and destroys both this object and the text object created in
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;       //Needed for lists

namespace IxvaLia
{
	public sealed class MenuPause : SpriteManager
	{
		Vector2 touchPos;
		SpriteData darken, buttonReturn, buttonMainMenu, buttonMusic, buttonSound;
		/// <summary>
		/// Scratch rect reused to build the alternate music and sound frames; it is overwritten
		/// before each use.
		/// </summary>
		Rect tempRect;
		bool		ignoreButtons;
		MenuChanceText textInstance;
		/// <summary>
		/// Set once the PAUSED text exists, so that text is built on the first Update only.
		/// </summary>
		bool textInitialized;
		Vector2 lastTouchPos;
		
		void Start()
		{
			// On a 640-wide screen the music and sound icons use a tenth of the width, 64 pixels,
			// instead of the twelfth, about 53, set by the field initializer.
			if(Screen.width == 640)
				smallIconSize = Vector2.right*(Screen.width/10f) + Vector2.up*(Screen.width/10f);
			
			gameObject.name = "PauseMenu";			
			SpriteMaterial = Constants.MenuButtonMat;
			gameObject.layer = 5;
			CameraDrawOrder = 30;
			Initialize();
			AutoUpdateMesh = true;
			
			//Create the text instance
			textInstance = new GameObject().AddComponent<MenuChanceText>();
		
			//Create the darken
			darken = GetSprite( Rect.MinMaxRect(0, 0, 1, 1) );
			// The darken sprite covers the whole screen from the origin, at order 0.
			darken.Position = Vector2.zero;
			darken.Size = Vector2.right*Screen.width + Vector2.up*Screen.height;
			darken.gObject.renderer.material = Constants.darkenMat;
			darken.Order=0;
			
			//Create the buttons
			buttonReturn = GetSprite( buttonReturnTexRect );
			buttonReturn.Position = buttonReturnPos;
			// Both wide buttons are a third of the screen wide and an eighth high; the same Size
			// values bound the touch hit tests in Update.
			buttonReturn.Size = Vector2.right * Screen.width/3  +  Vector2.up * Screen.height/8;
		
			buttonMainMenu = GetSprite( buttonMainMenuTexRect );
			buttonMainMenu.Position = buttonMainMenuPos;
			buttonMainMenu.Size = Vector2.right * Screen.width/3  +  Vector2.up * Screen.height/8;
			
			if(Constants.PlayMusic)
				buttonMusic = GetSprite( buttonMusicTexRect );
			else
			{
				// With music off the button starts on the alternate frame: the same rect with its
				// x range moved to 936–1013, the range Update also uses for the off state.
				tempRect = buttonMusicTexRect;
				tempRect.xMin = 936f;
				tempRect.xMax = 1013f;
				buttonMusic = GetSprite(tempRect);
			}
			buttonMusic.Position = buttonMusicPos;
			buttonMusic.Size = smallIconSize;
	
			if(Constants.PlaySound)
				buttonSound = GetSprite( buttonSoundTexRect );
			else
			{
				tempRect = buttonSoundTexRect;
				tempRect.xMin = 936f;
				tempRect.xMax = 1013f;
				buttonSound = GetSprite(tempRect);
			}
			buttonSound.Position = buttonSoundPos;
			buttonSound.Size = smallIconSize;
		}
		
		/// <summary>
		/// Button positions are field initializers, so they are computed from the screen size once
		/// when the component is created and are shared by drawing and hit testing. For a 640×960
		/// screen the return button sits at x ≈ 96.7, y ≈ 564.7.
		/// </summary>
		Vector2 buttonReturnPos = Vector2.right*(Screen.width/2f - Screen.width/3f - 10)  +  Vector2.up*(Screen.height/1.7f);
		Rect buttonReturnTexRect = Rect.MinMaxRect(636, 153, 930, 305);
		
		Vector2 buttonMainMenuPos = Vector2.right*(Screen.width/2f + Screen.width/60f)  +  Vector2.up*(Screen.height/1.7f);
		Rect buttonMainMenuTexRect = Rect.MinMaxRect(636, 0, 930, 152);
		
				
		Vector2 buttonMusicPos = Vector2.right*(Screen.width/2f - Screen.width/4f)  +  Vector2.up*(Screen.height/2.75f + Screen.height/48f*5 + Screen.height/10f*3.5f);
		Rect buttonMusicTexRect = Rect.MinMaxRect(850, 836, 928, 923);
		
		Vector2 buttonSoundPos = Vector2.right*(Screen.width/2f + Screen.width/4f - Screen.width/12f)  +  Vector2.up*(Screen.height/2.75f + Screen.height/48f*5 + Screen.height/10f*3.5f);
		Rect buttonSoundTexRect = Rect.MinMaxRect(850, 746, 928, 833);
		
		Vector2 smallIconSize = Vector2.right * (Screen.width/12f)  +  Vector2.up * (Screen.width/12f);
		
		Vector2 offScreenPos = Vector2.right*-1*Screen.width;
		
		void Update()
		{
			if(!textInitialized)
			{
				// The PAUSED string is centred horizontally at 33% of the screen height, at size
				// 2, and given layer 5 like this menu's own object.
				StringInfo pausedText = textInstance.DisplayText(Vector2.right*Screen.width*.5f + Vector2.up*Screen.height*.33f, "PAUSED", 2.0f);
				
				pausedText.Layer = 5;
				pausedText.Order = 8;
				textInitialized=true;
			}
			
			
			// Only the two portrait device orientations are followed; any other reported
			// orientation leaves Screen.orientation unchanged.
			if(Input.deviceOrientation==DeviceOrientation.Portrait){
				Screen.orientation = ScreenOrientation.Portrait;
			}
			
			if(Input.deviceOrientation==DeviceOrientation.PortraitUpsideDown){
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
			
			if(Input.touchCount>0 && (Input.GetTouch(0).phase==TouchPhase.Ended || Input.GetTouch(0).phase==TouchPhase.Canceled) )
			{
				if(ignoreButtons == true)
				{
					ignoreButtons = false;
					return;
				}
			}
			// A release of the first touch fires every button whose rect contains the release
			// point. Touch y is counted from the bottom, so it is flipped with Screen.height - y
			// before comparing with the positions. For 640×960 and a release at (200, 300):
			// flipped y is 660, inside 564.7–684.7, and x 200 is inside 96.7–310, so return is
			// hit.
			if(Input.touchCount>0 &&  (Input.GetTouch(0).phase==TouchPhase.Ended || Input.GetTouch(0).phase==TouchPhase.Canceled) && ignoreButtons == false)
			{
				touchPos = Input.GetTouch(0).position;
				
				//Check for return button
				if(touchPos.x > buttonReturnPos.x && touchPos.x <= buttonReturnPos.x + buttonReturn.Size.x && Screen.height-touchPos.y > buttonReturnPos.y && Screen.height-touchPos.y <= buttonReturnPos.y+buttonReturn.Size.y)
				{
					// Restores the resting position before acting, undoing the pressed offset.
					buttonReturn.Position = buttonReturnPos;
					UnPause();
				}
				
				//Check for main menu button
				if(touchPos.x > buttonMainMenuPos.x && touchPos.x <= buttonMainMenuPos.x + buttonMainMenu.Size.x && Screen.height-touchPos.y > buttonMainMenuPos.y && Screen.height-touchPos.y <= buttonMainMenuPos.y + buttonMainMenu.Size.y)
				{
					buttonMainMenu.Position = buttonMainMenuPos;
					
					Constants.SFXSource.PlayOneShot(Constants.SFXButton);
					Application.LoadLevel("mainMenu_scene");
				}
				
				
				//Check for music button
				if(touchPos.x > buttonMusicPos.x && touchPos.x <= buttonMusicPos.x + buttonMusic.Size.x && Screen.height-touchPos.y > buttonMusicPos.y && Screen.height-touchPos.y <= buttonMusicPos.y + buttonMusic.Size.y)
				{
					buttonMusic.Position = buttonMusicPos;
					
					//play SFX
					Constants.SFXSource.PlayOneShot(Constants.SFXButton);
					
					//toggle music on/off
					Constants.PlayMusic = !Constants.PlayMusic;
					// Music is toggled after its click plays; the sound button below toggles first
					// and then plays the click.
					Constants.UpdateAudioSources();
					
					// The frame is swapped to match the new state: x 850–928 when on, 936–1013
					// when off. Both rects go through TextureToUV before SetupBaseFrame, whereas
					// Start passes the pixel rect straight to GetSprite.
					if(Constants.PlayMusic)
					{
						tempRect = buttonMusicTexRect;
						tempRect.xMin = 850f;
						tempRect.xMax = 928f;
						TextureToUV(ref tempRect);
						buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					}
					else
					{
						tempRect = buttonMusicTexRect;
						tempRect.xMin = 936f;
						tempRect.xMax = 1013f;
						TextureToUV(ref tempRect);
						buttonMusic.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					}
				}
				
				
				//Check for sound button
				if(touchPos.x > buttonSoundPos.x && touchPos.x <= buttonSoundPos.x + buttonSound.Size.x && Screen.height-touchPos.y > buttonSoundPos.y && Screen.height-touchPos.y <= buttonSoundPos.y + buttonSound.Size.y)
				{
					buttonSound.Position = buttonSoundPos;
					
					//toggle SFX on/off
					Constants.PlaySound = !Constants.PlaySound;
					Constants.UpdateAudioSources();
					
					//play SFX
					Constants.SFXSource.PlayOneShot(Constants.SFXButton);
					
					if(Constants.PlaySound)
					{
						tempRect = buttonSoundTexRect;
						tempRect.xMin = 850f;
						tempRect.xMax = 928f;
						TextureToUV(ref tempRect);
						buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					}
					else
					{
						tempRect = buttonSoundTexRect;
						tempRect.xMin = 936f;
						tempRect.xMax = 1013f;
						TextureToUV(ref tempRect);
						buttonSound.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax);
					}
				}
			}
			
			// While the first touch is held, each button under it is offset by 10 on y and every
			// other button is put back; with no touch, or on release, the else branch resets all
			// four.
			if(Input.touchCount>0 && Input.GetTouch(0).phase!=TouchPhase.Ended && Input.GetTouch(0).phase!=TouchPhase.Canceled && ignoreButtons == false)
			{
				touchPos = Input.GetTouch(0).position;
				lastTouchPos = touchPos;
				
				//Check for return button
				if(touchPos.x > buttonReturnPos.x && touchPos.x <= buttonReturnPos.x + buttonReturn.Size.x && Screen.height-touchPos.y > buttonReturnPos.y && Screen.height-touchPos.y <= buttonReturnPos.y+buttonReturn.Size.y)
					buttonReturn.Position = buttonReturnPos + Vector2.up*10;
				else
					buttonReturn.Position = buttonReturnPos;
				
				//Check for main menu button
				if(touchPos.x > buttonMainMenuPos.x && touchPos.x <= buttonMainMenuPos.x + buttonMainMenu.Size.x && Screen.height-touchPos.y > buttonMainMenuPos.y && Screen.height-touchPos.y <= buttonMainMenuPos.y + buttonMainMenu.Size.y)
					buttonMainMenu.Position = buttonMainMenuPos + Vector2.up*10;
				else
					buttonMainMenu.Position = buttonMainMenuPos;
				
				
				//Check for music button
				if(touchPos.x > buttonMusicPos.x && touchPos.x <= buttonMusicPos.x + buttonMusic.Size.x && Screen.height-touchPos.y > buttonMusicPos.y && Screen.height-touchPos.y <= buttonMusicPos.y + buttonMusic.Size.y)
					buttonMusic.Position = buttonMusicPos + Vector2.up*10;
				else
					buttonMusic.Position = buttonMusicPos;
				
				
				//Check for sound button
				if(touchPos.x > buttonSoundPos.x && touchPos.x <= buttonSoundPos.x + buttonSound.Size.x && Screen.height-touchPos.y > buttonSoundPos.y && Screen.height-touchPos.y <= buttonSoundPos.y + buttonSound.Size.y)
					buttonSound.Position = buttonSoundPos + Vector2.up*10;
				else
					buttonSound.Position = buttonSoundPos;
				
			}
			else
			{
				buttonReturn.Position = buttonReturnPos;
				buttonMainMenu.Position = buttonMainMenuPos;
				buttonMusic.Position = buttonMusicPos;
				buttonSound.Position = buttonSoundPos;
			}
		}
		
		/// <summary>
		/// Plays the click, resumes the player, then destroys the PAUSED text's object and this
		/// menu's object; being public, it lets other code close the menu the same way.
		/// </summary>
		public void UnPause()
		{
			Constants.SFXSource.PlayOneShot(Constants.SFXButton);
			Constants.Player.UnPause();
			Destroy(textInstance.gameObject);
			Destroy(this.gameObject);
		}
		
	}
}

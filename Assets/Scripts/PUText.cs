/*
 * Shows short on-screen popups for pickups, countdown words, time-up, chain breaks and achievement
 * banners, using a fixed set of sprites and text strings that are built once in Start and parked
 * at Constants.offScreenPos. DisplayText moves the requested item to its on-screen spot and zeroes
 * that item's timer, and for most pickups it also parks the other pickup items so that only one
 * shows at a time. CustomUpdate has to be called every frame by other code; it advances the timers
 * and parks each item again once its timer passes its limit. Achievement banners slide in, hold
 * and slide out, all driven by achievementTime. DisplayMultipleAchievements shows a list of them
 * one after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace IxvaLia {

	/// <summary>
	/// Builds on FontManager, whose Initialize, GetSprite and CreateString produce the SpriteData
	/// and StringInfo objects that this class moves on and off screen by setting their Position.
	/// </summary>
	public class PUText : FontManager {

		///////////////// SUMMARY -- PUText.cs
		//
		// Created for displaying PU text popups when powerups are collected.
		//
		// 1. Variables.
		// 2. DisplayText -- handles displaying right type of powerup text.
		// 3. CustomUpdate -- checks powerup text variables to see if they should be showing.
		// 4. startMultipleDisplay -- used to stacked multiple achievement displays in a short time period.
		//
		/////////////////    //

		private Rect teaTexRect = Rect.MinMaxRect(268, 157f, 506.5f, 266f);
		/// <summary>
		/// Each popup pairs a sprite or string with a float timer: DisplayText sets the timer to
		/// zero when the popup is shown, and CustomUpdate adds frame time to it until it passes its
		/// limit. Timers start at 0, but every item starts off-screen, so nothing shows until
		/// DisplayText is called.
		/// </summary>
		private SpriteData teaSprite;
		private float teaTime;
		private Rect leafTexRect = Rect.MinMaxRect(268, 266f, 506.5f, 348f);
		private SpriteData leafSprite;
		private float leafTime;
		/// <summary>
		/// The five coin strings share one timer, coinTime, because only one of them is on screen
		/// at a time.
		/// </summary>
		private StringInfo coin1Sprite, coin2Sprite, coin3Sprite, coin4Sprite, coin5Sprite;
		private float coinTime;
		private StringInfo lives1Sprite, lives2Sprite;
		private float lifeTime;
		private StringInfo plusOneBoostSprite;
		private float plusOneBoostTime;
		private StringInfo extraTimeSprite;
		private float extraTimeTime;
		private StringInfo extraLifeSprite;
		private float extraLifeTime;
		private Rect boostTexRect = Rect.MinMaxRect(3.5f, 126f, 194.5f, 202f);
		private SpriteData boostSprite;
		private float boostTime;
		private Rect timeUpTexRect = Rect.MinMaxRect(162f, 0f, 265f, 141.5f);
		private SpriteData timeUpSprite;
		/// <summary>
		/// The time-up banner uses its own 3.5 second limit, longer than the 1.33 second
		/// displayTime used by most other popups.
		/// </summary>
		private float timeUpDuration = 3.5f, timeUpTime;
		private StringInfo readySprite, setSprite, goSprite;
		/// <summary>
		/// READY, SET and GO each count against rsgTime, which is 1.5 seconds.
		/// </summary>
		private float rsgTime = 1.5f, readyTime, setTime, goTime;
		private StringInfo revivedSprite;
		private float revivedTime;
		private Rect chainBreakMidTexRect = Rect.MinMaxRect(2f, 92f, 254.5f, 161.5f);
		private SpriteData chainBreakSpriteMid;
		private float chainBreakTime;
		private Rect achievementTexRect = Rect.MinMaxRect(0.5f, 331f, 273f, 391f);
		private SpriteData achievementUnlockedSprite;
		/// <summary>
		/// Field initializers read Screen.width and Screen.height once, when the component is
		/// created, so these positions do not follow later resolution changes. x = 0.5w - 0.425w =
		/// 0.075w, and with the 0.85w banner width below, the banner's centre lands at 0.075w +
		/// 0.425w = 0.5w, the middle of the screen. y is Screen.height / 40.
		/// </summary>
		private Vector2 achievementPos = Vector2.right * (Screen.width*.5f - Screen.width*.425f) + Vector2.up * (Screen.height/40f);
		private Vector2 achievementSize = Vector2.right * (Screen.width*.85f) + Vector2 .up * (Screen.height/8f);
		private StringInfo achievementString;
		private StringInfo achievementNameString;
		/// <summary>
		/// achievementTime starts at 5, which is already past the 2.66 second banner cycle (2 ×
		/// 1.33) and the 3.99 second counting limit (3 × 1.33). The banner therefore stays parked,
		/// and its timer stays still, until DisplayText resets it.
		/// </summary>
		private float achievementTime = 5f, displayTime = 1.33f;
		/// <summary>
		/// Shared anchor point for most popups, at half the screen width and 40% of the screen
		/// height. At 1280×720 it is (640, 288).
		/// </summary>
		private Vector2 puTextPos = Vector2.right * (float)Screen.width * .5f + Vector2.up * (float)Screen.height * .4f;
		/// <summary>
		/// Multiplied by Constants.FontScale for each popup string, so these strings are drawn 1.5
		/// times the base font scale.
		/// </summary>
		private Vector2 scale = Vector2.one * 1.5f;

		void Start(){

			// The material and character map are assigned and Initialize is called before any
			// GetSprite or CreateString call below, so every sprite and string is created only
			// after the FontManager setup.
			SpriteMaterial = Constants.TextMatBlack;
			CharacterMap = Constants.CharacterMap;
			gameObject.layer = 19;
			CameraDrawOrder = 18;
			Initialize();

			// Every sprite and string is created once here and parked at Constants.offScreenPos.
			// Showing and hiding later only changes Position; nothing is created or destroyed.
			teaSprite = GetSprite(teaTexRect);
			teaSprite.Position = Constants.offScreenPos;
			teaSprite.Size = Vector2.right * (Screen.width*0.66f) + Vector2.up*(Screen.height/5f);
			teaSprite.gObject.renderer.material = Constants.PUIconsMat;
			leafSprite = GetSprite(leafTexRect);
			leafSprite.Position = Constants.offScreenPos;
			leafSprite.Size = Vector2.right * (Screen.width*0.66f) + Vector2.up*(Screen.height/5f);
			leafSprite.gObject.renderer.material = Constants.PUIconsMat;

			// Match and Harmony modes show the smaller coin amounts (+10 to +50 SP); every other
			// mode shows +100 to +500 SP. The same check is repeated for each of the five coin
			// strings.
			if(Constants.CurrentGameMode != GameMode.Match && Constants.CurrentGameMode != GameMode.Harmony){
				coin1Sprite = CreateString("+100 SP", 0, TextAnchor.MiddleCenter);}
			else{
				coin1Sprite = CreateString("+10 SP", 0, TextAnchor.MiddleCenter);}
			coin1Sprite.Position = Constants.offScreenPos;
			coin1Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			coin1Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			coin1Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			coin1Sprite.ChangeMaterial(Constants.GreenTextMat);
			if(Constants.CurrentGameMode != GameMode.Match && Constants.CurrentGameMode != GameMode.Harmony){
				coin2Sprite = CreateString("+200 SP", 0, TextAnchor.MiddleCenter);}
			else{
				coin2Sprite = CreateString("+20 SP", 0, TextAnchor.MiddleCenter);}
			coin2Sprite.Position = Constants.offScreenPos;
			coin2Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			coin2Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			coin2Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			coin2Sprite.ChangeMaterial(Constants.GreenTextMat);
			if(Constants.CurrentGameMode != GameMode.Match && Constants.CurrentGameMode != GameMode.Harmony){
				coin3Sprite = CreateString("+300 SP", 0, TextAnchor.MiddleCenter);}
			else{
				coin3Sprite = CreateString("+30 SP", 0, TextAnchor.MiddleCenter);}
			coin3Sprite.Position = Constants.offScreenPos;
			coin3Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			coin3Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			coin3Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			coin3Sprite.ChangeMaterial(Constants.GreenTextMat);
			if(Constants.CurrentGameMode != GameMode.Match && Constants.CurrentGameMode != GameMode.Harmony){
				coin4Sprite = CreateString("+400 SP", 0, TextAnchor.MiddleCenter);}
			else{
				coin4Sprite = CreateString("+40 SP", 0, TextAnchor.MiddleCenter);}
			coin4Sprite.Position = Constants.offScreenPos;
			coin4Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			coin4Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			coin4Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			coin4Sprite.ChangeMaterial(Constants.GreenTextMat);
			if(Constants.CurrentGameMode != GameMode.Match && Constants.CurrentGameMode != GameMode.Harmony){
				coin5Sprite = CreateString("+500 SP", 0, TextAnchor.MiddleCenter);}
			else{
				coin5Sprite = CreateString("+50 SP", 0, TextAnchor.MiddleCenter);}
			coin5Sprite.Position = Constants.offScreenPos;
			coin5Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			coin5Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			coin5Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			coin5Sprite.ChangeMaterial(Constants.GreenTextMat);

			// READY and SET get only horizontal spacing; GO and the other popup strings also get
			// -10 vertical spacing.
			readySprite = CreateString("READY", 0, TextAnchor.MiddleCenter);
			readySprite.Position = Constants.offScreenPos;
			readySprite.Spacing = Vector2.right * -15f;
			readySprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			readySprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			setSprite = CreateString("SET", 0, TextAnchor.MiddleCenter);
			setSprite.Position = Constants.offScreenPos;
			setSprite.Spacing = Vector2.right * -15f;
			setSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			setSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			goSprite = CreateString("GO!", 0, TextAnchor.MiddleCenter);
			goSprite.Position = Constants.offScreenPos;
			goSprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			goSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			goSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;

			boostSprite = GetSprite(boostTexRect);
			boostSprite.Position = Constants.offScreenPos;
			boostSprite.Size = Vector2.right * (Screen.width*0.5f) + Vector2.up*(Screen.height/6f);
			boostSprite.gObject.renderer.material = Constants.PUIconsMat;
			plusOneBoostSprite = CreateString("+1   BOOST", 0, TextAnchor.MiddleCenter);
			plusOneBoostSprite.Position = Constants.offScreenPos;
			plusOneBoostSprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			plusOneBoostSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			plusOneBoostSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			extraTimeSprite = CreateString("+20   SECONDS", 0, TextAnchor.MiddleCenter);
			extraTimeSprite.Position = Constants.offScreenPos;
			extraTimeSprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			extraTimeSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			extraTimeSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			extraLifeSprite = CreateString("+1   LIFE", 0, TextAnchor.MiddleCenter);
			extraLifeSprite.Position = Constants.offScreenPos;
			extraLifeSprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			extraLifeSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			extraLifeSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;

			timeUpSprite = GetSprite(timeUpTexRect);
			timeUpSprite.Position = Constants.offScreenPos;
			timeUpSprite.Size = Vector2.right * (Screen.width*0.4f) + Vector2.up*(Screen.height/3f);
			timeUpSprite.gObject.renderer.material = Constants.LargeBannerMat;

			// The life-count strings are created only in Precision mode and stay null otherwise.
			// CustomUpdate checks the mode before it touches them, and the lives1 and lives2 cases
			// in DisplayText rely on this mode as well.
			if(Constants.CurrentGameMode == GameMode.Precision){
				lives1Sprite = CreateString("1   LIFE LEFT", 0, TextAnchor.MiddleCenter);
				lives1Sprite.Position = Constants.offScreenPos;
				lives1Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
				lives1Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				lives1Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
				lives2Sprite = CreateString("2   LIVES LEFT", 0, TextAnchor.MiddleCenter);
				lives2Sprite.Position = Constants.offScreenPos;
				lives2Sprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
				lives2Sprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
				lives2Sprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;
			}

			revivedSprite = CreateString("REVIVED       ", 0, TextAnchor.MiddleCenter);
			revivedSprite.Position = Constants.offScreenPos;
			revivedSprite.Spacing = Vector2.right * -15f + Vector2.up * -10f;
			revivedSprite.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			revivedSprite.Scale = Vector2.right * scale.x * Constants.FontScale.x + Vector2.up * scale.y * Constants.FontScale.y;

			chainBreakSpriteMid = GetSprite(chainBreakMidTexRect);
			chainBreakSpriteMid.Position = Constants.offScreenPos;
			chainBreakSpriteMid.Size = Vector2.right * (float)Screen.width * 0.75f + Vector2.up * (Screen.height*0.1f);
			chainBreakSpriteMid.gObject.renderer.material = Constants.ComboMat;
			// Order sets how these sprites are layered against the other sprites and strings.
			chainBreakSpriteMid.Order = 1f;

			achievementUnlockedSprite = GetSprite(achievementTexRect);
			achievementUnlockedSprite.Position = Constants.offScreenPos;
			achievementUnlockedSprite.Size = achievementSize;
			// The banner uses Order 21, and both achievement strings use 22, so the text is
			// layered against the banner by that difference.
			achievementUnlockedSprite.Order = 21f;
			achievementUnlockedSprite.gObject.renderer.material = Constants.SlicePlaneMat;
			achievementString = CreateString("ACHIEVEMENT   UNLOCKED", 0, TextAnchor.UpperCenter);
			achievementString.Position = Constants.offScreenPos;
			achievementString.Spacing = Vector2.right * -20f + Vector2.up * -10f;
			achievementString.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			// This heading is drawn at 0.85 times the font scale, smaller than the achievement
			// name below it, which uses the plain font scale.
			achievementString.Scale = Vector2.right * 0.85f * Constants.FontScale.x + Vector2.up * 0.85f * Constants.FontScale.y;
			achievementString.ChangeMaterial(Constants.GreenTextMat);
			achievementString.Order = 22f;

			// Created empty; DisplayText fills in the text each time an achievement is shown.
			achievementNameString = CreateString("", 0, TextAnchor.UpperCenter);
			achievementNameString.Position = Constants.offScreenPos;
			achievementNameString.Spacing = Vector2.right * -20f + Vector2.up * -10f;
			achievementNameString.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
			achievementNameString.Scale = Vector2.right * Constants.FontScale.x +  Vector2.up * Constants.FontScale.y;
			achievementNameString.ChangeMaterial(Constants.GreenTextMat);
			achievementNameString.Order = 22f;
		}

		// 2. DisplayText.
		public void DisplayText(PowerupType type, string achievementName = null){
			switch(type){
				case PowerupType.tea:
					// Sprites are moved back by half their size so they centre on puTextPos. At
					// 1280×720 the tea size is (844.8, 144), so its Position becomes (640 - 422.4,
					// 288 - 72) = (217.6, 216). The strings, by contrast, are placed at puTextPos
					// directly and rely on their MiddleCenter anchor.
					teaSprite.Position = puTextPos - Vector2.right*(teaSprite.Size.x*.5f) - Vector2.up*(teaSprite.Size.y*.5f);
					teaTime = 0f;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.leaf:
					leafSprite.Position = puTextPos - Vector2.right*(leafSprite.Size.x*.5f) - Vector2.up*(leafSprite.Size.y*.5f);
					leafTime = 0f;
					teaSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.ready:
					// The check on Position keeps repeated READY calls from restarting readyTime
					// while READY is already showing; SET and GO are handled the same way.
					if(readySprite.Position != puTextPos){
						readySprite.Position = puTextPos;
						readyTime = 0f;
					}
					break;
				case PowerupType.set:
					if(setSprite.Position != puTextPos){
						// READY and SET are parked only when the next countdown word is shown
						// here. CustomUpdate parks only GO on a timer.
						readySprite.Position = Constants.offScreenPos;
						setSprite.Position = puTextPos;
						setTime = 0f;
					}
					break;
				case PowerupType.go:
					if(goSprite.Position != puTextPos){
						readySprite.Position = Constants.offScreenPos;
						setSprite.Position = Constants.offScreenPos;
						goSprite.Position = puTextPos;
						goTime = 0f;
					}
					break;
				case PowerupType.boost:
					boostSprite.Position = puTextPos - Vector2.right*(boostSprite.Size.x*.5f) - Vector2.up*(boostSprite.Size.y*.5f);
					boostTime = 0f;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.coin1:
					// Coin popups park the other coins and the tea, leaf and boost sprites, but
					// leave the +1 BOOST and +20 SECONDS strings where they are.
					coin1Sprite.Position = puTextPos;
					coinTime = 0f;
					coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.coin2:
					coin2Sprite.Position = puTextPos;
					coinTime = 0f;
					coin1Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.coin3:
					coin3Sprite.Position = puTextPos;
					coinTime = 0f;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.coin4:
					coin4Sprite.Position = puTextPos;
					coinTime = 0f;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.coin5:
					coin5Sprite.Position = puTextPos;
					coinTime = 0f;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					break;
				// lives1 and lives2 share lifeTime, and each one parks the other.
				case PowerupType.lives1:
					lives1Sprite.Position = puTextPos;
					lifeTime = 0f;
					lives2Sprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.lives2:
					lives2Sprite.Position = puTextPos;
					lifeTime = 0f;
					lives1Sprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.timeup:
					// The time-up banner is moved left by 20% of the screen width and keeps
					// puTextPos's y, with no half-size offset.
					timeUpSprite.Position = puTextPos - Vector2.right*(Screen.width*0.2f);
					timeUpTime = 0f;
					boostSprite.Position = Constants.offScreenPos;
					teaSprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.revived:
					// REVIVED is placed a third of the screen height above puTextPos, and no other
					// popup is parked.
					revivedSprite.Position = puTextPos + Vector2.up * (Screen.height/3f);
					revivedTime = 0;
					break;
				case PowerupType.plusOneBoost:
					plusOneBoostSprite.Position = puTextPos;
					plusOneBoostTime = 0f;
					teaSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.extraTime:
					extraTimeSprite.Position = puTextPos;
					extraTimeTime = 0f;
					teaSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.extraLife:
					extraLifeSprite.Position = puTextPos;
					extraLifeTime = 0f;
					teaSprite.Position = Constants.offScreenPos;
					boostSprite.Position = Constants.offScreenPos;
					coin1Sprite.Position = Constants.offScreenPos;	coin2Sprite.Position = Constants.offScreenPos;	coin3Sprite.Position = Constants.offScreenPos;	coin4Sprite.Position = Constants.offScreenPos;	coin5Sprite.Position = Constants.offScreenPos;
					leafSprite.Position = Constants.offScreenPos;
					plusOneBoostSprite.Position = Constants.offScreenPos;
					extraTimeSprite.Position = Constants.offScreenPos;
					break;
				case PowerupType.chainBreak:
					// Centred horizontally on puTextPos and raised a quarter of the screen height
					// above it. Its timer limit in CustomUpdate is displayTime / 1.33, which is 1
					// second.
					chainBreakSpriteMid.Position = puTextPos + Vector2.up*(float)Screen.height*0.25f - Vector2.right*chainBreakSpriteMid.Size.x*0.5f;
					chainBreakTime = 0f;
					break;
				case PowerupType.achievementUnlocked:
					// Starts the banner at its slide-in origin: achievementPos shifted by -(h/8 +
					// h/40) in y. With achievementPos.y at h/40, this gives y = -h/8. The two
					// strings are set here from that position, and CustomUpdate keeps them
					// following the banner afterwards.
					achievementUnlockedSprite.Position = achievementPos + Vector2.up*(Screen.height/-8f + Screen.height/-40f);
					achievementString.Position = achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f) + Vector2.up*(Screen.height/20f);
					achievementNameString.Text = achievementName;
					achievementNameString.Position = achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f);
					achievementNameString.Spacing = Vector2.right * -20f + Vector2.up * -10f;
					achievementNameString.ChangeMaterial(Constants.GreenTextMat);
					achievementNameString.CharacterOffset = Rect.MinMaxRect(0f, 2f, 0f, 12f);
					// Spacing, material, character offset and scale are applied again after the
					// text changes, with the same values used in Start.
					achievementNameString.Scale = Vector2.right * Constants.FontScale.x +  Vector2.up * Constants.FontScale.y;
					achievementTime = 0f;
					// AccountManager.UpdateAccount is called on every achievement display,
					// including each item shown by DisplayMultipleAchievements.
					AccountManager.UpdateAccount ();
					break;
				// These types have no popup; the calls return without changing anything.
				case PowerupType.whirlwind: break;
				case PowerupType.scratchit: break;
			}
		}

		// 3. CustomUpdate.
		public void CustomUpdate(){
			// A timer advances only while it is at or below its limit, so it stops just past the
			// limit instead of growing every frame. The checks below then park the item once. Each
			// Position is reassigned only when it differs from offScreenPos.
			if(teaTime <= displayTime)
				teaTime += Time.deltaTime;
			if(leafTime <= displayTime)
				leafTime += Time.deltaTime;
			if(coinTime <= displayTime)
				coinTime += Time.deltaTime;
			if(boostTime <= displayTime)
				boostTime += Time.deltaTime;
			if(lifeTime <= displayTime)
				lifeTime += Time.deltaTime;
			if(timeUpTime <= timeUpDuration)
				timeUpTime += Time.deltaTime;
			if(readyTime <= rsgTime)
				readyTime += Time.deltaTime;
			if(setTime <= rsgTime)
				setTime += Time.deltaTime;
			if(goTime <= rsgTime)
				goTime += Time.deltaTime;
			if(revivedTime <= displayTime)
				revivedTime += Time.deltaTime;
			if(plusOneBoostTime <= displayTime)
				plusOneBoostTime += Time.deltaTime;
			if(extraTimeTime <= displayTime)
				extraTimeTime += Time.deltaTime;
			if(extraLifeTime <= displayTime)
				extraLifeTime += Time.deltaTime;
			if(chainBreakTime <= displayTime)
				chainBreakTime += Time.deltaTime;

			if(teaTime > displayTime && teaSprite.Position != Constants.offScreenPos) teaSprite.Position = Constants.offScreenPos;
			if(leafTime > displayTime && leafSprite.Position != Constants.offScreenPos) leafSprite.Position = Constants.offScreenPos;
			// GO is the only countdown word parked by time, 1.5 seconds after it is shown.
			if(goTime > rsgTime && goSprite.Position != Constants.offScreenPos) goSprite.Position = Constants.offScreenPos;
			// achievementTime counts up to 3 × 1.33 = 3.99 seconds, past the 2.66 second point at
			// which the banner is parked.
			if(achievementTime <= displayTime * 3f)
				achievementTime += Time.deltaTime;

			if(coinTime > displayTime){
				if(coin1Sprite.Position != Constants.offScreenPos) coin1Sprite.Position = Constants.offScreenPos;
				if(coin2Sprite.Position != Constants.offScreenPos) coin2Sprite.Position = Constants.offScreenPos;
				if(coin3Sprite.Position != Constants.offScreenPos) coin3Sprite.Position = Constants.offScreenPos;
				if(coin4Sprite.Position != Constants.offScreenPos) coin4Sprite.Position = Constants.offScreenPos;
				if(coin5Sprite.Position != Constants.offScreenPos) coin5Sprite.Position = Constants.offScreenPos;
			}
			if(boostTime > displayTime && boostSprite.Position != Constants.offScreenPos) boostSprite.Position = Constants.offScreenPos;
			if(timeUpTime > timeUpDuration && timeUpSprite.Position != Constants.offScreenPos) timeUpSprite.Position = Constants.offScreenPos;
			// The mode check keeps these lines away from the life strings, which exist only in
			// Precision mode.
			if(lifeTime > displayTime && Constants.CurrentGameMode == GameMode.Precision){
				if(lives1Sprite.Position != Constants.offScreenPos) lives1Sprite.Position = Constants.offScreenPos;
				if(lives2Sprite.Position != Constants.offScreenPos) lives2Sprite.Position = Constants.offScreenPos;
			}
			if(revivedTime > displayTime && revivedSprite.Position != Constants.offScreenPos) revivedSprite.Position = Constants.offScreenPos;
			if(plusOneBoostTime > displayTime && plusOneBoostSprite.Position != Constants.offScreenPos) plusOneBoostSprite.Position = Constants.offScreenPos;
			if(extraTimeTime > displayTime && extraTimeSprite.Position != Constants.offScreenPos) extraTimeSprite.Position = Constants.offScreenPos;
			if(extraLifeTime > displayTime && extraLifeSprite.Position != Constants.offScreenPos) extraLifeSprite.Position = Constants.offScreenPos;
			// displayTime / 1.33 works out to 1 second for the chain-break sprite.
			if(chainBreakTime > displayTime / 1.33f && chainBreakSpriteMid.Position != Constants.offScreenPos) chainBreakSpriteMid.Position = Constants.offScreenPos;
			// Slide-in phase, from 0 to 2 × 1.33 × 0.33 ≈ 0.878 seconds: the lerp moves the banner
			// from its start point to achievementPos. At 0.439 seconds the factor is 0.5, so the
			// banner is halfway there.
			if(achievementTime <= displayTime * 2f * .33f){
				achievementUnlockedSprite.Position = Vector3.Lerp(achievementPos + Vector2.up*(Screen.height/-8f + Screen.height/-40f), achievementPos , achievementTime / (displayTime * 2f * .33f));
			}
			// Hold phase, from about 0.878 to 1.756 seconds: the banner stays at achievementPos.
			if(achievementTime > displayTime * 2f *.33f && achievementTime <= displayTime * 2f *.66f){
				if(achievementUnlockedSprite.Position != achievementPos)
					achievementUnlockedSprite.Position = achievementPos;
			}
			// Slide-out phase, from about 1.756 to 2.66 seconds: the lerp runs back toward the
			// start point, with the factor measured from the start of the phase.
			if(achievementTime > displayTime * 2f *.66f && achievementTime <= displayTime * 2f){
				achievementUnlockedSprite.Position = Vector3.Lerp(achievementPos, achievementPos + Vector2.up*(Screen.height/-8f + Screen.height/-40f), (achievementTime - displayTime * 2f *.66f) / (displayTime * 2f * .33f));
			}
			// After 2.66 seconds the banner is parked at offScreenPos.
			if(achievementTime > displayTime * 2f && achievementUnlockedSprite.Position != Constants.offScreenPos) achievementUnlockedSprite.Position = Constants.offScreenPos;
			// Both achievement strings follow the banner every frame, using the same offsets
			// DisplayText applies: the heading sits at the banner's horizontal centre (0.425w) and
			// h/20 higher, and the name sits at the centre alone.
			if(achievementString.Position != achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f) + Vector2.up*(Screen.height/20f)) achievementString.Position = achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f) + Vector2.up*(Screen.height/20f);
			if(achievementNameString.Position != achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f)) achievementNameString.Position = achievementUnlockedSprite.Position + Vector2.right*(Screen.width*0.425f);
		}

		// 4. startMultipleDisplay.
		public void startMultipleDisplay(List<string> achievementList){
			// Runs the coroutine below on this component, so the queued banners advance only while
			// this MonoBehaviour keeps running.
			StartCoroutine(DisplayMultipleAchievements(achievementList));
		}
		/// <summary>
		/// Shows each name in order. Each DisplayText call resets achievementTime, so every banner
		/// restarts its slide-in from the beginning.
		/// </summary>
		public IEnumerator DisplayMultipleAchievements(List<string> achievementList){
			for(int i = 0; i < achievementList.Count; i++){
				DisplayText(PowerupType.achievementUnlocked, achievementList[i]);
				// The wait reads Constants.PowerupText.displayTime, not this instance's
				// displayTime field, and multiplies it by 2.5.
				yield return new WaitForSeconds(Constants.PowerupText.displayTime * 2.5f);
			}
		}
	}
}

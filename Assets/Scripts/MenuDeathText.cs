/*
 * Builds the end-of-run results text once, when the component starts. It picks store-point
 * multipliers for the current game mode and lays out strings for points, height, veggies, combo,
 * chain, store points, high score and an optional powerup prompt. It also folds this run's results
 * into the AccountManager totals. Every placement is a fraction of Screen.width and Screen.height,
 * so the layout scales with resolution. The account fields are changed between string creations,
 * and AccountManager.UpdateAccount is called last, after all of them.
 */
using UnityEngine;
using System.Collections.Generic;       //Needed for lists

namespace IxvaLia
{
	public class MenuDeathText : FontManager
	{
		/// <summary>
		/// Multipliers applied to the points-based and height-based parts of the store-point
		/// formula; both stay 1 unless Start replaces them for Harmony, Hardcore or Match.
		/// </summary>
		float crFromPointsCoeff = 1f;
		float crFromHeightCoeff = 1f;
		
		void Start()
		{
			//For harmony make CoinsFromPoints and CoinsFromHeight worth less
			if(Constants.CurrentGameMode == GameMode.Harmony)
			{
				crFromPointsCoeff = .25f;
				crFromHeightCoeff = .25f;
			}
			//For hardcore make CoinsFromPoints and CoinsFromHeight worth more
			if(Constants.CurrentGameMode == GameMode.Hardcore)
			{
				crFromPointsCoeff = 1.25f;
				crFromHeightCoeff = 1.25f;
			}
			//For match make CoinsFromHeight worth nothing
			if(Constants.CurrentGameMode == GameMode.Match)
			{
				crFromPointsCoeff = 1f;
				crFromHeightCoeff = 0f;
			}
			
			// SpriteMaterial and CharacterMap must be set before Initialize, because
			// FontManager.Initialize reads CharacterMap.bytes to build the character rects that
			// every CreateString call below relies on.
			SpriteMaterial = Constants.TextMatBlack;
			CharacterMap = Constants.CharacterMap;
			gameObject.layer = 14;
			CameraDrawOrder = 18;
			Initialize();

			//points sprite
			pointSprite = CreateString(PointManager.CurrentPoints.ToString(), 0, TextAnchor.UpperLeft);
			pointSprite.Position = Vector2.right*(Screen.width/4f) + Vector2.up*(Screen.height/2.75f);
			pointSprite.Scale = Vector2.right * .8f*Constants.FontScale.x + Vector2.up * .8f*Constants.FontScale.y;
			pointSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			pointSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			// On a 320-pixel-wide screen the points scale is fixed at 0.4 on both axes, replacing
			// the FontScale-based value set above.
			if(Screen.width == 320f)
			{
				pointSprite.Scale = Vector2.right*.4f  +  Vector2.up*.4f;
			}
			pointSprite.Order = 30;
			
			
			//height sprite
			heightSprite = CreateString("height: " + string.Format("{0:0}",(PointManager.CurrentAltitude)), 0, TextAnchor.UpperLeft);
			// The "{0:0}" format above shows altitude with no decimals, so for example 123.6
			// appears as "height: 124".
			heightSprite.Position = Vector2.right*(Screen.width/4.9f) + Vector2.up*(Screen.height/2.35f);
			heightSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			heightSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			heightSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			if(Screen.width == 320f)
			{
				heightSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			}
				
			// These running totals are added to here and only persisted by the UpdateAccount call
			// at the end of Start.
			AccountManager.pAltitude += PointManager.CurrentAltitude;
			
			//veggies sprite
			veggiesSprite = CreateString("veggies: " + PointManager.VeggiesSliced, 0, TextAnchor.UpperLeft);
			veggiesSprite.Position = Vector2.right*(Screen.width/4.9f) + Vector2.up*(Screen.height/2.15f);
			veggiesSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			veggiesSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			veggiesSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			if(Screen.width == 320f)
			{
				veggiesSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			}
			
			AccountManager.pVeggiesSliced += PointManager.VeggiesSliced;
			
			
			// Combos below 3 are shown as 0, while the account record kept further down stores the
			// raw highest combo whatever its size.
			int highestCombo=0;
			if(PointManager.HighestCombo >= 3)
				highestCombo= PointManager.HighestCombo;
			//combo sprite
			comboSprite = CreateString("combo: " + highestCombo, 0, TextAnchor.UpperLeft);
			comboSprite.Position = Vector2.right*(Screen.width/1.7f) + Vector2.up*(Screen.height/2.35f);
			comboSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			comboSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			comboSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			if(Screen.width == 320f)
			{
				comboSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			}
			
			// Keeps the larger of the stored record and this run's highest combo, so the record
			// never goes down here; chain is handled the same way below.
			AccountManager.pHighestCombo = Mathf.Max(AccountManager.pHighestCombo , PointManager.HighestCombo);
			
			
			//chain sprite
			chainSprite = CreateString("chain: " + PointManager.MostCombosInARow.ToString(), 0, TextAnchor.UpperLeft);
			chainSprite.Position = Vector2.right*(Screen.width/1.7f) + Vector2.up*(Screen.height/2.15f);
			chainSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			chainSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			chainSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			if(Screen.width == 320f)
			{
				chainSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			}
			
			AccountManager.pHighestChain = Mathf.Max(AccountManager.pHighestChain, PointManager.MostCombosInARow);
			
			
			//sp earned sprite
			if(PointManager.crWon==0)
				storePointEarnedSprite = CreateString("SP  earned:  " + Mathf.RoundToInt(Mathf.RoundToInt(PointManager.CurrentPoints/1000f)*crFromPointsCoeff + Mathf.RoundToInt(PointManager.CurrentAltitude/200f)*crFromHeightCoeff), 0, TextAnchor.MiddleCenter);
			else
				storePointEarnedSprite = CreateString("SP  earned:  " + Mathf.RoundToInt(Mathf.RoundToInt(PointManager.CurrentPoints/1000f)*crFromPointsCoeff + Mathf.RoundToInt(PointManager.CurrentAltitude/200f)*crFromHeightCoeff) + " + " + PointManager.crWon.ToString() + " bonus", 0, TextAnchor.MiddleCenter);
			
			// The earned line reads "SP earned: N" and appends " + <crWon> bonus" only when
			// PointManager.crWon is not zero; MiddleCenter anchoring at half the screen width
			// centres it horizontally.
			storePointEarnedSprite.Position = Vector2.right*(Screen.width/2f) + Vector2.up*(Screen.height/1.8f);
			storePointEarnedSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			storePointEarnedSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			storePointEarnedSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			if(Screen.width == 320f)
			{
				storePointEarnedSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			}
			
			// Store points earned: points/1000 and altitude/200 are each rounded to whole numbers,
			// multiplied by their mode coefficients, summed and rounded again. For Harmony with
			// 12,400 points and 650 altitude: 12.4 gives 12, 3.25 gives 3, then 12×0.25 + 3×0.25 =
			// 3.75 rounds to 4. The same expression builds the earned string above, so both must
			// change together for the shown figure to match what is added to spTotal.
			AccountManager.spTotal += Mathf.RoundToInt(Mathf.RoundToInt(PointManager.CurrentPoints/1000f)*crFromPointsCoeff + Mathf.RoundToInt(PointManager.CurrentAltitude/200f)*crFromHeightCoeff);
			
			
			//sp total sprite
			storePointTotalSprite = CreateString("SP  balance:  " + AccountManager.spTotal, 0, TextAnchor.MiddleCenter);
			storePointTotalSprite.Position = Vector2.right*(Screen.width/2f) + Vector2.up*(Screen.height/1.6f);
			storePointTotalSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
			storePointTotalSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
			storePointTotalSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			
			//high score
			if(Constants.CurrentGameMode != GameMode.FreePlay)
			{
				// Holds the stored best for the current mode; any mode other than the five checked
				// below leaves it at 0, and FreePlay shows no high-score line at all.
				int pHighestPoints=0;
				
				if(Constants.CurrentGameMode == GameMode.Samurai)
						pHighestPoints = AccountManager.pHighestPointsSamurai;
				if(Constants.CurrentGameMode == GameMode.Match)
					pHighestPoints = AccountManager.pHighestPointsMatch;
				if(Constants.CurrentGameMode == GameMode.Hardcore)
					pHighestPoints = AccountManager.pHighestPointsHardcore;
				if(Constants.CurrentGameMode == GameMode.Harmony)
					pHighestPoints = AccountManager.pHighestPointsHarmony;
				if(Constants.CurrentGameMode == GameMode.Precision)
					pHighestPoints = AccountManager.pHighestPointsPrecision;
				
				personalBestSprite = CreateString("High Score: " + pHighestPoints.ToString(), 0, TextAnchor.MiddleCenter);
				personalBestSprite.Position = Vector2.right*(Screen.width/2f) + Vector2.up*(Screen.height/8f);
				personalBestSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
				personalBestSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
				personalBestSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			}
			
			
			//unlock prompt
			if(!AccountManager.LeafOwned || !AccountManager.WhirlwindOwned || !AccountManager.DragonOwned)
			{
				// The prompt is created only while at least one of the Leaf, Whirlwind or Dragon
				// powerups is unowned; otherwise unlockPowerupsSprite is never assigned.
				unlockPowerupsSprite = CreateString("UNLOCK   POWERUPS", 0, TextAnchor.UpperLeft);
				unlockPowerupsSprite.Position = Vector2.right*(Screen.width/2f - Screen.width/4f + Screen.width/40f) + Vector2.up*(Screen.height/1.15f + Screen.width/80f);
				unlockPowerupsSprite.Spacing = Vector2.right*-20 + Vector2.up*-10;
				unlockPowerupsSprite.Scale = Vector2.right * .66f*Constants.FontScale.x + Vector2.up * .66f*Constants.FontScale.y;
				unlockPowerupsSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			}
			
			// Called once, after every AccountManager field above has been changed.
			AccountManager.UpdateAccount();
		}
		
		StringInfo heightSprite, veggiesSprite, comboSprite, chainSprite, pointSprite, storePointEarnedSprite, storePointTotalSprite, personalBestSprite;
		/// <summary>
		/// Public, unlike the other strings, and only assigned when the unlock prompt is shown.
		/// </summary>
		public StringInfo unlockPowerupsSprite;
	}
}

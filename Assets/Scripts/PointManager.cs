/*
 * Tracks per-session scoring stats for a slicing game as static state and turns goal crossings
 * into one-time achievement unlocks. Gameplay code writes counters through the properties. Most
 * setters store the value and then, outside FreePlay, compare it with a goal field; if the goal is
 * met and the matching AccountManager flag is still below 1, they report the achievement, set the
 * flag to 1 and show a banner. Reset clears the session state before a run, UpdateScore saves the
 * per-mode best and posts the leaderboard score, and ReportStats rechecks the goals at the end and
 * shows new unlocks in one sequence. Because the flags live in AccountManager, each unlock fires
 * once, whichever path reaches it first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxvaLia {
		// this class is used to manage game points
		public static class PointManager{
				// extra time added to harmony mode's time limit
				static float extraHarmonyTime = 0f;
				// number of points awarded for hitting a veggie
				public static int PointsPerVeggie = 50;
				// number or points awarded for hitting an powerup
				public static int PointsPerPowerup = 500;
				// Bonus reward points
				public static int BonusSP = 0;
				// current points or score
				static int currentPoints = 0;
				// highest combo reached
				public static int highestCombo = 0;
				// highest homogenous combo reached
				public static int highestHomogenousCombo = 0;
				// current number of combos in a row
				static int currentCombosInARow = 0;
				// most combos in a row in the current session
				public static int MostCombosInARow = 0;
				// number of times revived
				public static int numRevived = 0;
				// number of veggies sliced in the current session
				public static int veggiesSliced = 0;
				// current altitude	
				public static float CurrentAltitude = 0f; 
				// highest altitude reached
				public static float highestAltitude = 0f;
				// indicates if precession mode has been down to one
				public static bool precisionDownToOne = false; 
				// indicates if precession mode has been up to three
				public static bool precisionUpToThree = false;
				// total number of icons scratched
				public static float iconsScratched = 0;
				// the number of dragons collected
				public static int DragonsCollected = 0;
				// the number of whirlwinds collected
				public static int WhirlwindsCollected = 0;
				// the number of leaves collected
				public static int LeavesCollected = 0;
				// the number of teas collected
				public static int TeasCollected = 0;
				// the number of coins collected
				public static int coinsCollected = 0;
				// the number of extra lives collected
				public static int ExtraLivesCollected = 0;
				// the number of extra times collected
				public static int ExtraTimesCollected = 0;
				// indicates if chance card is activated
				public static bool ChanceCard = false;
				// indicates if all hazards have been avoided in the session
				public static bool AvoidedAllHazards = true;
				// number of hazards collected
				public static int hazardsCollected = 0;
				// number of bombs that hit the player
				public static int bombsCollected = 0;
				// indicates if the chance game has been activated
				public static bool ChanceGameActivated = false;
				// number of chance coins won in one session
				public static float crWon = 0f;
				// samurai points goal
				public static float samuraiPoints = 5000000f;
				// hardcore goal
				public static float hardcorePoints = 2000000f;
				// precision goal
				public static float precisionPoints = 200000f;
				// match goal
				public static float matchPoints = 1000000f;
				// harmony goal
				public static float harmonyPoints = 2000000f;
				// first veggie count goal
				public static float veggieCount1 = 100f;
				// second veggie count goal
				public static float veggieCount2 = 300f;
				// third veggie count goal 
				public static float veggieCount3 = 500f;
				// first combo amount goal
				public static float comboAmount1 = 6f;
				// second combo amount goal
				public static float comboAmount2 = 8f;
				// third combo amount goal
				public static float comboAmount3 = 10f;
				// first combo in a row goal
				public static float combosInARow1 = 10f;
				// second combo in a row goal
				public static float combosInARow2 = 25f;
				// third combo in a row goal 
				public static float combosInARow3 = 50f;
				// first altitude goal
				public static float altitude1 = 1500f;
				// second altitude goal
				public static float altitude2 = 3000;
				// third altitude goal
				public static float altitude3 = 5000f;
				// powerups collected goal
				public static float powerupsCollectedGoal = 15f;
				// number revived goal
				public static float revived = 1f;
				// goal of avoiding all hazards
				public static float avoidedHazards = 1f;
				// number of hazards collected goal
				public static float hazardsCollectedGoal = 30f;
				// items unlocked goal
				public static float itemsUnlockedGoal = 18f;
				// match coins in session goal
				public static float coinsInMatch = 12f;
				// harmony coins in session goal
				public static float coinsInHarmony = 12f;
				// broccoli samurai goal
				public static float broccoliSamurai = 1f;
				// dragon samurai goal
				public static float dragonSamurai = 1f;
				// dark samurai goal
				public static float darkSamurai = 1f;
				 // same veggie combo
				public static float sameVeggieComboSamurai = 4f;
				// same veggie combo
				public static float sameVeggieCombo = 6f;
				// comeback precision goal
				public static float comebackPrecision = 1f;
				// goal of reviving at least twice in a session
				public static float reviveTwice = 1f;
				// harmony playtime goal
				public static float harmonyPlayTime = 180f;
				// hardcore bomb hits goal
				public static float hardcoreBombHits = 10f;
				// consolation goal
				public static float consolation = 5f;
				// number of scratchs doen goal
				public static float scratchSpots = 5f;

				// the extra harmony time property
				public static float ExtraHarmonyTime{get{return extraHarmonyTime;}set{extraHarmonyTime = value;}}
				// number of boosts
				public static int BoostAmount{get{return AccountManager.boostsOwned;}set{AccountManager.boostsOwned = Mathf.Clamp(value, 0, 99);Constants.PDisplay.UpdateBoost();}}
				// the current points property
				public static int CurrentPoints{get{return currentPoints;} set{
								// Stores the raw value first so that the display refresh and the
								// checks below read the new score.
								currentPoints = value;
								// Skips the on-screen refresh when no points display is assigned;
								// the high-score and mastery checks below still run.
								if(Constants.PDisplay != null)
										Constants.PDisplay.UpdateScore();

								// Each scoring mode compares the score with its own stored best
								// and its own mastery goal. FreePlay and any other mode fall to
								// default and do nothing beyond storing and displaying.
								switch (Constants.CurrentGameMode){
										case GameMode.Samurai:
												// Within this class only UpdateScore raises the
												// stored best, so during a run the score is compared
												// with the best from earlier runs.
												// HighScoreAnnounced gates the announcement so that
												// it does not repeat every time points are added.
												if(currentPoints > AccountManager.pHighestPointsSamurai && !Constants.CAnnouncer.HighScoreAnnounced)
														Constants.CAnnouncer.AnnounceHighScore(currentPoints);
	
												// An int divided by a float gives a float ratio, so
												// 5,000,000 points over the 5,000,000 goal gives
												// exactly 1 and unlocks. Inside this branch the
												// ratio is at least 1, so the Mathf.Min progress
												// value is always 100.
												if(currentPoints / samuraiPoints >= 1f && AccountManager.aSamuraiPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofSamuraiMasterId, Mathf.Min(currentPoints / samuraiPoints * 100, 100), false);
														// Setting the account flag to 1 blocks this branch
														// on later score changes and in ReportStats, so the
														// achievement is reported once.
														AccountManager.aSamuraiPoints = 1;
														Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Samurai   Mode   Mastery");
												}
												break;
										// Same pattern as Samurai, against the Hardcore best and
										// the 2,000,000 goal.
										case GameMode.Hardcore:
												if(currentPoints > AccountManager.pHighestPointsHardcore && !Constants.CAnnouncer.HighScoreAnnounced)
														Constants.CAnnouncer.AnnounceHighScore(currentPoints);
	
												if(currentPoints / hardcorePoints >= 1f && AccountManager.aHardcorePoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofHardcoreMasterId, Mathf.Min(currentPoints / hardcorePoints * 100, 100), false);
														AccountManager.aHardcorePoints = 1;
														Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Hardcore   Mode   Mastery");
												}
												break;
										// Same pattern, against the Harmony best and its 2,000,000
										// goal.
										case GameMode.Harmony:
												if(currentPoints > AccountManager.pHighestPointsHarmony && !Constants.CAnnouncer.HighScoreAnnounced)
														Constants.CAnnouncer.AnnounceHighScore(currentPoints);
	
												if(currentPoints / harmonyPoints >= 1f && AccountManager.aHarmonyPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofHarmonyMasterId, Mathf.Min(currentPoints / harmonyPoints * 100, 100), false);
														AccountManager.aHarmonyPoints = 1;
														Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Harmony   Mode   Mastery");
												}
												break;
										// Same pattern, against the Match best and the 1,000,000
										// goal.
										case GameMode.Match:
												if(currentPoints > AccountManager.pHighestPointsMatch && !Constants.CAnnouncer.HighScoreAnnounced)
														Constants.CAnnouncer.AnnounceHighScore(currentPoints);
	
												if(currentPoints / matchPoints >= 1f && AccountManager.aMatchPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofMatchMasterId, Mathf.Min(currentPoints / matchPoints * 100, 100), false);
														AccountManager.aMatchPoints = 1;
														Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Match   Mode   Mastery");
												}
												break;
										// Same pattern, against the Precision best and the
										// smallest goal, 200,000.
										case GameMode.Precision:
												if(currentPoints > AccountManager.pHighestPointsPrecision && !Constants.CAnnouncer.HighScoreAnnounced)
														Constants.CAnnouncer.AnnounceHighScore(currentPoints);
	
												if(currentPoints / precisionPoints >= 1f && AccountManager.aPrecisionPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofPrecisionMasterId, Mathf.Min(currentPoints / precisionPoints * 100, 100), false);
														AccountManager.aPrecisionPoints = 1;
														Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Precision   Mode   Mastery");
												}
												break;
										default:
												break;
								}
						}
				}

				// the current chain multiplier property
				public static int CurrentChainMultiplier{ get{ return Mathf.Max(CurrentCombosInARow + 1, 1);}}
				// the current height multiplier property
				public static int CurrentHeightMultiplier{ get{return (Constants.CurrentGameMode != GameMode.Match ? Mathf.Max(Mathf.FloorToInt(CurrentAltitude / PlacementManager.difficultyDistance) + 1, 1) : 1);}}
				// the highest combo property
				public static int HighestCombo{get{return highestCombo;} set{ 
								// Stores the value first. Each of the three tiers is then checked
								// on its own, so one jump can unlock several; for example, going
								// straight to 10 passes the goals 6, 8 and 10 in the same call.
								highestCombo = value;
								
								// FreePlay never unlocks achievements here, but the value is still
								// stored.
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										// Example: a HighestCombo of 7 gives 7 / 6 ≈ 1.17, so tier
										// one unlocks, while 7 / 8 = 0.875 leaves tier two locked.
										if(HighestCombo / comboAmount1 >= 1f && AccountManager.aComboAmount1 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofComboProficiencyId, Mathf.Min(HighestCombo / comboAmount1 * 100, 100), false);
												AccountManager.aComboAmount1 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Proficiency");
										}
			
										// Tier two needs a combo of 8 and is independent of
										// whether tier one was already unlocked.
										if(HighestCombo / comboAmount2 >= 1f && AccountManager.aComboAmount2 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofComboExcellencyId, Mathf.Min(HighestCombo / comboAmount2 * 100, 100), false);
												AccountManager.aComboAmount2 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Excellency");
										}
										
										// Tier three needs a combo of 10; its banner can appear in
										// the same call as the two before it.
										if(HighestCombo / comboAmount3 >= 1f && AccountManager.aComboAmount3 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofComboMasteryId, Mathf.Min(HighestCombo / comboAmount3 * 100, 100), false);
												AccountManager.aComboAmount3 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Mastery");
										}
								}
						}
				}

				// the highest homogenous combo property
				public static int HighestHomogenousCombo{get{return highestHomogenousCombo;} set{
								// Favoritism needs Samurai mode and a same-veggie combo of 4.
								// Nepotism needs 6 in any mode other than FreePlay, so a combo of
								// 6 in Samurai unlocks both.
								highestHomogenousCombo = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										// The mode test sits inside the condition, so in other
										// modes this branch is skipped even when the combo reaches
										// 4.
										if(Constants.CurrentGameMode == GameMode.Samurai && HighestHomogenousCombo / sameVeggieComboSamurai >= 1f && AccountManager.aSameVeggieComboSamurai < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofFavoritismId, Mathf.Min(HighestHomogenousCombo / sameVeggieComboSamurai * 100, 100), false);
												AccountManager.aSameVeggieComboSamurai = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Favoritism");
										}
										
										if(HighestHomogenousCombo / sameVeggieCombo >= 1f && AccountManager.aSameVeggieCombo < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofNepotismId, Mathf.Min(HighestHomogenousCombo / sameVeggieCombo * 100, 100), false);
												AccountManager.aSameVeggieCombo = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Nepotism");
										}
								}
						}
				}

				// property for current combos in a row
				public static int CurrentCombosInARow{get{return currentCombosInARow;} set{
								// Uses the running chain length, not MostCombosInARow, so a chain
								// reaching 25 unlocks the first two tiers (goals 10 and 25) right
								// away. Resetting the chain to 0 never unlocks anything.
								currentCombosInARow = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										if(CurrentCombosInARow / combosInARow1 >= 1 && AccountManager.aCombosInARow1 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofChainProficiencyId, Mathf.Min(CurrentCombosInARow / combosInARow1 * 100, 100), false);
												AccountManager.aCombosInARow1 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Chain   Proficiency");
										}
				
										// The second tier needs 25 in a row. A chain that breaks
										// at 24 and restarts has to climb to 25 again from its new
										// value.
										if(CurrentCombosInARow / combosInARow2 >= 1 && AccountManager.aCombosInARow2 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofChainExcellencyId, Mathf.Min(CurrentCombosInARow / combosInARow2 * 100, 100), false);
												AccountManager.aCombosInARow2 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Chain   Excellency");
										}
				
										// The third tier needs 50 consecutive combos in one
										// unbroken chain.
										if(CurrentCombosInARow / combosInARow3 >= 1 && AccountManager.aCombosInARow3 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofChainMasteryId, Mathf.Min(CurrentCombosInARow / combosInARow3 * 100, 100), false);
												AccountManager.aCombosInARow3 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Combo   Chain   Mastery");
										}
								}
						}
				}

				// the veggie count property
				public static int VeggiesSliced{get{return veggiesSliced;} set{
								// Tier goals are 100, 300 and 500 veggies. For example, 300 slices
								// give ratios of 3, 1 and 0.6, unlocking the first two tiers if
								// they are still locked.
								veggiesSliced = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										if(VeggiesSliced / veggieCount1 >= 1f && AccountManager.aVeggieCount1 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofAmateurSamuraiId, Mathf.Min(VeggiesSliced / veggieCount1 * 100, 100), false);
												AccountManager.aVeggieCount1 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Amateur   Samurai");
										}
				
										if(VeggiesSliced / veggieCount2 >= 1f && AccountManager.aVeggieCount2 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofElderSamuraiId, Mathf.Min(VeggiesSliced / veggieCount2 * 100, 100), false);
												AccountManager.aVeggieCount2 = 1;	
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Elder   Samurai");
										}
			
										// The top tier at 500 uses the same once-only account flag
										// pattern as the lower two.
										if(VeggiesSliced / veggieCount3 >= 1f && AccountManager.aVeggieCount3 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofMasterSamuraiId, Mathf.Min(VeggiesSliced / veggieCount3 * 100, 100), false);
												AccountManager.aVeggieCount3 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Master   Samurai");
										}
								}
						}
				}
	
				// the highest altitude property
				public static float HighestAltitude{get{return highestAltitude;} set{
								// Altitude goals are 1500, 3000 and 5000. A highest altitude of
								// 3200 gives ratios of about 2.13, 1.07 and 0.64, so the first two
								// unlock.
								highestAltitude = value;
																
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										if(HighestAltitude / altitude1 >= 1f && AccountManager.aAltitude1 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofGettingAirId, Mathf.Min(HighestAltitude / altitude1 * 100, 100), false);
												AccountManager.aAltitude1 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Getting   Air");
										}
				
										if(HighestAltitude / altitude2 >= 1f && AccountManager.aAltitude2 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofHangTimeId, Mathf.Min(HighestAltitude / altitude2 * 100, 100), false);
												AccountManager.aAltitude2 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Hang   Time");
										}
				
										if(HighestAltitude / altitude3 >= 1f && AccountManager.aAltitude3 < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofSpaceFlightId, Mathf.Min(HighestAltitude / altitude3 * 100, 100), false);
												AccountManager.aAltitude3 = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Space   Flight");
										}
								}
						}
				}
	
				// the precision up to three property
				public static bool PrecisionUpToThree{get{return precisionUpToThree;} set{
								// precisionDownToOne is a plain field with no check of its own.
								// This branch fires only when that field is already true at the
								// moment PrecisionUpToThree becomes true; if the order is
								// reversed, only ReportStats catches it.
								precisionUpToThree = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay && precisionDownToOne && PrecisionUpToThree && AccountManager.aComebackPrecision < 1){
										// Progress is passed as a fixed 100 because the condition
										// has no partial state to measure.
										OpenFeintBaseClass.UpdateAchievement(Constants.ofComebackKingId, 100f, true);
										AccountManager.aComebackPrecision = 1;
										Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Comeback   King");
								}
						}
				}

				// the icons scratched property
				public static float IconsScratched{get{return iconsScratched;} set{
								// Only stores the count; the Playing the Odds check that uses it
								// runs in ReportStats.
								iconsScratched = value;
						}
				}

				// the coins collected property
				public static int CoinsCollected{ get{return coinsCollected;} set{ 
								// Coin achievements depend on the mode: the 12-coin goal counts
								// only in Match for one and only in Harmony for the other. Other
								// modes store the count without unlocking anything.
								coinsCollected = value; 
								
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										// For example, the 12th coin in Match gives 12 / 12 = 1
										// and unlocks; the same count in Samurai does nothing.
										if(Constants.CurrentGameMode == GameMode.Match && CoinsCollected / coinsInMatch >= 1f && AccountManager.aCoinsInMatch < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofCoinHunterMId, Mathf.Min(CoinsCollected / coinsInMatch * 100, 100), false);
												AccountManager.aCoinsInMatch = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Match   Treasure   Hunter");
										}
										
										if(Constants.CurrentGameMode == GameMode.Harmony && CoinsCollected / coinsInHarmony >= 1f && AccountManager.aCoinsInHarmony < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofCoinHunterHId, Mathf.Min(CoinsCollected / coinsInHarmony * 100, 100), false);
												AccountManager.aCoinsInHarmony = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Harmony   Treasure   Hunter");
										}
								}
						}
				}

				// the hazards collected property
				public static int HazardsCollected{ get{return hazardsCollected;} set{ 
								// Masochist unlocks at 30 hazards in any mode except FreePlay. The
								// outer if has no braces, so the FreePlay test guards only the
								// single if that follows it.
								hazardsCollected = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay)
										if(HazardsCollected / hazardsCollectedGoal >= 1f && AccountManager.aHazardsCollected < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofMasochistId, Mathf.Min(HazardsCollected / hazardsCollectedGoal * 100, 100), false);
												AccountManager.aHazardsCollected = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Masochist");
										}
						}
				}

				// the bombs collected property
				public static int BombsCollected{ get{return bombsCollected;} set{
								// Only Hardcore reaches the check. It unlocks at 10 bomb hits,
								// since 10 / 10f = 1 qualifies.
								bombsCollected = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay && Constants.CurrentGameMode == GameMode.Hardcore){
										if(BombsCollected / hardcoreBombHits >= 1f && AccountManager.aHardcoreBombHits < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofExplosivesExpertId, Mathf.Min(BombsCollected / hardcoreBombHits * 100, 100), false);
												AccountManager.aHardcoreBombHits = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Explosives   Expert");
										}
								}	
						}
				}

				// resets the current points
				public static void Reset(){
						// Writes the backing field directly, skipping the setter, so resetting the
						// score neither refreshes the display nor runs the high-score and mastery
						// checks.
						currentPoints = 0;
						// The following values go through their setters. With 0 every ratio is 0,
						// so none of the achievement branches can fire during a reset.
						HighestCombo = 0;
						HighestHomogenousCombo = 0;
						CurrentCombosInARow = 0;
						// MostCombosInARow is a plain field; ReportStats reads it at the end for
						// the chain tiers.
						MostCombosInARow = 0;
						VeggiesSliced = 0;
						// CurrentAltitude is a plain field; it also feeds the height multiplier,
						// which therefore returns to 1 after a reset.
						CurrentAltitude = 0;
						HighestAltitude = 0;
						DragonsCollected = 0;
						WhirlwindsCollected = 0;
						LeavesCollected = 0;
						TeasCollected = 0;
						// Starts true so that the Fleet of Foot check in ReportStats passes unless
						// something sets it false during the run.
						AvoidedAllHazards = true;
						HazardsCollected = 0;
						BombsCollected = 0;
						ChanceGameActivated = false;
						crWon = 0;
						BonusSP = 0;
						ExtraHarmonyTime = 0f;
						// Cleared as a plain field before PrecisionUpToThree; that setter also
						// sees false here, so the Comeback King test stays off.
						precisionDownToOne = false;
						PrecisionUpToThree = false;
						// 0 is not above 1, so the Rasputin check in the setter stays off.
						NumRevived = 0;
						IconsScratched = 0;
						ExtraLivesCollected = 0;
						ExtraTimesCollected = 0;
						// CoinsCollected is cleared last. ChanceCard, the points-per-item values
						// and every goal field are left as they are.
						CoinsCollected = 0;
				}

				// the number of times revived property
				public static int NumRevived{get{return numRevived;} set{ 
								// Rasputin needs more than one revive: setting the count to 2
								// unlocks it, while 1 does not.
								numRevived = value;
								
								if(Constants.CurrentGameMode != GameMode.FreePlay){
										if(NumRevived > 1 && AccountManager.aReviveTwice < 1){
												OpenFeintBaseClass.UpdateAchievement(Constants.ofRasputinId, 100f, false);
												AccountManager.aReviveTwice = 1;
												Constants.PowerupText.DisplayText(PowerupType.achievementUnlocked, "Rasputin");
										}
								}
						}
				}	

				// updates the current score
				public static void UpdateScore(){
						// for samurai and general purposes
						switch (Constants.CurrentGameMode){
								// Keeps the larger of this run's score and the stored best for the
								// active mode. FreePlay and other modes store nothing.
								case GameMode.Samurai:
										AccountManager.pHighestPointsSamurai = Mathf.Max(CurrentPoints, AccountManager.pHighestPointsSamurai);
										break;
								case GameMode.Match:
										AccountManager.pHighestPointsMatch = Mathf.Max(CurrentPoints, AccountManager.pHighestPointsMatch);
										break;
								case GameMode.Harmony:
										AccountManager.pHighestPointsHarmony = Mathf.Max(CurrentPoints, AccountManager.pHighestPointsHarmony);
										break;
								case GameMode.Hardcore:
										AccountManager.pHighestPointsHardcore = Mathf.Max(CurrentPoints, AccountManager.pHighestPointsHardcore);
										break;
								case GameMode.Precision:
										AccountManager.pHighestPointsPrecision = Mathf.Max(CurrentPoints, AccountManager.pHighestPointsPrecision);
										break;
								default:
										break;
						}
	
						// Starts with the Samurai leaderboard id, so modes not listed below,
						// FreePlay included, still report to that board.
						string leaderboardId = "921247";
						
						// Each of the five scoring modes picks its own leaderboard id; the default
						// case keeps the starting value.
						switch (Constants.CurrentGameMode){
								case GameMode.Samurai:
										leaderboardId = "921247";break;
								case GameMode.Match:
										leaderboardId = "921267";break;
								case GameMode.Harmony:
										leaderboardId = "921257";break;
								case GameMode.Hardcore:
										leaderboardId = "921287";break;
								case GameMode.Precision:
										leaderboardId = "921277";break;
								default:
										break;
						}
						
						// Posts the current score whether or not it beat the stored best.
						OpenFeintBaseClass.ReportScore(CurrentPoints, leaderboardId);
				}

				// reports all stats to openfeint - occurs at end of game
				public static void ReportStats(bool announce = true){
						// FreePlay skips every end-of-run check, so nothing is reported or shown.
						if(Constants.CurrentGameMode != GameMode.FreePlay){
								// Collects the names of achievements unlocked in this pass so they
								// are shown together at the end, instead of one banner each as the
								// setters do.
								List<string> seqAchievements = new List<string>();	
								
								// Repeats the per-mode mastery test from the CurrentPoints setter.
								// The shared account flags mean an achievement already unlocked
								// during play is skipped here.
								switch (Constants.CurrentGameMode){
										case GameMode.Samurai:
												if(currentPoints / samuraiPoints >= 1f && AccountManager.aSamuraiPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofSamuraiMasterId, Mathf.Min(currentPoints / samuraiPoints * 100, 100), false);
														AccountManager.aSamuraiPoints = 1;
														seqAchievements.Add("Samurai   Mode   Mastery");
												}
												break;
										case GameMode.Harmony:
												if(currentPoints / harmonyPoints >= 1f && AccountManager.aHarmonyPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofHarmonyMasterId, Mathf.Min(currentPoints / harmonyPoints * 100, 100), false);
														AccountManager.aHarmonyPoints = 1;
														seqAchievements.Add("Harmony   Mode   Mastery");
												}
												break;
										case GameMode.Hardcore:
												if(currentPoints / hardcorePoints >= 1f && AccountManager.aHardcorePoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofHardcoreMasterId, Mathf.Min(currentPoints / hardcorePoints * 100, 100), false);
														AccountManager.aHardcorePoints = 1;
														seqAchievements.Add("Hardcore   Mode   Mastery");
												}
												break;
										case GameMode.Match:
												if(currentPoints / matchPoints >= 1f && AccountManager.aMatchPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofMatchMasterId, Mathf.Min(currentPoints / matchPoints * 100, 100), false);
														AccountManager.aMatchPoints = 1;
														seqAchievements.Add("Match   Mode   Mastery");
												}
												break;
										case GameMode.Precision:
												if(currentPoints / precisionPoints >= 1f && AccountManager.aPrecisionPoints < 1){
														OpenFeintBaseClass.UpdateAchievement(Constants.ofPrecisionMasterId, Mathf.Min(currentPoints / precisionPoints * 100, 100), false);
														AccountManager.aPrecisionPoints = 1;
														seqAchievements.Add("Precision   Mode   Mastery");
												}
												break;
										default:
												break;
								}
								
								// The veggie, combo and altitude tiers are rechecked against the
								// same goals their setters use.
								if(VeggiesSliced / veggieCount1 >= 1f && AccountManager.aVeggieCount1 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofAmateurSamuraiId, Mathf.Min(VeggiesSliced / veggieCount1 * 100, 100), false);
										AccountManager.aVeggieCount1 = 1;
										seqAchievements.Add("Amateur   Samurai");
								}
				
								if(VeggiesSliced / veggieCount2 >= 1f && AccountManager.aVeggieCount2 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofElderSamuraiId, Mathf.Min(VeggiesSliced / veggieCount2 * 100, 100), false);
										AccountManager.aVeggieCount2 = 1;
										seqAchievements.Add("Elder   Samurai");
								}
	
								if(VeggiesSliced / veggieCount3 >= 1f && AccountManager.aVeggieCount3 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofMasterSamuraiId, Mathf.Min(VeggiesSliced / veggieCount3 * 100, 100), false);
										AccountManager.aVeggieCount3 = 1;
										seqAchievements.Add("Master   Samurai");
								}
				
								// These tests compare against int 1 rather than 1f; the ratio is
								// still a float, so 6 / 6f = 1 passes.
								if(HighestCombo / comboAmount1 >= 1 && AccountManager.aComboAmount1 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofComboProficiencyId, Mathf.Min(HighestCombo / comboAmount1 * 100, 100), false);
										AccountManager.aComboAmount1 = 1;
										seqAchievements.Add("Combo   Proficiency");
								}
				
								if(HighestCombo / comboAmount2 >= 1 && AccountManager.aComboAmount2 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofComboExcellencyId, Mathf.Min(HighestCombo / comboAmount2 * 100, 100), false);
										AccountManager.aComboAmount2 = 1;
										seqAchievements.Add("Combo   Excellency");
								}
				
								if(HighestCombo / comboAmount3 >= 1 && AccountManager.aComboAmount3 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofComboMasteryId, Mathf.Min(HighestCombo / comboAmount3 * 100, 100), false);
										AccountManager.aComboAmount3 = 1;
										seqAchievements.Add("Combo   Mastery");
								}
				
								// The chain tiers here use MostCombosInARow, the session best,
								// while the setter tests the running CurrentCombosInARow. For
								// example, a best of 30 clears 10 and 25 but not 50.
								if(MostCombosInARow / combosInARow1 >= 1 && AccountManager.aCombosInARow1 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofChainProficiencyId, Mathf.Min(MostCombosInARow / combosInARow1 * 100, 100), false);
										AccountManager.aCombosInARow1 = 1;
										seqAchievements.Add("Combo   Chain   Proficiency");
								}
				
								if(MostCombosInARow / combosInARow2 >= 1 && AccountManager.aCombosInARow2 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofChainExcellencyId, Mathf.Min(MostCombosInARow / combosInARow2 * 100, 100), false);
										AccountManager.aCombosInARow2 = 1;
										seqAchievements.Add("Combo   Chain   Excellency");
								}
				
								if(MostCombosInARow / combosInARow3 >= 1 && AccountManager.aCombosInARow3 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofChainMasteryId, Mathf.Min(MostCombosInARow / combosInARow3 * 100, 100), false);
										AccountManager.aCombosInARow3 = 1;
										seqAchievements.Add("Combo   Chain   Mastery");
								}
				
								if(HighestAltitude / altitude1 >= 1f && AccountManager.aAltitude1 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofGettingAirId, Mathf.Min(HighestAltitude / altitude1 * 100, 100), false);
										AccountManager.aAltitude1 = 1;
										seqAchievements.Add("Getting   Air");
								}
				
								if(HighestAltitude / altitude2 >= 1f && AccountManager.aAltitude2 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofHangTimeId, Mathf.Min(HighestAltitude / altitude2 * 100, 100), false);
										AccountManager.aAltitude2 = 1;
										seqAchievements.Add("Hang   Time");
								}
				
								if(HighestAltitude / altitude3 >= 1f && AccountManager.aAltitude3 < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofSpaceFlightId, Mathf.Min(HighestAltitude / altitude3 * 100, 100), false);
										AccountManager.aAltitude3 = 1;
										seqAchievements.Add("Space   Flight");
								}
				
								// Sums five collected counters against the goal of 15; for
								// example, 5 dragons, 3 whirlwinds, 2 teas, 3 leaves and 2 coins
								// reach exactly 15. The int sum divided by a float goal gives a
								// float ratio.
								if((DragonsCollected + WhirlwindsCollected + TeasCollected + LeavesCollected + CoinsCollected) / powerupsCollectedGoal >= 1f && AccountManager.aPowerupsCollected < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofAllPowerfulId, Mathf.Min((DragonsCollected + WhirlwindsCollected + TeasCollected + LeavesCollected + CoinsCollected) / powerupsCollectedGoal * 100, 100), false);
										AccountManager.aPowerupsCollected = 1;
										seqAchievements.Add("All   Powerful");
								}
				
								// Fleet of Foot needs Samurai mode, a PlacementManager.gameTime of
								// at least 180 and AvoidedAllHazards still true. Mathf.Min(100f,
								// 100) is simply 100.
								if(AvoidedAllHazards && PlacementManager.gameTime >= 180 && Constants.CurrentGameMode == GameMode.Samurai && AccountManager.aAvoidedHazards < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofFleetOfFootId, Mathf.Min(100f, 100), false);
										AccountManager.aAvoidedHazards = 1;
										seqAchievements.Add("Fleet   of   Foot");
								}

								// Same 30-hazard Masochist test as the setter, but not limited by
								// its FreePlay guard, since this whole block already excludes
								// FreePlay.
								if(HazardsCollected / hazardsCollectedGoal >= 1f && AccountManager.aHazardsCollected < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofMasochistId, Mathf.Min(HazardsCollected / hazardsCollectedGoal * 100, 100), false);
										AccountManager.aHazardsCollected = 1;
										seqAchievements.Add("Masochist");
								}
				
								// The Match and Harmony coin goals are each tested only in their
								// own mode, and they queue the names shown here.
								if(Constants.CurrentGameMode == GameMode.Match && CoinsCollected / coinsInMatch >= 1f && AccountManager.aCoinsInMatch < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofCoinHunterMId, Mathf.Min(CoinsCollected / coinsInMatch * 100, 100), false);
										AccountManager.aCoinsInMatch = 1;
										seqAchievements.Add("Coin   Hunter:   M");
								}
				
								if(Constants.CurrentGameMode == GameMode.Harmony && CoinsCollected / coinsInHarmony >= 1f && AccountManager.aCoinsInHarmony < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofCoinHunterHId, Mathf.Min(CoinsCollected / coinsInHarmony * 100, 100), false);
										AccountManager.aCoinsInHarmony = 1;
										seqAchievements.Add("Coin   Hunter:   H");
								}
				
								// Costume achievements read the equipped set at the end of the
								// run. Broccoli Samurai checks suit and weapon only, while Dragon
								// and Dark Samurai also need the matching hat.
								if(Costume.CurrentSet.suit == Suit.BroccoliSuit && Costume.CurrentSet.weapon == Weapon.GreenSpear && AccountManager.aBroccoliSamurai < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofBroccoliSamuraiId, Mathf.Min(100f, 100), false);
										AccountManager.aBroccoliSamurai = 1;
										seqAchievements.Add("Broccoli   Samurai");
								}
				
								if(Costume.CurrentSet.suit == Suit.DragonArmor && Costume.CurrentSet.weapon == Weapon.DragonSword && Costume.CurrentSet.hat == Hat.DragonHelm && AccountManager.aDragonSamurai < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofDragonSamuraiId, Mathf.Min(100f, 100), false);
										AccountManager.aDragonSamurai = 1;
										seqAchievements.Add("Dragon   Samurai");
								}
				
								if(Costume.CurrentSet.suit == Suit.TattooSuit && Costume.CurrentSet.weapon == Weapon.TattooBlade && Costume.CurrentSet.hat == Hat.SpikeyTopKnot && AccountManager.aDarkSamurai < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofDarkSamuraiId, Mathf.Min(100f, 100), false);
										AccountManager.aDarkSamurai = 1;
										seqAchievements.Add("Dark   Samurai");
								}
				
								// Favoritism and Nepotism use the same goals of 4 and 6 as the
								// setter, with the Samurai-only restriction on the first.
								if(Constants.CurrentGameMode == GameMode.Samurai && HighestHomogenousCombo / sameVeggieComboSamurai >= 1f && AccountManager.aSameVeggieComboSamurai < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofFavoritismId, Mathf.Min(HighestHomogenousCombo / sameVeggieComboSamurai * 100, 100), false);
										AccountManager.aSameVeggieComboSamurai = 1;
										seqAchievements.Add("Favoritism");
								}
								
								if(HighestHomogenousCombo / sameVeggieCombo >= 1f && AccountManager.aSameVeggieCombo < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofNepotismId, Mathf.Min(HighestHomogenousCombo / sameVeggieCombo * 100, 100), false);
										AccountManager.aSameVeggieCombo = 1;
										seqAchievements.Add("Nepotism");
								}
				
								// Catches the case where precisionDownToOne became true after
								// PrecisionUpToThree was already set, which the setter cannot
								// detect.
								if(precisionDownToOne && PrecisionUpToThree && AccountManager.aComebackPrecision < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofComebackKingId, 100f, false);
										AccountManager.aComebackPrecision = 1;
										seqAchievements.Add("Comeback King");
								}
				
								// Same test as the NumRevived setter: it needs at least two
								// revives.
								if(NumRevived > 1 && AccountManager.aReviveTwice < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofRasputinId, 100f, false);
										AccountManager.aReviveTwice = 1;
										seqAchievements.Add("Rasputin");
								}
				
								// Fashionably Late needs Harmony mode, a gameTime of at least 179,
								// and a time limit plus ExtraHarmonyTime of 180 or more. For
								// example, a limit of 150 plus 30 extra gives 180 / 180 = 1.
								if(Constants.CurrentGameMode == GameMode.Harmony && PlacementManager.gameTime >= 179 && (Constants.HarmonyTimeLimit + ExtraHarmonyTime) / harmonyPlayTime >= 1f && AccountManager.aHarmonyPlayTime < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofFashionablyLateId, Mathf.Min((Constants.HarmonyTimeLimit + ExtraHarmonyTime) / harmonyPlayTime * 100, 100), false);
										AccountManager.aHarmonyPlayTime = 1;
										seqAchievements.Add("Fashionably   Late");
								}
				
								// Only Hardcore counts here, with the same goal of 10 bomb hits as
								// the setter.
								if(Constants.CurrentGameMode == GameMode.Hardcore && BombsCollected / hardcoreBombHits >= 1f && AccountManager.aHardcoreBombHits < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofExplosivesExpertId, Mathf.Min(BombsCollected / hardcoreBombHits * 100, 100), false);
										AccountManager.aHardcoreBombHits = 1;
										seqAchievements.Add("Explosives   Expert");
								}
				
								// Reads a losing streak stored in AccountManager rather than
								// session state, so Reset does not clear it; 5 losses in a row
								// reach the goal.
								if(AccountManager.pScratchitsLostInARow / consolation >= 1f && AccountManager.aConsolation < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofConsolationPrizeId, Mathf.Min(AccountManager.pScratchitsLostInARow / consolation * 100, 100), false);
										AccountManager.aConsolation = 1;
										seqAchievements.Add("Consolation   Prize");
								}
				
								// IconsScratched is a float; 5 scratched icons against the goal of
								// 5 unlock the achievement.
								if(IconsScratched / scratchSpots >= 1f && AccountManager.aScratchSpots < 1){
										OpenFeintBaseClass.UpdateAchievement(Constants.ofPlayingTheOddsId, Mathf.Min(IconsScratched / scratchSpots * 100, 100), false);
										AccountManager.aScratchSpots = 1;
										seqAchievements.Add("Playing   the   Odds");
								}
				
								// Shows the queued names in one sequence only when something
								// unlocked and a banner object exists. Otherwise the list is
								// dropped, although the account flags are already set.
								if(seqAchievements.Count != 0 && Constants.PowerupText != null){
										Constants.PowerupText.startMultipleDisplay(seqAchievements);
								}
						}
				}
		}
}

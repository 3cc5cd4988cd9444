/*
 * Keeps the player's account data in static fields and moves it to and from a text file of "key :
 * value" lines in the application's persistent data folder. Initialize builds the full path and
 * fills the fields: LoadAccount parses the file when it exists, and LoadDefaults is used when the
 * file is absent or parsing throws. UpdateAccount writes every persisted field back, calling
 * Initialize first if it has not run yet. Reader and writer must agree on each key string and on
 * the order of lines, because the reader matches keys by substring. Both loaders apply
 * Constants.PaidMode after their own values, and CheckItemsOwned turns the ownership arrays into
 * an achievement percentage.
 */
using UnityEngine;
using System.IO;
using System;

namespace IxvaLia
{
	public static class AccountManager
	{
		/// <summary>
		/// Set to true at the end of Initialize. UpdateAccount checks it so that a save never runs
		/// before the full path has been built and the arrays exist.
		/// </summary>
		public static bool initialized = false;
		
		//IN GAME SAVE DATA
		public static int spTotal;
		
		
		//RESEARCH
		public static bool FreeplayOwned = true;
		/// <summary>
		/// Mode ownership flags. Each is saved as 1 or 0 and read back as true only for exactly 1.
		/// When Constants.PaidMode is set, all four are forced to true after either loader runs.
		/// </summary>
		public static bool MatchOwned = false;
		public static bool PrecisionOwned = false;
		public static bool HarmonyOwned = false;
		public static bool HardcoreOwned = false;
		
		/// <summary>
		/// Tiers start at 1. Both loaders set all four to 4 when Constants.PaidMode is set, so the
		/// file's tier values only take effect when PaidMode is false.
		/// </summary>
		public static int WhirlwindTier = 1;
		public static int DragonTier = 1;
		public static int LeafTier = 1;
		public static int TeaTier = 1;
		
		
		/// <summary>
		/// These are reset to false by LoadDefaults and forced to true in paid mode, the same way
		/// as the tiers above.
		/// </summary>
		public static bool LeafOwned = false;
		public static bool WhirlwindOwned = false;
		public static bool DragonOwned = false;
	
		/// <summary>
		/// Saved by its enum name. LoadAccount compares the saved text with each member's
		/// ToString(), so a name that matches no member leaves the previous value in place.
		/// </summary>
		public static Weapon weaponEquipped ;
		/// <summary>
		/// Indexed by the Weapon value cast to int. Both loaders allocate length 6, so every Weapon
		/// member used as an index must be in the range 0 to 5. The array is null until a loader
		/// runs.
		/// </summary>
		public static bool[] weaponsOwned ;
		
		/// <summary>
		/// Restored by name, the same way as weaponEquipped.
		/// </summary>
		public static Hat hatEquipped ;
		/// <summary>
		/// Indexed by Hat value cast to int. Both loaders allocate length 5, so the values used
		/// must be in the range 0 to 4.
		/// </summary>
		public static bool[] hatsOwned ;
		
		public static Suit suitEquipped ;
		/// <summary>
		/// Indexed by Suit value cast to int. Both loaders allocate length 7, so the values used
		/// must be in the range 0 to 6.
		/// </summary>
		public static bool[] suitsOwned ;
		
		public static int boostsOwned = 2;
		
		/// <summary>
		/// Written with two decimals, so a chance set to 0.257 is saved as "0.26" and comes back
		/// rounded after the next load.
		/// </summary>
		public static float extraCoinScratchitChance = 0f;
		
		
		//PLAYER STATS	
		public static int pHighestPointsSamurai = 0;
		public static int pHighestPointsHardcore = 0;
		public static int pHighestPointsHarmony = 0;
		public static int pHighestPointsMatch = 0;
		public static int pHighestPointsPrecision = 0;
		
		public static int pHighestCombo = 0;
		public static int pHighestChain = 0;
		
		public static long pVeggiesSliced = 0;
		/// <summary>
		/// Held as a double, but read back through float.Parse from a one-decimal string. The
		/// reloaded value therefore carries only that rounding and float precision.
		/// </summary>
		public static double pAltitude = 0;
		
		
		public static int pScratchItsFound = 0;
		/// <summary>
		/// Reset by LoadDefaults but not part of the lines UpdateAccount writes, and LoadAccount
		/// has no key for it.
		/// </summary>
		public static int pScratchitsLostInARow = 0;
		
		
		public static int pTimesSeenMainMenu = 0;
		
		/// <summary>
		/// Neither this nor reqTimesStartedGame is written or read by the save code here. Only the
		/// matching p counters are persisted.
		/// </summary>
		public static int reqTimesSeenMainMenu = 25;
		
		/// <summary>
		/// Saved as 1 or 0, and read back as true only for 1.
		/// </summary>
		public static bool pAgreedToReview = false;
		public static int pTimesStartedGame = 0;
		
		public static int reqTimesStartedGame = 10;


		/// <summary>
		/// Holds only the bare file name until Initialize prefixes Application.persistentDataPath.
		/// LoadAccount and UpdateAccount both rely on that full path.
		/// </summary>
		private static string filename = "/VSdata.vsd";
		/// <summary>
		/// Holds the current line during LoadAccount's loop. Because it is a static field, it holds
		/// null once the loop has reached the end of the file.
		/// </summary>
		private static string dataBuffer;
		

		
		
		/// <summary>
		/// Integer counters, each saved on its own line and reset to 0 by LoadDefaults. Their keys
		/// are matched with Contains, so a key that occurs inside another key is also set when that
		/// other line is read.
		/// </summary>
		public static int aSamuraiPoints = 0;
		public static int aHardcorePoints = 0;
		public static int aPrecisionPoints = 0;
		public static int aMatchPoints = 0;
		public static int aHarmonyPoints = 0;
		
		public static int aVeggieCount1 = 0;
		public static int aVeggieCount2 = 0;
		public static int aVeggieCount3 = 0;
		
		public static int aComboAmount1 = 0;
		public static int aComboAmount2 = 0;
		public static int aComboAmount3 = 0;
		
		public static int aCombosInARow1 = 0;
		public static int aCombosInARow2 = 0;
		public static int aCombosInARow3 = 0;
		
		public static int aAltitude1 = 0;
		public static int aAltitude2 = 0;
		public static int aAltitude3 = 0;
		
		public static int aPowerupsCollected = 0;
		public static int aAvoidedHazards = 0;
		public static int aHazardsCollected = 0;
		public static int aItemsUnlocked = 0;
		
		public static int aCoinsInMatch = 0;
		public static int aCoinsInHarmony = 0;

		
		public static int aBroccoliSamurai = 0;
		public static int aDragonSamurai = 0;
		public static int aDarkSamurai = 0;
		
		/// <summary>
		/// Its key contains aSameVeggieCombo's key, so reading this line also sets
		/// aSameVeggieCombo. The line order in UpdateAccount repairs that.
		/// </summary>
		public static int aSameVeggieComboSamurai = 0;
		public static int aSameVeggieCombo = 0;
		public static int aComebackPrecision = 0;
		public static int aReviveTwice = 0;
		public static int aHarmonyPlayTime = 0;
		public static int aHardcoreBombHits = 0;
		public static int aConsolation = 0;
		public static int aScratchSpots = 0;
		
		
		/// <summary>
		/// Builds the full path, then loads the account. Any exception from LoadAccount is caught
		/// and replaced by LoadDefaults; examples are a non-numeric value or a matching line with
		/// nothing after the colon. Fields parsed before the failure are overwritten by the
		/// defaults. Constants.PlayMusic and PlaySound are not reset by LoadDefaults, so they keep
		/// whatever was read before the failure. The file on disk stays unchanged until the next
		/// UpdateAccount.
		/// </summary>
		public static void Initialize()
		{
			filename = Application.persistentDataPath + "/VSdata.vsd";
			
			if(File.Exists(filename))
			{
				try { LoadAccount(); }
				catch(Exception) { LoadDefaults(); }
			}
			else
			{
				LoadDefaults();
			}
			
			// Set even after a fallback to defaults, so a later UpdateAccount does not reload and
			// instead overwrites the unreadable file with the current fields.
			initialized = true;
		}
		
		/// <summary>
		/// Puts every persisted field into a fresh-account state in memory only; nothing is written
		/// to disk. New arrays replace any earlier ones. Only the first entry of each array is
		/// marked owned, and Katana, FlatTopKnot and Torso are equipped. Audio settings in
		/// Constants are left as they are.
		/// </summary>
		public static void LoadDefaults()
		{
			spTotal = 0;
			
			// The lengths 6, 5 and 7 must match those in LoadAccount. UpdateAccount and
			// CheckItemsOwned index or walk these arrays, and a Weapon, Hat or Suit value beyond a
			// length throws when used.
			weaponsOwned = new bool[6];
			weaponsOwned[0] = true;
			for(int i=1;i<weaponsOwned.Length;i++)
			{
				weaponsOwned[i] = false;
			}
			weaponEquipped = Weapon.Katana;
			
			hatsOwned = new bool[5];
			hatsOwned[0] = true;
			for(int i=1;i<hatsOwned.Length;i++)
			{
				hatsOwned[i] = false;
			}
			hatEquipped = Hat.FlatTopKnot;
			
			suitsOwned = new bool[7];
			suitsOwned[0] = true;
			for(int i=1;i<suitsOwned.Length;i++)
			{
				suitsOwned[i] = false;
			}
			suitEquipped = Suit.Torso;
			
			boostsOwned = 2;
			extraCoinScratchitChance = 0.0f;
			
			pHighestPointsSamurai = 0;
			pHighestPointsHardcore = 0;
			pHighestPointsHarmony = 0;
			pHighestPointsMatch = 0;
			pHighestPointsPrecision = 0;
			
			pHighestCombo = 0;
			pHighestChain = 0;
			
			pVeggiesSliced = 0;
			pAltitude = 0;
			
			pScratchItsFound = 0;
			pScratchitsLostInARow = 0;
			
			pTimesSeenMainMenu = 0;
			pAgreedToReview = false;
			
			pTimesStartedGame = 0;
			
			// In paid mode Leaf, Whirlwind and Dragon are owned and every tier is 4. Otherwise
			// they are reset to not owned and tier 1.
			if(Constants.PaidMode)
			{
				LeafOwned = true;
				WhirlwindOwned = true;
				DragonOwned = true;
				WhirlwindTier = 4;
				DragonTier = 4;
				LeafTier = 4;
				TeaTier = 4;
			}
			else
			{
				LeafOwned = false;
				WhirlwindOwned = false;
				DragonOwned = false;
				WhirlwindTier = 1;
				DragonTier = 1;
				LeafTier = 1;
				TeaTier = 1;
			}
			
			// Mode unlocks follow the same PaidMode switch; Freeplay is set true right after in
			// either case.
			if(Constants.PaidMode)
			{
				MatchOwned = true;
				HardcoreOwned = true;
				PrecisionOwned = true;
				HarmonyOwned = true;
			}
			else
			{
				MatchOwned = false;
				HardcoreOwned = false;
				PrecisionOwned = false;
				HarmonyOwned = false;
			}
			
			FreeplayOwned = true;
			
			aSamuraiPoints=0;
			aHardcorePoints=0;
			aPrecisionPoints=0;
			aMatchPoints=0;
			aHarmonyPoints=0;
			
			aVeggieCount1=0;
			aVeggieCount2=0;
			aVeggieCount3=0;
			
			aComboAmount1=0;
			aComboAmount2=0;
			aComboAmount3=0;
			
			aCombosInARow1=0;
			aCombosInARow2=0;
			aCombosInARow3=0;
			
			aAltitude1=0;
			aAltitude2=0;
			aAltitude3=0;
			
			aPowerupsCollected=0;
			aAvoidedHazards=0;
			aHazardsCollected=0;
			aItemsUnlocked=0;
			
			aCoinsInMatch=0;
			aCoinsInHarmony=0;
			
			aBroccoliSamurai=0;
			aDragonSamurai=0;
			aDarkSamurai=0;
			
			aSameVeggieComboSamurai=0;
			aSameVeggieCombo=0;
			aComebackPrecision=0;
			aReviveTwice=0;
			aHarmonyPlayTime=0;
			aHardcoreBombHits=0;
			aConsolation=0;
			aScratchSpots=0;
		}
		
		
		/// <summary>
		/// Reads the save file line by line and tests each line against every key with a separate
		/// if, using a case-sensitive Contains. One line can therefore set more than one field when
		/// one key is contained in another. A key with no line in the file keeps its current
		/// in-memory value, except the arrays, which start fresh here. It throws on a malformed
		/// matching line and relies on Initialize to catch that.
		/// </summary>
		public static void LoadAccount()
		{
			// Fresh all-false arrays. Any item with no line in the file ends up not owned,
			// including the first entries that LoadDefaults would mark owned.
			weaponsOwned = new bool[6];
			hatsOwned = new bool[5];
			suitsOwned = new bool[7];
			
			// The whole file is read into memory first, so the file itself is closed before any
			// parsing starts.
			MemoryStream fs = new MemoryStream(File.ReadAllBytes(filename));
			StreamReader sr = new StreamReader(fs);
			
			// ReadLine returns null at the end of the data, which ends the loop.
			while((dataBuffer =  sr.ReadLine())!=null)
			{
				//IN GAME SAVE DATA
				
				if(dataBuffer.Contains("spTotal"))
				{
					// The value starts two characters after the first colon, skipping the colon
					// and the single space the writer puts after it. For "spTotal : 120" the colon
					// is at index 8, parsing starts at index 10, and the result is 120.
					spTotal = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}

				
				if(dataBuffer.Contains("weaponEquipped"))
				{
					// These are plain ifs, so the equipped value becomes the member whose
					// ToString() equals the text exactly. A name with no match leaves
					// weaponEquipped unchanged.
					string equippedName = dataBuffer.Substring(dataBuffer.IndexOf(':')+2);
					if(equippedName.Equals(Weapon.Katana.ToString()))
					{
						weaponEquipped = Weapon.Katana;
					}
					if(equippedName.Equals(Weapon.Usugama.ToString()))
					{
						weaponEquipped = Weapon.Usugama;
					}
					if(equippedName.Equals(Weapon.GreenSpear.ToString()))
					{
						weaponEquipped = Weapon.GreenSpear;
					}
					if(equippedName.Equals(Weapon.DragonSword.ToString()))
					{
						weaponEquipped = Weapon.DragonSword;
					}
					if(equippedName.Equals(Weapon.Nailbat.ToString()))
					{
						weaponEquipped = Weapon.Nailbat;
					}
					if(equippedName.Equals(Weapon.TattooBlade.ToString()))
					{
						weaponEquipped = Weapon.TattooBlade;
					}
				}
				if(dataBuffer.Contains("hatEquipped"))
				{
					string equippedName = dataBuffer.Substring(dataBuffer.IndexOf(':')+2);
					if(equippedName.Equals(Hat.FlatTopKnot.ToString()))
					{
						hatEquipped = Hat.FlatTopKnot;
					}
					if(equippedName.Equals(Hat.TattooKnot.ToString()))
					{
						hatEquipped = Hat.TattooKnot;
					}
					if(equippedName.Equals(Hat.SpikeyTopKnot.ToString()))
					{
						hatEquipped = Hat.SpikeyTopKnot;
					}
					if(equippedName.Equals(Hat.RiceHat.ToString()))
					{
						hatEquipped = Hat.RiceHat;
					}
					if(equippedName.Equals(Hat.DragonHelm.ToString()))
					{
						hatEquipped = Hat.DragonHelm;
					}
				}
				if(dataBuffer.Contains("suitEquipped"))
				{
					string equippedName = dataBuffer.Substring(dataBuffer.IndexOf(':')+2);
					if(equippedName.Equals(Suit.Torso.ToString()))
					{
						suitEquipped = Suit.Torso;
					}
					if(equippedName.Equals(Suit.BlueRobe.ToString()))
					{
						suitEquipped = Suit.BlueRobe;
					}
					if(equippedName.Equals(Suit.GreenRobe.ToString()))
					{
						suitEquipped = Suit.GreenRobe;
					}
					if(equippedName.Equals(Suit.DragonArmor.ToString()))
					{
						suitEquipped = Suit.DragonArmor;
					}
					if(equippedName.Equals(Suit.ImperialSuit.ToString()))
					{
						suitEquipped = Suit.ImperialSuit;
					}
					if(equippedName.Equals(Suit.TattooSuit.ToString()))
					{
						suitEquipped = Suit.TattooSuit;
					}
					if(equippedName.Equals(Suit.BroccoliSuit.ToString()))
					{
						suitEquipped = Suit.BroccoliSuit;
					}
				}
				// Matches a capital W followed by a period. The "weaponEquipped" line starts in
				// lowercase, so it never enters this block even when its value names a weapon.
				if(dataBuffer.Contains("Weapon."))
				{
					if(dataBuffer.Contains("Katana"))
					{
						// Any integer other than 1 reads as not owned. A value that is not an
						// integer throws out to Initialize.
						weaponsOwned[(int)Weapon.Katana] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("Usugama"))
					{
						weaponsOwned[(int)Weapon.Usugama] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("GreenSpear"))
					{
						weaponsOwned[(int)Weapon.GreenSpear] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("DragonSword"))
					{
						weaponsOwned[(int)Weapon.DragonSword] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("Nailbat"))
					{
						weaponsOwned[(int)Weapon.Nailbat] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("TattooBlade"))
					{
						weaponsOwned[(int)Weapon.TattooBlade] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
				}
				// Capital H with a period, so the lowercase "hatEquipped" line is skipped here.
				// Each hat name appears in only one of these lines.
				if(dataBuffer.Contains("Hat."))
				{
					if(dataBuffer.Contains("FlatTopKnot"))
					{
						hatsOwned[(int)Hat.FlatTopKnot] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("SpikeyTopKnot"))
					{
						hatsOwned[(int)Hat.SpikeyTopKnot] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("RiceHat"))
					{
						hatsOwned[(int)Hat.RiceHat] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("DragonHelm"))
					{
						hatsOwned[(int)Hat.DragonHelm] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("TattooKnot"))
					{
						hatsOwned[(int)Hat.TattooKnot] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
				}
				// Capital S with a period, so the "suitEquipped" line, whose value has no period,
				// is not treated as an ownership line.
				if(dataBuffer.Contains("Suit."))
				{
					if(dataBuffer.Contains("Torso"))
					{
						suitsOwned[(int)Suit.Torso] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("BlueRobe"))
					{
						suitsOwned[(int)Suit.BlueRobe] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}				
					if(dataBuffer.Contains("GreenRobe"))
					{
						suitsOwned[(int)Suit.GreenRobe] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}				
					if(dataBuffer.Contains("DragonArmor"))
					{
						suitsOwned[(int)Suit.DragonArmor] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("ImperialSuit"))
					{
						suitsOwned[(int)Suit.ImperialSuit] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("TattooSuit"))
					{
						suitsOwned[(int)Suit.TattooSuit] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
					if(dataBuffer.Contains("BroccoliSuit"))
					{
						suitsOwned[(int)Suit.BroccoliSuit] = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
					}
				}
				// Audio settings live in the same file but are applied directly to Constants.
				// LoadDefaults does not reset them.
				if(dataBuffer.Contains("PlayMusic"))
				{
					Constants.PlayMusic = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				
				if(dataBuffer.Contains("PlaySound"))
				{
					Constants.PlaySound =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				
				if(dataBuffer.Contains("pHighestPointsSamurai"))
				{
					pHighestPointsSamurai = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestPointsHardcore"))
				{
					pHighestPointsHardcore = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestPointsHarmony"))
				{
					pHighestPointsHarmony = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestPointsMatch"))
				{
					pHighestPointsMatch = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestPointsPrecision"))
				{
					pHighestPointsPrecision = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestCombo"))
				{
					pHighestCombo = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pHighestChain"))
				{
					pHighestChain = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pVeggiesSliced"))
				{
					pVeggiesSliced = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pAltitude"))
				{
					// The float result widens into the double field.
					pAltitude = float.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pScratchItsFound"))
				{
					pScratchItsFound = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pTimesSeenMainMenu"))
				{
					pTimesSeenMainMenu = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pTimesStartedGame"))
				{
					pTimesStartedGame = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("pAgreedToReview"))
				{
					pAgreedToReview = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				
				if(dataBuffer.Contains("PrecisionOwned"))
				{
					PrecisionOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				if(dataBuffer.Contains("MatchOwned"))
				{
					MatchOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				if(dataBuffer.Contains("HarmonyOwned"))
				{
					HarmonyOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				
				// Runs once per line read, so Freeplay is owned after any non-empty file, whatever
				// that file contains.
				FreeplayOwned = true;
				
				if(dataBuffer.Contains("WhirlwindTier"))
				{
					WhirlwindTier =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("DragonTier"))
				{
					DragonTier =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("LeafTier"))
				{
					LeafTier =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("TeaTier"))
				{
					TeaTier =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("HardcoreOwned"))
				{
					HardcoreOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				if(dataBuffer.Contains("LeafOwned"))
				{
					LeafOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				if(dataBuffer.Contains("WhirlwindOwned"))
				{
					WhirlwindOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				if(dataBuffer.Contains("DragonOwned"))
				{
					DragonOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2)) == 1 ? true : false;
				}
				
				if(dataBuffer.Contains("boostsOwned"))
				{
					boostsOwned =int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("extraCoinScratchitChance"))
				{
					extraCoinScratchitChance = float.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				
				
				if(dataBuffer.Contains("aSamuraiPoints"))
				{
					aSamuraiPoints = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aHardcorePoints"))
				{
					aHardcorePoints = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aPrecisionPoints"))
				{
					aPrecisionPoints = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aMatchPoints"))
				{
					aMatchPoints = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aHarmonyPoints"))
				{
					aHarmonyPoints = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aVeggieCount1"))
				{
					aVeggieCount1 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aVeggieCount2"))
				{
					aVeggieCount2 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aVeggieCount3"))
				{
					aVeggieCount3 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aComboAmount1"))
				{
					aComboAmount1 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aComboAmount2"))
				{
					aComboAmount2 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aComboAmount3"))
				{
					aComboAmount3 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aCombosInARow1"))
				{
					aCombosInARow1 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aCombosInARow2"))
				{
					aCombosInARow2 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aCombosInARow3"))
				{
					aCombosInARow3 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aAltitude1"))
				{
					aAltitude1 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aAltitude2"))
				{
					aAltitude2 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aAltitude3"))
				{
					aAltitude3 = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aPowerupsCollected"))
				{
					aPowerupsCollected = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aAvoidedHazards"))
				{
					aAvoidedHazards = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aHazardsCollected"))
				{
					aHazardsCollected = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aItemsUnlocked"))
				{
					aItemsUnlocked = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aCoinsInMatch"))
				{
					aCoinsInMatch = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aCoinsInHarmony"))
				{
					aCoinsInHarmony = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}

				
				if(dataBuffer.Contains("aBroccoliSamurai"))
				{
					aBroccoliSamurai = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aDragonSamurai"))
				{
					aDragonSamurai = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aDarkSamurai"))
				{
					aDarkSamurai = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				
				if(dataBuffer.Contains("aSameVeggieComboSamurai"))
				{
					aSameVeggieComboSamurai = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				// This also matches the aSameVeggieComboSamurai line and copies that line's value
				// in here. The field gets its own value back only because UpdateAccount writes the
				// aSameVeggieCombo line after that one.
				if(dataBuffer.Contains("aSameVeggieCombo"))
				{
					aSameVeggieCombo = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aComebackPrecision"))
				{
					aComebackPrecision = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aReviveTwice"))
				{
					aReviveTwice = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aHarmonyPlayTime"))
				{
					aHarmonyPlayTime = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aHardcoreBombHits"))
				{
					aHardcoreBombHits = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aConsolation"))
				{
					aConsolation = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
				if(dataBuffer.Contains("aScratchSpots"))
				{
					aScratchSpots = int.Parse(dataBuffer.Substring(dataBuffer.IndexOf(':')+2));
				}
			}
			
			sr.Close();
			fs.Close();
			
			
			// Applied after parsing, so paid mode overrides whatever unlock and tier values the
			// file held.
			if(Constants.PaidMode)
			{
				LeafOwned = true;
				WhirlwindOwned = true;
				DragonOwned = true;
				
				MatchOwned = true;
				HardcoreOwned = true;
				PrecisionOwned = true;
				HarmonyOwned = true;
				
				WhirlwindTier = 4;
				DragonTier = 4;
				LeafTier = 4;
				TeaTier = 4;
			}
		}
		
		
		/// <summary>
		/// Rewrites the whole save file, one "key : value" line per persisted field. Booleans are
		/// written as 1 or 0 to match the loader's == 1 test. If Initialize has not run, it runs
		/// first and loads the file. Any values assigned before that first Initialize are replaced
		/// by the loaded ones before being written.
		/// </summary>
		public static void UpdateAccount()
		{
			if(!initialized)
			{
				Initialize();
			}
			
			
			
			// FileMode.Create truncates an existing file, so any key not written below is gone
			// from the file after this save.
			FileStream fs = new FileStream(filename, FileMode.Create);
			if(fs!=null)
			{
				StreamWriter sw = new StreamWriter(fs);
				if(sw!=null)
				{
					string contents = "";
					
					// Every key string written here must match the one LoadAccount searches for.
					// Renaming a key on one side only makes that field fall back to its in-memory
					// value on load.
					contents = "spTotal : "+spTotal.ToString()+"\n";
					sw.Write(contents);
					
					// Written as the enum member name, which LoadAccount compares against each
					// member's ToString().
					contents = "weaponEquipped : "+weaponEquipped.ToString()+"\n";
					sw.Write(contents);
					
					contents = "hatEquipped : "+hatEquipped.ToString()+"\n";
					sw.Write(contents);
					
					contents = "suitEquipped : "+suitEquipped.ToString()+"\n";
					sw.Write(contents);
					
					// Indexes by enum value, so the array must already exist. The Initialize call
					// above guarantees that on first use.
					if(weaponsOwned[(int)Weapon.Katana])
					{
						contents = "Weapon.Katana : 1\n";
					}
					else
					{
						contents = "Weapon.Katana : 0\n";
					}
					sw.Write(contents);
					
					if(weaponsOwned[(int)Weapon.Usugama])
					{
						contents = "Weapon.Usugama : 1\n";
					}
					else
					{
						contents = "Weapon.Usugama : 0\n";
					}
					sw.Write(contents);
					
					if(weaponsOwned[(int)Weapon.GreenSpear])
					{
						contents = "Weapon.GreenSpear : 1\n";
					}
					else
					{
						contents = "Weapon.GreenSpear : 0\n";
					}
					sw.Write(contents);
					
					if(weaponsOwned[(int)Weapon.DragonSword])
					{
						contents = "Weapon.DragonSword : 1\n";
					}
					else
					{
						contents = "Weapon.DragonSword : 0\n";
					}
					sw.Write(contents);
					
					if(weaponsOwned[(int)Weapon.Nailbat])
					{
						contents = "Weapon.Nailbat : 1\n";
					}
					else
					{
						contents = "Weapon.Nailbat : 0\n";
					}
					sw.Write(contents);
					
					if (weaponsOwned[(int)Weapon.TattooBlade])
					{
						contents = "Weapon.TattooBlade : 1\n";
					}
					else
					{
						contents = "Weapon.TattooBlade : 0\n";
					}
					sw.Write(contents);
					
					if(hatsOwned[(int)Hat.FlatTopKnot])
					{
						contents = "Hat.FlatTopKnot : 1\n";
					}
					else
					{
						contents = "Hat.FlatTopKnot : 0\n";
					}
					sw.Write(contents);
					
					if(hatsOwned[(int)Hat.TattooKnot])
					{
						// The owned case has no space before the colon. It still reads back
						// correctly because the loader takes the value from two characters after
						// the colon, and here that is "1".
						contents = "Hat.TattooKnot: 1\n";
					}
					else
					{
						contents = "Hat.TattooKnot : 0\n";
					}
					sw.Write(contents);
					
					if(hatsOwned[(int)Hat.SpikeyTopKnot])
					{
						contents = "Hat.SpikeyTopKnot : 1\n";
					}
					else
					{
						contents = "Hat.SpikeyTopKnot : 0\n";
					}
					sw.Write(contents);
					
					if(hatsOwned[(int)Hat.RiceHat])
					{
						contents = "Hat.RiceHat : 1\n";
					}
					else
					{
						contents = "Hat.RiceHat : 0\n";
					}
					sw.Write(contents);
					
					if(hatsOwned[(int)Hat.DragonHelm])
					{
						contents = "Hat.DragonHelm : 1\n";
					}
					else
					{
						contents = "Hat.DragonHelm : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.Torso])
					{
						contents = "Suit.Torso : 1\n";
					}
					else
					{
						contents = "Suit.Torso : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.BlueRobe])
					{
						contents = "Suit.BlueRobe : 1\n";
					}
					else
					{
						contents = "Suit.BlueRobe : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.GreenRobe])
					{
						contents = "Suit.GreenRobe : 1\n";
					}
					else
					{
						contents = "Suit.GreenRobe : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.DragonArmor])
					{
						contents = "Suit.DragonArmor : 1\n";
					}
					else
					{
						contents = "Suit.DragonArmor : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.ImperialSuit])
					{
						contents = "Suit.ImperialSuit : 1\n";
					}
					else
					{
						contents = "Suit.ImperialSuit : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.TattooSuit])
					{
						contents = "Suit.TattooSuit : 1\n";
					}
					else
					{
						contents = "Suit.TattooSuit : 0\n";
					}
					sw.Write(contents);
					
					if(suitsOwned[(int)Suit.BroccoliSuit])
					{
						contents = "Suit.BroccoliSuit : 1\n";
					}
					else
					{
						contents = "Suit.BroccoliSuit : 0\n";
					}
					sw.Write(contents);
					
					// Audio settings from Constants are saved alongside the account data so that
					// LoadAccount can restore them.
					if(Constants.PlayMusic)
					{
						contents = "PlayMusic : 1\n";
					}
					else
					{
						contents = "PlayMusic : 0\n";
					}
					sw.Write(contents);
					
					if(Constants.PlaySound)
					{
						contents = "PlaySound : 1\n";
					}
					else
					{
						contents = "PlaySound : 0\n";
					}
					sw.Write(contents);
					
					contents = "pHighestPointsSamurai : "+pHighestPointsSamurai.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pHighestPointsHardcore : "+pHighestPointsHardcore.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pHighestPointsHarmony : "+pHighestPointsHarmony.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pHighestPointsMatch : "+pHighestPointsMatch.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pHighestPointsPrecision : "+pHighestPointsPrecision.ToString()+"\n";
					sw.Write(contents);
				
					contents = "pHighestCombo : "+pHighestCombo.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pHighestChain : "+pHighestChain.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pVeggiesSliced : "+pVeggiesSliced.ToString()+"\n";
					sw.Write(contents);
					
					// One decimal place: an altitude of 1234.56 is written as "1234.6".
					contents = "pAltitude : "+string.Format("{0:0.0}",pAltitude)+"\n";
					sw.Write(contents);
					
					contents = "pScratchItsFound : "+pScratchItsFound.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pTimesSeenMainMenu : "+pTimesSeenMainMenu.ToString()+"\n";
					sw.Write(contents);
					
					contents = "pTimesStartedGame : "+pTimesStartedGame.ToString()+"\n";
					sw.Write(contents);
					
					if(pAgreedToReview)
					{
						contents = "pAgreedToReview : 1\n";
					}
					else
					{
						contents = "pAgreedToReview : 0\n";
					}
					sw.Write(contents);
					
					if(PrecisionOwned)
					{
						contents = "PrecisionOwned : 1\n";
					}
					else
					{
						contents = "PrecisionOwned : 0\n";
					}
					sw.Write(contents);
					
					if(MatchOwned)
					{
						contents = "MatchOwned : 1\n";
					}
					else
					{
						contents = "MatchOwned : 0\n";
					}
					sw.Write(contents);
					
					if(HarmonyOwned)
					{
						contents = "HarmonyOwned : 1\n";
					}
					else
					{
						contents = "HarmonyOwned : 0\n";
					}
					sw.Write(contents);
					
					if(HardcoreOwned)
					{
						contents = "HardcoreOwned : 1\n";
					}
					else
					{
						contents = "HardcoreOwned : 0\n";
					}
					sw.Write(contents);
					
					contents = "WhirlwindTier : "+WhirlwindTier.ToString()+"\n";
					sw.Write(contents);
					
					contents = "DragonTier : "+DragonTier.ToString()+"\n";
					sw.Write(contents);
					
					contents = "LeafTier : "+LeafTier.ToString()+"\n";
					sw.Write(contents);
					
					contents = "TeaTier : "+TeaTier.ToString()+"\n";
					sw.Write(contents);
					
					if(LeafOwned)
					{
						contents = "LeafOwned : 1\n";
					}
					else
					{
						contents = "LeafOwned : 0\n";
					}
					sw.Write(contents);
					
					if(WhirlwindOwned)
					{
						contents = "WhirlwindOwned : 1\n";
					}
					else
					{
						contents = "WhirlwindOwned : 0\n";
					}
					sw.Write(contents);
					
					if(DragonOwned)
					{
						contents = "DragonOwned : 1\n";
					}
					else
					{
						contents = "DragonOwned : 0\n";
					}
					sw.Write(contents);
					
					contents = "boostsOwned : "+boostsOwned.ToString()+"\n";
					sw.Write(contents);
					
					// Two decimal places: 0.257 is written as "0.26".
					contents = "extraCoinScratchitChance : "+String.Format("{0:0.00}",extraCoinScratchitChance)+"\n";
					sw.Write(contents);
					
					
					
					contents = "aSamuraiPoints : "+aSamuraiPoints.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aHardcorePoints : "+aHardcorePoints.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aPrecisionPoints : "+aPrecisionPoints.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aMatchPoints : "+aMatchPoints.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aHarmonyPoints : "+aHarmonyPoints.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aVeggieCount1 : "+aVeggieCount1.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aVeggieCount2 : "+aVeggieCount2.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aVeggieCount3 : "+aVeggieCount3.ToString()+"\n";
					sw.Write(contents);

					contents = "aComboAmount1 : "+aComboAmount1.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aComboAmount2 : "+aComboAmount2.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aComboAmount3 : "+aComboAmount3.ToString()+"\n";
					sw.Write(contents);

					contents = "aCombosInARow1 : "+aCombosInARow1.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aCombosInARow2 : "+aCombosInARow2.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aCombosInARow3 : "+aCombosInARow3.ToString()+"\n";
					sw.Write(contents);

					contents = "aAltitude1 : "+aAltitude1.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aAltitude2 : "+aAltitude2.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aAltitude3 : "+aAltitude3.ToString()+"\n";
					sw.Write(contents);

					contents = "aPowerupsCollected : "+aPowerupsCollected.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aAvoidedHazards : "+aAvoidedHazards.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aHazardsCollected : "+aHazardsCollected.ToString()+"\n";
					sw.Write(contents);
				
					contents = "aItemsUnlocked : "+aItemsUnlocked.ToString()+"\n";
					sw.Write(contents);

					contents = "aCoinsInMatch : "+aCoinsInMatch.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aCoinsInHarmony : "+aCoinsInHarmony.ToString()+"\n";
					sw.Write(contents);

					contents = "aBroccoliSamurai : "+aBroccoliSamurai.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aDragonSamurai : "+aDragonSamurai.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aDarkSamurai : "+aDarkSamurai.ToString()+"\n";
					sw.Write(contents);

					// Must stay before the aSameVeggieCombo line. Reading this line also sets
					// aSameVeggieCombo, and only the later line restores that field's own value.
					contents = "aSameVeggieComboSamurai : "+aSameVeggieComboSamurai.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aSameVeggieCombo : "+aSameVeggieCombo.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aComebackPrecision : "+aComebackPrecision.ToString()+"\n";
					sw.Write(contents);

					contents = "aReviveTwice : "+aReviveTwice.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aHarmonyPlayTime : "+aHarmonyPlayTime.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aHardcoreBombHits : "+aHardcoreBombHits.ToString()+"\n";
					sw.Write(contents);

					contents = "aConsolation : "+aConsolation.ToString()+"\n";
					sw.Write(contents);
					
					contents = "aScratchSpots : "+aScratchSpots.ToString()+"\n";
					sw.Write(contents);
					sw.Flush();
					
					sw.Close();
				}
				fs.Close();
			}
		}
		
		
		/// <summary>
		/// Counts the owned entries across the weapon, hat and suit arrays and reports them as a
		/// percentage of PointManager.itemsUnlockedGoal, capped at 100. It needs the arrays created
		/// by LoadDefaults or LoadAccount, and nothing is saved here.
		/// </summary>
		public static void CheckItemsOwned()
		{
			int itemsOwned = 0;
			// Every array slot is counted, so the total is bounded by the three lengths, 18 in
			// all.
			for(int i=0;i<weaponsOwned.Length;i++)
			{
				if(weaponsOwned[i])
				{
					itemsOwned++;
				}
			}
			for(int i=0;i<hatsOwned.Length;i++)
			{
				if(hatsOwned[i])
				{
					itemsOwned++;
				}
			}
			for(int i=0;i<suitsOwned.Length;i++)
			{
				if(suitsOwned[i])
				{
					itemsOwned++;
				}
			}
			
			
			// The float cast stops the division from truncating. With 9 items and a goal of 12 it
			// gives 0.75, times 100 is 75, whereas integer division would give 0. Mathf.Min caps
			// the result, so 15 items against a goal of 12 still reports 100.
			OpenFeintBaseClass.UpdateAchievement(Constants.ofFashionistaId,Mathf.Min(((float)itemsOwned/PointManager.itemsUnlockedGoal)*100,100),false);
		}
	}
}

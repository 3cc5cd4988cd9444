using System;
using UnityEngine;

namespace IxvaLia
{
	public static class Costume
	{
		// The costume worn, as AccountManager keeps it.
		public static CostumeSet CurrentSet
		{
			get { return new CostumeSet { hat = AccountManager.hatEquipped, suit = AccountManager.suitEquipped, weapon = AccountManager.weaponEquipped }; }
		}

		// Called by every scene: loads the account once and dresses the scene's Samurai in the worn costume.
		public static void Initialize()
		{
			if (!AccountManager.initialized)
				AccountManager.Initialize();
			CostumeSet set = CurrentSet;
			ChangeCostume(set.hat, set.suit, set.weapon, false, false, false);
		}

		// Shows the costume on the Samurai; each flag also equips that piece, and an equip is saved.
		public static void ChangeCostume(Hat hat, Suit suit, Weapon weapon, bool equipHat, bool equipSuit, bool equipWeapon)
		{
			if (equipHat) AccountManager.hatEquipped = hat;
			if (equipSuit) AccountManager.suitEquipped = suit;
			if (equipWeapon) AccountManager.weaponEquipped = weapon;
			if (equipHat || equipSuit || equipWeapon) AccountManager.UpdateAccount();
			GameObject samurai = GameObject.Find("Samurai");
			if (samurai != null)
				Dress(samurai.transform, hat.ToString(), suit.ToString(), weapon.ToString());
		}

		// A descendant named after a hat, suit or weapon is active only when it is the one shown.
		static void Dress(Transform t, string hat, string suit, string weapon)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (Enum.IsDefined(typeof(Hat), c.name)) c.gameObject.active = c.name == hat;
				else if (Enum.IsDefined(typeof(Suit), c.name)) c.gameObject.active = c.name == suit;
				else if (Enum.IsDefined(typeof(Weapon), c.name)) c.gameObject.active = c.name == weapon;
				Dress(c, hat, suit, weapon);
			}
		}
	}
}

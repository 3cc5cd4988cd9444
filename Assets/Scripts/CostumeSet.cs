namespace IxvaLia
{
	// A value: MenuShop edits its own copy to preview without touching the worn set.
	public struct CostumeSet
	{
		public Hat hat;
		public Suit suit;
		public Weapon weapon;
	}
}

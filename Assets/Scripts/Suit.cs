namespace IxvaLia
{
	// 0-based: AccountManager indexes suitsOwned (bool[7]) with these; the names are the save format.
	public enum Suit { Torso, BlueRobe, GreenRobe, DragonArmor, ImperialSuit, TattooSuit, BroccoliSuit }
}

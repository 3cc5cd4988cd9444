namespace IxvaLia
{
	// 0-based: AccountManager indexes weaponsOwned (bool[6]) with these; the names are the save format.
	public enum Weapon { Katana, Usugama, GreenSpear, DragonSword, Nailbat, TattooBlade }
}

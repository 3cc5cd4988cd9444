namespace IxvaLia
{
	// 0-based: AccountManager indexes hatsOwned (bool[5]) with these; the names are the save format.
	public enum Hat { FlatTopKnot, TattooKnot, SpikeyTopKnot, RiceHat, DragonHelm }
}

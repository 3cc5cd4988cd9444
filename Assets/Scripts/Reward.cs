namespace IxvaLia
{
	// poison is not 0: MenuChance fills a fresh (all-default) array with poison until enough cells differ.
	public enum Reward { sPoints100, sPoints200, sPoints300, sPoints400, sPoints500, sPoints600, sPoints700, sPoints800, sPoints900, sPoints1000, revive, poison }
}

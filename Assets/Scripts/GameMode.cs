namespace IxvaLia
{
	// unset and Null are one value: MenuMain turns a never-chosen mode (Constants' initial unset) into Samurai.
	public enum GameMode { unset, Null = unset, Samurai, Match, Precision, Harmony, Hardcore, FreePlay }
}

namespace IxvaLia
{
	public enum ItemType { bomb, poison, oni, overhang, tea, leaf, whirlwind, dragon, chance, coin, boost, extraTime, extraLife }
}

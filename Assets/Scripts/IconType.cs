namespace IxvaLia
{
	public enum IconType { Weapon, Hat, Suit }
}

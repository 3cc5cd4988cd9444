namespace IxvaLia
{
	// none first: popup fields are compared with it before being set.
	public enum PopUpType
	{
		none, cantBuy, cantConnect, shopItem, boostOffer, reviewRequest, facebook, twitter,
		MatchMode, PrecisionMode, HarmonyMode, HardcoreMode,
		Tea, Leaf, Whirlwind, Dragon, Boost, Boost10, Boost25, extraChance3,
		sp25000, sp60000, sp120000, sp225000, sp500000
	}
}

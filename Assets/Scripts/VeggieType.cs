namespace IxvaLia
{
	// 0..9 in VeggieManager's pool order.
	public enum VeggieType { broccoli, cabbage, carrot, corn, eggplant, onion, peapod, pepper, potato, squash }
}

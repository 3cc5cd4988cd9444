namespace IxvaLia
{
	public enum PowerupType
	{
		none, tea, leaf, whirlwind, dragon, scratchit, boost, coin1, coin2, coin3, coin4, coin5,
		ready, set, go, lives1, lives2, timeup, revived, plusOneBoost, extraTime, extraLife, chainBreak, achievementUnlocked
	}
}

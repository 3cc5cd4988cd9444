// NONE = nothing selected; SP packs start at 13 (upgrade_ezgui_script tests < 13).
public enum ListItemType
{
	NONE, TEA, LEAF, WHIRLWIND, DRAGON, EXTRA_SP, HARDCORE, PRECISION, MATCH, HARMONY, BOOST1, BOOST10, BOOST25,
	SP25K, SP60K, SP120K, SP225K, SP500K
}

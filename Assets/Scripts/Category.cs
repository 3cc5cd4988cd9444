namespace IxvaLia
{
	// NONE is the unset default; the tabs are board/category1..category4 (upgrade_ezgui_script).
	public enum Category { NONE, UPGRADE, MODE, BOOST, SP }
}

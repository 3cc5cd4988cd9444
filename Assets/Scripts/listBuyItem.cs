using UnityEngine;
using IxvaLia;

// On each shop list item's buy button: buys the selected item at the price its label shows.
public class listBuyItem : MonoBehaviour
{
	// The button invokes this by name (methodToInvoke "Buy"). SP packs cost no SP: they go to billing.
	public void Buy()
	{
		int price = 0;
		switch(upgrade_ezgui_script.instance.CurrentlySelectedItem)
		{
		case ListItemType.TEA: price = upgrade_ezgui_script.teaPrice; break;
		case ListItemType.LEAF: price = upgrade_ezgui_script.leafPrice; break;
		case ListItemType.WHIRLWIND: price = upgrade_ezgui_script.whirlwindPrice; break;
		case ListItemType.DRAGON: price = upgrade_ezgui_script.dragonPrice; break;
		case ListItemType.EXTRA_SP: price = upgrade_ezgui_script.extraSPPrice; break;
		case ListItemType.HARDCORE:
		case ListItemType.PRECISION:
		case ListItemType.HARMONY: price = Constants.ModeCost; break;
		case ListItemType.MATCH: price = 5000; break;
		case ListItemType.BOOST1: price = upgrade_ezgui_script.boost1Price; break;
		case ListItemType.BOOST10: price = upgrade_ezgui_script.boost10Price; break;
		case ListItemType.BOOST25: price = upgrade_ezgui_script.boost25Price; break;
		}
		upgrade_ezgui_script.ItemBuy(price);
	}
}

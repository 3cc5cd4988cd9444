using UnityEngine;

// On each shop list item's "select" child: which item it is.
public class listSelectItem : MonoBehaviour
{
	public ListItemType type;

	// The item's EZGUI button invokes this by name (methodToInvoke "Select").
	public void Select()
	{
		upgrade_ezgui_script.ItemSelect(type);
	}
}

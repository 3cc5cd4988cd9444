using UnityEngine;

// On each button of the shop's popups: Yes on the confirm popup buys; Yes, No and OK close the popup.
public class popupButton : MonoBehaviour
{
	// The confirm popup's Yes invokes this by name (methodToInvoke "Yes").
	public void Yes()
	{
		upgrade_ezgui_script.CurrentBuyDelegate();
		Close();
	}

	// No and OK (methodToInvoke "Close"): the popup, the button's parent, goes off screen and the shop takes taps again.
	public void Close()
	{
		transform.parent.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
		upgrade_ezgui_script.instance.blockInput = false;
	}
}

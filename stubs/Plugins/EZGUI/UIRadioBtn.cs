// Stand-in for EZGUI's UIRadioBtn: one of a group of sibling radio buttons; Press() is a tap that selects it.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	int state = 1; // EZGUI's radio states: 0 on, 1 off

	public bool Value { get { return state == 0; } }

	public void SetState(int s) { state = s; }

	public override void Press()
	{
		if (!controlIsEnabled || !gameObject.active) return;
		Transform group = transform.parent;
		for (int i = 0; group != null && i < group.childCount; i++)
		{
			UIRadioBtn other = group.GetChild(i).GetComponent<UIRadioBtn>();
			if (other != null) other.SetState(1);
		}
		SetState(0);
		base.Press();
	}
}

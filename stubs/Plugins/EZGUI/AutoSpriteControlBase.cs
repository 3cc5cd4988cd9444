// Stand-in for EZGUI's AutoSpriteControlBase: the size and the tap action shared by UIButton and UIRadioBtn.
using System.Reflection;
using UnityEngine;

public abstract class AutoSpriteControlBase : MonoBehaviour
{
	public float width;
	public float height;
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	// EZGUI resizes its quad for the camera here; this stand-in's size is read live from width and height.
	public void UpdateCamera() { }

	// A tap on the control: as EZGUI does, invokes the method named methodToInvoke on scriptWithMethodToInvoke.
	public virtual void Press()
	{
		if (!controlIsEnabled || !gameObject.active || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		MethodInfo method = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null) Engine.Print("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
		else method.Invoke(scriptWithMethodToInvoke, null);
	}
}

/*
 * Forwards a UI button press to GuiManager.PressPickUp with this object's transform.
 */
using UnityEngine;

public class PickUpBtn : MonoBehaviour {

	public void PressBtn() {
		GuiManager.instance.PressPickUp(transform);
	}
}

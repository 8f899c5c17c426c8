/*
 * Escape frees and shows the cursor, and a left click locks and hides it again; the state starts
 * locked.
 */
using UnityEngine;
using ControlFreak2;

namespace CoverShooter
{
	public class MouseLock : MonoBehaviour
	{
		bool _isLocked = true;

		void LateUpdate ()
		{
			if (CF2Input.GetKeyDown (KeyCode.Escape))
				_isLocked = false;
			// Checked second, so a click in the same frame wins.
			if (CF2Input.GetMouseButtonDown (0))
				_isLocked = true;

			if (_isLocked) {
				CFCursor.lockState = CursorLockMode.Locked;
				CFCursor.visible = false;
			} else {
				CFCursor.lockState = CursorLockMode.None;	
				CFCursor.visible = true;
			}
		}
	}
}

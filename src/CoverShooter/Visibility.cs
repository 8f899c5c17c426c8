/*
 * Adds one to the linked CharacterMotor's _visibility when this renderer becomes visible, and
 * subtracts one when it becomes invisible.
 */
using UnityEngine;

namespace CoverShooter
{
	public class Visibility : MonoBehaviour
	{
		public CharacterMotor characterMotor;

		private bool _isVisible;

		public bool IsVisible { get { return _isVisible; } }


		void OnBecameVisible ()
		{
		characterMotor._visibility++;
		}

		void OnBecameInvisible ()
		{
		characterMotor._visibility--;
		}
	}
}

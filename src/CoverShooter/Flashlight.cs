/*
 * Keeps an on/off flag set by the use callbacks and copies it to the required Light's enabled
 * state once per frame in Update.
 */
using UnityEngine;

namespace CoverShooter
{
	[RequireComponent (typeof(Light))]
	public class Flashlight : MonoBehaviour
	{
		private bool _isOn;
		private Light _light;

		public bool IsTurnedOn { get { return _isOn; } }


		void Awake ()
		{
			_light = GetComponent<Light> ();
		}

		public void OnStartUsing ()
		{
			_isOn = true;
		}

		public void OnUsed ()
		{
			_isOn = false;
		}

		void Update ()
		{
			_light.enabled = _isOn;
		}
	}

}

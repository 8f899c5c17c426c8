/*
 * Current follows Target only after they differ for 1/speed seconds, for example 0.25 s at speed
 * 4.
 */
using UnityEngine;

namespace CoverShooter
{
	public struct SustainedValue
	{
		public bool Current;
		public bool Target;
		public float Shift;

		public void Update (float speed)
		{
			if (Current != Target) {
				Shift += Time.deltaTime * speed;

				if (Shift >= 1.0f) {
					Current = Target;
					Shift = 0.0f;
				}
			} else
				Shift = 0.0f;
		}
	}
}

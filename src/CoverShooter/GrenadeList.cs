/*
 * Keeps one shared static list of grenades without duplicates; Register and Unregister check
 * membership first, and All exposes the list itself for enumeration.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CoverShooter
{
	public static class GrenadeList
	{
		static List<Grenade> _list = new List<Grenade>();

		public static IEnumerable<Grenade> All { get { return _list; } }


		public static void Register (Grenade grenade)
		{
			if (!_list.Contains (grenade))
				_list.Add (grenade);
		}

		public static void Unregister (Grenade grenade)
		{
			if (_list.Contains (grenade))
				_list.Remove (grenade);
		}
	}
}

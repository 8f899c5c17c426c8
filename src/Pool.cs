/*
 * Holds arrays of prebuilt effect objects and reuses them in turn, per effect index, through the
 * static Spawn. Awake must run before any call to Spawn.
 */
using UnityEngine;

public class Pool : MonoBehaviour {

	[System.Serializable]
	public class Effect {
		public GameObject[] objs;
		private int current = -1;

		public GameObject GetNext() {
			current++;
			if (objs.Length <= current) {
				current = 0;
			}
			return objs[current];
		}
	}

	[SerializeField] Effect[] effects;

	private static Pool instance;

	private void Awake() {
		instance = this;
	}

	private static GameObject effect;

	public static void Spawn(int id, Vector3 pos) {
		effect = instance.effects[id].GetNext();
		effect.transform.position = pos;
		// Turning the object off and then on restarts the effect, even if it was still playing.
		effect.SetActive(false);
		effect.SetActive(true);
	}
}

/*
 * Drives a pickup item in the world. A networked weapon pickup (weaponID not -1) reads its type
 * and ammo from the Photon instantiation data, then reuses or creates tinted materials. Any other
 * pickup gets a random shove. Every half second a coroutine shows or hides a GuiManager pickup
 * button, based on distance, visibility and a clear raycast from the camera. Non-weapon items
 * within 1.2 units of the player are picked up directly. The added flag keeps Add and Remove calls
 * paired, including on destroy.
 */
using System.Collections;
using UnityEngine;

public class PickUpWeapon : MonoBehaviour {
	private Transform camera;
	/// <summary>
	/// The raycast mask leaves out layers 12, 13 and 15 and hits every other layer.
	/// </summary>
	private LayerMask layerMask = ~((1 << 12) | (1 << 13) | (1 << 15));

	public int weaponID;
	public int allclip = -1;
	public int clip = -1;

	private static WaitForSeconds w05 = new WaitForSeconds(0.5f);

	private IEnumerator Start() {
		Renderer ren;
		if (weaponID != -1) {
			//Instantiate weapon
			object[] objs = GetComponent<PhotonView>().instantiationData;
			int type = (int)objs[0];
			// The type offsets the base ID, so each type gets its own material cache keys; for
			// example, base 20 with type 2 becomes 22.
			weaponID += type;
			if (objs.Length > 1) {
				allclip = (int)objs[1];
				clip = (int)objs[2];
			}

			var rens = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < rens.Length; i++) {
				// The cache key is weaponID * 10 + renderer index, so weapon 22's third renderer
				// uses 222. Keys stay distinct while a weapon has at most ten renderers.
				if (IngameManager.instance.PickUpWeaponMats.ContainsKey(weaponID * 10 + i)) {
					rens[i].sharedMaterial = IngameManager.instance.PickUpWeaponMats[weaponID * 10 + i];
				} else {
					// The first pickup with this key makes a per-renderer material copy, tints its
					// emission by type and stores it, so later pickups share it through
					// sharedMaterial.
					rens[i].material.EnableKeyword("_EMISSION");
					switch (type) {
					case 0:
						rens[i].material.SetColor("_EmissionColor", new Color(0.0283018872f, 0.2735849f, 0));//绿
						break;
					case 1:
						rens[i].material.SetColor("_EmissionColor", new Color(0, 0.190762758f, 0.443396211f));//蓝
						break;
					case 2:
						rens[i].material.SetColor("_EmissionColor", new Color(0.57547158f, 0.328876972f, 0.0950071067f));//金
						break;
					}
					IngameManager.instance.PickUpWeaponMats.Add(weaponID * 10 + i, rens[i].material);
				}
			}
			ren = rens[0];
		} else {
			var rig = GetComponent<Rigidbody>();
			if (rig) {
				rig.AddForce(new Vector3(Random.Range(-40, 40), 0, Random.Range(-40, 40)));
			}
			ren = GetComponentInChildren<Renderer>();
		}

		camera = Camera.main.transform;
		
		var collider = GetComponent<Collider>();
		var es = GetComponentsInChildren<Collider>();
		for (int i = 0; i < es.Length; i++) {
			if (es[i] != collider) {
				// Child colliders are removed so that only the object's own collider is left for
				// the pickup raycast.
				Destroy(es[i]);
			}
		}

		yield return w05;

		while (true) {



			if (Vector3.Distance(camera.position, transform.position) < 8 && ren.isVisible && CoverShooter.CharacterMotor.myPlayer&&!CoverShooter.CharacterMotor.myPlayer.VehicleMode&& (!GuiManager.instance.buildBtn.isOn || weaponID==-1)) {
                
				// The ray must reach this transform within 8 units; anything on the mask that sits
				// closer hides the button.
				if (Physics.Raycast(camera.position, transform.position - camera.position, out hit, 8, layerMask.value)) {
					if (hit.transform == transform) {
						if (!added) {
							added = true;
							GuiManager.instance.AddPickUpButton(transform);
						}
					} else {
						if (added) {
							added = false;
							GuiManager.instance.RemovePickUpButton(transform);
						}
					}
				} else {
					if (added) {
						added = false;
						GuiManager.instance.RemovePickUpButton(transform);
					}
				}
			} else {
				if (added) {
					added = false;
					GuiManager.instance.RemovePickUpButton(transform);
				}
			}

			// Items with weaponID -1 are collected on proximity instead of through the button.
			if (weaponID == -1 && IngameManager.myPlayer && Vector3.Distance(IngameManager.myPlayer.position, transform.position) < 1.2f) {
				GuiManager.instance.PickUp(transform);
			}
			yield return w05;
		}


	}

	private bool added;
	private static RaycastHit hit;

	/// <summary>
	/// Removes the button if the pickup is destroyed while the button is still shown.
	/// </summary>
	private void OnDestroy() {
		if (added) {
			added = false;
			GuiManager.instance.RemovePickUpButton(transform);
		}
	}
}

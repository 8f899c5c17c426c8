/*
 * Moves a networked projectile along Direction on its owning client. A raycast hit or an expired
 * timer sends the Collided RPC to every client, and each client shows the impact. Only the owner
 * applies distance-scaled damage within the sphere. In rocket-ride mode, a player close below it
 * mounts it instead of being hit. Update and FixedUpdate rely on the PhotonView that Start caches.
 */
using UnityEngine;
using System.Collections;
namespace CoverShooter
{
	public class Projectile : MonoBehaviour
	{
		public Vector3 Direction;
		[Tooltip("Speed of the projectile in meters per second.")]
		public float Speed = 10.0f;
		[HideInInspector]
		public float Distance = 1.0f;
		public Hit Hit = new Hit ();
		[HideInInspector]
		public GameObject Target;
		private float _path = 0;
		/// <summary>
		/// Seconds left before Update forces an explosion, when not in rocket-ride mode and an
		/// ImpactPrefab is set.
		/// </summary>
		public float timer=2;
		[Tooltip("Distance from the explosion center where damage reaches 0.")]
		public float ExplosionRadius = 4.0f;
		[Tooltip("Damage done at the center of explosion.")]
		public float CenterDamage = 150.0f;
		void OnEnable()
		{
			_path = 0;
		}
		Transform Player;
		void Start()
		{
			photonView = GetComponent<PhotonView>();
			// On other clients, the shooter's registered view gets ZoomInput set on its
			// ThirdPersonController.
			if (!photonView.isMine) 
			{
				if (CharacterMotor.ownerList.ContainsKey(photonView.ownerId))
				{
					PhotonView baseView = CharacterMotor.ownerList[photonView.ownerId];
					if (baseView) 
					{
						baseView.GetComponent<ThirdPersonController>().ZoomInput = true;
					}
				}
			}
			// Rocket-ride projectiles cache the local player's transform for the range checks in
			// Update and use a reduced center damage.
			if (RocketRideMode)
			{
				Player = CharacterMotor.myPlayer.transform;
				CenterDamage = 40.0f;
			}
		}
		[PunRPC]
		void Collided (bool attackerIsMyPlayer)
		{
			if (ImpactPrefab != null) {
				Alert alert = ImpactPrefab.GetComponent<Alert>();
				if(alert!=null){
					alert.Generator = actor;
				}
				GameObject ImpactGO = Instantiate (ImpactPrefab);
				ImpactGO.transform.parent = null; 
				ImpactGO.transform.position = transform.position;
				ImpactGO.SetActive (true);
			}
			
			// Only the owner applies damage, so each explosion is counted once while every client
			// shows the effect.
			if (photonView.isMine) {
				Collider[] colliders = Physics.OverlapSphere (transform.position, ExplosionRadius);
				
				foreach (Collider other in colliders) {
					
					if (other.isTrigger)
					{
						continue;
					}
					
					// Only convex mesh colliders get a true closest point; all other colliders use
					// their transform position.
					Vector3 closestPoint = other.transform.position;
					if ((other.GetType () == typeof(MeshCollider)) && 
					    (other as MeshCollider).convex) {
						closestPoint = other.ClosestPoint (transform.position);
					}
					
					
					Vector3 diff = transform.position - closestPoint;
					float distance = diff.magnitude;
					
					
					// Damage falls linearly to zero at the radius: with radius 4 and center damage
					// 150, a target 1 m away takes 150 × (1 − 1/4) = 112.5.
					if (distance < ExplosionRadius) {
						
						Vector3 direction;
						if (distance > float.Epsilon) {
							direction = diff / distance; // Offset the direction to prevent zero-length.
						} else {
							direction = closestPoint - other.transform.position;
							direction = direction.normalized;
						}
						Transform root = other.transform.root;
						// Roots tagged DS are skipped, and other roots are damaged only if they
						// carry a PhotonView.
						if (root.tag != "DS") 
						{
							PhotonView pv = root.GetComponent<PhotonView>();
							if (pv)
							{
								int ownerId = -1;
								// Offline, the attacker is identified by the actor's view ID
								// rather than its owner ID.
								if (PhotonNetwork.offlineMode)
								{
									ownerId = actor.GetComponent<PhotonView>().viewID;
								}
								else
								{
									ownerId = actor.GetComponent<PhotonView>().ownerId;
								}
								if (root.tag == "Tree")
								{
									// Trees take 62 percent, so the 112.5 example becomes about
									// 69.75.
									root.GetComponent<TreeScript>().Damage(CenterDamage * (1f - (distance / ExplosionRadius)) * 0.62f, attackerIsMyPlayer);
								}
								else
								pv.RPC("OnHitPhoton", PhotonTargets.All, (closestPoint - root.position), CenterDamage * (1.0f - (distance / ExplosionRadius)), ownerId);
								
							}
						}
						
					}
				}
			}
			
			Destroy (gameObject);
		}
		public void RocketRideOff()
		{
			// After 0.1 s, Wait sets rideing, which stops Collision from taking a new rider.
			StartCoroutine(Wait());
		}
		IEnumerator Wait()
		{
			yield return new WaitForSeconds(0.1f);
			rideing = true;
		}
		float rocketRideRange = 0.7f;
		public bool RocketRideMode;
		Transform root;
		bool raycast=true;
		bool first = true;
		bool rideing;
		CharacterMotor rider;
		PhotonView photonView;
		public Actor actor;
		public GameObject ImpactPrefab;
		Vector3 lastPos;
		public LayerMask layerMask;
		public bool collide=true;
		void FixedUpdate()
		{
			// Each owned physics step casts from the previous position along Direction over three
			// times the distance moved; the first step only records a start point.
			if (raycast)
			if (photonView.isMine) {
				if (first) 
				{
					first = false;	
					
				}
				else
				{
					RaycastHit hit;
					if (Physics.Raycast(lastPos, Direction, out hit,Vector3.Distance(lastPos, transform.position) * 3f, layerMask))
					{
						Collision(hit.collider);
					}
				}
				lastPos = transform.position;
			}
		}
		void Update()
		{
			if (photonView.isMine) {
				transform.position += Direction * Speed * Time.deltaTime;
				_path += Speed * Time.deltaTime;
				timer-=Time.deltaTime;
				if (!RocketRideMode) 
				if ((ImpactPrefab != null)&&(timer<0))
				{
					// The flag is true only when the actor is the local player.
					photonView.RPC("Collided", PhotonTargets.All, CharacterMotor.myPlayer && actor && actor.transform == CharacterMotor.myPlayerT);//must be on all
					Destroy (gameObject);
				}
				
				if (RocketRideMode)
				{
					// Despawns once it falls more than 40 units behind the player on x.
					if (transform.position.x - Player.position.x < -40)
						Destroy(gameObject);
					
					// Hits are cast only while within 1 unit of the player on z.
					if (Mathf.Abs(Player.position.z - transform.position.z) > 1)
						raycast = false;
					else
						raycast = true;
					
				}
				
			}
		}
		/// <summary>
		/// After 0.2 s, scores only if the rider is still on this projectile.
		/// </summary>
		IEnumerator addscore()
		{
			yield return new WaitForSeconds(0.2f);
			if(rider.RocketRide == transform)
			{
				RocketRideScript.AddScore();
			}
			
		}
		
		void Collision (Collider other)
		{
			
			root = other.transform.root;
			// The shooter's own colliders are ignored.
			if (actor)
			if (other.transform.root.gameObject == actor.gameObject) 
			{
				return;		
			}
			if (root.tag == "Player")	
			{
				// If the projectile is less than rocketRideRange above the player's root (1.5 vs
				// 1.0 gives 0.5 < 0.7), the player mounts it and no hit occurs.
				if (transform.position.y - root.position.y < rocketRideRange) 
				{
					if (!rideing)
					{
						rideing = true;
						StartCoroutine(addscore());
						rider = root.GetComponent<CharacterMotor>();
						rider.RocketRide = transform;
						
						
					}
					return;
				}
			}
			// With an impact prefab, the hit becomes an explosion for all clients; otherwise Hit
			// is filled and sent as OnHit to the struck collider.
			if (ImpactPrefab) {
				if (collide)
				if (CharacterMotor.myPlayer && actor && actor.transform == CharacterMotor.myPlayerT) {
					photonView.RPC ("Collided", PhotonTargets.All, true);
				} else {
					photonView.RPC ("Collided", PhotonTargets.All, false);
				}				
				
			} else {
				Hit.Target = other.gameObject;
				Hit.Position = transform.position;
				other.SendMessage ("OnHit", Hit, SendMessageOptions.DontRequireReceiver);
			}
			// With collide off, the projectile survives its hit.
			if (collide)
			Destroy (gameObject);
		}
	}
}

/*
 * Runs the rocket ride mode when the PlayerPrefs Mode is 2; otherwise Awake destroys its objects
 * and itself. In this mode it spawns a networked rocket every SpawnTime seconds, keeps a score and
 * a saved record, and kills the player below deathY. It also recycles a ring of Boxes, 20 units
 * apart, around the player as the player moves along -X.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RocketRideScript : MonoBehaviour {
    public GameObject[] RocketRideObjects;
    public CoverShooter.Actor actor;
    public GameObject Rocket;

    public int score;
    public Text ModeText;
    public GameObject NewRecordText;

    private static RocketRideScript instance;

    public static void AddScore() {
        if (instance) {
            instance._AddScore();
        }
    }

    public void _AddScore() {
        score++;
        ModeText.text = score + " Score";
        // The record is saved as soon as the score passes it, and again on every point after that.
        if (SaveSystem.GetInt("rocketrecord", 0) < score) {
            NewRecordText.SetActive(true);
            SaveSystem.SetInt("rocketrecord", score);
        }
    }

    void Awake() {
        // BoxStart is read here because Update uses it as the origin of slot 0.
        BoxStart = Boxes[0].transform.position;
        instance = this;
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 2) {
            ModeText.gameObject.SetActive(true);
            ModeText.text = "0 Score";
            StartCoroutine(SpawnRocket());
        } else {
            foreach (var obj in RocketRideObjects) {
                Destroy(obj);
            }
            Destroy(gameObject);
        }
    }
    public float SpawnTime = 1;
    IEnumerator SpawnRocket() {
        while (true) {
            yield return new WaitForSeconds(SpawnTime);
            // Each rocket gets a fixed spawn position and rotation, then is set to fly along -X
            // with this actor as its owner.
            var rocket = PhotonNetwork.Instantiate("RpgBullet", new Vector3(79.688f, -7.209f, 385.15f), Quaternion.Euler(new Vector3(-180, 90, 0)), 0);
            var p = rocket.GetComponent<CoverShooter.Projectile>();
            p.RocketRideMode = true;
            p.Direction = new Vector3(-1, 0, 0);
            p.actor = actor;
            rocket.SetActive(true);
        }
    }
    public float deathY = 1.85f;
    Vector3 playerPos;

    public Transform[] Boxes;
    Vector3 BoxStart;
    int lastcid;

    int firstid;

    Vector3 boxPos;
    Transform Box;

    void Update() {
        playerPos = IngameManager.myPlayer.position;
        if (playerPos.y < deathY) {
            // Deals 2000 damage every frame while the player is below deathY.
            IngameManager.myPlayer.GetComponent<CoverShooter.CharacterHealth>().Deal(2000, false, -1);
        }
        // The index of the 20-unit segment the player has reached, moving along -X from BoxStart;
        // 45 units along gives CeilToInt(2.25) = 3.
        int cid = Mathf.CeilToInt((BoxStart.x - playerPos.x) / 20f);

        // Boxes move only when the segment changes and the player is not behind the start.
        if (cid != lastcid && cid >= 0) {
            var length = Boxes.Length;
            for (int i = 0; i < length; i++) {
                // Box (i + cid) % length fills slot cid - length/2 + i, which centres the ring on
                // the player; for example, 6 boxes at cid 3 cover slots 0 to 5. Slots below zero
                // are moved 200 units down.
                Box = Boxes[(i + cid) % length];
                boxPos = BoxStart;
                var slot = cid - length / 2 + i;
                if (slot < 0) {
                    boxPos.y -= 200;
                    Box.position = boxPos;
                } else {
                    boxPos.x -= 20 * slot;
                    if (Mathf.Abs(Box.position.x - boxPos.x) > 1) {
                        // Setting the name to "1" marks a box that really moved more than one
                        // unit.
                        Box.name = "1";
                    }
                    Box.position = boxPos;
                }
            }
        }

        lastcid = cid;
    }

    public Transform Player;
}

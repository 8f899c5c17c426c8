/*
 * Projects world positions onto a UI minimap: each point becomes (world minus a reference) times
 * Zoom, with world x and z mapped to UI x and y. In the small view the reference is the followed
 * player, or the plane when the camera has no target; in the full view toggled by ShowMap it is
 * the fixed MapCenter. Enemies join through the static Register and UnRegister calls, and each
 * gets a marker that is clamped to the small map's edges. In Singleplayer and Royale modes the
 * storm circle follows and scales with the storm cylinder.
 */
using CoverShooter;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapScript : MonoBehaviour
{

    [SerializeField]
    private RectTransform Arrow;
    [SerializeField]
    private GameObject EnemyPoint;

    /// <summary>
    /// Set in Awake; Register and UnRegister go through it, so Awake must run before them.
    /// </summary>
    private static MiniMapScript instance;

    public List<Transform> enemies = new List<Transform>();
    private List<Transform> enemyPoints = new List<Transform>();

    private Vector3 rotation = Vector3.zero;
    private Vector3 pos = Vector3.zero;
    private Vector3 pos2 = Vector3.zero;
    public SpawnEnemies spawnEnemies;

    [SerializeField]
    private RectTransform stormCircle;
    [SerializeField]
    private GameObject stormBG;

    [SerializeField]
    private Transform StormCylinder;

    [SerializeField]
    private RectTransform Map;

    [SerializeField]
    private float Zoom = 0.1f;

    private Vector3 spos = Vector3.zero;
    private RectTransform rt;

    /// <summary>
    /// Half the minimap size minus a 5-unit margin, read once in Awake; a 122 by 122 map gives 56
    /// on each axis.
    /// </summary>
    private float mapX, mapY;

    private bool StormAvailable;

    private ThirdPersonCamera tpc;

    private Transform enemy;

    private float scale;

    /// <summary>
    /// World point treated as the map's centre; the full view is centred on it.
    /// </summary>
    private Vector3 MapCenter = new Vector3(278f, 0, 278f);

    private Transform Target;

    private bool fullMap;

    private Transform MapMask;

    private Vector3 rtPos;

    private Vector3 t_localScale;

    [SerializeField]
    private GameObject FullMapOff;

    private Vector3 TargetPos;




    private void Awake()
    {
        instance = this;
        rt = GetComponent<RectTransform>();
        Vector2 size = rt.sizeDelta;
        mapX = size.x / 2f - 5;
        mapY = size.y / 2f - 5;


    }

    /// <summary>
    /// Adds the enemy, a new marker under this object, and its CharacterMotor to spawnEnemies,
    /// keeping enemies and enemyPoints the same length.
    /// </summary>
    public static void Register(Transform enemy)
    {
        instance.enemies.Add(enemy);
        instance.enemyPoints.Add(Instantiate(instance.EnemyPoint, instance.transform).transform);

        instance.spawnEnemies.enemiesCM.Add(enemy.GetComponent<CharacterMotor>());
    }

    /// <summary>
    /// Removes the last marker rather than the enemy's own one. Markers are identical and Update
    /// positions them by index every frame, so only the counts need to match. Unknown enemies are
    /// ignored.
    /// </summary>
    public static void UnRegister(Transform enemy)
    {
        if (instance.enemies.Contains(enemy))
        {
            instance.enemies.Remove(enemy);
            Transform t = instance.enemyPoints[instance.enemyPoints.Count - 1];
            instance.enemyPoints.RemoveAt(instance.enemyPoints.Count - 1);
            Destroy(t.gameObject);
            instance.spawnEnemies.enemiesCM.Remove(enemy.GetComponent<CharacterMotor>());
        }
    }


    // Use this for initialization
    void Start()
    {

        // Mode defaults to 1 when unset; outside Singleplayer and Royale the storm UI is hidden
        // and StormAvailable stays false, so Update skips the storm.
        tpc = IngameManager.instance.Camera;
        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Singleplayer || PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            stormCircle.gameObject.SetActive(true);
            stormBG.SetActive(true);
            StormCylinder = IngameManager.instance.StormCylinder;
            StormAvailable = true;
        }
        else
        {
            stormCircle.gameObject.SetActive(false);
            stormBG.SetActive(false);
        }
    }







    /// <summary>
    /// Entering the full view saves the anchored position and scale, and moves Map from its parent
    /// to this object's parent. It scales both to 1.5/2.25 (about 0.67), sizes this rect to 720 and
    /// centres it on screen. Leaving restores the saved values, the 122 size, Map's original parent
    /// and the earlier alphas.
    /// </summary>
    public void ShowMap()
    {

        if (!fullMap)
        {
            fullMap = true;
            rtPos = rt.anchoredPosition;
            FullMapOff.transform.SetAsLastSibling();
            FullMapOff.SetActive(true);
            MapMask = Map.parent;
            Map.SetParent(transform.parent);
            float kosa = 1.5f / 2.25f;
            Map.localScale = new Vector3(kosa, kosa, kosa);
            Color color = Map.GetComponent<Image>().color;
            color.a = 1;
            Map.GetComponent<Image>().color = color;


         

            t_localScale = transform.localScale;
            transform.localScale = new Vector3(kosa, kosa, kosa);

            rt.sizeDelta = new Vector2(720f, 720f);

            color = GetComponent<Image>().color;
            color.a = 0;
            GetComponent<Image>().color = color;

            stormBG.transform.localScale = Vector3.one;

            Arrow.localScale = new Vector3(1.5f, 1.5f, 1.5f);



            transform.position = new Vector3(Screen.width / 2, Screen.height / 2);


           
            transform.SetAsLastSibling();
        }
        else
        {
            rt.anchoredPosition = rtPos;
            Arrow.localScale = Vector3.one;

            rt.sizeDelta = new Vector2(122f, 122f);

            Map.SetParent(MapMask);
            Map.localScale = Vector3.one;
            Color color = Map.GetComponent<Image>().color;
            color.a = 96f / 255f;
            Map.GetComponent<Image>().color = color;


            transform.localScale = t_localScale;

            color = GetComponent<Image>().color;
            color.a = 0.18f;

            stormBG.transform.localScale = new Vector3(0.917f, 0.917f, 0.917f);

            GetComponent<Image>().color = color;
            FullMapOff.SetActive(false);
            fullMap = false;
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Falls back to the plane while the camera follows no character.
        if (tpc.Target)
        {
            Target = tpc.Target.transform;
        }
        else
        {
            Target = IngameManager.instance.Plane;
        }


        // In the small view the player is the reference, so the arrow stays at the centre and the
        // map moves under it; in the full view the map is fixed and the arrow moves.
        if (!fullMap)
        {
            TargetPos = Target.position;

        }
        else
        {
            TargetPos = MapCenter;
        }

        if (StormAvailable)
        {
            pos = (StormCylinder.transform.position - TargetPos) * Zoom;
            spos.x = pos.x;
            spos.z = 0;
            spos.y = pos.z;
            stormCircle.transform.localPosition = spos;
            // The circle takes the cylinder's x scale directly, without multiplying by Zoom.
            scale = StormCylinder.localScale.x;
            stormCircle.transform.localScale = Vector3.one * scale;
        }

        // Negating the yaw turns a clockwise heading in the world into a clockwise turn of the UI
        // arrow.
        rotation.z = -Target.rotation.eulerAngles.y;
        Arrow.transform.rotation = Quaternion.Euler(rotation);

        pos = (Target.position - TargetPos) * Zoom;
        pos2.x = pos.x;
        pos2.z = pos.y;
        pos2.y = pos.z;


        Arrow.transform.localPosition = pos2;



        // The map image shifts opposite to the reference, by the same Zoom factor.
        pos = (MapCenter - TargetPos) * Zoom;
        pos2.x = pos.x;
        pos2.z = pos.y;
        pos2.y = pos.z;


        Map.localPosition = pos2;


        // Example with Zoom 0.1: a reference at (300, 0, 250) and an enemy at (400, 10, 200) give
        // (10, 1, -5), so the marker sits at x 10, y -5. An enemy 1000 units further along x gives
        // x 100, clamped to 56 when mapX is 56; the full view does not clamp.
        for (int i = 0; i < enemies.Count; i++)
        {
            enemy = enemies[i];
            pos = (enemy.transform.position - TargetPos) * Zoom;
            pos2.x = pos.x;
            pos2.z = pos.y;
            pos2.y = pos.z;

            if (!fullMap)
            {
                if (pos2.x < -mapX)
                {
                    pos2.x = -mapX;

                }
                if (pos2.x > mapX)
                {
                    pos2.x = mapX;

                }
                if (pos2.y < -mapY)
                {
                    pos2.y = -mapY;

                }
                if (pos2.y > mapY)
                {
                    pos2.y = mapY;

                }
            }
            enemyPoints[i].localPosition = pos2;
        }
    }
}

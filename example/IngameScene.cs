// The match scene ("Ingame", and "Ingame 1" again) and the prefabs the match instantiates, built in code as the scene files hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoverShooter;
using LitJson;
using Talteto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// Builds the match scene and registers the prefabs and assets it loads, all in code.
/// RegisterPrefabs must run before Build: Build reads the cloth, high and ultra fields, which only
/// RegisterPrefabs assigns, and it indexes cloth.ParachuteModels[0].
/// </summary>
public static class IngameScene
{
    // The characters, by the saved "Character": MenuCharacter{i} in the menu, Player{i} in a match.
    internal const int Looks = 4;
    /// <summary>
    /// Profiles created and registered in RegisterPrefabs. Build gives high to the camera's
    /// PostProcessingBehaviour and both profiles to IngameScript.
    /// </summary>
    static PostProcessingProfile high, ultra;
    /// <summary>
    /// Null until RegisterPrefabs runs; Build hands it to the IngameManager.
    /// </summary>
    static ClothItems cloth;
    /// <summary>
    /// The island terrain. It is assigned in Build before any Prop or Y call, because Y samples it.
    /// </summary>
    static Terrain ground;

    // ---- helpers ----
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool on = true)
    {
        // Parenting with worldPositionStays false makes x, y and z local coordinates under the
        // parent, or world coordinates when there is no parent. Activation is applied last, after
        // the position.
        var g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(on);
        return g;
    }

    /// <summary>
    /// Extension shorthand, so that chains such as Go(...).Add&lt;T&gt;() read left to right.
    /// </summary>
    static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();

    /// <summary>
    /// Writes a field by name through reflection, public or not, so components can be wired whose
    /// fields are not reachable directly. GetField returns null for a name that is not an instance
    /// field of the type, and SetValue on that null throws, so a misspelled name fails during the
    /// build.
    /// </summary>
    internal static void Set(object o, string field, object v) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);

    static Text Txt(string name, Transform p, string s, bool on = true)
    {
        var t = Go(name, p, on: on).Add<Text>();
        t.text = s;
        return t;
    }

    /// <summary>
    /// Adding a RectTransform replaces the plain Transform, so the object takes part in UI layout.
    /// </summary>
    static Transform Ui(string name, Transform p, bool on = true) => Go(name, p, on: on).Add<RectTransform>();

    static Image Img(string name, Transform p, bool on = true) => Go(name, p, on: on).Add<Image>();

    static GameObject Btn(string name, Transform p, UnityAction a, bool on = true)
    {
        // A button is an Image with a Button on the same object, plus a child Label whose text is
        // the object's name. A handler is attached only when one is given; ExitVehicle and Enter
        // get theirs later through On.
        var g = Img(name, p, on).gameObject;
        g.Add<Button>();
        if (a != null)
            On(g, a);
        Txt("Label", g.transform, name);
        return g;
    }

    /// <summary>
    /// Needs a Button already on the object; otherwise GetComponent returns null and the call
    /// throws.
    /// </summary>
    static void On(GameObject g, UnityAction a) => g.GetComponent<Button>().onClick.AddListener(a);

    /// <summary>
    /// Each call makes a new Standard-shader material, so models never share one, even when their
    /// names match.
    /// </summary>
    internal static Material Mat(string n) => new Material(Shader.Find("Standard")) { name = n };

    static MeshRenderer Model(GameObject g, string n)
    {
        // The mesh is only named and stays empty. The renderer is returned so callers can keep it
        // or add components to its object.
        g.Add<MeshFilter>().sharedMesh = new Mesh { name = n };
        var r = g.Add<MeshRenderer>();
        r.sharedMaterial = Mat(n);
        return r;
    }

    static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0, bool trigger = false)
    {
        var c = g.Add<BoxCollider>();
        c.size = new Vector3(sx, sy, sz);
        c.center = new Vector3(0, cy, 0);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// SampleHeight is relative to the terrain's own position, so the terrain's y is added back to
    /// get a world height. With the island at -20, a sampled 22 gives a world y of 2.
    /// </summary>
    static float Y(float x, float z) => ground.SampleHeight(new Vector3(x, 0, z)) + ground.GetPosition().y;

    /// <summary>
    /// Stands an object on the island surface, raised by up. It works only once ground is assigned
    /// in Build.
    /// </summary>
    static GameObject Prop(string name, Transform p, float x, float z, float up = 0) => Go(name, p, x, Y(x, z) + up, z);

    // ---- the scene ----
    public static void Build()
    {
        // Camera
        var camGo = Go("Main Camera", null, 278, 125, 40);
        camGo.tag = "MainCamera";
        camGo.transform.rotation = Quaternion.Euler(20, 0, 0);
        camGo.Add<Camera>();
        var tpc = camGo.Add<ThirdPersonCamera>();
        var post = camGo.Add<PostProcessingBehaviour>();
        // Starts on the high profile; IngameScript also receives both profiles further down.
        post.profile = high;
        camGo.Add<MouseLock>();
        var ambient = camGo.Add<AudioSource>();

        // Terrain: an island of about 200 m radius around (278, 278), sea below -10 around it
        var tGo = Go("Terrain", null, 0, -20, 0);
        // 556 m square and 60 m tall, with 65 x 65 heights, so samples are 556 / 64 = 8.6875 m
        // apart. Placed at -20, the surface spans world y -20 to 40.
        var td = new TerrainData { name = "IslandData", size = new Vector3(556, 60, 556), heightmapResolution = 65 };
        var h = new float[65, 65];
        for (int z = 0; z < 65; z++)
            for (int x = 0; x < 65; x++)
                h[z, x] = Mathf.Lerp(0.37f + 0.03f * MathF.Sin(x * 0.5f) * MathF.Cos(z * 0.4f), 0.1f, (new Vector2(x - 32, z - 32).magnitude * 556 / 64 - 190) / 20);
        td.SetHeights(0, 0, h);
        // Assigned before any Prop call below, since Prop samples it through Y.
        ground = tGo.Add<Terrain>();
        ground.terrainData = td;
        ground.lightmapIndex = 0;
        // Prototype 0 is Pine and prototype 1 is Oak. Both tree loops alternate them by the parity
        // of the index.
        td.treePrototypes = new[] { new TreePrototype { prefab = Resources.Load<GameObject>("Pine") }, new TreePrototype { prefab = Resources.Load<GameObject>("Oak") } };
        var mst = tGo.Add<ManageShadowOnTerrain>();

        // A wood beside the island, its terrain trees without TreeScript objects: RemoveTree thins it
        var woods = Go("Woods", null, 570, -20, 0).Add<Terrain>();
        // Shares the island's prototype array, so a prototypeIndex means the same tree kind on
        // both terrains.
        woods.terrainData = new TerrainData { name = "WoodsData", size = new Vector3(100, 60, 100), treePrototypes = td.treePrototypes };
        // Eight trees along the middle row, at normalized x 0.1 to 0.8, alternating Pine and Oak.
        woods.terrainData.treeInstances = Enumerable.Range(0, 8).Select(i => new TreeInstance { position = new Vector3(0.1f * i + 0.1f, 0, 0.5f), widthScale = 1, heightScale = 1, color = Color.white, lightmapColor = Color.white, prototypeIndex = i % 2 }).ToArray();
        woods.gameObject.Add<RemoveTree>();

        // Trees (terrain instances with a TreeScript each) and the lightmap with their shadows
        var lightmap = new Texture2D(256, 256);
        // Filled with the same pale color that is later handed to ManageShadowOnTerrain as
        // fillcolor. Each tree then darkens a 3 x 3 patch of it.
        for (int i = 0; i < 256 * 256; i++)
            lightmap.SetPixel(i % 256, i / 256, new Color(0.9f, 0.9f, 0.8f));
        var trees = new TreeInstance[12];
        var treeScripts = new TreeScript[12];
        for (int i = 0; i < trees.Length; i++)
        {
            // Trees spiral outward around (278, 278), with radius 50 + 10i and angle 0.52i
            // radians. Tree 0 stands at (328, 278); tree 11 is at radius 160, inside the flat part
            // of the island.
            float x = 278 + (50 + 10 * i) * MathF.Cos(i * 0.52f), z = 278 + (50 + 10 * i) * MathF.Sin(i * 0.52f);
            var tree = Prop("Tree" + i, null, x, z);
            tree.tag = "Tree";
            Box(tree, 1.5f, 8, 1.5f, 4);
            tree.Add<PhotonView>();
            // Both arrays are filled in the same order and the id equals the index, so
            // treeScripts[i] belongs to trees[i].
            var ts = treeScripts[i] = tree.Add<TreeScript>();
            ts.id = i;
            // A 10 m square around the tree, its four corners listed in order around the square,
            // on the y = 0 plane.
            tree.Add<ManageShadow>().data = new[] { new Vector3(x - 5, 0, z - 5), new Vector3(x + 5, 0, z - 5), new Vector3(x + 5, 0, z + 5), new Vector3(x - 5, 0, z + 5) };
            // Terrain tree positions are normalized. x and z are divided by the 556 m size; y is
            // the world height plus the 20 m terrain offset, over the 60 m height.
            trees[i] = new TreeInstance { position = new Vector3(x / 556, (tree.transform.position.y + 20) / 60, z / 556), widthScale = 1, heightScale = 1, color = Color.white, lightmapColor = Color.white, prototypeIndex = i % 2 };
            // Converts world meters to lightmap pixels at 256 per 556. Tree 0 at (328, 278) maps
            // to pixel (151, 128).
            int px = Mathf.RoundToInt(x * 256 / 556), pz = Mathf.RoundToInt(z * 256 / 556);
            for (int a = -1; a <= 1; a++)
                for (int b = -1; b <= 1; b++)
                    lightmap.SetPixel(px + a, pz + b, new Color(0.3f, 0.3f, 0.3f));
        }
        // Set only after every position is known. ManageShadowOnTerrain gets the same array and
        // the matching scripts just below.
        td.treeInstances = trees;
        Set(mst, "repairTrees", treeScripts);
        Set(mst, "treeInstances", trees);
        Set(mst, "fillcolor", new Color(0.9f, 0.9f, 0.8f));
        Set(mst, "TreeMeshes", new[] { new Mesh { name = "PineImpostor" }, new Mesh { name = "OakImpostor" } });
        Set(mst, "TreeMaterials", new[] { Mat("PineImpostor"), Mat("OakImpostor") });
        // Index 0 is the painted shadow map. Indexes 1 and 2 are blank 16 x 16 textures; index 1
        // is the one the house's SetmanualLightMap is given.
        LightmapSettings.lightmaps = new[] { lightmap, new Texture2D(16, 16), new Texture2D(16, 16) }.Select(t => new LightmapData { lightmapColor = t }).ToArray();
        Go("LightmapTool").Add<SetpixelShadow>();

        // Weapon spawn markers, a house with its level of detail and lightmap helpers
        for (int i = 0; i < 75; i++)
            Prop("WeaponSpawn", null, 278 + (15 + 2.3f * i) * MathF.Cos(i * 2.4f), 278 + (15 + 2.3f * i) * MathF.Sin(i * 2.4f), 0.5f).Add<WeaponSpawnPoint>();
        var house = Prop("House", null, 310, 330);
        var houseRen = Model(house, "HouseLod0");
        houseRen.realtimeLightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.5f, 0);
        Set(house.Add<SetmanualLightMap>(), "index", 1);
        house.Add<RandomTexture>().Materials = new[] { Mat("HouseRed"), Mat("HouseBlue") };
        var interior = Model(Go("Interior", house.transform), "Interior").GetComponent<MeshFilter>();
        var lod = house.Add<LodScript>();
        // Level 0 is the house's own mesh and level 1 a separate one. The interior filter and its
        // mesh are passed alongside by reflection.
        lod.SetLods(new[] { house.GetComponent<MeshFilter>().sharedMesh, new Mesh { name = "HouseLod1" } });
        Set(lod, "InsideMeshFilters", new[] { interior });
        Set(lod, "InsideMeshes", new[] { interior.sharedMesh });
        // The roof gets its own model and is pointed at the house renderer through
        // SetLightmapIndex.
        Model(Go("Roof", house.transform, 0, 4), "Roof").gameObject.Add<SetLightmapIndex>().renderer = houseRen;
        Go("WeaponSpawn", house.transform, 0, 0.5f).Add<WeaponSpawnPoint>();

        // Visual helpers
        Model(Go("Sea", null, 278, -10, 278), "Water").gameObject.Add<MaterialOffsetAnim>();
        Go("Sky", null, 278, 0, 278).Add<GradientSkyObject>();
        var mill = Prop("Windmill", null, 240, 300);
        // The blades turn about their local z axis; the Rotate vector is set by reflection.
        Set(Model(Go("Blades", mill.transform, 0, 8), "Blades").gameObject.Add<RotateObject>(), "Rotate", new Vector3(0, 0, 2));
        var face = Go("Face", null, 278, 3, 278);
        face.Add<Animator>();
        var fu = face.Add<FaceUpdate>();
        fu.animations = new[] { new AnimationClip { name = "Smile" }, new AnimationClip { name = "Blink" } };
        fu.delayWeight = 0.1f;

        // Plane, storm and helpers
        var planeRoot = Go("PlaneRoot", null, 278, 0, 278);
        var plane = Go("Plane", planeRoot.transform, 0, 120, -200);
        Model(plane, "Plane");
        plane.Add<PhotonView>();
        plane.Add<PlaneScript>().speed = 0.3f;
        var pivot = Go("Pivot", plane.transform, 0, 5);
        pivot.transform.localRotation = Quaternion.Euler(20, 0, 0);
        Set(Go("Propeller", plane.transform, 0, 0, 4).Add<RotateJoint>(), "Rotate", new Vector3(0, 0, 30));
        var mapCenter = Go("MapCenter", null, 250, 1.22f, 250);
        // Starts inactive, centred with MapCenter at (250, 1.22, 250) and scaled 800 wide by 250
        // tall. Both are handed to the IngameManager.
        var storm = Go("StormCylinder", null, 250, 1.22f, 250, false);
        storm.transform.localScale = new Vector3(800, 250, 800);
        Model(storm, "Storm");
        var spawnHelper = Prop("SpawnHelper", null, 278, 278);
        // Starts inactive, with a CameraPivot child 2 m up.
        var autoCam = Go("VehicleCamera", null, on: false).Add<AutoCam>();
        Go("CameraPivot", autoCam.transform, 0, 2);

        // A vehicle, the toxic area and the player stats
        var car = Prop("Car", null, 278, 92);
        Model(car, "Car");
        Box(car, 2, 1.5f, 4, 0.75f);
        car.Add<Rigidbody>();
        car.Add<MSVehicleControllerFree>();
        car.Add<SynchronizeVehicle>();
        car.Add<PhotonView>();
        Go("Door", car.transform, 1.5f).Add<VehicleEnter>();
        var carTrigger = Go("CarTrigger", car.transform);
        // A little larger than the solid box (2.2 x 1.6 x 4.2 against 2 x 1.5 x 4), so it wraps
        // the car's collider.
        Box(carTrigger, 2.2f, 1.6f, 4.2f, 0.8f, true);
        carTrigger.Add<VehicleCharacterCollider>();
        var wheel = Go("Wheel", car.transform, 1, 0.4f, 1.4f);
        var wheelCtl = wheel.Add<ExampleWheelController>();
        wheel.Add<Rigidbody>();
        wheelCtl.acceleration = 10;
        wheelCtl.motionVectorRenderer = Model(wheel, "Wheel");
        // A 20 m trigger cube centred on the ground at (200, 200), so half of it lies below the
        // surface.
        Box(Prop("ToxicArea", null, 200, 200), 20, 20, 20, 0, true).gameObject.Add<ToxicArea>();
        Go("PlayerManagement").Add<PhotonView>().gameObject.Add<PlayerManagement>();

        // HUD
        var ui = Ui("Canvas", null);
        var time = Txt("Time", ui, "8:00");
        var stormOverlay = Img("StormOverlay", ui, false).gameObject;
        var controls = Ui("Controls", ui, false).gameObject;
        // Routes the click to Host.PressButton rather than to a component.
        var fire = Btn("Fire", controls.transform, () => Host.PressButton("Fire"));
        var scope = Img("ScopeOverlay", ui, false);
        var buildBtn = Go("BuildMode", controls.transform).Add<Toggle>();
        var potionGo = Img("Potion", controls.transform).gameObject;
        var potion = potionGo.Add<PotionButton>();
        // The Button is added here rather than through Btn, because the Image already exists.
        // Clicks call potion.Use.
        potionGo.Add<Button>().onClick.AddListener(potion.Use);
        Set(potion, "BG", potionGo.GetComponent<Image>());
        Set(potion, "Sprite", Img("Icon", potionGo.transform));
        Set(potion, "Text", Txt("Multiplier", potionGo.transform, "1.00"));
        Set(potion, "TutorialText", Txt("PotionTutorial", potionGo.transform, "Drink a potion to grow giant!", false).gameObject);
        var killCam = Txt("KillCam", ui, "", false).gameObject;
        var players = Txt("Players", ui, "0");
        Set(players.gameObject.Add<PlayerCounterGui>(), "text", players);
        var kills = Txt("Kills", ui, "0");
        Set(kills.gameObject.Add<KillCounterGui>(), "text", kills);
        var tut = Txt("Tutorial", ui, "");
        var tutorial = tut.gameObject.Add<Tutorial>();
        // Six entries in fixed order; the fourth and sixth are empty strings.
        tutorial.TutorialTexts = new[] { "Kill all the bots!", "Jump from the plane and be the last one standing!", "Ride the rockets!", "", "Build with wood you collect!", "" };
        Btn("CloseTutorial", tut.transform, tutorial.DestroyG);
        Set(Ui("Events", ui).gameObject.Add<EventDisp>(), "TextPref", Resources.Load<GameObject>("EventText"));

        // Minimap
        var mini = Img("MiniMap", ui);
        // The frame is faint at alpha 0.18. The map inside is set to 96/255, about 0.38.
        mini.color = new Color(1, 1, 1, 0.18f);
        ((RectTransform)mini.transform).sizeDelta = new Vector2(122, 122);
        var mm = mini.gameObject.Add<MiniMapScript>();
        var map = Img("Map", Ui("MapMask", mini.transform));
        map.color = new Color(1, 1, 1, 96f / 255);
        var stormBG = Img("StormBG", mini.transform);
        stormBG.transform.localScale = Vector3.one * 0.917f;
        Set(mm, "Map", map.transform);
        Set(mm, "stormBG", stormBG.gameObject);
        Set(mm, "stormCircle", Img("StormCircle", mini.transform).transform);
        Set(mm, "Arrow", Img("Arrow", mini.transform).transform);
        Set(mm, "EnemyPoint", Resources.Load<GameObject>("EnemyPoint"));
        Btn("FullMap", mini.transform, mm.ShowMap);
        // The same ShowMap handler is used by the FullMap button and by this CloseMap button,
        // which starts hidden.
        Set(mm, "FullMapOff", Btn("CloseMap", ui, mm.ShowMap, false));

        // End screen and the GuiManager's parts
        var end = Img("EndScreen", ui, false).gameObject;
        // The Animator is added disabled.
        end.Add<Animator>().enabled = false;
        var esg = end.Add<EndScreenGui>();
        var panels = new Transform[4];
        // Panel i gets the child texts names[i]. NewRecord and NoRecord show Kills and Record, Win
        // shows Kills, and Lose shows Place and Kills. EndScreenGui receives the panels in this
        // order.
        string[][] names = { new[] { "Kills", "Record" }, new[] { "Kills", "Record" }, new[] { "Kills" }, new[] { "Place", "Kills" } };
        string[] panelNames = { "NewRecord", "NoRecord", "Win", "Lose" };
        for (int i = 0; i < 4; i++)
        {
            panels[i] = Ui(panelNames[i], end.transform, false);
            foreach (var n in names[i])
                Txt(n, panels[i], "");
        }
        Set(esg, "EndTexts", panels);
        Btn("Reset", end.transform, esg.Reset);
        Btn("Menu", end.transform, esg.Menu);
        var gm = ui.gameObject.Add<GuiManager>();
        gm.buildBtn = buildBtn;
        // This Reset goes through Host.PressButton, while the end screen's Reset calls esg.Reset
        // directly.
        var reset = gm.ResetButton = Btn("Reset", ui, () => Host.PressButton("Reset"));
        reset.Add<ResetBtn>();
        gm.MenuButton = Btn("Menu", ui, esg.Menu);
        Set(gm, "EndScreen", end);
        Set(gm, "EndScreenHideButton", Btn("HideEndScreen", ui, gm.HideEndScreen, false));
        Set(gm, "WinnerText", Txt("Winner", ui, "", false));
        Set(gm, "PickUpButtonPrefab", Resources.Load<GameObject>("PickUpButton"));
        Set(gm, "PickUpButtons", Ui("PickUps", ui));
        Set(gm, "TreeHealthBar", Img("TreeHealth", ui, false));
        // ExitVehicle and Enter start hidden and without handlers. Their clicks are attached at
        // the end of Build, once the IngameManager exists.
        var exit = Btn("ExitVehicle", ui, null, false);
        var enter = Btn("Enter", ui, null, false);
        Set(gm, "EnterButton", enter);

        // Rocket ride (mode 2)
        var rideText = Txt("RideScore", ui, "", false);
        var record = Txt("NewRecordText", ui, "New Record!", false);
        var boxes = Go("RideBoxes");
        var launcher = Go("Launcher", boxes.transform, 79.7f, -7.2f, 385.15f);
        launcher.Add<PhotonView>();
        var ride = Go("RocketRide").Add<RocketRideScript>();
        // Six boxes 20 m apart along x, from 79.7 down to -20.3, each 0.9 m below the launcher.
        // The deathY of -9 lies just under them.
        ride.Boxes = Enumerable.Range(0, 6).Select(i => Box(Go("Box", boxes.transform, 79.7f - 20 * i, -8.1f, 385.15f), 3, 1, 3).transform).ToArray();
        // Both texts start hidden.
        ride.RocketRideObjects = new[] { boxes, rideText.gameObject, record.gameObject };
        ride.actor = launcher.Add<Actor>();
        ride.Rocket = Resources.Load<GameObject>("RpgBullet");
        ride.ModeText = rideText;
        ride.NewRecordText = record.gameObject;
        ride.deathY = -9;

        // Managers, the IngameManager last: its Awake counts on the others being awake
        mm.spawnEnemies = Go("SpawnEnemies").Add<SpawnEnemies>();
        var script = Go("IngameScript").Add<IngameScript>();
        // The island serves as both the terrain and the grass terrain.
        script.terrain = script.GrassTerrain = ground;
        script.processingBehaviour = post;
        Set(script, "profile1", high);
        Set(script, "profile2", ultra);
        var imGo = Go("IngameManager", null, 278, 0, 278);
        imGo.Add<PhotonView>();
        // Added disabled.
        imGo.Add<MSSceneControllerFree>().enabled = false;
        var im = imGo.Add<IngameManager>();
        im.Camera = tpc;
        im.TimeText = time;
        im.Plane = plane.transform;
        Set(im, "stromImage", stormOverlay);
        im.MapCenter = mapCenter.transform;
        im.StormCylinder = storm.transform;
        im.ShowWhenJump = new[] { controls };
        // Starts hidden and JumpEvent hides it again. It is also listed in the end screen's Hides.
        var jump = Btn("Jump", ui, im.JumpBtnPress, false);
        im.JumpEvent.AddListener(() => jump.SetActive(false));
        Set(im, "JumpButton", jump);
        im.Scope = scope;
        // Toggles the scope based on the overlay's current active state.
        Btn("Scope", controls.transform, () => im.ScopeSetActive(!scope.gameObject.activeSelf));
        im.pivot = pivot.transform;
        im.clothItems = cloth;
        // Uses the first parachute model, so cloth must already hold the models from
        // RegisterPrefabs.
        im.ParachuteModelPrefab = cloth.ParachuteModels[0];
        im.terrain = ground;
        Set(im, "KillCamDisp", killCam);
        Btn("NextCam", killCam.transform, im.NextCam);
        Btn("PrevCam", killCam.transform, im.PrevCam);
        Set(im, "VehicleAutoCamera", autoCam);
        im.FallingTrail = Resources.Load<GameObject>("FallingTrail");
        im.ambient = ambient;
        im.WinGong = Resources.Load<GameObject>("WinGong");
        im.FireButton = fire;
        im.SpawnHelper = spawnHelper.transform;
        // Every bit set except bit 13, the layer Character puts its prefabs on.
        im.lm2 = ~(1 << 13);
        // Enter switches to the vehicle camera and shows ExitVehicle. ExitVehicle switches back
        // and hides itself.
        On(enter, im.VehicleCamera);
        On(enter, () => exit.SetActive(true));
        On(exit, im.PlayerCamera);
        On(exit, () => exit.SetActive(false));
        Set(esg, "Hides", new[] { controls, jump, scope.gameObject, exit });
    }

    // ---- prefabs and assets ----
    static GameObject Character(string name, string tag)
    {
        // Every character prefab sits on layer 13, with a 0.6 x 1.8 x 0.6 box centred 0.9 up so it
        // stands on its origin. Its body is a child with a skinned renderer and two levels of
        // detail, named name + "Lod0" and name + "Lod1".
        var p = Host.Prefab(name);
        p.tag = tag;
        p.layer = 13;
        Box(p, 0.6f, 1.8f, 0.6f, 0.9f);
        p.Add<Rigidbody>();
        p.Add<PhotonView>();
        var motor = p.Add<CharacterMotor>();
        p.Add<CharacterHealth>();
        p.Add<ThirdPersonController>();
        p.Add<Actor>();
        var body = Go("Body", p.transform);
        var skin = body.Add<SkinnedMeshRenderer>();
        skin.sharedMaterial = Mat(name + "Skin");
        skin.sharedMesh = new Mesh { name = name + "Lod0" };
        body.Add<LodScript>().SetLods(new[] { skin.sharedMesh, new Mesh { name = name + "Lod1" } });
        body.Add<Visibility>().characterMotor = motor;
        return p;
    }

    static GameObject Pickup(string name, int id)
    {
        var p = Host.Prefab(name);
        p.Add<PhotonView>();
        // weaponID is the item's index in WeaponItems.json, or -1 for the wood pickup.
        p.Add<PickUpWeapon>().weaponID = id;
        Box(p, 1, 0.5f, 1, 0.25f);
        Model(Go("Model", p.transform), name);
        return p;
    }

    /// <summary>
    /// Builds n prefabs named name0 to name{n-1}, each with an empty model of the same name.
    /// </summary>
    static GameObject[] Models(string name, int n) => Enumerable.Range(0, n).Select(i => { var g = Host.Prefab(name + i); Model(g, name + i); return g; }).ToArray();

    public static void RegisterPrefabs()
    {
        // Looks player prefabs. Each holds Looks hats 1.8 m up, at the top of the collider, and
        // Looks skin materials, so every hat and skin index below Looks exists on every look.
        for (int c = 0; c < Looks; c++)
        {
            var p = Character("Player" + c, "Player");
            p.Add<ResetOnDeath>();
            var sm = p.Add<SkinManager>();
            sm.Body = p.GetComponentInChildren<SkinnedMeshRenderer>(true);
            sm.Hats = Enumerable.Range(0, Looks).Select(i => Go("Hat" + i, p.transform, 0, 1.8f)).ToArray();
            sm.Skins = Enumerable.Range(0, Looks).Select(i => Mat("Skin" + i)).ToArray();
            Go("Grenade", p.transform, -0.3f, 1).Add<Grenade>();
        }
        Character("Enemy", "Enemy");
        var names = new HashSet<string>();
        // The file is read from a Resources folder under the program's base directory.
        var items = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "WeaponItems.json")))["Items"];
        for (int i = 0; i < items.Count; i++)
            if (names.Add((string)items[i]["name"]))
                Pickup((string)items[i]["name"], i);
        Pickup("Wood2", -1).Add<Rigidbody>();
        var bullet = Host.Prefab("RpgBullet");
        bullet.Add<PhotonView>();
        Model(Go("Rocket", bullet.transform), "Rocket");
        var proj = bullet.Add<Projectile>();
        // -1 sets every bit, so the mask takes in all layers.
        proj.layerMask = -1;
        proj.ImpactPrefab = Host.Prefab("Explosion");
        proj.ImpactPrefab.Add<Alert>();
        Model(Host.Prefab("Pine"), "Pine");
        Model(Host.Prefab("Oak"), "Oak");
        // Built like Btn, but with an empty label.
        var pick = Host.Prefab("PickUpButton");
        pick.Add<Image>();
        pick.Add<Button>();
        pick.Add<PickUpBtn>();
        Txt("Label", pick.transform, "");
        Host.Prefab("EventText").Add<Text>();
        Host.Prefab("EnemyPoint").Add<Image>().color = Color.red;
        Host.Prefab("WinGong").Add<AudioSource>();
        Host.Prefab("FallingTrail");
        // Four chain-saw and four parachute prefabs. The same instance stays in cloth for Build.
        cloth = ScriptableObject.CreateInstance<ClothItems>();
        cloth.ChainSawModels = Models("ChainSawModel", 4);
        cloth.ParachuteModels = Models("Parachute", 4);
        Host.AddAsset("ClothItems", cloth);
        // The assignment inside the call stores each profile both as an asset and in the static
        // field that Build reads.
        Host.AddAsset("PostProcessingHigh", high = ScriptableObject.CreateInstance<PostProcessingProfile>());
        Host.AddAsset("PostProcessingUltra", ultra = ScriptableObject.CreateInstance<PostProcessingProfile>());
    }
}

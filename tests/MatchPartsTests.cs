/*
 * Play-through tests for match features, each driving a simulated session from start to assertion.
 * Match stores the Mode preference inside World.Start's callback, optionally sets a quality level,
 * loads the Ingame scene and steps once. Jump keeps clicking the Jump button until a local player
 * exists. Tests then move the local player's transform directly, advance with Host.Step or
 * Host.Run, press keys or click objects by name, and check scene objects, UI text, materials and
 * written files. Mode 1 has a storm on the minimap while mode 0 has none, and mode 2 is the rocket
 * ride. Online tests start from World.Online with remote players and remove them through
 * PhotonHost.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

public class MatchPartsTests
{
    /// <summary>
    /// The preference is written inside the World.Start callback so it is already set when Ingame
    /// loads. A quality level is applied only for a non-negative argument, and before the load. The
    /// final Step means the scene has advanced once before the caller asserts anything.
    /// </summary>
    static void Match(int mode, int quality = -1)
    {
        World.Start(d => PlayerPrefs.SetInt("Mode", mode));
        if (quality >= 0)
            QualitySettings.SetQualityLevel(quality);
        World.Load("Ingame");
        Host.Step();
    }

    /// <summary>
    /// Clicks Jump up to 40 times and waits 0.5 between failed clicks, so it gives up after 20
    /// units of run time. Two steps follow, and a local player must then exist.
    /// </summary>
    static void Jump()
    {
        for (int i = 0; i < 40 && !Host.Click("Jump"); i++)
            Host.Run(0.5f);
        Host.Step();
        Host.Step();
        Assert.NotNull(CharacterMotor.myPlayer);
    }

    static GameObject Find(string path) => GameObject.Find(path);
    static Transform Me => CharacterMotor.myPlayerT;
    /// <summary>
    /// Enemies are the character motors tagged Enemy, returned as transforms in FindObjectsOfType
    /// order; tests that use Enemies[0] depend on that order.
    /// </summary>
    static Transform[] Enemies => UnityEngine.Object.FindObjectsOfType<CharacterMotor>().Where(m => m.tag == "Enemy").Select(m => m.transform).ToArray();
    /// <summary>
    /// The offsets apply along world x and z only, so y stays at the named object's own height.
    /// </summary>
    static Vector3 At(string name, float dx = 0, float dz = 0) => Find(name).transform.position + new Vector3(dx, 0, dz);

    // The first pixel's alpha of a PNG that EncodeToPNG wrote (one IDAT chunk, RGBA rows).
    static int Alpha(string png)
    {
        var b = File.ReadAllBytes(png);
        // Skipping 41 bytes passes the 8-byte signature, the 25-byte IHDR chunk (length, type, 13
        // data bytes, CRC) and the IDAT length and type, leaving the stream at the zlib data. This
        // holds only for files with a single IDAT right after IHDR.
        using var z = new ZLibStream(new MemoryStream(b, 41, b.Length - 41), CompressionMode.Decompress);
        // A row starts with one filter byte followed by RGBA bytes, so index 4 is the alpha of the
        // first pixel. EncodeToPNG writes rows from y = height - 1 downward, so this is the
        // texture's top row.
        var row = new byte[5];
        z.ReadExactly(row);
        return row[4];
    }

    /// <summary>
    /// Change in z euler angle from a to b, wrapped into 0..360. For example, 350 to 90 gives (90 -
    /// 350 + 360) % 360 = 100.
    /// </summary>
    static float Turn(Quaternion a, Quaternion b) => (b.eulerAngles.z - a.eulerAngles.z + 360) % 360;

    [Fact]
    public void Job23_Minimap()
    {
        Match(1);
        Jump();
        var mini = Find("MiniMap").transform;
        Assert.True(Find("MiniMap/StormCircle") != null && Find("MiniMap/StormBG") != null);
        // Mode 1 shows one marker per enemy, five in all.
        Assert.Equal(5, mini.Cast<Transform>().Count(c => c.name == "EnemyPoint(Clone)"));
        // Facing y 90 must turn the arrow to z 270, and the map offset expected below depends on
        // this position.
        Me.position = new Vector3(300, 10, 250);
        Me.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Assert.Equal(270, Find("Arrow").transform.eulerAngles.z, 1);
        var map = Find("Map").transform.localPosition;
        Assert.Equal(new Vector2(-2.2f, 2.8f), (Vector2)map);
        var storm = Find("StormCylinder").transform;
        // The storm marker sits at the storm's world x offset from the player times 0.1. For
        // example, a storm at x 350 would give 5.
        Assert.Equal((storm.position.x - 300) * 0.1f, Find("StormCircle").transform.localPosition.x, 3);
        // On the full map the minimap grows to 720 by 720, Map moves under Canvas, and the arrow
        // takes the negated map offset.
        World.Click("FullMap");
        Assert.NotNull(Find("CloseMap"));
        Assert.Equal(new Vector2(720, 720), ((RectTransform)mini).sizeDelta);
        Assert.Equal("Canvas", Find("Map").transform.parent.name);
        Assert.Equal(new Vector3(2.2f, -2.8f, 1), Find("Arrow").transform.localPosition);
        // Closing must undo every part of the full map: the 122 by 122 size, the MapMask parent
        // and a zeroed minimap position.
        World.Click("CloseMap");
        Assert.Null(Find("CloseMap"));
        Assert.Equal(new Vector2(122, 122), ((RectTransform)mini).sizeDelta);
        Assert.Equal("MapMask", Find("Map").transform.parent.name);
        Assert.Equal(Vector3.zero, mini.localPosition);
    }

    [Fact]
    public void Job24_RocketRide()
    {
        Match(2);
        Assert.Equal("0 Score", World.Text("RideScore"));
        Assert.Equal(6, Find("RideBoxes").transform.Cast<Transform>().Count(b => b.name == "Box"));
        // This spot on the ride track must earn one point within 3.5 and flag a new record on a
        // fresh session.
        Me.position = new Vector3(59.7f, -7.6f, 385.15f);
        Host.Run(3.5f);
        Assert.Equal("1 Score", World.Text("RideScore"));
        Assert.Equal("New Record!", World.Text("NewRecordText"));
        Assert.NotNull(Me.GetComponent<CharacterMotor>().RocketRide);
        Me.position = new Vector3(-5.3f, -7.6f, 385.15f);
        Host.Step();
        // After the player moves left, the boxes must shift with the player so that the leftmost
        // box lands at -60.3.
        Assert.Equal(-60.3f, UnityEngine.Object.FindObjectOfType<RocketRideScript>().Boxes.Min(b => b.position.x), 2);
        Host.Run(20);
        // After 20 of run time, no projectile may lag more than 41 behind the player along x.
        Assert.All(UnityEngine.Object.FindObjectsOfType<Projectile>(), r => Assert.True(r.transform.position.x > Me.position.x - 41));
        // Dropping to y -10 below the track must kill the player within a single step.
        Me.position = new Vector3(-5.3f, -10, 385.15f);
        Host.Step();
        Assert.False(CharacterMotor.myPlayer.IsAlive);
    }

    [Fact]
    public void Job25_Vehicles()
    {
        Match(0);
        var car = Find("Car").transform;
        Assert.Null(Find("Enter"));
        // Half a unit from the door, the Enter prompt must appear after 0.4.
        Me.position = At("Door", 0.5f);
        Host.Run(0.4f);
        World.Click("Enter");
        Host.Run(0.2f);
        var cam = Find("Main Camera").transform;
        Assert.Equal("CameraPivot", cam.parent.name);
        Assert.Equal(new Vector3(0, 0, -4), cam.localPosition);
        Assert.False(cam.GetComponent<ThirdPersonCamera>().enabled);
        Assert.Same(car, Find("VehicleCamera").GetComponent<AutoCam>().Target);
        // Leaving the vehicle must undo all the camera changes: the parent, ThirdPersonCamera and
        // the VehicleCamera object.
        World.Click("ExitVehicle");
        Assert.Null(cam.parent);
        Assert.True(cam.GetComponent<ThirdPersonCamera>().enabled);
        Assert.Null(Find("VehicleCamera"));
        Me.position = At("Door", 10);
        Host.Run(0.4f);
        Assert.Null(Find("Enter"));
        // Deactivating and reactivating the car must not stop the prompt from appearing again on
        // approach.
        car.gameObject.SetActive(false);
        car.gameObject.SetActive(true);
        Me.position = At("Door", 0.5f);
        Host.Run(0.4f);
        Assert.NotNull(Find("Enter"));
        // Standing on the car alone keeps the forced VehicleID. Once Tree0 is moved onto the same
        // spot, the ID is reset to -1.
        CharacterMotor.myPlayer.VehicleID = 3;
        Me.position = car.position;
        Host.Step();
        Assert.Equal(3, CharacterMotor.myPlayer.VehicleID);
        Find("Tree0").transform.position = car.position;
        Host.Step();
        Assert.Equal(-1, CharacterMotor.myPlayer.VehicleID);
    }

    [Fact]
    public void Job26_PotionAndScope()
    {
        Match(0);
        var potion = Find("Potion").GetComponent<PotionButton>();
        Assert.NotNull(Find("PotionTutorial"));
        CharacterMotor.myPlayer.Potion = 0;
        potion.Refresh();
        // Both expected values fit 1 + 0.5 × Potion, with 0 giving 1.00 and 3 giving 2.50.
        Assert.Equal("1.00", World.Text("Multiplier"));
        CharacterMotor.myPlayer.Potion = 3;
        potion.Refresh();
        Assert.Equal("2.50", World.Text("Multiplier"));
        CharacterMotor.myPlayer.isGigant = true;
        World.Click("Potion");
        Host.Run(5);
        // While the player is gigant, the button's fill must reach about half after 5; the
        // tolerance is one decimal place.
        Assert.Equal(0.5f, potion.GetComponent<Image>().fillAmount, 1);
        Assert.Equal(0.8f, Find("Potion/Icon").GetComponent<Image>().color.a, 3);
        CharacterMotor.myPlayer.isGigant = false;
        Host.Step();
        Assert.Null(Find("Potion"));
        var fire = Find("Fire");
        fire.SetActive(false);
        // The scope toggles both ways. The first click must activate Fire and show the overlay,
        // and the second must undo both.
        World.Click("Scope");
        Assert.True(fire.activeSelf && Find("ScopeOverlay") != null);
        World.Click("Scope");
        Assert.False(fire.activeSelf || Find("ScopeOverlay") != null);
        // After a reload the potion button returns but the tutorial does not, so the tutorial is
        // shown only once per session.
        World.Load("Ingame");
        Host.Step();
        Assert.NotNull(Find("Potion"));
        Assert.Null(Find("PotionTutorial"));
    }

    [Fact]
    public void Job27_EventsAndDisconnects()
    {
        // The player count includes the local player, so it is 2 with Bob online and 1 after he
        // leaves.
        var bob = World.Online("7|Bob")[0];
        Host.Run(1);
        Assert.Equal("2", World.Text("Players"));
        PhotonHost.RemoveRemotePlayer(bob);
        Host.Step();
        Assert.Equal("1", World.Text("Players"));
        Assert.Equal("Bob Disconnected", World.Text("Events/EventText(Clone)"));
        // A leaver must also gain an entry in DeathTimes under its ID.
        Assert.True(IngameManager.instance.DeathTimes.ContainsKey(bob.ID));
        PhotonNetwork.Disconnect();
        Host.Step();
        Host.Step();
        Assert.Equal("Menu", Host.SceneName);
        // Exactly one Host.Texts entry may mention DisconnectedPanel, and the message is the part
        // after ": ".
        Assert.Equal("Disconnected from the server", Assert.Single(Host.Texts(), t => t.Contains("DisconnectedPanel")).Split(": ")[1]);
    }

    [Fact]
    public void Job28_ToxicArea()
    {
        // Each pass steps once inside the toxic area and once 40 units outside it. The test
        // expects two passes to be survived and the third to kill.
        void Enter(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Me.position = At("ToxicArea");
                Host.Step();
                Me.position = At("ToxicArea", 40);
                Host.Step();
            }
        }
        World.Online();
        Jump();
        Enter(2);
        Assert.True(CharacterMotor.myPlayer.IsAlive);
        Enter(1);
        Assert.False(CharacterMotor.myPlayer.IsAlive);
        World.Load("Menu");
        // The next mode reached from the menu must tolerate three passes without the player dying.
        World.Click("NextMode");
        World.Click("Play");
        Host.Run(0.1f);
        Enter(3);
        Assert.True(CharacterMotor.myPlayer.IsAlive);
    }

    [Fact]
    public void Job29_LevelOfDetail()
    {
        Match(0);
        var house = Find("House");
        // The house must use Lod0 with its interior mesh at 30 away, but Lod1 with no interior
        // mesh at 100 away.
        Me.position = At("House", 0, -30);
        Host.Run(0.2f);
        Assert.Equal("HouseLod0", house.GetComponent<MeshFilter>().sharedMesh.name);
        Assert.NotNull(Find("House/Interior").GetComponent<MeshFilter>().sharedMesh);
        Me.position = At("House", 0, -100);
        Host.Run(0.2f);
        Assert.Equal("HouseLod1", house.GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Null(Find("House/Interior").GetComponent<MeshFilter>().sharedMesh);
    }

    [Fact]
    public void Job30_Screenshots()
    {
        // Starting the world returns the directory where the screenshots are expected.
        string dir = World.Start(), cwd = Directory.GetCurrentDirectory();
        Host.PressKey(KeyCode.T);
        Host.Step();
        Assert.Single(Directory.GetFiles(dir, "Pic*.png"));
        Screen.SetResolution(160, 90, false);
        // The working directory is switched for the capture clicks and restored in finally, so a
        // failing step does not leave later tests running in dir.
        Directory.SetCurrentDirectory(dir);
        try
        {
            World.Click("CaptureAll");
            Host.Run(0.1f);
            World.Click("CaptureIcon");
            Host.Step();
            // CaptureA.png is deleted before C is pressed, so finding it in the check below shows
            // that the C key wrote it again.
            File.Delete("CaptureA.png");
            Host.PressKey(KeyCode.C);
            Host.Run(0.1f);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
        foreach (var f in new[] { "CaptureA", "CaptureB", "Icon" })
            Assert.Equal(0, Alpha(Path.Combine(dir, f + ".png")));
        Assert.True(Find("CaptureB") != null && Find("CaptureA") == null);
        foreach (var f in Directory.GetFiles(dir, "Pic*.png"))
            File.Delete(f);
        // Pic files are cleared and Ingame is reloaded, to show that the T key still writes
        // exactly one picture after a scene load.
        World.Load("Ingame");
        Host.PressKey(KeyCode.T);
        Host.Step();
        Assert.Single(Directory.GetFiles(dir, "Pic*.png"));
    }

    [Fact]
    public void Job31_VisualHelpers()
    {
        Match(1);
        var sea = Find("Sea").GetComponent<Renderer>().material;
        var blades = Find("Blades").transform.rotation;
        var prop = Find("Propeller").transform.localRotation;
        float off = sea.GetTextureOffset("_MainTex").x;
        Host.Run(1);
        // Per 1 of run time, the sea offset must advance 0.1, the blades 100 degrees about z and
        // the propeller 60 degrees.
        Assert.Equal(0.1f, sea.GetTextureOffset("_MainTex").x - off, 3);
        Assert.Equal(100, Turn(blades, Find("Blades").transform.rotation), 1);
        Assert.Equal(60, Turn(prop, Find("Propeller").transform.localRotation), 1);
        Assert.Contains(Find("House").GetComponent<Renderer>().sharedMaterial.name, new[] { "HouseRed", "HouseBlue" });
        var sky = Find("Sky").GetComponent<Talteto.GradientSkyObject>();
        var mesh = sky.meshFilter.sharedMesh;
        // Changing the gradient keys must make the sky build a new mesh, whose first vertex colour
        // is the key at 0 (red).
        sky.gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.black, 0.5f), new GradientColorKey(Color.white, 1) }, sky.gradient.alphaKeys);
        Host.Step();
        Assert.NotSame(mesh, sky.meshFilter.sharedMesh);
        Assert.Equal(Color.red, sky.meshFilter.sharedMesh.colors[0]);
        Assert.True(Host.Click("Smile"));
        // Holding UpArrow for 50 steps must drive the wheel's _MotionAmount to 0.1.
        for (int i = 0; i < 50; i++)
        {
            Host.PressKey(KeyCode.UpArrow);
            Host.Step();
        }
        Assert.Equal(0.1f, Find("Wheel").GetComponent<Renderer>().material.GetFloat("_MotionAmount"), 3);
    }

    [Fact]
    public void Job32_InputHelpers()
    {
        Match(0);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Host.PressMouse(0);
        Host.Step();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var enemy = Enemies[0];
        var cam = Camera.main.transform;
        var motor = enemy.GetComponent<CharacterMotor>();
        // The enemy is placed 10 behind and then 10 in front of the camera. The visibility counter
        // must rise by one on entering view and fall back on leaving.
        enemy.position = cam.position - cam.forward * 10;
        Host.Step();
        int seen = motor._visibility;
        enemy.position = cam.position + cam.forward * 10;
        Host.Step();
        Assert.Equal(seen + 1, motor._visibility);
        enemy.position = cam.position - cam.forward * 10;
        Host.Step();
        Assert.Equal(seen, motor._visibility);
        var grenade = Me.GetComponentInChildren<Grenade>();
        // The grenade must be registered in GrenadeList.All and removed when the Menu scene loads.
        Assert.Contains(grenade, GrenadeList.All);
        World.Load("Menu");
        Assert.DoesNotContain(GrenadeList.All, g => ReferenceEquals(g, grenade));
    }

    [Fact]
    public void Minimap_MarkersClampToTheEdgeOnlyOnTheSmallMap()
    {
        Match(0);
        Assert.Null(Find("StormCircle"));
        var mm = Find("MiniMap").GetComponent<MiniMapScript>();
        Me.position = new Vector3(278, 0, 278);
        // Player-relative offsets scaled by 0.1 give (100,0), (-100,3), (2,100), (0,-100) and
        // (2,3). On the small map each axis is clamped to ±56 separately, so (-100,3) becomes
        // (-56,3) while (2,3) is left as it is.
        var offsets = new[] { new Vector2(1000, 0), new Vector2(-1000, 30), new Vector2(20, 1000), new Vector2(0, -1000), new Vector2(20, 30) };
        for (int i = 0; i < 5; i++)
            mm.enemies[i].position = new Vector3(278 + offsets[i].x, 0, 278 + offsets[i].y);
        Vector2[] Marks()
        {
            Host.Step();
            return mm.transform.Cast<Transform>().Where(c => c.name == "EnemyPoint(Clone)").Select(c => (Vector2)c.localPosition).ToArray();
        }
        Assert.Equal(new[] { new Vector2(56, 0), new Vector2(-56, 3), new Vector2(2, 56), new Vector2(0, -56), new Vector2(2, 3) }, Marks());
        World.Click("FullMap");
        // The full map applies the same 0.1 scale with no clamping.
        Assert.Equal(offsets.Select(v => v * 0.1f), Marks());
        World.Click("CloseMap");
        // After enemy 1 dies, its marker must disappear and the other four must keep their order.
        mm.enemies[1].GetComponent<CharacterHealth>().Deal(500, true, 0);
        Assert.Equal(new[] { new Vector2(56, 0), new Vector2(2, 56), new Vector2(0, -56), new Vector2(2, 3) }, Marks());
    }

    [Theory]
    [InlineData(2, "Enemy", 50, 0)]
    [InlineData(2, "Enemy", 56, 1)]
    [InlineData(5, "Enemy", 85, 0)]
    [InlineData(0, "Enemy", 5, 1)]
    [InlineData(5, "House", 70, 1)]
    [InlineData(0, "House", 60, 0)]
    public void Lod_ByDistanceLodBiasAndQuality(int quality, string who, float distance, int lod)
    {
        Match(0, quality);
        var target = who == "House" ? Find("House").transform : Enemies[0];
        var cam = Camera.main.transform;
        // Shifting the player by the camera's offset puts the camera distance units behind the
        // target along world -z, assuming that offset stays fixed.
        Me.position = target.position - (cam.position - Me.position) - Vector3.forward * distance;
        Host.Run(0.2f);
        var body = target.GetComponentInChildren<LodScript>();
        // Enemies use a skinned mesh, and the MeshFilter is the fallback used for the house.
        var mesh = body.GetComponent<SkinnedMeshRenderer>()?.sharedMesh ?? body.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(who + "Lod" + lod, mesh.name);
    }

    [Theory]
    [InlineData(-25, 0, -80.3f)]
    [InlineData(100, 0, -20.3f)]
    public void RocketRide_BoxesFollowThePlayer(float x, int sunk, float last)
    {
        Match(2);
        Me.position = new Vector3(x, -7.6f, 385.15f);
        Host.Step();
        var boxes = UnityEngine.Object.FindObjectOfType<RocketRideScript>().Boxes;
        Assert.Equal(sunk, boxes.Count(b => b.position.y < -200));
        Assert.Equal(last, boxes.Where(b => b.position.y > -9).Min(b => b.position.x), 2);
        // Boxes still above y -9 must be 20 apart. With none sunk, six boxes have 5 gaps, so the
        // lowest and highest x differ by 100.
        Assert.Equal(20 * (5 - sunk), boxes.Where(b => b.position.y > -9).Max(b => b.position.x) - last, 2);
    }

    [Fact]
    public void Leavers_AreCountedOutOnce_BeforeJumpingOrThroughTheirCharacter()
    {
        var r = World.Online("7|Bob", "8|Ann", "9|Cid");
        // Ann and Cid get characters and Bob does not, so leavers with and without a character are
        // both covered.
        foreach (var p in r.Skip(1))
            PhotonHost.Instantiate(p, "Player0", At("SpawnHelper"), Quaternion.identity, new object[] { 0, 0, 0, 0 });
        Jump();
        Assert.Equal("4", World.Text("Players"));
        PhotonHost.RemoveRemotePlayer(r[0]);
        PhotonHost.RemoveRemotePlayer(r[1]);
        Host.Step();
        // Removing Bob and Ann together must lower the count from 4 to 2, which counts each leaver
        // once.
        Assert.Equal("2", World.Text("Players"));
        // The sorted keys must be exactly the two leavers' IDs, with no duplicates.
        Assert.Equal(new[] { r[0].ID, r[1].ID }, IngameManager.instance.DeathTimes.Keys.Order());
        Assert.Equal(new[] { "Ann Disconnected", "Bob Disconnected" }, Find("Events").transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text));
        // A 500 hit credited to Cid must kill the local player, and the kill cam must show Cid
        // after 5.6.
        CharacterMotor.myPlayer.photonView.RPC("OnHitPhoton", PhotonTargets.All, Vector3.zero, 500f, r[2].ID);
        Host.Run(5.6f);
        Assert.Equal("9|Cid", World.Text("Canvas/KillCam"));

        r = World.Online("7|Bob");
        PhotonHost.Instantiate(r[0], "Player0", At("SpawnHelper"), Quaternion.identity, new object[] { 0, 0, 0, 0 });
        Jump();
        PhotonHost.RemoveRemotePlayer(r[0]);
        // If the only remote player leaves after the jump, the match must reach the win screen
        // with zero kills within 8.5.
        Host.Run(8.5f);
        Assert.Equal("0 kills!", World.Text("Win/Kills"));
    }
}

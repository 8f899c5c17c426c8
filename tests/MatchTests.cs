// Jobs 12-22: the online lobby and the match, driven through the example's scenes.
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the in-game scenes end to end through the World, Host and PhotonHost helpers. Each test
/// starts a match or an online session, advances simulated time with Host.Run or Host.Step, and
/// asserts on scene objects, UI texts and saved values.
/// </summary>
public class MatchTests
{
    /// <summary>
    /// Counter shared by every test and never reset. Each FreeSpot call moves 15 units further
    /// along x, so the first call gives (40, 400, 40) and the second (55, 400, 40), and two blasts
    /// never land near each other.
    /// </summary>
    static int spot;

    // A place where nothing else stands.
    static Vector3 FreeSpot() => new Vector3(40 + 15 * spot++, 400, 40);

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, which the asserts use to
    /// check that something is not shown.
    /// </summary>
    static GameObject Go(string n) => GameObject.Find(n);

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>
    /// Re-queried on each access, so a bot that dies drops out and Enemies[0] names the next living
    /// one; the kill loop in EndScreenPlaceAndRewardsPerMode relies on this.
    /// </summary>
    static CharacterMotor[] Enemies => All<CharacterMotor>().Where(m => m.tag == "Enemy" && m.IsAlive).ToArray();

    /// <summary>
    /// Null in Battle Royale (mode 1) until the local player has left the plane, either by Jump or
    /// later without it, as Job16_PlaneAndJump asserts.
    /// </summary>
    static CharacterMotor Me => CharacterMotor.myPlayer;

    /// <summary>
    /// Mode is written inside the World.Start setup callback, ahead of any caller setup, so the
    /// menu sees both. Quality is set after start, so it replaces whatever level the menu chose
    /// then. Play leads to the Loading scene, and the single Host.Step reaches Ingame, as
    /// Job06_Play asserts for the offline path.
    /// </summary>
    static void Match(int mode, Action<string> before = null, int quality = 3)
    {
        World.Start(d => { PlayerPrefs.SetInt("Mode", mode); before?.Invoke(d); });
        QualitySettings.SetQualityLevel(quality);
        World.Click("Play");
        Host.Step();
    }

    /// <summary>
    /// Creates a remote player's character, owned by that player, at a fixed point with four zero
    /// instantiation values. It returns the motor so spectating tests can compare it with the
    /// camera target.
    /// </summary>
    static CharacterMotor Spawn(PhotonPlayer p) =>
        PhotonHost.Instantiate(p, "Player0", new Vector3(278, 60, 278), Quaternion.identity, new object[] { 0, 0, 0, 0 }).GetComponent<CharacterMotor>();

    /// <summary>
    /// The rocket's actor decides who gets kill credit and who generates the explosion Alert. Timer
    /// 0 makes it go off on the next step, which Kill and the falloff tests rely on; tests that
    /// need flight set timer to 2 afterwards.
    /// </summary>
    static Projectile Blast(Vector3 at, Component by)
    {
        var p = PhotonNetwork.Instantiate("RpgBullet", at, Quaternion.identity, 0).GetComponent<Projectile>();
        p.actor = by.GetComponent<Actor>();
        p.timer = 0;
        return p;
    }

    // Takes the victim where nothing else stands and blasts it with the attacker's rocket.
    static void Kill(Component victim, Component by)
    {
        // The chained assignment moves the victim and returns the same spot, so the blast lands
        // exactly on it; one Host.Step is enough for the hit to count.
        var at = victim.transform.position = FreeSpot();
        Blast(at, by);
        Host.Step();
    }

    // A remote player's client reports its hit, as PUN delivers it.
    static void Hit(CharacterMotor victim, PhotonPlayer by) =>
        victim.photonView.RPC("OnHitPhoton", PhotonTargets.All, Vector3.zero, 500f, by.ID);

    /// <summary>
    /// Mode 5 is the online path. Play opens Lobby, Back returns to Menu, and a listed room appears
    /// only after a step. Joining it and then LeaveMatch ends in Menu with no room. A created room
    /// takes the typed name, starts with GameTime 6 and follows the GameTime field. Starting with a
    /// second player closes the room and shows 2:00 and 2 players.
    /// </summary>
    [Fact]
    public void Job12_OnlineLobby()
    {
        World.Start(d => PlayerPrefs.SetInt("Mode", 5));
        World.Click("Play");
        Assert.Equal("Lobby", Host.SceneName);
        World.Click("Back");
        Assert.Equal("Menu", Host.SceneName);
        World.Click("Play");
        PhotonHost.AddLobbyRoom("Far", 2);
        Host.Step();
        Assert.Equal("Far", World.Text("Content/Far/RoomNameText"));
        World.Click("Far");
        Assert.Equal("Far", PhotonNetwork.room.Name);
        Assert.NotNull(Go("CurrentRoomCanvas"));
        World.Click("LeaveMatch");
        Assert.Equal("Menu", Host.SceneName);
        Assert.Null(PhotonNetwork.room);
        World.Click("Play");
        Assert.True(Host.Type("RoomName", "Mine"));
        Assert.Equal("Mine", PlayerPrefs.GetString("RoomName"));
        World.Click("CreateRoom");
        Assert.Equal("Mine", PhotonNetwork.room.Name);
        Assert.Equal(6, PhotonNetwork.room.CustomProperties["GameTime"]);
        Assert.True(Host.Type("GameTime", "2"));
        Assert.Equal(2, PhotonNetwork.room.CustomProperties["GameTime"]);
        // The string is the remote player's id and name joined by a bar, the same form
        // World.Online takes.
        PhotonHost.AddRemotePlayer("7|Ann");
        World.Click("StartMatch");
        Assert.Equal("Ingame", Host.SceneName);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal("2:00", World.Text("Canvas/Time"));
        Assert.Equal("2", World.Text("Canvas/Players"));
    }

    /// <summary>
    /// A client that only joined a room follows the master: once the master loads level 3, one step
    /// puts this client in Ingame.
    /// </summary>
    [Fact]
    public void Job12_GuestsFollowTheMasterIntoTheMatch()
    {
        World.Start(d => PlayerPrefs.SetInt("Mode", 5));
        World.Click("Play");
        PhotonHost.AddLobbyRoom("Far", 2);
        Host.Step();
        World.Click("Far");
        PhotonHost.MasterLoadsLevel(3);
        Host.Step();
        Assert.Equal("Ingame", Host.SceneName);
    }

    /// <summary>
    /// Each row pairs a mode with a quality level. Mode 4 has no bots and a single player; the
    /// other modes have five bots. Timer, storm, plane and the missing player appear only in Battle
    /// Royale. Far clip is 650 at quality 0 and 1000 otherwise. Post processing runs only above
    /// quality 3, with the Ultra profile at 5. Example, row mode 1 quality 5: 6 players, 5 bots,
    /// pixel error 30, post processing on.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "Kill all the bots!", "6", 130)]
    [InlineData(1, 5, "Jump from the plane and be the last one standing!", "6", 30)]
    [InlineData(3, 2, null, "6", 100)]
    [InlineData(4, 4, "Build with wood you collect!", "1", 60)]
    public void Job13_MatchSetupPerMode(int mode, int quality, string tutorial, string players, int pixelError)
    {
        Match(mode, null, quality);
        bool royale = mode == 1;
        Assert.Equal("Ingame", Host.SceneName);
        Assert.Equal(tutorial, World.Text("Canvas/Tutorial"));
        Assert.Equal(players, World.Text("Canvas/Players"));
        Assert.Equal(mode == 4 ? 0 : 5, Enemies.Length);
        Assert.Equal(royale, World.Text("Canvas/Time") != null);
        Assert.Equal(royale, Go("StormCylinder") != null);
        Assert.Equal(royale, Go("Plane") != null);
        Assert.Equal(royale, Me == null);
        var ground = Go("Terrain").GetComponent<Terrain>();
        Assert.Equal(pixelError, ground.heightmapPixelError);
        Assert.Equal(quality == 0 ? 650 : 1000, Camera.main.farClipPlane);
        var post = Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        Assert.Equal(quality > 3, post.enabled);
        if (quality == 5)
            Assert.Same(Resources.Load("PostProcessingUltra"), post.profile);
        // Only modes with a tutorial text have it to close; CloseTutorial removes the text.
        if (tutorial != null)
        {
            World.Click("CloseTutorial");
            Assert.Null(World.Text("Canvas/Tutorial"));
        }
    }

    /// <summary>
    /// With a one-minute game time, the storm starts centered on MapCenter in x and z, 250 units
    /// below 1.22 (-248.78). By 30.5 s it has risen to 1.22 and the clock reads 0:29. A point 100
    /// units from the center is not on the storm. A player 200 units away gets the overlay and
    /// loses it again at the center.
    /// </summary>
    [Fact]
    public void Job14_Storm()
    {
        Match(1, d => PlayerPrefs.SetInt("gametime", 1));
        var storm = Go("StormCylinder").transform;
        var center = Go("MapCenter").transform.position;
        Assert.Equal("1:00", World.Text("Canvas/Time"));
        // The with-expression copies the storm position with y replaced, so only x and z are
        // compared.
        Assert.Equal(center, storm.position with { y = center.y });
        Assert.InRange((center - new Vector3(250, 1.22f, 250)).magnitude, 0, 142);
        Assert.Equal(-248.78f, storm.position.y, 0.01f);
        Host.Run(30.5f);
        Assert.Equal("0:29", World.Text("Canvas/Time"));
        Assert.Equal(1.22f, storm.position.y, 0.01f);
        Assert.False(IngameManager.isOnStorm(center + new Vector3(100, 50, 0)));
        // Jump first, so that a local player exists to be moved.
        World.Click("Jump");
        CharacterMotor.myPlayerT.position = center + new Vector3(0, 0, 200);
        Host.Step();
        Assert.NotNull(Go("StormOverlay"));
        CharacterMotor.myPlayerT.position = center;
        Host.Step();
        Assert.Null(Go("StormOverlay"));
    }

    /// <summary>
    /// Each table entry gives elapsed seconds, the expected x and z scale, and the height, all
    /// checked within 0.3. The cylinder rises 100 units every 6 s until 15 s, holds scale 528 from
    /// 15 to 18 s, then shrinks in stages to 0 by 61 s. Example: 0.9 × 704 = 633.6 at 6 s.
    /// </summary>
    [Fact]
    public void StormSizeSchedule()
    {
        Match(1, d => PlayerPrefs.SetInt("gametime", 1));
        var storm = Go("StormCylinder").transform;
        float t = 0;
        foreach (var (at, size, y) in new[] { (0f, 704f, -248.78f), (6, 633.6f, -148.78f), (15, 528, 1.22f), (18, 528, 1.22f), (24, 447.6f, 1.22f),
            (33, 328, 1.22f), (42, 240, 1.22f), (48, 200, 1.22f), (54, 91.2f, 1.22f), (57, 64, 1.22f), (59.4f, 23.68f, 1.22f), (61, 0, 1.22f) })
        {
            // Checkpoint times are cumulative, so only the gap since the last one is run; from 54
            // to 57 s that is 3 s.
            Host.Run(at - t);
            t = at;
            Assert.Equal(size, storm.localScale.x, 0.3f);
            Assert.Equal(size, storm.localScale.z, 0.3f);
            Assert.Equal(y, storm.position.y, 0.3f);
        }
        Assert.Equal("0:00", World.Text("Canvas/Time"));
    }

    /// <summary>
    /// Battle Royale starts with no spawn points or pickups. By 3.1 s exactly 130 pickups exist, 21
    /// of them Wood2 clones and all above y = -5. Twelve seconds later the count is unchanged.
    /// </summary>
    [Fact]
    public void Job15_Loot()
    {
        Match(1);
        Assert.Empty(All<WeaponSpawnPoint>());
        Assert.Empty(All<PickUpWeapon>());
        Host.Run(3.1f);
        var loot = All<PickUpWeapon>();
        Assert.Equal(130, loot.Length);
        Assert.Equal(21, loot.Count(p => p.name == "Wood2(Clone)"));
        Assert.All(loot, p => Assert.True(p.transform.position.y > -5));
        Host.Run(12);
        Assert.Equal(130, All<PickUpWeapon>().Length);
    }

    /// <summary>
    /// Saving Character 2 with Hat2 = 3 and Skin2 = 1 shows that the hat and skin keys carry the
    /// character index. The plane covers 7.5 units in its first second, and the jumper appears 1
    /// unit below it. The second match never clicks Jump: no player exists at 40 s, and one does by
    /// 45 s.
    /// </summary>
    [Fact]
    public void Job16_PlaneAndJump()
    {
        Match(1, d => { SaveSystem.SetInt("Character", 2); SaveSystem.SetInt("Hat2", 3); SaveSystem.SetInt("Skin2", 1); });
        var plane = Go("Plane").transform;
        Assert.Null(Go("Jump"));
        var from = plane.position;
        Host.Run(1);
        Assert.Equal(7.5f, (plane.position - from).magnitude, 0.2f);
        World.Click("Jump");
        Assert.Null(Go("Jump"));
        Assert.NotNull(Go("Canvas/Controls"));
        Assert.Equal("Player2(Clone)", Me.name);
        Assert.Equal(plane.position.y - 1, Me.transform.position.y, 0.2f);
        Assert.Equal(new[] { "Hat3" }, Me.GetComponent<SkinManager>().Hats.Where(h => h.activeSelf).Select(h => h.name));
        Assert.Equal("Skin1", Me.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
        Match(1);
        Host.Run(40);
        Assert.Null(Me);
        Host.Run(5);
        Assert.NotNull(Me);
    }

    /// <summary>
    /// After loot spawns and the player jumps, each gun's emission color and rarity follow the tier
    /// in its first instantiation value (0 Common, 1 Uncommon, 2 Rare). The pickup prompt appears
    /// at 2 units but not at 10, and not in build mode. With two different guns near, there is one
    /// button per gun, and choosing one destroys only that pickup. Wood (weaponID -1) is taken just
    /// by walking next to it.
    /// </summary>
    [Fact]
    public void Job17_Pickups()
    {
        Match(1);
        Host.Run(3.1f);
        World.Click("Jump");
        // One expected emission color per tier, indexed by instantiation data [0].
        var tint = new[] { new Color(0.0283018872f, 0.2735849f, 0), new Color(0, 0.190762758f, 0.443396211f), new Color(0.57547158f, 0.328876972f, 0.0950071067f) };
        var guns = All<PickUpWeapon>().Where(p => p.weaponID != -1).ToArray();
        foreach (var g in guns)
        {
            int tier = (int)g.GetComponent<PhotonView>().instantiationData[0];
            var m = g.GetComponentInChildren<Renderer>().sharedMaterial;
            Assert.Equal(tint[tier], m.GetColor("_EmissionColor"));
            Assert.Equal(new[] { "Common", "Uncommon", "Rare" }[tier], IngameScript.weaponItems.Items[g.weaponID].rarity);
        }
        var solid = All<Collider>();
        // Picks the most isolated gun, the one whose nearest other collider is farthest away,
        // which keeps other objects out of pickup range.
        var gun = guns.OrderBy(g => solid.Where(c => c.gameObject != g.gameObject).Min(c => (c.transform.position - g.transform.position).magnitude)).Last();
        var cam = Camera.main.transform;
        // Camera forward flattened to the ground plane and normalized, so moves along it stay
        // horizontal and the gun stays in view ahead.
        var ahead = (cam.forward with { y = 0 }).normalized;
        Me.transform.position = gun.transform.position - ahead * 2;
        Host.Run(0.6f);
        Assert.Equal(IngameScript.weaponItems.Items[gun.weaponID].replacedName, World.Text("Canvas/PickUps/PickUp/Label"));
        Me.transform.position -= ahead * 8;
        Host.Run(0.6f);
        Assert.Null(Go("PickUp"));
        Me.transform.position += ahead * 8;
        World.Click("BuildMode");
        Host.Run(0.6f);
        Assert.Null(Go("PickUp"));
        World.Click("BuildMode");
        Host.Run(0.6f);
        string Name(PickUpWeapon g) => IngameScript.weaponItems.Items[g.weaponID].replacedName;
        var other = guns.First(g => Name(g) != Name(gun));
        // Puts a differently named gun 1.5 units to the side, perpendicular to the view, so both
        // are in range at once.
        other.transform.position = gun.transform.position + Vector3.Cross(ahead, Vector3.up) * 1.5f;
        Host.Run(0.6f);
        // Single requires exactly one button whose text is the other gun's name; invoking its
        // onClick acts as a click on it.
        Go("Canvas/PickUps").transform.Cast<Transform>().Single(b => b.GetComponentInChildren<Text>().text == Name(other)).GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.Equal(other.weaponID, Me.Weapon);
        // Unity objects compare as false once destroyed, so this checks that only the chosen
        // pickup is gone.
        Assert.False(other);
        Assert.True(gun);
        Host.Step();
        World.Click("PickUp");
        Assert.Equal(gun.weaponID, Me.Weapon);
        Assert.Equal(-1, Me.Clip);
        Assert.False(gun);
        Host.Step();
        Assert.Null(Go("PickUp"));
        var wood = All<PickUpWeapon>().First(p => p.weaponID == -1);
        Me.transform.position = wood.transform.position + Vector3.right;
        Host.Run(0.6f);
        Assert.False(wood);
    }

    /// <summary>
    /// Added to a target to catch the OnHit message and keep the last Hit, so the test can check
    /// which object a projectile struck.
    /// </summary>
    class Struck : MonoBehaviour
    {
        public Hit Last;
        void OnHit(Hit h) => Last = h;
    }

    /// <summary>
    /// A rocket with timer 2 flies 10 units per second. From z 268 it is at 273 after 0.5 s, and by
    /// 1 s it has exploded near z 277.7 against the foe at 278. That kills the foe with Me's view
    /// ID as killer, raises Kills to 1 and drops Players from 6 to 5. A rocket in open air lasts
    /// between 1.9 and 2.1 s. A bullet with no impact prefab reports its target through OnHit and
    /// leaves it alive.
    /// </summary>
    [Fact]
    public void Job18_Projectiles()
    {
        Match(0);
        var foe = Enemies[0];
        foe.transform.position = new Vector3(278, 300, 278);
        var p = Blast(new Vector3(278, 300.9f, 268), Me);
        p.timer = 2;
        p.Direction = Vector3.forward;
        Host.Run(0.5f);
        Assert.Equal(273, p.transform.position.z, 0.1f);
        Assert.True(foe.IsAlive);
        Host.Run(0.5f);
        Assert.False(p);
        Assert.False(foe.IsAlive);
        Assert.Equal(Me.photonView.viewID, foe.GetComponent<CharacterHealth>().killerID);
        Assert.Equal("1", World.Text("Canvas/Kills"));
        Assert.Equal("5", World.Text("Canvas/Players"));
        var boom = Go("Explosion(Clone)");
        Assert.Equal(277.7f, boom.transform.position.z, 0.3f);
        Assert.Same(Me.GetComponent<Actor>(), boom.GetComponent<Alert>().Generator);
        p = Blast(new Vector3(0, 300, 0), Me);
        p.timer = 2;
        p.Direction = Vector3.right;
        Host.Run(1.9f);
        Assert.True(p);
        Host.Run(0.2f);
        Assert.False(p);
        // One Alert per rocket explosion so far.
        Assert.Equal(2, All<Alert>().Length);
        var bullet = Blast(new Vector3(278, 500.9f, 268), Me);
        bullet.ImpactPrefab = null;
        bullet.Direction = Vector3.forward;
        var target = Enemies[0];
        target.transform.position = new Vector3(278, 500, 278);
        var struck = target.gameObject.AddComponent<Struck>();
        Host.Run(1.2f);
        Assert.False(bullet);
        Assert.Same(target.gameObject, struck.Last.Target);
        Assert.True(target.IsAlive);
    }

    /// <summary>
    /// Three bots are moved apart and blasted from 2, 4.2 and 0.5 units. The first drops to 25
    /// health, the second is out of reach at 100, and the one retagged DS is untouched even at 0.5.
    /// Players still shows 6 since nobody died. A tree blasted at 1 unit loses 69.75 of its 150
    /// health (80.25 left, fill 0.535); a blast at 3 units takes a further 23.25.
    /// </summary>
    [Fact]
    public void ExplosionFallsOffWithDistance()
    {
        Match(0);
        var foes = Enemies;
        var tree = Go("Tree3");
        foreach (var (foe, d, tag, left) in new[] { (foes[0], 2f, "Enemy", 25f), (foes[1], 4.2f, "Enemy", 100), (foes[2], 0.5f, "DS", 100) })
        {
            foe.tag = tag;
            var at = foe.transform.position = FreeSpot();
            Blast(at + new Vector3(d, 0, 0), Me);
            Host.Step();
            Assert.Equal(left, foe.GetComponent<CharacterHealth>().Health, 0.01f);
        }
        Assert.Equal("6", World.Text("Canvas/Players"));
        Blast(tree.transform.position + new Vector3(0, 0, 1), Me);
        Host.Step();
        Assert.Equal(80.25f / 150, Go("TreeHealth").GetComponent<Image>().fillAmount, 0.001f);
        Blast(tree.transform.position + new Vector3(0, 0, 3), Me);
        Host.Step();
        Assert.Equal(80.25f - 23.25f, Go("TreeHealth").GetComponent<Image>().fillAmount * 150, 0.01f);
    }

    /// <summary>
    /// In mode 4 the main terrain holds 12 placed trees and Woods holds 4. A nearby blast shrinks
    /// Tree5 to 0.79–0.9 scale, swaps in the odd-id Oak impostor with green 0.9, and shows 0.535
    /// health. After 1.1 s the scale is back to 1 and terrain tree 5 is sunk below -100. Repair
    /// restores all 12, and a blast right on the tree destroys it.
    /// </summary>
    [Fact]
    public void Job19_Trees()
    {
        Match(4);
        var data = Go("Terrain").GetComponent<Terrain>().terrainData;
        Assert.Equal(12, data.treeInstances.Count(t => t.position != Vector3.zero));
        Assert.Equal(4, Go("Woods").GetComponent<Terrain>().terrainData.treeInstances.Count(t => t.position != Vector3.zero));
        int id = 5;
        var tree = Go("Tree" + id);
        var at = tree.transform.position;
        Blast(at + Vector3.right, Me);
        Host.Step();
        Assert.InRange(tree.transform.localScale.x, 0.79f, 0.9f);
        Assert.Equal(id % 2 == 0 ? "PineImpostor" : "OakImpostor", tree.GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Equal(0.9f, tree.GetComponent<MeshRenderer>().material.color.g, 0.001f);
        Assert.Equal(0.535f, Go("Canvas/TreeHealth").GetComponent<Image>().fillAmount, 0.001f);
        Host.Run(1.1f);
        Assert.Equal(1, tree.transform.localScale.x, 0.01f);
        Assert.True(data.treeInstances[id].position.y < -100);
        Go("Terrain").GetComponent<ManageShadowOnTerrain>().Repair();
        Assert.Equal(12, data.treeInstances.Count(t => t.position != Vector3.zero));
        // Terrain tree heights are expected as (y + 20) / 60, so a tree at y = 40 is stored at
        // 1.0.
        Assert.Equal((at.y + 20) / 60, data.treeInstances[id].position.y, 0.001f);
        Host.Run(1);
        Assert.Null(Go("Canvas/TreeHealth"));
        Blast(at, Me);
        Host.Step();
        Assert.False(tree);
    }

    /// <summary>
    /// House and Roof share lightmap 1 and its scale offset without Roof having SetLightmapIndex.
    /// Two blasts on Tree2 swap in a new lightmap texture whose 3×3 pixels around the tree are
    /// (0.9, 0.9, 0.8). Tree7's pixel stays at 0.3, and the old texture keeps its value. Setting
    /// the tool's private apply flag blackens pixel (7, 9) of lightmap 2.
    /// </summary>
    [Fact]
    public void Job20_Lightmaps()
    {
        Match(4);
        Assert.Equal(1, Go("House").GetComponent<MeshRenderer>().lightmapIndex);
        Assert.Equal(1, Go("Roof").GetComponent<MeshRenderer>().lightmapIndex);
        Assert.Null(Go("Roof").GetComponent<SetLightmapIndex>());
        Assert.Equal(Go("House").GetComponent<MeshRenderer>().realtimeLightmapScaleOffset, Go("Roof").GetComponent<MeshRenderer>().realtimeLightmapScaleOffset);
        Texture2D Map() => LightmapSettings.lightmaps[0].lightmapColor;
        var old = Map();
        // Maps a world coordinate to a lightmap pixel, 256 pixels across 556 units: x = 278 gives
        // 128.
        int Px(float v) => Mathf.RoundToInt(v * 256 / 556);
        var a = Go("Tree2").transform.position;
        var b = Go("Tree7").transform.position;
        Assert.Equal(0.3f, old.GetPixel(Px(a.x), Px(a.z)).r, 0.001f);
        Blast(a, Me);
        Host.Step();
        Blast(a, Me);
        Host.Run(0.6f);
        Assert.NotSame(old, Map());
        for (int x = -1; x <= 1; x++)
            for (int z = -1; z <= 1; z++)
                Assert.Equal(new Color(0.9f, 0.9f, 0.8f), Map().GetPixel(Px(a.x) + x, Px(a.z) + z));
        Assert.Equal(0.3f, Map().GetPixel(Px(b.x), Px(b.z)).r, 0.001f);
        Assert.Equal(0.3f, old.GetPixel(Px(a.x), Px(a.z)).r, 0.001f);
        var tool = Go("LightmapTool").GetComponent<SetpixelShadow>();
        // The apply field is private, so reflection sets it; one step then lets the tool act.
        typeof(SetpixelShadow).GetField("apply", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tool, true);
        Host.Step();
        Assert.Equal(Color.black, LightmapSettings.lightmaps[2].lightmapColor.GetPixel(7, 9));
    }

    /// <summary>
    /// In mode 0, killing a bot shows 1 kill. Dying to a bot's rocket brings the end screen between
    /// 2.9 and 3.1 s, placed #5 with four bots still alive, 0 wam and 10 wax saved, and the
    /// controls hidden. HideEndScreen closes it, Reset reloads Ingame with the tutorial, and after
    /// a later death Menu returns to the menu.
    /// </summary>
    [Fact]
    public void Job21_DeathAndEndOfMatch()
    {
        Match(0);
        Kill(Enemies[0], Me);
        Assert.Equal("1", World.Text("Canvas/Kills"));
        Kill(Me, Enemies[0]);
        Assert.Null(Go("Canvas/Reset"));
        Host.Run(2.9f);
        Assert.Null(Go("EndScreen"));
        Host.Run(0.2f);
        Assert.Equal("#5", World.Text("Lose/Place"));
        Assert.Equal("1 kills!", World.Text("Lose/Kills"));
        Assert.Equal(0, SaveSystem.GetInt("wam"));
        Assert.Equal(10, SaveSystem.GetInt("wax"));
        Assert.Null(Go("Canvas/Controls"));
        World.Click("HideEndScreen");
        Assert.Null(Go("EndScreen"));
        World.Click("Reset");
        Host.Run(0.1f);
        Assert.Equal("Ingame", Host.SceneName);
        Assert.Equal("Kill all the bots!", World.Text("Canvas/Tutorial"));
        Kill(Me, Enemies[0]);
        Host.Run(3.1f);
        World.Click("Menu");
        Assert.Equal("Menu", Host.SceneName);
    }

    /// <summary>
    /// Each row scores some kills and dies by its own rocket unless all five bots are dead. It then
    /// checks the end screen text, wam, wax and, in mode 3, infinityrecord = max(kills, record).
    /// Example, row (3, 2, 0, 5): 2 kills against a record of 5 show "5 kills!" under NoRecord and
    /// keep 5. Only the five-kill row plays the win gong, and the mode 2 row earns nothing.
    /// </summary>
    [Theory]
    [InlineData(0, 5, 0, 0, "Win/Kills", "5 kills!", 5, 80)]
    [InlineData(3, 2, 0, 0, "NewRecord/Record", "0 kills!", 1, 20)]
    [InlineData(3, 2, 0, 5, "NoRecord/Record", "5 kills!", 1, 20)]
    [InlineData(2, 0, 0, 0, null, null, 0, 0)]
    public void EndScreenPlaceAndRewardsPerMode(int mode, int kills, float wait, int record, string path, string text, int coins, int xp)
    {
        Match(mode, d => SaveSystem.SetInt("infinityrecord", record));
        for (int i = 0; i < kills; i++)
            Kill(Enemies[0], Me);
        Host.Run(wait);
        if (kills < 5)
            Kill(Me, Me);
        Host.Run(3.1f);
        Assert.NotNull(Go("EndScreen"));
        Assert.Equal(text, path == null ? null : World.Text(path));
        Assert.Equal(coins, SaveSystem.GetInt("wam"));
        Assert.Equal(xp, SaveSystem.GetInt("wax"));
        Assert.Equal(mode == 3 ? Math.Max(kills, record) : 0, SaveSystem.GetInt("infinityrecord"));
        Assert.Equal(kills == 5, Go("WinGong(Clone)") != null);
    }

    /// <summary>
    /// Three remote players joined through World.Online get characters. After Bob's client reports
    /// a hit on the jumped player, the kill cam appears between 5.4 and 5.6 s on Bob's character.
    /// NextCam goes to Cid, then wraps to Ann, and PrevCam returns to Cid. When Cid dies, the
    /// camera moves to Ann within 3 s. The ShowWinner RPC shows the name after the bar and plays
    /// the gong.
    /// </summary>
    [Fact]
    public void Job22_Spectating()
    {
        var r = World.Online("2|Ann", "3|Bob", "4|Cid");
        var them = r.Select(Spawn).ToArray();
        Host.Run(1);
        World.Click("Jump");
        Host.Step();
        Hit(Me, r[1]);
        Host.Run(5.4f);
        Assert.Null(Go("Canvas/KillCam"));
        Host.Run(0.2f);
        Assert.Equal("3|Bob", World.Text("Canvas/KillCam"));
        var cam = Camera.main.GetComponent<ThirdPersonCamera>();
        Assert.Same(them[1], cam.Target);
        World.Click("NextCam");
        Assert.Same(them[2], cam.Target);
        World.Click("NextCam");
        Assert.Same(them[0], cam.Target);
        World.Click("PrevCam");
        Assert.Equal("4|Cid", World.Text("Canvas/KillCam"));
        Hit(them[2], r[0]);
        Host.Run(3);
        Assert.Same(them[0], cam.Target);
        Assert.Null(Go("Canvas/Winner"));
        IngameManager.instance.GetComponent<PhotonView>().RPC("ShowWinner", PhotonTargets.All, "2|Ann");
        Assert.Equal("Ann Wins!", World.Text("Canvas/Winner"));
        Assert.NotNull(Go("WinGong(Clone)"));
    }

    /// <summary>
    /// Killing Ann records her id 2 in DeathTimes. When Bob then kills the player, the end screen
    /// shows #2 with 1 kill, 2 wam and 20 wax, and back in the menu no disconnect panel shows. In a
    /// new session with only Ann, after she is removed the player appears between 4.9 and 5.1 s
    /// without Jump. The player then wins with 0 kills, saving multirecord 1, wam 3 and wax 30.
    /// </summary>
    [Fact]
    public void OnlinePlacingByDeathTimes()
    {
        var r = World.Online("2|Ann", "3|Bob");
        var them = r.Select(Spawn).ToArray();
        Host.Run(1);
        World.Click("Jump");
        Host.Step();
        Assert.Equal("3", World.Text("Canvas/Players"));
        Kill(them[0], Me);
        Assert.Equal(new[] { 2 }, IngameManager.instance.DeathTimes.Keys);
        Host.Run(1);
        Hit(Me, r[1]);
        Host.Run(3.1f);
        Assert.Equal("#2", World.Text("Lose/Place"));
        Assert.Equal("1 kills!", World.Text("Lose/Kills"));
        Assert.Equal(2, SaveSystem.GetInt("wam"));
        Assert.Equal(20, SaveSystem.GetInt("wax"));
        World.Click("Menu");
        Host.Step();
        Assert.Equal("Menu", Host.SceneName);
        Assert.Null(World.Text("DisconnectedPanel(Clone)/Label"));
        r = World.Online("2|Ann");
        PhotonHost.RemoveRemotePlayer(r[0]);
        Host.Run(4.9f);
        Assert.Null(Me);
        Host.Run(0.2f);
        Assert.NotNull(Me);
        Host.Run(3.1f);
        Assert.Equal("0 kills!", World.Text("Win/Kills"));
        Assert.Equal(1, SaveSystem.GetInt("multirecord"));
        Assert.Equal(3, SaveSystem.GetInt("wam"));
        Assert.Equal(30, SaveSystem.GetInt("wax"));
    }
}

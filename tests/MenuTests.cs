/*
 * Checks the menu scene's behaviour from the player's side. Each test starts a fresh world,
 * sometimes with a setup callback. It then clicks buttons by name, types into fields, moves
 * sliders and advances time with Host.Run and Host.Step. Results are read back as UI text at
 * object paths and as values saved through PlayerPrefs and SaveSystem. Loading Menu again shows
 * what survives a reload. Memory set through Host.SetMemory decides the first-run quality level,
 * and StartTime, saved as a round-trip date, drives the daily reward.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Round-trip ("O") text of today's date shifted by whole days; saving Day(-2) as StartTime
    /// gives a last start two days ago.
    /// </summary>
    static string Day(int days) => DateTime.Today.AddDays(days).ToString("O");

    static string Money => World.Text("MoneyPanel/Money");

    /// <summary>
    /// The selected quality button is the one whose Outline is enabled; the tests expect exactly
    /// one lit at a time.
    /// </summary>
    static bool Lit(int quality) => GameObject.Find("Quality" + quality).GetComponent<Outline>().enabled;

    /// <summary>
    /// With 900 MB the first run picks quality 0 at 1152×648 and shows the RAM warning. The
    /// Disconnected flag shows its panel once and is then cleared, so a reload shows nothing. A
    /// last start two days ago sets Daily to 1 and raises the reward alert, and the reload does not
    /// count the day again. The default slots are 4, 11, 2, 51, 40, 21.
    /// </summary>
    [Fact]
    public void Job01_MenuStart()
    {
        World.Start(d => { Host.SetMemory(900); SaveSystem.SetString("StartTime", Day(-2)); MenuScript.Disconnected = true; });
        Assert.Equal("| Main |", World.Text("MenuName"));
        Assert.NotNull(World.Text("NotEnoughRamPanel(Clone)/Label"));
        Assert.NotNull(World.Text("DisconnectedPanel(Clone)/Label"));
        Assert.False(MenuScript.Disconnected);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal((1152, 648), (Screen.width, Screen.height));
        Assert.Equal(new[] { 4, 11, 2, 51, 40, 21 }, Enumerable.Range(0, 6).Select(i => PlayerPrefs.GetInt("inventory" + i)));
        Assert.Equal("Character 0", World.Text("MenuCharacter0(Clone)/Label"));
        Assert.Equal(1, SaveSystem.GetInt("Daily"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardOpened"));
        Assert.Equal("!", World.Text("OpenDailyReward/RewardAlert"));
        World.Load("Menu");
        Assert.Equal(1, SaveSystem.GetInt("Daily"));
        Assert.Null(World.Text("DisconnectedPanel(Clone)/Label"));
        Assert.Equal((1152, 648), (Screen.width, Screen.height));
    }

    /// <summary>
    /// Winnings of 50 wam and 30 wax reach save.json on load but are paid out only after a delay.
    /// Money shows 50 between 0.9 and 1.1 s, clearing wam and showAds, and XP reaches 30 a second
    /// later, clearing wax. Console output is captured to check that the default ad is logged
    /// exactly once and not before 0.9 s.
    /// </summary>
    [Fact]
    public void Job02_WinningsPaidOnReturn()
    {
        string dir = World.Start();
        SaveSystem.SetInt("wam", 50);
        SaveSystem.SetInt("wax", 30);
        PlayerPrefs.SetInt("showAds", 1);
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        World.Load("Menu");
        Assert.Contains("\"wam\":50", File.ReadAllText(Path.Combine(dir, "save.json")));
        Assert.Equal("0", Money);
        Host.Run(0.9f);
        Assert.DoesNotContain("Ads: default ad", log.ToString());
        Host.Run(0.2f);
        Assert.Equal(("50", "0 XP"), (Money, World.Text("MoneyPanel/Xp")));
        Assert.Equal((0, 0), (SaveSystem.GetInt("wam"), PlayerPrefs.GetInt("showAds")));
        Host.Run(1);
        Assert.Equal(("50", "30 XP"), (Money, World.Text("MoneyPanel/Xp")));
        Assert.Equal(0, SaveSystem.GetInt("wax"));
        // Restored before the last assert, so output goes back to the real console even when that
        // assert fails.
        Console.SetOut(console);
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("Ads: default ad"));
    }

    /// <summary>
    /// With DailyRewardOpened set, both alerts show "!". Select Weapons hides the mode selector and
    /// the Play button. Once Get More, Daily Reward and Shop have each been opened from Main, both
    /// alerts are gone, also after a reload.
    /// </summary>
    [Fact]
    public void Job03_MenuNavigation()
    {
        World.Start(d => PlayerPrefs.SetInt("DailyRewardOpened", 1));
        Assert.Equal("!", World.Text("OpenGetMore/InstagramAlert"));
        Assert.Equal("!", World.Text("OpenDailyReward/RewardAlert"));
        World.Click("OpenSelectWeapons");
        Assert.Equal("| Select Weapons |", World.Text("MenuName"));
        Assert.NotNull(World.Text("Slot0/Name"));
        Assert.Null(World.Text("GameMode"));
        Assert.False(Host.Click("Play"));
        foreach (var (menu, title) in new[] { ("GetMore", "| Get More |"), ("DailyReward", "| Daily Reward |"), ("Shop", "| Shop |") })
        {
            World.Click("OpenMain");
            World.Click("Open" + menu);
            Assert.Equal(title, World.Text("MenuName"));
        }
        World.Click("OpenMain");
        Assert.NotNull(World.Text("GameMode"));
        Assert.Null(World.Text("InstagramAlert"));
        Assert.Null(World.Text("RewardAlert"));
        World.Load("Menu");
        Assert.Null(World.Text("InstagramAlert"));
        Assert.Null(World.Text("RewardAlert"));
    }

    /// <summary>
    /// Picking an item only previews it; Equip saves it. Hat and skin keys carry the character
    /// index (Hat2, Skin2). A chainsaw preview hides the character label and places a model at
    /// ChainSawPos, and choosing a parachute clears that model. GetInt with a default of -1 shows
    /// that each key was actually written.
    /// </summary>
    [Fact]
    public void Job04_Shop()
    {
        World.Start();
        World.Click("OpenShop");
        World.Click("Characters");
        World.Click("Item2");
        Assert.Equal("Character 2", World.Text("MenuCharacter2(Clone)/Label"));
        Assert.Null(World.Text("MenuCharacter0(Clone)/Label"));
        Assert.Equal(0, SaveSystem.GetInt("Character"));
        World.Click("Equip");
        Assert.Equal(2, SaveSystem.GetInt("Character"));
        World.Click("Hats");
        World.Click("Item1");
        Assert.Equal("Hat 1", World.Text("MenuCharacter2(Clone)/Hat1"));
        Assert.Null(World.Text("MenuCharacter2(Clone)/Hat0"));
        World.Click("Equip");
        World.Click("Skins");
        World.Click("Item3");
        World.Click("Equip");
        Assert.Equal("Skin3", UnityEngine.Object.FindObjectOfType<SkinManager>().Body.sharedMaterial.name);
        World.Click("ChainSaws");
        World.Click("Item1");
        Assert.Null(World.Text("MenuCharacter2(Clone)/Label"));
        Assert.Equal("ChainSawModel1(Clone)", GameObject.Find("ChainSawPos").transform.GetChild(0).name);
        World.Click("Equip");
        World.Click("Parachutes");
        World.Click("Item0");
        World.Click("Equip");
        Assert.Equal(0, GameObject.Find("ChainSawPos").transform.childCount);
        Assert.Equal("Parachute0(Clone)", GameObject.Find("ParachutePos").transform.GetChild(0).name);
        World.Click("HideItem");
        Assert.Equal("Character 2", World.Text("MenuCharacter2(Clone)/Label"));
        Assert.Equal(new[] { 2, 1, 3, 1, 0 }, new[] { "Character", "Hat2", "Skin2", "ChainS", "Para" }.Select(k => SaveSystem.GetInt(k, -1)));
        World.Load("Menu");
        Assert.Equal("Character 2", World.Text("MenuCharacter2(Clone)/Label"));
    }

    /// <summary>
    /// The mode label starts on Battle Royale (mode 1). NextMode steps through 3, 4, 0, 1, and each
    /// step saves Mode. Only mode 3 shows a record, here the stored 7.
    /// </summary>
    [Fact]
    public void Job05_ModeSelection()
    {
        World.Start(d => SaveSystem.SetInt("infinityrecord", 7));
        Assert.Equal("模式: 大逃杀", World.Text("ModeSelect/GameMode"));
        Assert.Equal("Battle Royale", World.Text("ModeSelect/Mode1"));
        var seen = new[] { 3, 4, 0, 1 }.Select(m =>
        {
            World.Click("NextMode");
            // Exactly one listed text comes from a ModeSelect/Mode object; the last part of its
            // path names the current mode.
            Assert.Equal("Mode" + m, Host.Texts().Single(t => t.Contains("ModeSelect/Mode")).Split(": ")[0].Split('/').Last());
            return PlayerPrefs.GetInt("Mode") + " " + World.Text("ModeSelect/GameMode") + " " + World.Text("ModeSelect/Record");
        }).ToArray();
        Assert.Equal(new[] { "3 模式: 无尽之战 记录: 7 击杀", "4 模式: 建筑 ", "0 模式: 玩家对决机器人 ", "1 模式: 大逃杀 " }, seen);
    }

    /// <summary>
    /// The default mode goes through Loading with PUN in offline mode and reaches Ingame after a
    /// step; mode 5 opens Lobby with offline mode off.
    /// </summary>
    [Fact]
    public void Job06_Play()
    {
        World.Start();
        World.Click("Play");
        Assert.Equal("Loading", Host.SceneName);
        Assert.True(PhotonNetwork.offlineMode);
        Host.Step();
        Assert.Equal("Ingame", Host.SceneName);
        World.Start(d => PlayerPrefs.SetInt("Mode", 5));
        World.Click("Play");
        Assert.Equal("Lobby", Host.SceneName);
        Assert.False(PhotonNetwork.offlineMode);
    }

    /// <summary>
    /// Slot 2 starts with item 2. Choosing weapon 7 shows its damage in the list, then the details
    /// panel with its localized labels. SelectWeapon closes the panel and saves 7 as inventory2.
    /// EmptySlot saves -1 and shows Empty, and the title stays on Select Weapons.
    /// </summary>
    [Fact]
    public void Job07_WeaponLoadout()
    {
        World.Start();
        var items = Resources.Load<WeaponItems>("WeaponItems").Items;
        World.Click("OpenSelectWeapons");
        Assert.Equal(items[2].replacedName, World.Text("Slot2/Name"));
        World.Click("Slot2");
        Assert.Equal("Damage: " + items[7].damage, World.Text("Weapon7/Damage"));
        World.Click("Weapon7");
        Assert.Equal(items[7].replacedName, World.Text("DetailsPanel/Name"));
        Assert.Equal("伤害: " + items[7].damage, World.Text("DetailsPanel/Damage"));
        Assert.Equal("弹夹大小: " + items[7].magsize, World.Text("DetailsPanel/ClipSize"));
        Assert.Equal("开火频率: " + items[7].firerate, World.Text("DetailsPanel/FireRate"));
        World.Click("SelectWeapon");
        Assert.Null(World.Text("DetailsPanel/Name"));
        Assert.Equal(7, PlayerPrefs.GetInt("inventory2"));
        Assert.Equal(items[7].replacedName, World.Text("Slot2/Name"));
        World.Click("Slot3");
        World.Click("EmptySlot");
        Assert.Equal(-1, PlayerPrefs.GetInt("inventory3"));
        Assert.Equal("Empty", World.Text("Slot3/Name"));
        Assert.Equal("| Select Weapons |", World.Text("MenuName"));
    }

    /// <summary>
    /// Takes the first item of each rarity and checks its rank label, both in the list and in the
    /// details panel. The last item is marked Coming soon and cannot be selected, so slot 0 keeps
    /// its default 4.
    /// </summary>
    [Fact]
    public void WeaponDetails_RarityNamesAndComingSoon()
    {
        World.Start();
        var items = Resources.Load<WeaponItems>("WeaponItems").Items;
        World.Click("OpenSelectWeapons");
        World.Click("Slot0");
        foreach (var (rarity, shown) in new[] { ("Common", "Low"), ("Uncommon", "Medium"), ("Rare", "High"), ("Epic", "Ultra"), ("Legendary", "Gold") })
        {
            int id = Array.FindIndex(items, i => i.rarity == rarity);
            Assert.Equal(shown, World.Text("Weapon" + id + "/Rank"));
            World.Click("Weapon" + id);
            Assert.Equal("品质: " + shown, World.Text("DetailsPanel/Rank"));
            Assert.Null(World.Text("DetailsPanel/Comingsoon"));
            World.Click("CloseDetails");
        }
        World.Click("Weapon" + (items.Length - 1));
        Assert.Equal("Coming soon", World.Text("DetailsPanel/Comingsoon"));
        Assert.False(Host.Click("SelectWeapon"));
        Assert.Equal(4, PlayerPrefs.GetInt("inventory0"));
    }

    /// <summary>
    /// 4000 MB gives Ultra (5) with profile PostProcessing5. Quality 1 sets 1344×756 with post
    /// processing off, and quality 4 sets 1920×1080 with it on and profile 4. The resolution slider
    /// is a fraction of 1920 wide at 16:9: 0.5 gives 960×540, which is saved and applied again
    /// after a reload along with quality 4.
    /// </summary>
    [Fact]
    public void Job08_GraphicsSettings()
    {
        World.Start(d => Host.SetMemory(4000));
        World.Click("OpenSettings");
        Assert.Equal("Ultra", World.Text("Quality5/Label"));
        Assert.True(Lit(5));
        var pp = UnityEngine.Object.FindObjectOfType<PostProcessingBehaviour>();
        Assert.Equal("PostProcessing5", pp.profile.name);
        World.Click("Quality1");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal((1344, 756), (Screen.width, Screen.height));
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 6).Where(Lit));
        Assert.False(pp.enabled);
        World.Click("Quality4");
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.True(pp.enabled);
        Assert.Equal("PostProcessing4", pp.profile.name);
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 6).Where(Lit));
        Assert.True(Host.Slide("Resolution", 0.5f));
        Host.Step();
        Assert.Equal("960X540", World.Text("Resolution/Value"));
        Assert.Equal((960, 540), (PlayerPrefs.GetInt("ResW"), PlayerPrefs.GetInt("ResH")));
        World.Load("Menu");
        Assert.Equal((960, 540), (Screen.width, Screen.height));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// A first run makes a name of Player plus up to four digits and a four-digit id, both saved.
    /// Typed names and game times are saved at once, and the settings field shows the saved
    /// gametime 12. In the lobby the room name starts as Room plus digits and saves what is typed.
    /// </summary>
    [Fact]
    public void Job09_Fields()
    {
        World.Start(d => { PlayerPrefs.SetInt("gametime", 12); PlayerPrefs.SetInt("Mode", 5); });
        string name = World.Text("PlayerName/Text");
        Assert.Matches(@"^Player\d{1,4}$", name);
        Assert.Equal(name, PlayerPrefs.GetString("yourname"));
        Assert.Matches(@"^\d{4}$", PlayerPrefs.GetString("yourID"));
        Assert.True(Host.Type("PlayerName", "Bob"));
        Assert.Equal("Bob", PlayerPrefs.GetString("yourname"));
        World.Click("OpenSettings");
        Assert.Equal("12", World.Text("GameTime/Text"));
        Host.Type("GameTime", "20");
        Assert.Equal(20, PlayerPrefs.GetInt("gametime"));
        World.Click("OpenMain");
        Assert.Equal("Bob", World.Text("PlayerName/Text"));
        World.Click("Play");
        Host.Step();
        Assert.Matches(@"^Room\d+$", World.Text("RoomName/Text"));
        Host.Type("RoomName", "Den");
        Assert.Equal("Den", PlayerPrefs.GetString("RoomName"));
    }

    /// <summary>
    /// Game time defaults to 8 and is clamped to 1..30: 50 shows and saves 30, and 0 becomes 1.
    /// Non-numeric and empty input stays in the field but leaves the saved value as it was.
    /// </summary>
    [Fact]
    public void NumberField_ClampsAndIgnoresNonNumbers()
    {
        World.Start();
        World.Click("OpenSettings");
        Assert.Equal("8", World.Text("GameTime/Text"));
        foreach (var (typed, shown, saved) in new[] { ("50", "30", 30), ("0", "1", 1), ("abc", "abc", 1), ("30", "30", 30), ("", "", 30) })
        {
            Host.Type("GameTime", typed);
            Assert.Equal((shown, saved), (World.Text("GameTime/Text"), PlayerPrefs.GetInt("gametime")));
        }
    }

    /// <summary>
    /// A buy click without a paid purchase grants nothing. After PayNextPurchase, coins500 adds 500
    /// money. The same steps for noads set its flag and remove its button, also after a reload.
    /// Money ends up saved as 500.
    /// </summary>
    [Fact]
    public void Job10_InAppPurchase()
    {
        World.Start();
        Assert.Equal("$1.99", World.Text("Buy_noads/Price"));
        World.Click("OpenGetMore");
        Assert.Equal(("$0.99", "$3.99"), (World.Text("Buy_coins100/Price"), World.Text("Buy_coins500/Price")));
        World.Click("Buy_coins500");
        Assert.Equal("0", Money);
        UnityPurchasing.PayNextPurchase();
        World.Click("Buy_coins500");
        Assert.Equal("500", Money);
        World.Load("Menu");
        World.Click("Buy_noads");
        Assert.Equal(0, SaveSystem.GetInt("noads"));
        UnityPurchasing.PayNextPurchase();
        World.Click("Buy_noads");
        Assert.Equal(1, SaveSystem.GetInt("noads"));
        Assert.Null(World.Text("Buy_noads/Price"));
        World.Load("Menu");
        Assert.Null(World.Text("Buy_noads/Price"));
        Assert.Equal(("500", 500), (Money, SaveSystem.GetInt("Money")));
    }

    /// <summary>
    /// Calling the manager's success and restore handlers grants directly: 500 coins, then noads
    /// once. A later paid noads purchase does not fire the listener again.
    /// </summary>
    [Fact]
    public void Purchase_RefusedUnpaidGrantedOnce()
    {
        World.Start();
        int noads = 0;
        IAPManager.GetProduct("noads").OnPurchase.AddListener(v => noads++);
        World.Click("OpenGetMore");
        IAPManager.INSTANCE.OnPurchaseSuccess("example.game.coins500");
        Assert.Equal("500", Money);
        IAPManager.INSTANCE.OnRestorePurchase("example.game.noads");
        Assert.Equal((1, 1), (noads, SaveSystem.GetInt("noads")));
        UnityPurchasing.PayNextPurchase();
        IAPManager.BUY_S("noads");
        Assert.Equal(1, noads);
    }

    [Fact]
    public void Job11_RewardedVideo()
    {
        World.Start();
        World.Click("OpenGetMore");
        World.Click("RewardVideo");
        Assert.Equal("10", Money);
    }

    /// <summary>
    /// The platform label reads Android, no IOS label shows, and no PlatformEvents exists. The Modo
    /// label is "Modo: " plus a count, and Substring(6) skips that prefix. Back leads to
    /// hudlayoutTool and keeps the DDOL object, and each tool button leads to its scene. After the
    /// round the count is one higher.
    /// </summary>
    [Fact]
    public void Job33_SceneTools()
    {
        World.Start();
        Assert.Equal("Android", World.Text("Platform/Android"));
        Assert.Null(World.Text("Platform/IOS"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PlatformEvents>());
        int modo = int.Parse(World.Text("Modo/ModoText").Substring(6));
        World.Click("Back");
        Host.Step();
        Assert.Equal("hudlayoutTool", Host.SceneName);
        Assert.NotNull(GameObject.Find("DDOL"));
        foreach (var (button, scene) in new[] { ("Next", "Lobby"), ("HudLayout", "hudlayoutTool"), ("Reflection", "Ingame 1"), ("Modo", "Ingame") })
        {
            World.Load("Menu");
            World.Click(button);
            Host.Step();
            Assert.Equal(scene, Host.SceneName);
        }
        World.Load("Menu");
        Assert.Equal("Modo: " + (modo + 1), World.Text("Modo/ModoText"));
    }

    /// <summary>
    /// Row values for the first run: 2701 MB gives level 5, 2700 gives 4, 2300 gives 3, 2000 gives
    /// 2, all at 1920 wide, and 1350 gives 1 at 1344 wide. The RAM warning goes with level 0 only,
    /// and settings lights the chosen level.
    /// </summary>
    [Theory]
    [InlineData(2701, 5, 1920)]
    [InlineData(2700, 4, 1920)]
    [InlineData(2300, 3, 1920)]
    [InlineData(2000, 2, 1920)]
    [InlineData(1350, 1, 1344)]
    public void FirstRun_QualityByMemory(int mb, int level, int width)
    {
        World.Start(d => Host.SetMemory(mb));
        Assert.Equal((level, width), (QualitySettings.GetQualityLevel(), Screen.width));
        Assert.Equal(level == 0, World.Text("NotEnoughRamPanel(Clone)/Label") != null);
        World.Click("OpenSettings");
        Assert.Equal(new[] { level }, Enumerable.Range(0, 6).Where(Lit));
    }

    /// <summary>
    /// A save with FirstStart set and quality 3 comes up at 4, and only once, since the reload
    /// keeps 4. Saved resolution and inventory0 are kept, and unset slots stay unset. A last start
    /// today leaves Daily at 0.
    /// </summary>
    [Fact]
    public void OlderSave_OneLevelUpOnceAndLoadoutKept()
    {
        World.Start(d =>
        {
            SaveSystem.SetString("StartTime", Day(0));
            SaveSystem.SetInt("FirstStart", 1);
            QualitySettings.SetQualityLevel(3);
            PlayerPrefs.SetInt("inventory0", 9);
            PlayerPrefs.SetInt("ResW", 1280);
            PlayerPrefs.SetInt("ResH", 720);
        });
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Assert.Equal((9, -1), (PlayerPrefs.GetInt("inventory0"), PlayerPrefs.GetInt("inventory1", -1)));
        Assert.Equal(0, SaveSystem.GetInt("Daily"));
        World.Load("Menu");
        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// A last start today changes nothing. A last start yesterday raises Daily from 11 to 12
    /// without setting DailyRewardOpened. In both rows StartTime is rewritten to today.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, -1)]
    [InlineData(-1, 11, 12, -1)]
    public void DailyReward_CountsOncePerDay(int startDay, int daily, int after, int flag)
    {
        World.Start(d => { SaveSystem.SetString("StartTime", Day(startDay)); SaveSystem.SetInt("Daily", daily); });
        Assert.Equal((after, flag), (SaveSystem.GetInt("Daily"), PlayerPrefs.GetInt("DailyRewardOpened", -1)));
        Assert.Equal(Day(0), SaveSystem.GetString("StartTime"));
    }

    /// <summary>
    /// Width is the slider value times 1920, but not below 400, and height keeps 16:9. So 0.1 gives
    /// 192, raised to 400×225, and the slider moves back to 400/1920 ≈ 0.208.
    /// </summary>
    [Theory]
    [InlineData(0.1f, 400, 225)]
    public void ResolutionSlider_KeepsAspectAbove400(float value, int w, int h)
    {
        World.Start();
        World.Click("OpenSettings");
        Host.Slide("Resolution", value);
        Assert.Equal((w, h), (Screen.width, Screen.height));
        Assert.Equal((w, h), (PlayerPrefs.GetInt("ResW"), PlayerPrefs.GetInt("ResH")));
        Assert.Equal(w / 1920f, GameObject.Find("Resolution").GetComponent<Slider>().value, 3);
    }
}

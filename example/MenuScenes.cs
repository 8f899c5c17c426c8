// The host's scene files for Menu, Lobby, Loading and Reset: the objects the scripts look up or bind, wired in code.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static IngameScene;

/// <summary>
/// Builds the menu, lobby and loading scenes and their prefabs. It reuses IngameScene's Set, Mat
/// and Looks, so the same reflection wiring and character count apply here.
/// </summary>
public static class MenuScenes
{
    /// <summary>
    /// Display names of the six modes. Position i is mode i, matching the ModeElements built in
    /// BuildMenu.
    /// </summary>
    static readonly string[] ModeNames = { "Player vs AI", "Battle Royale", "RocketRide", "Infinity Battle", "Building", "Online" };

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent's default keeps the world position, and no position is set. A null parent
        // leaves the object at the root.
        if (parent) g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Button Btn(string name, Transform parent, UnityAction a)
    {
        // A bare Button with no Image and no label; the handler is optional.
        var b = Add<Button>(name, parent);
        if (a != null) b.onClick.AddListener(a);
        return b;
    }

    // A Button on the handler's own object.
    static T On<T>(T c, UnityAction a) where T : Component
    {
        c.gameObject.AddComponent<Button>().onClick.AddListener(a);
        return c;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    // An InputField with the child Text that shows what it holds.
    static InputField Field(string name, Transform parent)
    {
        var f = Add<InputField>(name, parent);
        var shown = Txt("Text", f.transform);
        // The child Text is kept in step by copying each new value into it.
        f.onValueChanged.AddListener(s => shown.text = s);
        return f;
    }

    static GameObject Prefab(string name, string label)
    {
        // Each such prefab is a named object with a Label child showing the given text.
        var p = Host.Prefab(name);
        Txt("Label", p.transform, label);
        return p;
    }

    public static void RegisterPrefabs()
    {
        Prefab("NotEnoughRamPanel", "Not enough memory: graphics set to the lowest level");
        Prefab("DisconnectedPanel", "Disconnected from the server");
        var listing = Host.Prefab("RoomListing");
        listing.AddComponent<Button>();
        Set(listing.AddComponent<RoomListing>(), "_roomNameText", Txt("RoomNameText", listing.transform));
        // One skins array shared by every menu character. Mat gives each index its own material,
        // named Skin0 to Skin3.
        var skins = new Material[Looks];
        for (int i = 0; i < Looks; i++)
            skins[i] = Mat("Skin" + i);
        for (int i = 0; i < Looks; i++)
        {
            var c = Prefab("MenuCharacter" + i, "Character " + i);
            var sm = c.AddComponent<SkinManager>();
            sm.Body = Obj("Body", c.transform).AddComponent<MeshRenderer>();
            sm.Skins = skins;
            sm.Hats = new GameObject[Looks];
            for (int h = 0; h < Looks; h++)
                sm.Hats[h] = Txt("Hat" + h, c.transform, "Hat " + h).gameObject;
            // Hats are Text objects, Looks per character, and all of them start inactive.
            foreach (var hat in sm.Hats)
                hat.SetActive(false);
        }
    }

    public static void BuildMenu()
    {
        var cam = Obj("Main Camera", null);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<PostProcessingBehaviour>();
        // Six profile slots with only 2 to 5 filled. SetPostProcess receives the array with slots
        // 0 and 1 null.
        var profiles = new PostProcessingProfile[6];
        for (int i = 2; i < 6; i++)
        {
            profiles[i] = ScriptableObject.CreateInstance<PostProcessingProfile>();
            profiles[i].name = "PostProcessing" + i;
        }
        Set(cam.AddComponent<SetPostProcess>(), "postProcessingProfiles", profiles);

        var iap = Obj("IAPManager", null).AddComponent<IAPManager>();
        iap.OnInitializedEvent = new UnityEvent();
        // Two consumable coin packs, worth 100 and 500, and a non-consumable noads worth 0. Only
        // the coin packs feed MoneyPanelScript.AddMoney; noads gets its listener further down.
        iap.myProducts = new[] { Product("coins100", ProductType.Consumable, 100), Product("coins500", ProductType.Consumable, 500), Product("noads", ProductType.NonConsumable, 0) };
        iap.myProducts[0].OnPurchase.AddListener(MoneyPanelScript.AddMoney);
        iap.myProducts[1].OnPurchase.AddListener(MoneyPanelScript.AddMoney);

        var ui = Obj("Canvas", null).transform;
        var title = Txt("MenuName", ui);
        var money = Add<MoneyPanelScript>("MoneyPanel", ui);
        money.MoneyText = Txt("Money", money.transform);
        money.XpText = Txt("Xp", money.transform);

        // Starts inactive, with ChainSawPos and ParachutePos children. MenuScript receives it by
        // reflection.
        var showPos = Obj("ItemShowPos", null, false).transform;
        Obj("ChainSawPos", showPos);
        Obj("ParachutePos", showPos);

        var menu = Add<MenuScript>("Menus", ui);
        menu.gameObject.AddComponent<AudioSource>();
        var mt = menu.transform;
        menu.MenuName = title;
        menu.CharacterPrefabs = new GameObject[Looks];
        for (int i = 0; i < Looks; i++)
            menu.CharacterPrefabs[i] = Resources.Load<GameObject>("MenuCharacter" + i);
        Set(menu, "NotEnoughRamPanel", Resources.Load<GameObject>("NotEnoughRamPanel"));
        Set(menu, "DisconnectedPanel", Resources.Load<GameObject>("DisconnectedPanel"));
        Set(menu, "ItemShowPos", showPos);
        Set(menu, "clothItems", Resources.Load<ClothItems>("ClothItems"));

        // Main: mode selection, play, the other menus' doors, the player's name, scene tools.
        var main = Obj("Main", mt).transform;
        var ms = Add<MainScript>("ModeSelect", main);
        ms.GameModeText = Txt("GameMode", ms.transform);
        ms.RecordText = Txt("Record", ms.transform);
        ms.ModeElements = new MainScript.Elements[6];
        for (int i = 0; i < 6; i++)
        {
            var name = Txt("Mode" + i, ms.transform, ModeNames[i]).gameObject;
            // Modes 2, 3 and 5 (RocketRide, Infinity Battle and Online) show the record text
            // alongside their name.
            ms.ModeElements[i] = new MainScript.Elements { e = i == 2 || i == 3 || i == 5 ? new[] { name, ms.RecordText.gameObject } : new[] { name } };
        }
        ms.OnlineAlert = Obj("OnlineAlert", ms.transform, false);
        Btn("NextMode", main, ms.NextSelectMode);
        ms.StartBtn = Btn("Play", main, menu.Play);
        foreach (string m in new[] { "Shop", "SelectWeapons", "Settings", "GetMore", "DailyReward" })
        {
            string n = m;
            // Each button opens the menu named after it. GetMore and DailyReward also get an alert
            // marker child, which is passed to MenuScript.
            var b = Btn("Open" + m, main, () => menu.ShowMenu(n));
            if (n == "GetMore") menu.InstagramAlert = Txt("InstagramAlert", b.transform, "!").gameObject;
            if (n == "DailyReward") menu.RewardAlert = Txt("RewardAlert", b.transform, "!").gameObject;
        }
        Btn("HudLayout", main, menu.GoToHudLayoutTool);
        var rg = Add<RefletionG>("Reflection", main);
        On(rg, rg.Press);
        var pname = Field("PlayerName", main);
        pname.onValueChanged.AddListener(pname.gameObject.AddComponent<InputFieldName>().OnValueChanged);

        // Shop: tabs, item previews, equip.
        var shop = Obj("Shop", mt, false).transform;
        Tab("Characters", shop, menu, MenuScript.ShopType.Character, () => menu.ShowCharacter(-1));
        Tab("Hats", shop, menu, MenuScript.ShopType.Hat, () => menu.ShowHat(-1));
        Tab("Skins", shop, menu, MenuScript.ShopType.Skins, () => menu.ShowSkin(-1));
        Tab("ChainSaws", shop, menu, MenuScript.ShopType.ChainSaw, null);
        Tab("Parachutes", shop, menu, MenuScript.ShopType.Parachute, null);
        for (int i = 0; i < Looks; i++)
        {
            int id = i;
            // The id copy gives each button its own index. The click stores it in selectedID,
            // which Equip reads when it is pressed.
            Btn("Item" + i, shop, () => { menu.selectedID = id; menu.ShowShopItem(id); });
        }
        Btn("Equip", shop, () => menu.SetShopItem(menu.selectedID));
        Btn("HideItem", shop, menu.HideShopItem);
        Back(shop, menu);

        // Loadout: six slots; a slot opens the weapon list for that slot.
        var loadout = Obj("SelectWeapons", mt, false).transform;
        var list = Obj("Weapons", mt, false).transform;
        var items = Resources.Load<WeaponItems>("WeaponItems").Items;
        var entries = new MenuItemG[items.Length + 1];
        for (int i = 0; i <= items.Length; i++)
            entries[i] = Slot(i == items.Length ? "EmptySlot" : "Weapon" + i, list, true, i < items.Length - 2);
        for (int i = 0; i < 6; i++)
        {
            int slot = i;
            var s = Slot("Slot" + i, loadout, false, true);
            s.index = i;
            // Records which slot changes, shows the weapon list, then refreshes every entry. Entry
            // e gets weapon id e, and the EmptySlot gets -1.
            s.GetComponent<Button>().onClick.AddListener(() =>
            {
                menu.ChangeItem(slot);
                menu.ShowMenu("Weapons");
                for (int e = 0; e < entries.Length; e++)
                    entries[e].Set(e == items.Length ? -1 : e);
            });
        }
        Back(loadout, menu);
        Btn("OpenSelectWeapons", list, () => menu.ShowMenu("SelectWeapons"));

        var wd = Add<WeaponDetails>("WeaponDetails", ui);
        var panel = Obj("DetailsPanel", wd.transform, false).transform;
        wd.panel = panel.gameObject;
        wd.itembg = Add<Image>("Background", panel);
        wd.itemsprite = Add<Image>("Icon", panel);
        wd.Name = Txt("Name", panel);
        foreach (string f in new[] { "Rank", "Damage", "ClipSize", "FireRate" })
            Set(wd, f, Txt(f, panel));
        wd.Comingsoon = Txt("Comingsoon", panel, "Coming soon").gameObject;
        // Selecting a weapon also returns to the loadout.
        wd.SelectBtn = Btn("SelectWeapon", panel, () => { wd.Select(); menu.ShowMenu("SelectWeapons"); });
        Btn("CloseDetails", panel, wd.Hide);

        // Settings: quality buttons, resolution slider, match length.
        var settings = Obj("Settings", mt, false).transform;
        var slider = Add<Slider>("Resolution", settings);
        var res = slider.gameObject.AddComponent<SetScreenRes>();
        Set(res, "slider", slider);
        Set(res, "text", Txt("Value", slider.transform));
        // Every slider change calls SetSlider; the value itself is not passed on.
        slider.onValueChanged.AddListener(v => res.SetSlider());
        // Six quality buttons with ids 0 to 5. Each has its own SetGraphics bound to the shared
        // SetScreenRes, and its Outline starts disabled.
        for (int i = 0; i < 6; i++)
        {
            var b = Btn("Quality" + i, settings, null);
            b.gameObject.AddComponent<Outline>().enabled = false;
            var g = b.gameObject.AddComponent<SetGraphics>();
            g.id = i;
            Set(g, "setScreenRes", res);
            Txt("Label", b.transform);
            b.onClick.AddListener(g.Set);
        }
        var gt = Field("GameTime", settings);
        var gtp = gt.gameObject.AddComponent<InputFieldPlayerPrefs>();
        // The match length is stored under the gametime key, defaults to 8 and is limited to
        // 1..30.
        gtp.PlayerPrefname = "gametime";
        gtp.DefaultValue = 8;
        gtp.limitDown = 1;
        gtp.limitUp = 30;
        gt.onValueChanged.AddListener(gtp.ValueChanged);
        Back(settings, menu);

        // GetMore: store products, restore, rewarded video.
        var more = Obj("GetMore", mt, false).transform;
        foreach (var p in new[] { "noads", "coins100", "coins500" })
        {
            // The noads button goes on Main and the coin packs on GetMore; the Find just below
            // depends on that placement.
            var b = Add<IAP_Button>("Buy_" + p, p == "noads" ? main : more);
            Set(b, "ProductID", p);
            Set(b, "Price", Txt("Price", b.transform));
            On(b, b.Buy);
        }
        var noAds = main.Find("Buy_noads").gameObject;
        // The first menu's store is kept across scenes: hide the button of the menu now loaded.
        iap.myProducts[2].OnPurchase.AddListener(v => GameObject.Find("Buy_noads")?.SetActive(false));
        var ppe = noAds.AddComponent<PlayerPrefsEvent>();
        ppe.KeyName = "noads";
        ppe.HasSaveSystem = new UnityEvent();
        // When PlayerPrefsEvent raises HasSaveSystem for the noads key, the button is hidden.
        ppe.HasSaveSystem.AddListener(() => noAds.SetActive(false));
        var rs = Add<Restore>("Restore", more);
        On(rs, rs.Click);
        var rv = Add<RewardVideo>("RewardVideo", more);
        On(rv, rv.PressVideo);
        Back(more, menu);

        // DailyReward holds only its back button.
        Back(Obj("DailyReward", mt, false).transform, menu);

        // Scene tools.
        Obj("SceneLoader", null).AddComponent<SceneLoader>();
        Obj("DDOL", null).AddComponent<DDOL>();
        var modo = Add<Modo>("Modo", ui);
        On(modo, modo.PressModo);
        Txt("ModoText", modo.transform);
        modo.Hider = new[] { Obj("Decor", ui) };
        // Sixteen events, none of them with listeners.
        modo.unityEvents = new UnityEvent[16];
        for (int i = 0; i < 16; i++)
            modo.unityEvents[i] = new UnityEvent();
        var pe = Obj("Platform", ui).AddComponent<PlatformEvents>();
        var android = Txt("Android", pe.transform, "Android").gameObject;
        var ios = Txt("IOS", pe.transform, "iOS").gameObject;
        // Both platform labels start hidden; each platform event shows only its own.
        android.SetActive(false);
        ios.SetActive(false);
        Set(pe, "AndroidEvent", Event(() => android.SetActive(true)));
        Set(pe, "IOSEvent", Event(() => ios.SetActive(true)));
        var all = Obj("Captures", null, false).AddComponent<TransparencyCaptureToFile>();
        Obj("CaptureA", all.transform);
        Obj("CaptureB", all.transform);
        // Activates the inactive capture object together with its two children.
        Btn("CaptureAll", ui, () => all.gameObject.SetActive(true));
        var one = Obj("IconCapture", null, false).AddComponent<TransparencyCaptureToFile>();
        one.capturem = false;
        one.image = Add<Image>("Icon", one.transform);
        one.image.sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        one.image.sprite.name = "Icon";
        // Activates the single-icon capturer, which has capturem off and an Image named Icon.
        Btn("CaptureIcon", ui, () => one.gameObject.SetActive(true));
    }

    static IAPManager.MyProduct Product(string id, ProductType type, int value)
    {
        // Each product gets its own event instance, which BuildMenu then subscribes to.
        return new IAPManager.MyProduct { id = id, produtType = type, value = value, customPrefix = "", OnPurchase = new IAPManager.MyUnityIntEvent() };
    }

    static UnityEvent Event(UnityAction a)
    {
        var e = new UnityEvent();
        e.AddListener(a);
        return e;
    }

    /// <summary>
    /// Every tab sets the shop type. When a show action is given, the current item is hidden first
    /// and the action then runs; the Characters, Hats and Skins tabs pass -1. ChainSaws and
    /// Parachutes only change the type.
    /// </summary>
    static void Tab(string name, Transform shop, MenuScript menu, MenuScript.ShopType type, UnityAction show)
    {
        Btn(name, shop, () =>
        {
            menu.CurrentShopType = type;
            if (show == null) return;
            menu.HideShopItem();
            show();
        });
    }

    /// <summary>
    /// Shop, SelectWeapons, Settings, GetMore and DailyReward each get one of these; Main and the
    /// weapon list do not.
    /// </summary>
    static void Back(Transform t, MenuScript menu)
    {
        Btn("OpenMain", t, () => menu.ShowMenu("Main"));
    }

    /// <summary>
    /// select marks weapon-list entries, which get Rank and Damage texts and call Select on click;
    /// loadout slots get neither. The background Image serves as both ItemImage and itembg.
    /// </summary>
    static MenuItemG Slot(string name, Transform parent, bool select, bool exist)
    {
        var b = Add<Button>(name, parent);
        var m = b.gameObject.AddComponent<MenuItemG>();
        m.SelectItem = select;
        m.Exist = exist;
        m.notExistColor = Color.gray;
        m.ItemImage = m.itembg = b.gameObject.AddComponent<Image>();
        m.itemsprite = Add<Image>("Icon", b.transform);
        m.ButtonText = Txt("Name", b.transform);
        if (select)
        {
            m.ButtonText2 = Txt("Rank", b.transform);
            m.ButtonText3 = Txt("Damage", b.transform);
            b.onClick.AddListener(m.Select);
        }
        return m;
    }

    public static void BuildLobby()
    {
        var pn = Obj("PlayerNetwork", null);
        // The view id is fixed at 1.
        pn.AddComponent<PhotonView>().viewID = 1;
        pn.AddComponent<PlayerNetwork>();
        var ui = Obj("Canvas", null).transform;
        var mcm = ui.gameObject.AddComponent<MainCanvasManager>();
        Btn("Back", ui, mcm.Back);
        var lobby = Add<LobbyCanvas>("LobbyCanvas", ui);
        // MainCanvasManager receives both canvases by reflection; the room canvas starts hidden.
        Set(mcm, "_lobbyCanvas", lobby);
        Set(lobby, "_roomListingPrefab", Resources.Load<GameObject>("RoomListing"));
        Set(lobby, "_content", Obj("Content", lobby.transform).transform);
        var rn = Field("RoomName", lobby.transform).gameObject.AddComponent<RoomName>();
        // Each change calls Change without passing the text.
        rn.GetComponent<InputField>().onValueChanged.AddListener(s => rn.Change());
        Btn("CreateRoom", lobby.transform, lobby.OnClickCreateRoom);
        var room = Obj("CurrentRoomCanvas", ui, false).AddComponent<CurrentRoomCanvas>();
        Set(mcm, "_currentRoomCanvas", room);
        var gt = Field("GameTime", room.transform).gameObject.AddComponent<SetGameTime>();
        // The game time is applied only when editing ends, not on every keystroke.
        gt.GetComponent<InputField>().onEndEdit.AddListener(s => gt.Set());
        Btn("StartMatch", room.transform, room.OnClickStartSync);
        var leave = Add<LeaveCurrentMatch>("LeaveMatch", room.transform);
        On(leave, leave.OnClick_LeaveMatch);
    }

    public static void BuildLoading()
    {
        Obj("Loader", null).AddComponent<LoadingScreen>();
        Txt("Loading", null, "Loading...");
    }
}

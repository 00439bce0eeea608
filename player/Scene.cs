using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The scene that the engine would load: its objects, with the game's own components and the fields a
// scene would set (art as blank placeholders). Components are found by name, so a class not in the
// build is skipped (and said). Every object exists before any Awake runs, as when the engine loads a scene.
public static class Scene
{
    // GlobalManager's manager fields: the object's components (the first names the object, by its OwnName)
    static readonly string[][] Managers =
    {
        new[] { "AssetLoaderManager", "AssetLoader", "CnGuiLoadingScreenTips" },
        new[] { "GUIManager", "GUIManager" },
        new[] { "JalvelorLoaderManager", "JalvelorLoader" },
        new[] { "TableManager", "TableContainer" },
        new[] { "NetworkManager", "cnNetworkManager", "cnVirtualServer" },
        new[] { "WorldDataManager", "WorldDataContainer" },
        new[] { "MusicManager", "MusicController" },
        new[] { "SwordTrailManager", "SwordTrailManager" },
        new[] { "NpcManager", "NpcContainer" },
        new[] { "UserManager", "UserContainer" },
        new[] { "BusManager", "cnBusContainer" },
        new[] { "ShinyManager", "cnShinyContainer" },
        new[] { "BulletManager", "BulletContainer" },
        new[] { "SystemMessageManager", "cnSystemMessageManager" },
        new[] { "InvManager", "InventoryManagerScript" },
        new[] { "MissionManager", "cnMissionManager" },
        new[] { "GroupManager", "cnGroupManager" },
        new[] { "BuddyManager", "cnBuddySystemManager" },
        new[] { "EmailManager", "cnEmailSystemManager" },
        new[] { "FontLocalManager", "SkinFont" },
    };

    // GameFrame's mode fields: the mode's components (the mode first, then the screens it looks up on itself)
    static readonly string[][] Modes =
    {
        new[] { "LoginMode", "CnLoginMode", "CnGuiLogin", "CnGuiEUALA" },
        new[] { "ServerSelection", "CnServerSelectionMode", "CnGuiServerSelection" },
        new[] { "CharacterSelection", "CnCharSelectionMode", "CnGuiCharSelection" },
        new[] { "CharacterCreation", "CnCharCreationMode", "CnGuiCharCreation" },
        new[] { "NameCreation", "CnCharNameCreationMode", "CnGuiNameCreation", "CnGuiSubmitName" },
        new[] { "CombinedCharacterCreation", "CnCombinedCharCreationMode", "CnGuiCombinedCharCreation", "CnGuiSubmitName" },
        new[] { "MainGame", "cnMainGame", "cnDisplayMapName", "cntutorialscript" },
        new[] { "UserEquip", "CnEquip" },
        new[] { "Mission", "cnMissionJournal" },
        new[] { "Vendor", "cnVendor", "Panel_Vendor" },
        new[] { "Pc2Pc", "cnTrade", "Panel_Trade", "MenuChatScript" },
        new[] { "NpcIcon", "NpcIconMode" },
        new[] { "Bank", "cnBank", "Panel_BankScript" },
        new[] { "Option", "cnOptionMode" },
        new[] { "Launcher", "cnLauncher", "CnGuiLauncher" },
        new[] { "Resurrect", "ResurrectMode" },
        new[] { "WorldMap", "WorldMapMode" },
        new[] { "RaceMode", "cnRaceMode" },
        new[] { "RaceRankMode", "cnRaceRankMode" },
        new[] { "Email", "EmailMode", "Panel_EmailList", "Panel_NewEmail" },
        new[] { "Transportation", "cnTrans" },
        new[] { "Guide", "cnGuideMode" },
        new[] { "DexterScene", "cnDexterShipEventScene" },
        new[] { "NanoFreeTuning", "NanoFreeTuningMode", "CnGuiNanoFreeTuning" },
        new[] { "QuitMenu", "cnQuit" },
        new[] { "Upsell", "cnUpsell" },
        new[] { "Combi", "cnCombiMode", "cnGuiCombi" },
        new[] { "Cashmall", "cnCashmallMode", "CashmallGUI", "ConfirmPasswordGUI" },
        new[] { "UserStore", "cnStore", "Panel_UserStore" },
        new[] { "Enchant", "cnEnchantMode", "cnGuiEnchant" },
        new[] { "Rule", "cnRule" },
        new[] { "FirstUse", "cnGuiFirstUse" },
    };

    // cnMainGame's HUD (found by name): the screens of the main game
    static readonly string[] Hud = { "CnGuiChat", "MenuChatScript", "cnQuickSlot", "cnGUINanocom", "cnNanoWheel",
        "CnGuiCharacter_info", "CnGuiWpnOverheat", "CnGuiMonster_info", "CnGuiSkillBuffIcon", "CnGuiGroup_info", "CnGuiNano_info" };

    // the project's own layers (its layer settings), from 8 on
    static readonly string[] Layers = { "User", "Npc", "OwnUser", "Nano", "Terrain", "TinyStuff", "SmallStuff", "BigStuff", "EpElement" };

    public static void Build()
    {
        for (int i = 0; i < Layers.Length; i++)
            LayerMask.layerNames[8 + i] = Layers[i];
        EngineHost.LoadScene(delegate
        {
            // the objects wake in the order made: the managers, then GameFrame (it wires its modes), then
            // GlobalManager (it registers them all, readies the GUI panels and opens the first mode), then the modes
            GameObject camera = Make("Main Camera", "cnPlayerCamera", "MainCamera");
            camera.AddComponent(typeof(Camera));
            camera.AddComponent(typeof(Skybox));   // the sky the camera tints by zone
            GameObject sky = Make("SkyMask", "FusionStar");   // the sky mask the camera turns off and on: the stars it shows
            sky.transform.parent = camera.transform;
            new GameObject("Stars", typeof(MeshRenderer)).transform.parent = sky.transform;

            Make("SoundUtil", "SoundUtil");   // the sounds' player, found through its static instance
            Make("AssetPreloader", "AssetPreloader");   // the character info and sponsor images, through its static instance
            GameObject cutScenes = Make("CutSceneManager", "cnCutSceneManager");   // the cut scenes, through its static instance
            // its scenes (serialized private fields): the ship's opening (Scene.DexterShip), one frame of blank art
            cnCutSceneManager.FrameInfo frame0 = new cnCutSceneManager.FrameInfo();
            frame0.tBackgroundImage = new Texture2D(1, 1);
            frame0.tFocusImage = new Texture2D(1, 1);
            frame0.tTextBackgroundImage = new Texture2D(1, 1);
            cnCutSceneManager.CutScene ship = new cnCutSceneManager.CutScene();
            ship.SceneFrames = new cnCutSceneManager.FrameInfo[] { frame0 };
            ship.BackgroundMusic = new AudioClip();
            Fields(cutScenes, "cnCutSceneManager", "Scenes", new cnCutSceneManager.CutScene[] { ship }, "tFadeTexture", new Texture2D(1, 1));
            List<GameObject> managers = new List<GameObject>();
            foreach (string[] m in Managers)
                managers.Add(Make(m));
            GameObject frame = Make("GameFrame", "GameFrame");
            Add(frame, "cnHelpMode", "cnGuiHelp");
            GameObject global = Make("GlobalManager", "GlobalManager", "GlobalManager");
            Add(global, "SlangChecker");
            for (int i = 0; i < Managers.Length; i++)
                Set(global, "GlobalManager", Managers[i][0], managers[i]);
            Set(global, "GlobalManager", "MainFrame", frame);
            Set(Object(managers, "MusicController"), "MusicController", "musicDataStorage", ScriptableObject.CreateInstance(Type.GetType("MusicDataStorage, Client")));
            // the inventory panels: prefabs kept inactive, drawn by the modes that ask GUIManager for them
            GameObject[] panels = { Prefab("Panel_PCStuff", "Panel_PCStuffScript"), Prefab("Panel_Equip", "Panel_Equip"), Prefab("Panel_UserClothes", "Panel_UserClothes") };
            foreach (GameObject panel in panels) panel.active = false;
            Set(managers[1], "GUIManager", "GUIComponents", panels);
            // the stuff panel's parts, in its 451x653 panel right of the screen's middle: its tabs and buttons on top, the item grid below
            Fields(panels[0], "Panel_PCStuffScript", "PCStuffPanel", Element(579, 57, 451, 653), "itemTab", Element(20, 10, 130, 30),
                "nanoTab", Element(160, 10, 130, 30), "closeBut", Element(410, 10, 32, 32), "helpBut", Element(370, 10, 32, 32),
                "trashBut", Element(20, 600, 40, 40), "hammerBut", Element(70, 600, 40, 40), "addPoints", Element(300, 560, 130, 30),
                "shop", Element(300, 600, 130, 30), "EquipmentContentRect", new Rect(15, 60, 420, 480), "NanoContentRect", new Rect(15, 60, 420, 480));
            Set(Object(managers, "UserContainer"), "UserContainer", "userSlot", Make("UserSlot", "UserSlot"));
            Set(Object(managers, "InventoryManagerScript"), "InventoryManagerScript", "Nano", new GameObject[3]);

            // the world's prefabs: the own avatar (tag Player, a shadow under it), other players, NPCs, bullets, shinies, buses
            GameObject own = Prefab("OwnUser", "Status", "cnAvatarStatus", "cnOwnAvatarStatus", "cnAvatarAnimation", "cnAvatarThirdPersonMove",
                "cnAvatarAttack", "NanoContainer", "PrintName", "CharacterController", "DamageMotion", "AppearEffect");
            own.tag = "Player";
            own.layer = LayerMask.NameToLayer("OwnUser");
            Prefab("shadow", "MeshFilter", "MeshRenderer", "ActorShadowCaster").transform.parent = own.transform;
            string[] avatar = { "Status", "cnAvatarStatus", "cnAvatarAnimation", "UserMoveController", "NanoContainer", "PrintName", "CharacterController", "DamageMotion", "AppearEffect" };
            string[] npc = { "Status", "cnAvatarStatus", "NpcMoveController", "NpcAnimation", "PrintName", "CharacterController", "DamageMotion", "AppearEffect" };
            Fields(Object(managers, "UserContainer"), "UserContainer", "pOwnUserPrefab", own.transform, "pOtherUserPrefab", Prefab("OtherUser", avatar).transform);
            Fields(Object(managers, "NpcContainer"), "NpcContainer", "pNpcPrefab", Prefab("Npc", npc).transform,
                "pHNpcPrefab", Prefab("HNpc", npc).transform, "pUnkownNpcPrefab", Prefab("UnknownNpc", npc).transform);
            Set(Object(managers, "BulletContainer"), "BulletContainer", "pBulletPrefab", Prefab("Bullet", "BulletMoveScript").transform);
            Set(Object(managers, "cnShinyContainer"), "cnShinyContainer", "pShinyPrefab", Prefab("Shiny", "cnShinyController").transform);
            Set(Object(managers, "cnBusContainer"), "cnBusContainer", "pBusPrefab", Prefab("Bus", "cnBusMoveController").transform);

            foreach (string[] m in Modes)
            {
                GameObject mode = Make(m);
                mode.transform.parent = frame.transform;
                Set(frame, "GameFrame", m[0], mode);
            }
            Set(frame, "GameFrame", "guiFirstUse", Get(Set(frame, "GameFrame", "FirstUse", null) as GameObject, "cnGuiFirstUse"));
            Set(frame, "GameFrame", "helpMode", frame.GetComponent("cnHelpMode"));

            GameObject hud = Make("HUD", null);
            Add(hud, Hud);
            hud.transform.parent = Find("MainGame").transform;
            Set(Find("MainGame"), "cnMainGame", "HUD", hud);

            // the login window's rects, inside the 400x200 window CnGuiLogin centres on the screen
            GameObject login = Find("LoginMode");
            Set(login, "CnGuiLogin", "labelRect2", new Rect(20, 40, 110, 24));
            Set(login, "CnGuiLogin", "labelRect3", new Rect(20, 80, 110, 24));
            Set(login, "CnGuiLogin", "textRect1", new Rect(140, 40, 220, 24));
            Set(login, "CnGuiLogin", "textRect2", new Rect(140, 80, 220, 24));
            Set(login, "CnGuiLogin", "toggleRect", new Rect(140, 115, 200, 20));
            Set(login, "CnGuiLogin", "buttonRect", new Rect(140, 150, 120, 30));

            // character selection: the chosen character's view on the left, the four slots and the buttons on the right
            GameObject select = Find("CharacterSelection");
            Set(select, "CnGuiCharSelection", "rectCharRT", new Rect(0, 100, 550, 583));
            Set(select, "CnGuiCharSelection", "rectSelButton", new Rect(530, 80, 480, 610));
            for (int i = 0; i < 4; i++)
                Set(select, "CnGuiCharSelection", "rectButton" + i, new Rect(20, 28 + 97 * i, 440, 95));

            // the combined creation screen: a 760x540 window centred, the avatar and the name wheel above, three panels of features below
            Fields(Find("CombinedCharacterCreation"), "CnGuiCombinedCharCreation", "rectFullWindow", new Rect(0, 0, 1024, 768),
                "rectBigWindow", new Rect(0, 0, 760, 540), "avatarWindow", new Rect(10, 50, 205, 230),
                "randomNameButton", new Rect(540, 20, 150, 24), "randomFeaturesButton", new Rect(520, 286, 160, 24),
                "exitButton", new Rect(0, 0, 120, 40), "continueButton", new Rect(0, 0, 200, 40), "toggleScreenButton", new Rect(0, 0, 40, 40),
                "_nameWheelXpos", 200, "_nameWheelYpos", 40, "_sexXpos", 40, "_sexYpos", 330, "_hairStyleXpos", 40, "_hairStyleYpos", 360,
                "_faceTypeXpos", 40, "_faceTypeYpos", 410, "_skinColorXpos", 270, "_skinColorYpos", 322, "_hairColorXpos", 270, "_hairColorYpos", 405,
                "_eyeColorXpos", 496, "_eyeColorYpos", 330, "iListItemCount", 5, "iListItemHeight", 30, "fScrollSpeed", 300f, "fMaxScrollSpeed", 3f);

            // the own store's buttons, at the foot of its 580x652 panel
            Fields(Find("UserStore"), "Panel_UserStore", "rectStoreStart", new Rect(45, 590, 200, 40), "rectGame", new Rect(330, 590, 200, 40));

            // the game guide's rects, inside its 1036x654 panel: the topic list on the left, a topic's
            // sub-topics under its title, and the page's content below them
            Fields(frame, "cnGuiHelp", "rectBigTitleButton", new Rect(12, 72, 140, 25),
                "rectSmallTitleButton", new Rect(195, 75, 260, 20), "rectContent", new Rect(205, 205, 780, 22));

            // every component's art, where the scene would have given it: blank placeholders
            foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
                Placeholders(c);
        });
    }

    // sets several fields of a component: name, value, name, value...
    static void Fields(GameObject go, string component, params object[] values)
    {
        for (int i = 0; i + 1 < values.Length; i += 2)
            Set(go, component, (string)values[i], values[i + 1]);
    }

    // the object of the list that carries the component
    static GameObject Object(List<GameObject> objects, string component)
    {
        return objects.Find(delegate(GameObject go) { return go.GetComponent(component) != null; });
    }

    // a prefab (an asset, outside the scene: it wakes only when instantiated) with the components
    static GameObject Prefab(string name, params string[] components)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        Add(go, components);
        foreach (Component c in go.GetComponents(typeof(MonoBehaviour))) Placeholders(c);
        return go;
    }

    // an object named by its first component's OwnName (or the field's name), with the components
    static GameObject Make(params string[] names)
    {
        string name = names[0];
        if (names.Length > 1 && names[1] != null)
        {
            Type t = Type.GetType(names[1] + ", Client");
            FieldInfo own = t != null ? t.GetField("OwnName", BindingFlags.Public | BindingFlags.Static) : null;
            if (own != null && own.GetValue(null) is string) name = (string)own.GetValue(null);
        }
        GameObject go = new GameObject(name);
        for (int i = 1; i < names.Length; i++)
            if (names[i] != null) Add(go, names[i]);
        return go;
    }

    static GameObject Make(string name, string component, string tag)
    {
        GameObject go = Make(name, component);
        go.tag = tag;
        return go;
    }

    static void Add(GameObject go, params string[] components)
    {
        foreach (string c in components)
            if (go.GetComponent(c) == null && go.AddComponent(c) == null)
                Console.WriteLine("player: " + c + " is not in the build; " + go.name + " goes without it");
    }

    static GameObject Find(string modeField)
    {
        GameObject frame = GameObject.Find("GameFrame");
        return Set(frame, "GameFrame", modeField, null) as GameObject;
    }

    static Component Get(GameObject go, string component)
    {
        return go != null ? go.GetComponent(component) : null;
    }

    // sets a field a scene would set on a component (value null: only reads it); returns the field's value
    static object Set(GameObject go, string component, string field, object value)
    {
        Component c = go != null ? go.GetComponent(component) : null;
        if (c == null) return null;
        FieldInfo f = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (f == null) return null;
        if (value != null) f.SetValue(c, value);
        return f.GetValue(c);
    }

    // art fields left empty get blank placeholders; arrays of art get enough of them for the indexes used
    static void Placeholders(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly.GetName().Name == "Client"; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic) continue;
                if (f.FieldType.IsArray && IsArt(f.FieldType.GetElementType()))
                {
                    Array a = f.GetValue(c) as Array;
                    if (a != null && a.Length > 0) continue;
                    a = Array.CreateInstance(f.FieldType.GetElementType(), 64);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Blank(f.FieldType.GetElementType()), i);
                    f.SetValue(c, a);
                }
                else if (IsArt(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, Blank(f.FieldType));
                else if (f.GetValue(c) == null && (f.FieldType == typeof(System.Collections.ArrayList) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));   // a list the scene holds, empty
                else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && f.GetValue(c) == null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));   // as the engine's serializer gives an array left empty
                else if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null && c.GetComponent(f.FieldType) != null)
                    f.SetValue(c, c.GetComponent(f.FieldType));   // a script of its own object
                else if (f.FieldType == typeof(Camera) && f.GetValue(c) == null)
                {
                    GameObject cam = CharCamera(f.Name, false);
                    cam.transform.parent = c.transform;   // the screen's own camera, found among its children too
                    f.SetValue(c, cam.camera);
                }
                else if (f.FieldType == typeof(Camera[]) && f.GetValue(c) == null)
                    f.SetValue(c, Array.ConvertAll(new int[4], delegate(int i) { return CharCamera(f.Name + i, false).camera; }));
                else if (f.FieldType == typeof(GameObject) && f.Name.Contains("Camera") && f.GetValue(c) == null)
                    f.SetValue(c, CharCamera(f.Name, true));
            }
        }
    }

    // a panel part the scene places: its rect, with a plain style
    static CashmallGUI.GUIelement Element(float x, float y, float w, float h)
    {
        CashmallGUI.GUIelement e = new CashmallGUI.GUIelement();
        e.pos = new Rect(x, y, w, h);
        e.styleName = "";
        e.style = new GUIStyle();
        return e;
    }

    // a camera that renders a character into a panel (a scene object, or a prefab the panel instantiates)
    static GameObject CharCamera(string name, bool prefab)
    {
        GameObject go = prefab ? (GameObject)Resources.Load(name, typeof(GameObject)) : new GameObject(name);
        go.AddComponent(typeof(Camera));
        Add(go, "cnSimpleCharRenderCamera");
        return go;
    }

    static bool IsArt(Type t)
    {
        return typeof(Texture).IsAssignableFrom(t) || t == typeof(GUISkin) || t == typeof(GUIStyle) || t == typeof(Material)
            || t == typeof(Font) || t == typeof(AudioClip) || t == typeof(Mesh) || t == typeof(Shader);
    }

    static object Blank(Type t)
    {
        if (t == typeof(Texture)) t = typeof(Texture2D);
        if (t == typeof(Shader)) return Shader.Find("Diffuse");
        if (t == typeof(Material)) return new Material(Shader.Find("Diffuse"));
        if (typeof(Texture2D).IsAssignableFrom(t)) return new Texture2D(1, 1);
        return Activator.CreateInstance(t);
    }
}

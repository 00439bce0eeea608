using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The scene that the engine would load: its objects, with the game's own components and the fields a
// scene would set (art as blank placeholders). Components are found by name, so a class not in the
// build is skipped (and said). Every object exists before any Awake runs, as when the engine loads a scene.
public static partial class Scene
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
            Add(camera, "GrayscaleEffect");   // the defeat screen's grey picture, off until the player falls
            ((Behaviour)camera.GetComponent("GrayscaleEffect")).enabled = false;
            camera.AddComponent(typeof(Skybox));   // the sky the camera tints by zone
            camera.AddComponent(typeof(EchoMessaging.GlowEffect));   // and the glow it colours by zone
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
            Add(frame, "GameFrameEpContainer");   // the EP courses' synchronizers register with it (rings, platforms, doors)
            GameObject global = Make("GlobalManager", "GlobalManager", "GlobalManager");
            Add(global, "SlangChecker");
            for (int i = 0; i < Managers.Length; i++)
                Set(global, "GlobalManager", Managers[i][0], managers[i]);
            Set(global, "GlobalManager", "MainFrame", frame);
            // the music zones (the project's asset, in the free zone's shared folder)
            Set(Object(managers, "MusicController"), "MusicController", "musicDataStorage", MusicZones());
            // the inventory panels: prefabs kept inactive, drawn by the modes that ask GUIManager for them
            GameObject[] panels = { Prefab("Panel_PCStuff", "Panel_PCStuffScript"), Prefab("Panel_Equip", "Panel_Equip"), Prefab("Panel_UserClothes", "Panel_UserClothes") };
            // the inventory on the right (its back at 579,57, 451x653): the tabs, the grid of 5 x 10 slots and the counters inside
            // it, its buttons on the screen; the worn slots in a column left of it
            Elements(panels[0], "Panel_PCStuffScript", "PCStuffPanel", new Rect(579, 57, 451, 653), "itemTab", new Rect(20, 12, 130, 30),
                "nanoTab", new Rect(160, 12, 130, 30), "closeBut", new Rect(1000, 62, 24, 24), "helpBut", new Rect(970, 62, 24, 24),
                "trashBut", new Rect(960, 640, 48, 48), "hammerBut", new Rect(900, 640, 48, 48), "addPoints", new Rect(330, 540, 100, 24), "shop", new Rect(330, 570, 100, 24));
            Fields(panels[0], "Panel_PCStuffScript", "EquipmentContentRect", new Rect(40, 60, 362, 420), "EquipmentContentShadowRect", new Rect(40, 60, 362, 420),
                "NanoContentRect", new Rect(40, 60, 362, 420), "NanoContentShadowRect", new Rect(40, 60, 362, 420),
                "rectTaros", new Rect(40, 500, 112, 28), "rectFusionMatter", new Rect(40, 540, 112, 28), "rectCNPoints", new Rect(200, 500, 112, 28));
            Fields(panels[1], "Panel_Equip", "EquippedPanelRect", new Rect(490, 57, 80, 653), "EquippedPanelRectNew", new Rect(490, 57, 80, 653),
                "QuickPanelRect", new Rect(490, 57, 80, 653), "EquippedContentRect", new Rect(8, 30, 64, 620), "rectEquipTitle", new Rect(0, 0, 80, 24),
                "QuickToggleRect", new Rect(56, 0, 24, 24));
            foreach (GameObject panel in panels) panel.active = false;
            Set(managers[1], "GUIManager", "GUIComponents", panels);
            Set(Object(managers, "UserContainer"), "UserContainer", "userSlot", Make("UserSlot", "UserSlot"));
            Set(Object(managers, "InventoryManagerScript"), "InventoryManagerScript", "Nano", new GameObject[3]);

            // the world's prefabs: the own avatar (tag Player, a shadow under it), other players, NPCs, bullets, shinies, buses
            GameObject own = Prefab("OwnUser", "Status", "cnAvatarStatus", "cnOwnAvatarStatus", "cnAvatarAnimation", "cnAvatarThirdPersonMove",
                "cnAvatarAttack", "NanoContainer", "PrintName", "CharacterController", "DamageMotion", "AppearEffect", "cnWarHeadContainer");
            own.tag = "Player";
            own.layer = LayerMask.NameToLayer("OwnUser");
            Prefab("shadow", "MeshFilter", "MeshRenderer", "ActorShadowCaster").transform.parent = own.transform;
            string[] avatar = { "Status", "cnAvatarStatus", "cnAvatarAnimation", "UserMoveController", "NanoContainer", "PrintName", "CharacterController", "DamageMotion", "AppearEffect", "cnWarHeadContainer" };
            string[] npc = { "Status", "NpcMoveController", "NpcAnimation", "PrintName", "CharacterController", "DamageMotion", "DeadMotion", "AppearEffect" };
            GameObject other = Prefab("OtherUser", avatar);
            Fields(Object(managers, "UserContainer"), "UserContainer", "pOwnUserPrefab", own.transform, "pOtherUserPrefab", other.transform);
            // the avatars' shots in flight (their warheads)
            GameObject warhead = Prefab("WarHead", "cnWarHead");
            Set(own, "cnWarHeadContainer", "pWarHeadPrefab", warhead);
            Set(other, "cnWarHeadContainer", "pWarHeadPrefab", warhead);
            // the nano a player summons, beside its owner
            Transform nano = Prefab("Nano", "Status", "NanoMoveController", "NanoAnimation", "PrintName").transform;
            Set(own, "NanoContainer", "m_pNanoPrefab", nano);
            Set(other, "NanoContainer", "m_pNanoPrefab", nano);
            Fields(Object(managers, "NpcContainer"), "NpcContainer", "pNpcPrefab", Prefab("Npc", npc).transform,
                "pHNpcPrefab", Prefab("HNpc", npc).transform, "pUnkownNpcPrefab", Prefab("UnknownNpc", npc).transform);
            // the bullet: its flight (a straight one or an oni's), and the damage and style data it carries, off until a shot uses them
            GameObject bullet = Prefab("Bullet", "BulletMoveScript", "OniMoveScript", "BulletDamageData", "BulletRPSData");
            ((Behaviour)bullet.GetComponent("BulletDamageData")).enabled = ((Behaviour)bullet.GetComponent("BulletRPSData")).enabled = false;
            Set(Object(managers, "BulletContainer"), "BulletContainer", "pBulletPrefab", bullet.transform);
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
            // the chat window at the bottom left (its y follows the screen's bottom): the tabs on top, the lines, the
            // bar and SEND under them; the buddy list beside it with its buttons at the bottom
            Fields(hud, "CnGuiChat", "TabName", new string[] { "All", "Group", "Buddy" },
                "TabRect", new Rect[] { new Rect(0, 0, 60, 20), new Rect(60, 0, 60, 20), new Rect(120, 0, 60, 20) },
                "WindowRect", new Rect(0, 568, 400, 200), "MessageRect", new Rect(0, 668, 400, 100), "BoxRect", new Rect(0, 20, 400, 180),
                "chat_listRect", new Rect(0, 20, 400, 145), "chat_bar_editRect", new Rect(5, 170, 315, 24), "send_butRect", new Rect(325, 170, 70, 24),
                "chat_filerRect", new Rect(0, 0, 400, 20), "menu_chat_butRect", new Rect(0, 0, 100, 24),
                "BuddyRect", new Rect(0, 0, 200, 200), "BuddyContentRect", new Rect(0, 20, 200, 140),
                "Remove_butRect", new Rect(5, 165, 60, 24), "Warp_butRect", new Rect(70, 165, 60, 24), "Add_butRect", new Rect(135, 165, 60, 24),
                "iFreeChat", new Rect(0, 0, 16, 16), "EmoteBoxRect", new Rect(0, 0, 172, 160));
            // the buttons above the chat window, a column in its 172x160 box: warp away, leave group, the vehicle, menu chat, emotes
            Fields(hud, "MenuChatScript", "EmoteBoxRect", new Rect(0, 0, 172, 160), "AwayButtonRect", new Rect(10, 5, 150, 26),
                "RGroupButtonRect", new Rect(10, 35, 150, 26), "VehicleButtonRect", new Rect(10, 65, 150, 26),
                "MChatButtonRect", new Rect(10, 95, 150, 26), "EmoteButtonRect", new Rect(10, 125, 150, 26));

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

            // the first creation screen (a character named but not yet made up): a 1020x638 window centred,
            // the avatar's turn and zoom buttons under it, CONTINUE at the bottom right
            Fields(Find("CharacterCreation"), "CnGuiCharCreation", "rectBG", new Rect(0, 0, 1020, 638),
                "rectButton1", new Rect(10, 450, 40, 40), "rectButton2", new Rect(257, 450, 40, 40),
                "rectButton3", new Rect(60, 450, 40, 40), "rectButton4", new Rect(207, 450, 40, 40),
                "rectButton6", new Rect(800, 590, 200, 40));

            // the defeat screen: a 400x300 window centred, its text, the reaper, GO and REVIVE; it goes by itself after 30 s
            Fields(Find("Resurrect"), "ResurrectMode", "WindowRect", new Rect(0, 0, 400, 300), "TextLabel", new Rect(20, 20, 360, 140),
                "GrimPos", new Rect(20, 170, 100, 100), "ResurectButton", new Rect(150, 240, 100, 30), "PhoenixButton", new Rect(270, 240, 100, 30),
                "PhoenixSkillBack", new Rect(290, 170, 60, 60), "PhoenixSkill", new Rect(295, 175, 50, 50), "fResurrectTime", 30f);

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

            // the race's windows: the start and fail windows centred, the result window at the right
            // (its stars, time, pods and score, the best race, the rewards and ACCEPT)
            Fields(Find("RaceMode"), "cnRaceMode", "StartWindowRect", new Rect(0, 0, 500, 300), "RankingRect", new Rect(20, 60, 460, 150),
                "StartButton", new Rect(175, 240, 150, 30), "ResultRect", new Rect(20, 60, 460, 100), "OkButton", new Rect(175, 240, 150, 30),
                "EndWindowRect", new Rect(0, 0, 420, 560), "starRect", new Rect(300, 20, 20, 20), "perfectRect", new Rect(40, 50, 340, 30),
                "timeRect", new Rect(40, 100, 100, 20), "timeDataRect", new Rect(150, 100, 200, 20), "timePoosRect", new Rect(150, 120, 200, 20),
                "timeScoreRect", new Rect(150, 150, 200, 20), "mybestRect", new Rect(40, 190, 340, 20), "timebestRect", new Rect(40, 220, 100, 20),
                "timebestDataRect", new Rect(150, 220, 200, 20), "timebestPoosRect", new Rect(150, 240, 200, 20),
                "timebestScoreRect", new Rect(150, 270, 200, 20), "rewardRect", new Rect(40, 310, 340, 20),
                "itemBarRect", new Rect(30, 340, 360, 80), "itemRect", new Rect(40, 345, 70, 70), "ependButRect", new Rect(140, 510, 140, 30));
            // the race rank window, a 1020x650 one centred on the screen: on its left (a group) the title, the NPC's name and the
            // race locations, five to a page (rows of 80, 6 apart) with their page buttons; on its right (a group) the chosen
            // location, the best score and the top ten's heads (the top ten's 100 lower), the four period tabs at its foot; its close button;
            // the own best's row (or the no-score line) under its heads, the top ten's rows and their highlight band 30 apart (a row
            // steps its rect's height and 30, the band 30) under theirs
            Fields(Find("RaceRankMode"), "cnRaceRankMode", "rectRankMode", new Rect(0, 0, 1020, 650), "rectClose", new Rect(976, 69, 30, 30),
                "rectLeftBack", new Rect(12, 69, 400, 630), "rectBeginLeftBox", new Rect(12, 69, 400, 630), "rectTitleBox", new Rect(0, 0, 400, 50),
                "rectRankStr", new Rect(20, 10, 360, 30), "rectNpcName", new Rect(20, 60, 360, 24), "rectLocationBox", new Rect(0, 100, 400, 40),
                "rectLocationStr", new Rect(20, 105, 360, 30), "LocRectBlack", new Rect(0, 145, 400, 440), "rectFirstLoc", new Rect(10, 150, 380, 80),
                "rectPrevBut", new Rect(10, 590, 120, 30), "rectPage", new Rect(130, 590, 140, 30), "rectNextBut", new Rect(270, 590, 120, 30),
                "rectBeginRightBox", new Rect(422, 69, 590, 630), "rectRightLocation", new Rect(20, 10, 120, 30), "rectRightLocationName", new Rect(140, 10, 380, 30),
                "rectLocationFuture", new Rect(20, 45, 550, 24), "rectMybest", new Rect(20, 80, 550, 24), "rectRank", new Rect(20, 110, 60, 24),
                "rectPlayer", new Rect(90, 110, 270, 24), "rectScore", new Rect(370, 110, 180, 24), "rectTop", new Rect(20, 180, 550, 24),
                "vecTobpStrPos", new Vector2(0, 100), "rectBeginTabButton", new Rect(20, 560, 550, 60), "rectTabBar", new Rect(0, 0, 550, 5),
                "rectTodayTab", new Rect(0, 10, 130, 40), "rectTodayBut", new Rect(0, 10, 130, 40), "rectWeekTab", new Rect(140, 10, 130, 40),
                "rectWeekBut", new Rect(140, 10, 130, 40), "rectMonthTab", new Rect(280, 10, 130, 40), "rectMonthBut", new Rect(280, 10, 130, 40),
                "rectAllTab", new Rect(420, 10, 130, 40), "rectAllBut", new Rect(420, 10, 130, 40), "MyRankRect", new Rect(20, 140, 70, 24),
                "WarnWords", new Rect(20, 140, 550, 24), "TopRankRect", new Rect(20, 250, 70, 0), "HighliteRect", new Rect(20, 250, 550, 24));

            // the new mail panel: a 585x653 window where the mail list stands, its fields from the top, the buddy list over its left side
            Fields(Find("Email"), "Panel_NewEmail", "rectEmail", new Rect(0, 0, 585, 653), "rectEmailRect", new Rect(9, 127, 555, 517), "fScrollFos", 4f,
                "rectMailTitle", new Rect(10, 5, 200, 20), "rectCloseBut", new Rect(520, 5, 25, 25), "rectTo", new Rect(10, 40, 80, 20),
                "rectToName", new Rect(95, 40, 220, 20), "rectBuddyBut", new Rect(330, 38, 150, 24), "rectSubjectNew", new Rect(10, 70, 80, 20),
                "rectSubjectNameNew", new Rect(95, 70, 440, 20), "rectSubjectDataNew", new Rect(10, 100, 535, 190), "rectSubjectDataNewBack", new Rect(10, 100, 535, 190),
                "rectClipBoxNew", new Rect(10, 300, 20, 20), "rectAttStr", new Rect(35, 300, 120, 20), "rectItemBoxNew", new Rect(10, 325, 63, 63),
                "rectAddTarosBut", new Rect(10, 400, 150, 24), "rectTarosNew", new Rect(170, 402, 100, 20), "rectPostage", new Rect(300, 402, 200, 20),
                "rectCancelBut", new Rect(300, 460, 110, 30), "rectSendBut", new Rect(425, 460, 110, 30), "rectBuddyBox", new Rect(0, 127, 250, 400),
                "rectBuddyTitle", new Rect(10, 5, 200, 20), "rectBuddyClose", new Rect(220, 5, 25, 25), "rectBuddyListBox", new Rect(10, 35, 230, 350),
                "rectBuddyListBut", new Rect(0, 0, 230, 24));

            // the mail list: its window, and the list's rows (from, subject, day, clip) in its left pane
            Fields(Find("Email"), "Panel_EmailList", "rectEmail", new Rect(0, 0, 585, 653), "rectClick", new Rect(0, 55, 240, 22),
                "rectFromBox", new Rect(5, 55, 100, 22), "rectSubjectBox", new Rect(105, 55, 100, 22), "rectDateBox", new Rect(150, 55, 80, 22),
                "rectClipBox", new Rect(231, 55, 25, 22));

            // the mission journal: a 1020x650 window, the mission (or the offer) on its left, the lists on its right
            Fields(Find("Mission"), "cnMissionJournal", "WindowRect", new Rect(0, 0, 1020, 650), "LeftBox", new Rect(0, 0, 600, 650),
                "RightBox", new Rect(600, 0, 420, 650), "rectofferdlg", new Rect(0, 0, 600, 650), "rectactivedlg", new Rect(0, 0, 600, 650),
                "rectofferbarrer", new Rect(30, 20, 540, 60), "rectactivebarrer", new Rect(30, 20, 540, 60), "rectmissionname", new Rect(40, 30, 500, 30),
                "rectmissionlavel", new Rect(40, 60, 300, 20), "rectNpcBox", new Rect(30, 90, 540, 50), "rectNpcName", new Rect(100, 95, 300, 20),
                "rectNpcPos", new Rect(100, 115, 300, 20), "rectmissionDet", new Rect(40, 150, 500, 20), "rectmissionsub", new Rect(40, 175, 520, 150),
                "rectrewards", new Rect(40, 335, 500, 20), "rectrewardswin", new Rect(40, 360, 520, 180), "rectoffrewarwin", new Rect(0, 0, 520, 180),
                "rectendreward", new Rect(40, 335, 500, 20), "rectendrewardwin", new Rect(40, 360, 520, 180), "rectmynote", new Rect(40, 150, 500, 20),
                "rectnotesub", new Rect(40, 175, 520, 150), "rectdelMissionBut", new Rect(16, 578, 190, 25), "rectMakeCurBut", new Rect(220, 578, 190, 25),
                "rectStatusLabel", new Rect(620, 20, 380, 20));

            // the transport window: 1037x652, the routes on its left (a list, GO NOW under it), the map on its right
            Fields(Find("Transportation"), "cnTrans", "WindowRect", new Rect(0, 0, 1037, 652), "SelectRect", new Rect(27, 140, 323, 420),
                "gotoRect", new Rect(100, 580, 180, 40), "map_picRect", new Rect(400, 20, 620, 610), "close_butRect", new Rect(1000, 5, 30, 30));

            // the vendor's panel over the whole screen: the shopkeeper's name at the top, the list of wares in its window (-6,57),
            // the way to My Stuff below it
            Fields(Find("Vendor"), "Panel_Vendor", "UserVenvorRect", new Rect(0, 0, 1024, 768), "rectvendorinfo", new Rect(0, 0, 560, 55),
                "rectVendorTitle", new Rect(10, 5, 540, 20), "rectNpcService", new Rect(10, 28, 540, 20), "tableRect", new Rect(0, 40, 585, 480),
                "rectStuff", new Rect(40, 720, 200, 30), "fScrollFos", 4f);

            // the bank's panel in the left window (-6,57): the title at the top, the vault's slots (six a row) below it
            Fields(Find("Bank"), "Panel_BankScript", "BankPanelRect", new Rect(-6, 57, 585, 653), "rectBankInfo", new Rect(0, 0, 560, 55),
                "rectBankTitle", new Rect(10, 5, 540, 20), "bankDlgRect", new Rect(20, 60, 440, 560), "rectBankTab", new Rect(10, 5, 200, 24),
                "BankPanelContentRect", new Rect(10, 35, 420, 500), "BankContentShadowRect", new Rect(10, 35, 420, 500), "fScrollFos", 4f,
                "mInventoryManager", Object(managers, "InventoryManagerScript"), "mInventoryManagerScript", Object(managers, "InventoryManagerScript").GetComponent("InventoryManagerScript"));

            // the options window, 1000x700 in the middle of the screen: the four tabs along its top, the open tab's page in the frame
            // under them (960x590 inside it), APPLY CHANGE and SAVE AND EXIT at its foot. Each page has two panels with a title strip
            // over each: graphics on the left and sound on the right; the names shown (two columns) over the chat colours (three
            // grids); the requests over the blocked players; the input controls over the key list (the chat colours' panel raised
            // by iDiff, the key list in it scrolling by sections of movement, interface, camera and action keys)
            Rect[] box = new Rect[34], lRadio = new Rect[10], rRadio = new Rect[10], rPro = new Rect[20], displayName = new Rect[12], displayRadio = new Rect[24];
            box[12] = new Rect(20, 6, 200, 24); box[14] = new Rect(285, 6, 180, 24); box[5] = new Rect(0, 40, 475, 80); box[4] = new Rect(0, 120, 475, 4);
            box[3] = new Rect(0, 124, 475, 466); box[1] = new Rect(10, 150, 455, 430); box[2] = new Rect(10, 150, 6, 430);
            box[16] = new Rect(20, 50, 220, 24); box[17] = new Rect(20, 84, 220, 24); box[32] = new Rect(20, 128, 250, 20);
            box[18] = new Rect(30, 160, 220, 20); box[19] = new Rect(30, 215, 250, 20); box[25] = new Rect(30, 435, 220, 20); box[26] = new Rect(30, 470, 220, 20);
            box[13] = new Rect(505, 6, 200, 24); box[15] = new Rect(770, 6, 180, 24); box[11] = new Rect(485, 40, 475, 60); box[10] = new Rect(485, 100, 475, 4);
            box[9] = new Rect(485, 104, 475, 486); box[7] = new Rect(495, 140, 455, 440); box[8] = new Rect(495, 140, 6, 440);
            box[27] = new Rect(505, 50, 200, 24); box[33] = new Rect(505, 112, 250, 20);
            for (int i = 0; i < 5; i++)
            {
                box[20 + i] = new Rect(30, 275 + 30 * i, 240, 20);   // toon shading .. object fading, On and Off beside each
                lRadio[2 * i] = new Rect(280, 275 + 30 * i, 20, 20);
                lRadio[2 * i + 1] = new Rect(360, 275 + 30 * i, 20, 20);
                float y = i == 0 ? 50 : 80 + 65 * i;   // master volume, then sound effect, voice, ambient and music: On and Off, a slider under
                if (i > 0) box[27 + i] = new Rect(515, y, 200, 24);
                rRadio[2 * i] = new Rect(720, y + 2, 20, 20);
                rRadio[2 * i + 1] = new Rect(800, y + 2, 20, 20);
                int[] at = i == 0 ? new[] { 1, 0, 2, 3 } : new[] { 0, 1, 2, 3 };   // the master's Low label comes first, the others' bar
                rPro[4 * i + at[0]] = new Rect(550, y + 32, 300, 8);
                rPro[4 * i + at[1]] = new Rect(505, y + 26, 40, 20);
                rPro[4 * i + at[2]] = new Rect(550, y + 26, 300, 20);
                rPro[4 * i + at[3]] = new Rect(860, y + 26, 50, 20);
            }
            for (int i = 0; i < 12; i++)
            {
                float x = 485 * (i / 6), y = 50 + 40 * (i % 6);
                displayName[i] = new Rect(20 + x, y, 250, 20);
                displayRadio[2 * i] = new Rect(290 + x, y, 20, 20);
                displayRadio[2 * i + 1] = new Rect(370 + x, y, 20, 20);
            }
            Rect[] keyWrap = new Rect[12], keyWrapTitle = new Rect[4];
            int[] header = { 15, 326, 579, 832 }, rows = { 8, 6, 6, 8 };   // each section's header row and key rows in the list
            for (int i = 0; i < 4; i++)
            {
                keyWrapTitle[i] = new Rect(10, header[i], 160, 20);
                keyWrap[4 + i] = new Rect(0, header[i] + 30, 900, rows[i] * 29 + 10);
                keyWrap[8 + i] = new Rect(0, header[i] + 30, 6, rows[i] * 29 + 10);
            }
            Fields(Find("Option"), "cnOptionMode", "WindowRect", new Rect(0, 0, 1000, 700), "FrameRect", new Rect(10, 42, 980, 610),
                "NameRect", new Rect[] { new Rect(20, 8, 150, 30), new Rect(175, 8, 150, 30), new Rect(330, 8, 150, 30), new Rect(485, 8, 150, 30) },
                "SelRect", new Rect[] { new Rect(20, 8, 150, 30), new Rect(175, 8, 150, 30), new Rect(330, 8, 150, 30), new Rect(485, 8, 150, 30) },
                "tabName", new string[] { "GRAPHICS", "GAME UI", "SOCIAL", "CONTROLS" }, "ExitButton", new Rect(962, 8, 30, 30),
                "ApplyRect", new Rect(620, 660, 170, 30), "SaveRect", new Rect(800, 660, 170, 30), "LPDownFlag", new bool[4],
                "LeftSky", new Rect(0, 0, 475, 36), "RightSky", new Rect(485, 0, 475, 36), "Box", box, "LRadioBox", lRadio, "RRadioBox", rRadio, "RProBox", rPro,
                "LProBox", new Rect[] { new Rect(30, 185, 40, 20), new Rect(80, 191, 300, 8), new Rect(80, 185, 300, 20), new Rect(390, 185, 50, 20),
                    new Rect(30, 240, 40, 20), new Rect(80, 246, 300, 8), new Rect(80, 240, 300, 20), new Rect(390, 240, 50, 20) },
                "LPDownBox", new Rect[] { new Rect(250, 50, 200, 24), new Rect(250, 84, 200, 24), new Rect(250, 432, 200, 24), new Rect(250, 467, 200, 24) },
                "DisplayBox", new Rect[] { new Rect(0, 0, 960, 36), new Rect(485, 40, 475, 250), new Rect(475, 40, 10, 250), new Rect(0, 40, 475, 250), new Rect(),
                    new Rect(10, 45, 455, 240), new Rect(495, 45, 455, 240), new Rect(740, 6, 210, 24), new Rect(250, 10, 200, 20) },
                "DisplayName", displayName, "DisplayRadioBox", displayRadio,
                "ChatBox", new Rect[] { new Rect(0, 300, 960, 36), new Rect(0, 340, 100, 250), new Rect(100, 340, 10, 250), new Rect(110, 340, 850, 250),
                    new Rect(20, 306, 200, 24), new Rect(740, 306, 210, 24), new Rect(130, 390, 190, 100), new Rect(410, 390, 190, 100), new Rect(690, 390, 190, 100),
                    new Rect(140, 360, 200, 20), new Rect(420, 360, 200, 20), new Rect(700, 360, 200, 20) },
                "ColorBox", new Rect(140, 400, 24, 24), "offset_x2", 6, "offset_y2", 6, "offset_dist", 280, "CBoxSel", new Rect[3],
                "SocialBox", new Rect[] { new Rect(0, 0, 960, 36), new Rect(485, 40, 475, 150), new Rect(475, 40, 10, 150), new Rect(0, 40, 475, 150),
                    new Rect(10, 50, 940, 36), new Rect(10, 95, 940, 36), new Rect(10, 140, 940, 36), new Rect(20, 58, 250, 20), new Rect(20, 103, 250, 20),
                    new Rect(20, 148, 250, 20), new Rect(20, 6, 200, 24), new Rect(740, 6, 210, 24) },
                "SocialRRadioBox", new Rect[] { new Rect(290, 58, 20, 20), new Rect(370, 58, 20, 20), new Rect(290, 103, 20, 20), new Rect(370, 103, 20, 20),
                    new Rect(290, 148, 20, 20), new Rect(370, 148, 20, 20) },
                "BlockBox", new Rect[] { new Rect(0, 210, 960, 36), new Rect(0, 250, 960, 340), new Rect(20, 216, 200, 24), new Rect(20, 256, 920, 40),
                    new Rect(20, 300, 600, 270), new Rect(640, 300, 150, 30) }, "fBuddyListHeight", 20f,
                "iDiff", 150, "InputBox", new Rect[] { new Rect(20, 50, 230, 20), new Rect(20, 100, 230, 20), new Rect(260, 50, 20, 20), new Rect(340, 50, 20, 20),
                    new Rect(300, 106, 300, 8), new Rect(260, 100, 40, 20), new Rect(300, 100, 300, 20), new Rect(610, 100, 50, 20) },
                "InputBox2", new Rect[] { new Rect(505, 50, 300, 20), new Rect(815, 50, 20, 20), new Rect(885, 50, 20, 20) },
                "KeyMapBox", new Rect[] { new Rect(20, 195, 500, 20), new Rect(10, 222, 940, 360) }, "KeyMapStr", "Press the new key for",
                "PadTitle", new Rect(540, 195, 180, 22), "PadBox", new Rect(730, 193, 200, 24), "iDiff2", 243, "iDiff3", 157,
                "KeyWrapBox", keyWrap, "KeyWrapTitle", keyWrapTitle, "KeyWrapTitleStr", new string[] { "MOVEMENT", "INTERFACE", "CAMERA", "ACTIONS" });
            // the render cameras the code reads as cnCharRenderCamera (the trade's two faces and the target panel's player,
            // prefabs they instantiate; the vendor's NPC, a child of the inventory manager); the other render cameras are simple ones
            Fields(Find("Pc2Pc"), "Panel_Trade", "ownCamera", CharCamera("ownCamera", true, "cnCharRenderCamera"),
                "userCamera", CharCamera("userCamera", true, "cnCharRenderCamera"));
            Set(hud, "CnGuiMonster_info", "UserCamera", CharCamera("UserCamera", true, "cnCharRenderCamera"));
            GameObject npcCamera = CharCamera("cmNpc", false, "cnCharRenderCamera");
            npcCamera.transform.parent = Object(managers, "InventoryManagerScript").transform;
            Set(Object(managers, "InventoryManagerScript"), "InventoryManagerScript", "cmNpc", npcCamera.camera);
            // the HUD's fight panels: the own name, level and health at the top left, the nano out under it, the target's
            // panel at the top centre (a mob's, or a player's with its nano); the nano wheel's three slots at the bottom
            // right (each slot's nano, its style and its skill above it); the nano com's ring at the top right (its size
            // and place from the fusion meter it loads, FMBar left empty) with the menu's buttons under it
            Fields(hud, "CnGuiCharacter_info", "WindowRect", new Rect(0, 0, 256, 80), "user_characterRect", new Rect(4, 4, 64, 64),
                "character_nameRect", new Rect(76, 8, 170, 20), "character_level_textRect", new Rect(76, 30, 30, 20),
                "character_hpRect", new Rect(76, 56, 160, 10), "FreeChatRect", new Rect(230, 30, 16, 16));
            Fields(hud, "CnGuiNano_info", "RenderRect", new Rect(0, 84, 256, 60), "WindowRect", new Rect(0, 0, 256, 60),
                "nano_info_picRect", new Rect(4, 4, 52, 52), "nano_namo_textRect", new Rect(64, 8, 180, 20), "nano_hpRect", new Rect(64, 36, 160, 8));
            Fields(hud, "CnGuiMonster_info", "WindowMobRect", new Rect(0, 0, 256, 80), "WindowUserRect", new Rect(0, 0, 256, 80),
                "iconRect", new Rect(4, 4, 64, 64), "name_Rect", new Rect(76, 8, 170, 20), "level_textRect", new Rect(76, 30, 30, 20),
                "mob_hpRect", new Rect(76, 56, 160, 10), "hpRect", new Rect(76, 56, 160, 10), "FreeChatRect", new Rect(230, 30, 16, 16),
                "ABCEffect_Rect", new Rect(222, 26, 28, 28), "ABCIcon_Rect", new Rect(226, 30, 20, 20), "mop_SkillRect", new Rect(190, 28, 24, 24),
                "NanoRect", new Rect(0, 80, 256, 40), "nano_SkillRect", new Rect(4, 84, 32, 32), "nanoname_Rect", new Rect(76, 84, 170, 18),
                "nano_hpRect", new Rect(76, 106, 160, 8));
            Fields(hud, "cnNanoWheel", "bRender", true, "WindowRect", new Rect(0, 0, 240, 80),
                "NanoRect", new Rect[] { new Rect(8, 72, 64, 64), new Rect(88, 72, 64, 64), new Rect(168, 72, 64, 64) },
                "SlotIconRect", new Rect[] { new Rect(4, 68, 20, 20), new Rect(84, 68, 20, 20), new Rect(164, 68, 20, 20) },
                "ABCBackRect", new Rect[] { new Rect(52, 116, 24, 24), new Rect(132, 116, 24, 24), new Rect(212, 116, 24, 24) },
                "ABCIconRect", new Rect[] { new Rect(54, 118, 20, 20), new Rect(134, 118, 20, 20), new Rect(214, 118, 20, 20) },
                "GumBallRect", new Rect[] { new Rect(0, 64, 80, 80), new Rect(80, 64, 80, 80), new Rect(160, 64, 80, 80) },
                "SkillRect", new Rect[] { new Rect(24, 20, 32, 32), new Rect(104, 20, 32, 32), new Rect(184, 20, 32, 32) });
            Fields(hud, "cnGUINanocom", "MenuRect", new Rect(0, 0, 187, 330), "edRect", new Rect(10, 5, 0, 30));
            // the nano tuner's popup (a nano's powers, equip and tune), beside the inventory manager that shows it
            Add(Object(managers, "InventoryManagerScript"), "NanoMachineScript");
            // the nanocom's messages: a notice slides out at the top right for 15 s (NanoMessageRect, the box, icon,
            // title and text inside it); a question (a buddy request, a group invitation) waits 30 s and, with the
            // nano menu open, shows as a box in the middle (NanoPopupRect) with its text and Accept/Decline
            Fields(hud, "cnGUINanocom", "fNanoMessageTime", 30f, "NanoMessageRect", new Rect(0, 200, 360, 110),
                "NanoComNpcBox", new Rect(0, 0, 360, 110), "NanoComNanoBox", new Rect(0, 0, 360, 110), "NanoComUserBox", new Rect(0, 0, 360, 110),
                "NpcIconRect", new Rect(10, 10, 62, 62), "NanoIconRect", new Rect(10, 10, 62, 62), "NanoTitleRect", new Rect(80, 8, 270, 20),
                "NanoTextRect", new Rect(80, 30, 270, 76), "NanoPopupRect", new Rect(0, 0, 520, 230), "NanoPopupTextRect", new Rect(90, 30, 400, 130),
                "NanoYesRect", new Rect(110, 185, 140, 30), "NanoNoRect", new Rect(270, 185, 140, 30));
            // the group's other members, one 200x46 window each down the left (the panel stacks them from y 100)
            Fields(hud, "CnGuiGroup_info", "WindowRect", new Rect(0, 0, 200, 46), "character_level_textRect", new Rect(6, 4, 40, 18),
                "character_nameRect", new Rect(50, 4, 146, 18), "character_hpRect", new Rect(50, 28, 146, 8));

            // the cash mall in the left window (-6,57, 585x653; the window's x is given from the screen's middle, its y as the
            // height left above and below): the tabs at its top, the chosen category and the list of wares under them, the way to My Stuff at its foot;
            // the advertisement over it until a key; CATEGORIES' window (its size: the code puts it at the button's x and foot, taken
            // as the screen's, 360,45), in the mall's width, under the button its two lists: the categories, beside them the chosen one's subcategories
            Elements(Find("Cashmall"), "CashmallGUI", "background", new Rect(518, 654, 585, 653), "hotSellersButton", new Rect(20, 15, 160, 30),
                "viewAllButton", new Rect(190, 15, 160, 30), "CategoriesButton", new Rect(360, 15, 160, 30), "currentCategory", new Rect(20, 50, 540, 20),
                "scrollViewBackground", new Rect(20, 75, 545, 500), "loading", new Rect(20, 75, 545, 30), "advertisment", new Rect(-6, 57, 585, 653),
                "list", new Rect(0, 0, 220, 330), "catagoriesDropdownOne", new Rect(0, 60, 110, 270), "catagoriesDropdownOneButtonOne", new Rect(5, 65, 100, 30),
                "catagoriesDropdownTwo", new Rect(110, 60, 110, 270), "catagoriesDropdownTwoButtonOne", new Rect(115, 65, 100, 30));
            Fields(Find("Cashmall"), "CashmallGUI", "gotoStuffButton", new Rect(40, 600, 200, 30), "itemRowHeight", 80);
            // a ware's row of the list (80 high): its bar (a click opens its popup), icon, name, category, level and price
            Elements(Find("Cashmall"), "CashmallGUI", "itembar", new Rect(0, 0, 529, 76), "itemIcon", new Rect(6, 6, 64, 64),
                "membersonlyicon", new Rect(6, 6, 64, 64), "itemStackCount", new Rect(6, 54, 30, 16), "itemName", new Rect(80, 6, 320, 22),
                "itemCategory", new Rect(80, 30, 320, 20), "itemType", new Rect(80, 52, 200, 20), "membersOnly", new Rect(290, 52, 110, 20),
                "itemPrice", new Rect(420, 6, 100, 22), "freeItemPrice", new Rect(420, 6, 100, 22), "salePrice", new Rect(420, 30, 100, 20),
                "onSale", new Rect(420, 52, 100, 20), "limitedEdition", new Rect(420, 52, 100, 20), "lastChance", new Rect(420, 52, 100, 20));
            // the password asked before a buy: a 500x300 window in the middle of the screen, the user name and the
            // password under its title and text, the failure under them, CANCEL and CONTINUE at its foot
            Elements(Find("Cashmall"), "ConfirmPasswordGUI", "window", new Rect(262, 234, 500, 300), "logo", new Rect(10, 10, 60, 60),
                "titleLabel", new Rect(80, 15, 400, 24), "textLabel", new Rect(80, 45, 400, 40), "usernameLabel", new Rect(40, 110, 140, 24),
                "usernameText", new Rect(190, 110, 260, 24), "passwordLabel", new Rect(40, 145, 140, 24), "passwordText", new Rect(190, 145, 260, 24),
                "failedLabel", new Rect(40, 185, 420, 40), "cancelButton", new Rect(60, 240, 160, 32), "continueButton", new Rect(280, 240, 160, 32));

            // the trade window in the left window (-6,57, 585x653): my offer at its top (five slots of 64, my taros, ADD TAROS,
            // my face), the other's offer under it, SUBMIT (or ACCEPT) and who waits for whom, the chat at its foot
            Fields(Find("Pc2Pc"), "Panel_Trade", "rectWindow", new Rect(-6, 57, 585, 653), "rectBack", new Rect(0, 0, 585, 653),
                "rectStart", new Rect(0, 0, 64, 64), "rectOwnTradeBox", new Rect(20, 20, 545, 160), "vecOwnItemPos", new Vector2(20, 40),
                "rectOwnName", new Rect(20, 5, 300, 24), "rectOwnFace", new Rect(445, 10, 90, 90), "rectOwnMoneyBox", new Rect(20, 115, 200, 32),
                "rectOwnMoneyStr", new Rect(0, 0, 120, 32), "rectTarosBut", new Rect(240, 116, 140, 30),
                "rectTradeBox", new Rect(20, 200, 545, 160), "vecItemPos", new Vector2(20, 40), "rectName", new Rect(20, 5, 300, 24),
                "rectFace", new Rect(445, 10, 90, 90), "rectMoneyBox", new Rect(20, 115, 200, 32), "rectMoneyStr", new Rect(0, 0, 120, 32),
                "rectBut", new Rect(200, 380, 180, 36), "rectAccName", new Rect(20, 425, 300, 24), "rectAccSubject", new Rect(20, 450, 540, 24),
                "rectChatBox", new Rect(20, 490, 545, 140), "rectChatListBox", new Rect(0, 0, 545, 100), "rectChatList", new Rect(0, 0, 545, 100),
                "rectChat", new Rect(0, 106, 440, 28), "rectChatSendBut", new Rect(450, 106, 90, 28));
            // the world map: a 1020x650 window, the map picture on its left (the click area and frame on it), the pan
            // arrows, the zoom bar and the view buttons on its right; the zoom steps' view sizes (whole map to one tile)
            Fields(Find("WorldMap"), "WorldMapMode", "WindowRect", new Rect(0, 0, 1020, 650), "map_picRect", new Rect(20, 60, 760, 540),
                "ClickRect", new Rect(20, 60, 760, 540), "FrameRect", new Rect(20, 60, 760, 540), "map_OrgRect", new Rect(20, 60, 760, 540),
                "close_butRect", new Rect(980, 10, 30, 30), "help_butRect", new Rect(945, 10, 30, 30),
                "upButton", new Rect(880, 80, 30, 30), "dnButton", new Rect(880, 150, 30, 30), "ltButton", new Rect(845, 115, 30, 30),
                "rtButton", new Rect(915, 115, 30, 30), "ZoomIn", new Rect(880, 200, 30, 30), "ZoomBar", new Rect(880, 235, 30, 110),
                "ZoomButton", new Rect[] { new Rect(880, 240, 30, 30), new Rect(880, 275, 30, 30), new Rect(880, 310, 30, 30) },
                "ZoomOut", new Rect(880, 350, 30, 30), "local_butRect", new Rect(810, 500, 180, 30), "world_map_butRect", new Rect(810, 540, 180, 30),
                "fZoomRangeX", new float[] { 1f, 0.5f, 0.25f, 0.0625f }, "fZoomRangeY", new float[] { 1f, 0.5f, 0.25f, 0.0625f });

            // the guide changer: a 1020x650 window, the four guides' boxes in a row (each centred on its GuidePos, the
            // guide's picture standing on that point), the guide's description in its box
            Fields(Find("Guide"), "cnGuideMode", "WindowRect", new Rect(0, 0, 1020, 650), "GWRect", new Rect(0, 0, 200, 380),
                "CommentRect", new Rect(10, 220, 180, 140), "GuidePos", new Vector2[] { new Vector2(140, 540), new Vector2(386, 540), new Vector2(632, 540), new Vector2(878, 540) });

            // the rules screen takes its close button's skin from the inventory manager
            Set(Find("Rule"), "cnRule", "mInventoryManager", Object(managers, "InventoryManagerScript"));

            // the mail list's reading pane from the window's top (the body's box where the code draws it, 50-389), under
            // the body the attachments' row, the taros and the buttons, in the two rows its 517 high group shows
            Fields(Find("Email"), "Panel_EmailList", "rectDataBack", new Rect(226, 0, 327, 517), "rectItemBox", new Rect(0, 392, 63, 63),
                "rectTaros", new Rect(256, 415, 71, 17), "rectNote", new Rect(5, 392, 320, 30), "rectAllItemBut", new Rect(0, 460, 108, 26),
                "rectTarosBut", new Rect(112, 460, 112, 26), "rectReplyBut", new Rect(228, 460, 99, 26), "rectDeleteBuddyBut", new Rect(0, 490, 108, 26),
                "rectDeleteEmailBut", new Rect(228, 490, 99, 26));

            // the bus prefab: tagged Bus (its body takes the tag when it is loaded), on its floor, a box 12 m long, 3 m wide
            // and 0.2 m high that a character steps onto and rides (the collider its body's art would carry, which is not there)
            GameObject busPrefab = ((Transform)Set(Object(managers, "cnBusContainer"), "cnBusContainer", "pBusPrefab", null)).gameObject;
            busPrefab.tag = "Bus";
            BoxCollider busFloor = (BoxCollider)busPrefab.AddComponent(typeof(BoxCollider));
            busFloor.center = new Vector3(0, 0.1f, 0);
            busFloor.size = new Vector3(12, 0.2f, 3);

            // every component's art, where the scene would have given it: blank placeholders
            foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
                Placeholders(c);
        });
    }

    static ScriptableObject MusicZones()
    {
        return ScriptableObject.LoadAsset(Type.GetType("MusicDataStorage, Client"), System.IO.Path.Combine(EngineHost.DataPath, "Freearea_shared", "MusicDataStorage.asset"));
    }

    // sets several fields of a component: name, value, name, value...
    static void Fields(GameObject go, string component, params object[] values)
    {
        for (int i = 0; i + 1 < values.Length; i += 2)
            Set(go, component, (string)values[i], values[i + 1]);
    }

    // sets the positions of a component's layout elements (CashmallGUI.GUIelement): name, rect, name, rect...
    static void Elements(GameObject go, string component, params object[] values)
    {
        for (int i = 0; i + 1 < values.Length; i += 2)
        {
            object element = Set(go, component, (string)values[i], null);
            if (element != null) element.GetType().GetField("pos").SetValue(element, values[i + 1]);
        }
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

    // art a component loads itself when the scene leaves it empty (the nano com's fusion meter, in its LoadAssets)
    static readonly string[] LoadedArt = { "cnGUINanocom.FMBar" };

    // art fields left empty get blank placeholders; arrays of art get enough of them for the indexes used
    static void Placeholders(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly.GetName().Name == "Client"; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic || Array.IndexOf(LoadedArt, t.Name + "." + f.Name) >= 0) continue;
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
                else if (f.GetValue(c) == null && f.FieldType.IsClass && f.FieldType.Assembly == t.Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    && !f.FieldType.IsArray && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));   // a plain class of the game's, as the engine's serializer makes it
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

    // a camera that renders a character into a panel (a scene object, or a prefab the panel instantiates), with the
    // render component given; a cnCharRenderCamera aims at the bone of the avatar's model it names (its head)
    static GameObject CharCamera(string name, bool prefab, string component = "cnSimpleCharRenderCamera")
    {
        GameObject go = prefab ? (GameObject)Resources.Load(name, typeof(GameObject)) : new GameObject(name);
        go.AddComponent(typeof(Camera));
        Add(go, component);
        Set(go, "cnCharRenderCamera", "TargetName", "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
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

// The main menu scene (day and night alike), built in code as the scene file would hold it: the garage world (camera rig,
// turning platform, the tank pack), the menu managers and the canvas with its boards, texts and buttons wired to the
// game's handlers. The Adsmanager object (AdverManager) comes from the start scene, kept: ShowCoinAd/ShowSPECAd look it up by name.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu top-down: the managers first, then the garage world, then the canvas, where
    /// each board object exists before the buttons whose handlers capture it, and finally the
    /// managers' remaining references and the music.
    /// </summary>
    static void MainMenu()
    {
        // Small helpers: a UI object, a text, a button, a board (inactive UI object), a button that closes a board.
        Transform Ui(string name, Transform parent, bool active = true) { return Build.Ui(name, parent, active).transform; }
        Text T(string name, Transform parent, string text = "") { return Build.Text(name, parent, text); }
        Button B(string name, Transform parent, UnityAction onClick) { return Build.Button(name, parent, onClick); }
        // Makes an inactive board; when note is given, a text named name + "Note" is added inside
        // it.
        Transform Board(string name, Transform parent, string note = null)
        {
            var board = Ui(name, parent, false);
            if (note != null) T(name + "Note", board, note);
            return board;
        }
        // Adds a button inside the board that only hides that same board.
        void Closer(string name, Transform board) { B(name, board, () => board.gameObject.SetActive(false)); }
        RawImage Raw(string name, Transform parent) { return Build.Add<RawImage>(name, parent); }
        Image Img(string name, Transform parent) { return Build.Add<Image>(name, parent); }
        RectTransform Rect(Component c) { return c.GetComponent<RectTransform>(); }
        // A child UI object placed at horizontal offset x with y 0; the choosers use it for their
        // -200, 0 and 200 positions.
        RectTransform Anchor(string name, Transform parent, float x)
        {
            var r = Rect(Ui(name, parent));
            r.anchoredPosition = new Vector2(x, 0);
            return r;
        }

        // Its ClearData is wired to the clear-data confirmation near the end.
        var saveLoad = Build.Obj("SaveLoadSystem").AddComponent<SaveLoadSystem>();
        // One object carries the setting processor, the menu manager (mm) and the UI manager (ui),
        // which nearly every button below calls.
        var managers = Build.Obj("MainMenu");
        managers.AddComponent<SettingProcessor_Engine>();
        var mm = managers.AddComponent<MainMenu_Manager>();
        var ui = managers.AddComponent<MainMenuUI_Manager>();

        // ---- The garage world: camera rig, scenery, the turning platform with one object per tank.
        var camOrigin = Build.Obj("CamOrigin").transform;
        var camPlacement = Build.Obj("CameraPlacement", camOrigin).transform;
        camPlacement.localPosition = new Vector3(0, 3, -10);
        var cameraObject = Build.Obj("Main Camera", camPlacement);
        // The MainCamera tag is what Unity's Camera.main looks for.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        var environment = Build.Obj("Environment");
        var platform = Build.Obj("Platform");
        platform.AddComponent<PlatformAutoRotate>();
        var tankPack = Build.Obj("TankPack", platform.transform).transform;
        // One TankDatabase per asset tank in the same order, so tanks[i] belongs to
        // Assets.Tanks[i]; mm.AllTanks and mm.Flags are later built from this array in that order.
        var tanks = new TankDatabase[Assets.Tanks.Length];
        for (int i = 0; i < tanks.Length; i++)
        {
            var data = Assets.Tanks[i];
            var db = Build.Obj(data.VerifyName, tankPack).AddComponent<TankDatabase>();
            // Makes a child with a renderer and a mesh filter and returns the filter, which is
            // what the armour face fields hold.
            MeshFilter Part(string name, Transform under)
            {
                var p = Build.Obj(name, under);
                p.AddComponent<MeshRenderer>();
                return p.AddComponent<MeshFilter>();
            }
            db.data = data;
            // Hierarchy: Body, Turret under Body, MainGun under Turret; turret faces hang on the
            // turret and body faces on the body.
            db.Body = Part("Body", db.transform).transform;
            db.Turret = Part("Turret", db.Body).transform;
            db.MainGun = Part("MainGun", db.Turret).transform;
            db.TF = Part("TF", db.Turret); db.TS = Part("TS", db.Turret); db.TR = Part("TR", db.Turret);
            db.BF = Part("BF", db.Body); db.BS = Part("BS", db.Body); db.BR = Part("BR", db.Body);
            db.Wheels = Build.Obj("Wheels", db.transform).transform;
            // One road wheel per WheelObjectPos entry, four for the tanks of MenuAssets.
            for (int w = 0; w < data.WheelObjectPos.Length; w++) Part("RoadWheel" + w, db.Wheels);
            // The flag rides on the turret; its WavySprite is what mm.Flags collects.
            db.Flag = Build.Obj("Flag", db.Turret);
            db.Flag.AddComponent<WavySprite>();
            tanks[i] = db;
        }

        var canvas = Ui("Canvas", null);
        // The Image gives the touch view a graphic, which Unity UI needs for the object to receive
        // pointer events.
        var touch = Build.Add<MainMenuTouchView_Engine>("TouchView", canvas);
        touch.gameObject.AddComponent<Image>();
        touch.RotateSpeed = 0.2f; touch.UpDownSpeed = 0.1f; touch.AutoRotateSpeed = 0.1f;
        // Dragging turns the platform with the tanks, while the camera rig handles the up-down
        // view.
        touch.RotateTarget = platform.transform; touch.CameraPlacement = camPlacement; touch.CamOrigin = camOrigin;
        // Camera angle range, 1 to 8.
        touch.CameraAngleXMinMax = new Vector2(1, 8);
        // The focus object starts inactive and is shared by the UI manager, the equipment system
        // and the tutorial buttons.
        var focus = Build.Add<RawImage>("Focus", canvas, false).gameObject.AddComponent<FocusUI_Engine>();

        // ---- Status bar, always shown: coins, SPEC shells, XP points and the rank.
        var status = Ui("StatusBar", canvas);
        // Coins, SPEC and points are one-element arrays of texts.
        mm.Coin = new[] { T("Coin", status) };
        mm.SPEC = new[] { T("SPEC", status) };
        mm.Points = new[] { T("Points", status) };
        mm.RankAvarta = Img("RankAvarta", status);
        mm.RankName = T("RankName", status);
        mm.ReloadPerc = T("ReloadPerc", status);
        mm.ManeuverPerc = T("ManeuverPerc", status);
        mm.ProtectionPerc = T("ProtectionPerc", status);
        mm.FirepowerPerc = T("FirepowerPerc", status);
        mm.VeteranceProcess = Img("XPBar", status);

        // ---- Boards that the menu buttons open (built first, the buttons refer to them).
        var shop = Ui("Shop", canvas, false);
        var detail = Build.Add<FullDetailGenerator_Engine>("DetailBoard", canvas, false);
        var profile = Ui("ProfileBoard", canvas, false);
        var battle = Ui("BattleMenu", canvas, false);
        var settingsBoard = Ui("SettingsBoard", canvas, false);
        var knowledge = Ui("KnowledgeBoard", canvas, false);
        var equipment = Build.Add<EquipmentUI_System>("EquipmentBoard", canvas, false);
        var nationBoard = Build.Add<NationChoose_Engine>("NationBoard", canvas, false);
        // The announcement board stays active; each of its pop-ups is an inactive board built
        // further down.
        var annBoard = Ui("Annoucement", canvas);
        var ann = annBoard.gameObject.AddComponent<Annoucement_Engine>();
        var sm = settingsBoard.gameObject.AddComponent<SettingManager>();

        // ---- The normal buttons (shown once the first-start board is done).
        var normal = Ui("NormalButtons", canvas, false);
        normal.gameObject.AddComponent<Animator>();
        mm.LeftControl = B("PreviousTank", normal, mm.ChangeToPreviousTank).gameObject;
        mm.RightControl = B("NextTank", normal, mm.ChangeToNextTank).gameObject;
        B("Detail", normal, mm.SetUpTheDetailByCurrent);
        // Order: close everything and show the shop, play its opening, then load the current tank
        // into the store.
        B("Store", normal, () => { ui.CloseAllAndActive(shop.gameObject); ui.OpenArmory(); mm.SetUpTheStoreByCurrentTank(); });
        B("Equipment", normal, equipment.TurnOnEquipment);
        B("Play", normal, () => { ui.CloseAllAndActive(battle.gameObject); ui.OpenBattleOption(); });
        B("Profile", normal, () => { ui.CloseAllAndActive(profile.gameObject); ui.OpenAchievement(); });
        // The settings board is shown first, then every section is filled from the setting
        // manager.
        B("Settings", normal, () =>
        {
            ui.CloseAllAndActive(settingsBoard.gameObject);
            sm.SetupGraphicSetting(); sm.SetupControlSetting(); sm.SetupProfile(); sm.SetupAudio();
        });
        B("Knowledge", normal, () => { ui.CloseAllAndActive(knowledge.gameObject); ui.CheckInitiateData(); });
        // Asks to buy 10 SPEC shells at a price of 150.
        B("BuySPEC", normal, () => { ann.ConfirmSPECBuy(10); ann.SetupPrice(150); });
        B("SPECAd", normal, mm.ShowSPECAd);
        B("Exit", normal, ui.ExitClick);
        var freeCoins = Build.Add<AdsWatchController_Engine>("FreeCoins", normal);
        // A click shows the coin ad and then updates the count of ads left.
        freeCoins.showAdsButton = B("CoinAd", freeCoins.transform, () => { mm.ShowCoinAd(); freeCoins.AdjustAdsRemaining(); });
        freeCoins.remainingUI = Img("AdsRemainingBar", freeCoins.transform);
        freeCoins.remainingText = T("AdsRemaining", freeCoins.transform);
        // Both notices are inactive boards inside the ad controller, each with its own note.
        freeCoins.noInternetUI = Board("NoInternet", freeCoins.transform, "No internet connection").gameObject;
        freeCoins.tomorrowUI = Board("ComeBackTomorrow", freeCoins.transform, "No more ads today, come back tomorrow").gameObject;

        // ---- Store: the tank list (owned marks), the viewed tank's stats, abilities and overall bars, buy and trial.
        shop.gameObject.AddComponent<Animator>();
        for (int i = 0; i < tanks.Length; i++)
        {
            // The lambda captures tank, which is declared inside the loop, so each store button
            // keeps its own tank.
            var tank = tanks[i];
            var view = B("ViewTank_" + tank.data.VerifyName, shop, () => mm.SetUpTankToBuy(tank.gameObject));
            // The "Owned" mark sits inside that tank's store button and is stored on the tank's
            // database.
            tank.OwnedStatus = T("Owned_" + tank.data.VerifyName, view.transform, "Owned").gameObject;
        }
        mm.Health = T("Health", shop);
        mm.MaxSpeed = T("MaxSpeed", shop);
        mm.ReloadTime = T("ReloadTime", shop);
        mm.Damage = T("Damage", shop);
        mm.BuyButtonPack = Ui("BuyButtons", shop);
        // The price text is the child of the BuyTank button, wrapped in a one-element array.
        mm.Price = new[] { T("Price", B("BuyTank", mm.BuyButtonPack, mm.CheckTankToBuy).transform) };
        mm.TrialButtonUI = B("Trial", shop, mm.TrialButtonClick);
        mm.TrialUIText = T("TrialText", mm.TrialButtonUI.transform);
        var abilityIcons = new RawImage[3];
        var abilityNames = new Text[3];
        var abilityDetails = new Text[3];
        // Three ability slots, one for each of the three abilities every tank lists.
        for (int k = 0; k < 3; k++)
        {
            abilityIcons[k] = Raw("Ability" + k, shop);
            abilityNames[k] = T("Ability" + k + "Name", shop);
            abilityDetails[k] = T("Ability" + k + "Detail", shop);
        }
        // These members are assigned by name through Build.Set instead of by direct field access.
        Build.Set(mm, "AbilityAvarta", abilityIcons);
        Build.Set(mm, "AbilityName", abilityNames);
        Build.Set(mm, "AbilityDetail", abilityDetails);
        Build.Set(mm, "ManueverFill", new[] { Img("ManeuverBar", shop) });
        Build.Set(mm, "ProtectionFill", new[] { Img("ProtectionBar", shop) });
        Build.Set(mm, "FirepowerFill", new[] { Img("FirepowerBar", shop) });
        // A float value handed to mm under the name OveralChangeRPF.
        Build.Set(mm, "OveralChangeRPF", 0.2f);
        // Closing the store closes the armory first, then puts the current tank back.
        B("CloseStore", shop, () => { ui.CloseArmory(); mm.SetUpTheCurrentTank(); });

        // ---- Detail board of the current tank.
        DetailBoard(detail);
        Closer("CloseDetail", detail.transform);

        // ---- Profile board (achievements) with the rank list.
        ui.AchievementAni = profile.gameObject.AddComponent<Animator>();
        mm.Kill = T("Kill", profile);
        mm.Death = T("Death", profile);
        mm.DCause = T("DamageCaused", profile);
        mm.DRecieve = T("DamageReceived", profile);
        mm.DCauReciRation = T("DamageRatio", profile);
        mm.ProfileRankAvarta = Img("ProfileRankAvarta", profile);
        mm.ProfileRankName = T("ProfileRankName", profile);
        mm.Accuracy = T("Accuracy", profile);
        mm.NumOfBattle = T("Battles", profile);
        // The rank list starts hidden; its content holds a single row, "Rank".
        var rankList = Build.Add<RankList_Manager>("RankList", profile, false);
        rankList.rankingsystem = Assets.Ranks;
        rankList.Content = Ui("RankContent", rankList.transform);
        // The row gets an avatar and six texts: name, XP and the four percentages.
        var row = Build.Add<RankBoard_Child_Engine>("Rank", rankList.Content);
        row.avt = Img("RowAvarta", row.transform);
        row.Name = T("RowName", row.transform);
        row.XP = T("RowXP", row.transform);
        row.ReloadPerc = T("RowReload", row.transform);
        row.ManeuverPerc = T("RowManeuver", row.transform);
        row.ProtPerc = T("RowProtection", row.transform);
        row.FirepowerPerc = T("RowFirepower", row.transform);
        Closer("CloseRanks", rankList.transform);
        B("Ranks", profile, () => rankList.gameObject.SetActive(true));
        B("CloseProfile", profile, ui.CloseAchievement);

        // ---- Battle menu: maps, operations, tutorial, and the arcade options.
        // Each map's signal (tagged "uisignal"): the first time the board opens they light up one by one (SignalRandomActive_Engine).
        ui.BattleOptionAnimator = battle.gameObject.AddComponent<Animator>();
        // Each signal lights after a random delay between 0.3 and 1.
        battle.gameObject.AddComponent<SignalRandomActive_Engine>().randomrange = new Vector2(0.3f, 1f);
        for (int i = 0; i < Scenes.Maps.GetLength(0); i++)
        {
            // The for variable is shared across iterations, so it is copied into map; without the
            // copy every button would see the last value of i.
            int map = i;
            // The signal image sits inside the map button and carries the "uisignal" tag.
            Img("Map" + map + "Signal", B("Map" + map, battle, () => ui.RefreshArcadeDetail(map)).transform).gameObject.tag = "uisignal";
            B("Operation" + map, battle, () => ui.RefreshOperationDetail(map));
        }
        ui.TutorialMapButton = Rect(B("TutorialMap", battle, ui.GoTutorialVerify));
        // The tutorial button is 300 × 150.
        ui.TutorialMapButton.sizeDelta = new Vector2(300, 150);
        var tutorialAsk = Board("TutorialAsk", battle, "Play the tutorial first?");
        ui.TutorialAsk = tutorialAsk.gameObject;
        B("EnterTutorial", tutorialAsk, mm.EnterTutorial);
        // Skipping the tutorial also hides the ask board and the focus object.
        B("IgnoreTutorial", tutorialAsk, () => { mm.IgnoreTutorial(); tutorialAsk.gameObject.SetActive(false); focus.gameObject.SetActive(false); });
        var help = Board("BattleOptionHelp", battle, "Choose the difficulty, the time of day and the tactical points");
        ui.BattleOption = help.gameObject;
        Closer("CloseBattleOptionHelp", help);
        B("CloseBattleMenu", battle, ui.CloseBattleOption);

        var arcade = Ui("ArcadeDetail", battle, false);
        ui.ArcadeDetailAnimator = arcade.gameObject.AddComponent<Animator>();
        ui.MapReview = Raw("MapReview", arcade);
        ui.AllyFlag = Raw("AllyFlag", arcade);
        ui.EnemyFlag = Raw("EnemyFlag", arcade);
        // Builds a three-option carousel: anchors at -200, 0 and 200, labels[k] as Option k, and
        // left and right arrow buttons placed in the arcade board, not inside the chooser.
        SmoothChoose_Engine Chooser(string name, string[] labels)
        {
            var c = Build.Add<SmoothChoose_Engine>(name, arcade);
            c.posleft = Anchor(name + "Left", c.transform, -200);
            c.poscen = Anchor(name + "Center", c.transform, 0);
            c.posright = Anchor(name + "Right", c.transform, 200);
            c.Option0 = Rect(T(name + "0", c.transform, labels[0]));
            c.Option1 = Rect(T(name + "1", c.transform, labels[1]));
            c.Option2 = Rect(T(name + "2", c.transform, labels[2]));
            c.ProcessSpeed = 0.02f;
            c.ScalePerFrame = 0.5f;
            B(name + "LeftArrow", arcade, c.LeftClick);
            B(name + "RightArrow", arcade, c.RightClick);
            return c;
        }
        // Medium, the first label, becomes Option0.
        ui.arcadedifficulty = Chooser("Difficulty", new[] { "Medium", "Hard", "Easy" });
        ui.arcadetimecondition = Chooser("Time", new[] { "Auto", "Night", "Day" });
        // Same layout as a chooser, with fixed options 250, 500 and 1000 as C_250, C_500 and
        // C_1000.
        var tactical = Build.Add<GamplayChoose_Handler_Engine>("Tactical", arcade);
        tactical.posleft = Anchor("TacticalLeft", tactical.transform, -200);
        tactical.poscen = Anchor("TacticalCenter", tactical.transform, 0);
        tactical.posright = Anchor("TacticalRight", tactical.transform, 200);
        tactical.C_250 = Rect(T("Tactical250", tactical.transform, "250"));
        tactical.C_500 = Rect(T("Tactical500", tactical.transform, "500"));
        tactical.C_1000 = Rect(T("Tactical1000", tactical.transform, "1000"));
        tactical.ProcessSpeed = 0.02f;
        tactical.ScalePerFrame = 0.5f;
        B("TacticalLeftArrow", arcade, tactical.LeftClick);
        B("TacticalRightArrow", arcade, tactical.RightClick);
        B("EnemyNation", arcade, nationBoard.SetActiveForEnemyFlag);
        B("Battle", arcade, ui.BattleButtonClick);
        // The close button is stored as a GameObject on ui, not as a Button.
        ui.CloseToMapListButton = B("CloseToMapList", arcade, ui.CloseArcadeDetail).gameObject;

        var operation = Ui("OperationDetail", battle, false);
        ui.OperationDetailAnimator = operation.gameObject.AddComponent<Animator>();
        ui.OperationMap = Raw("OperationMap", operation);
        ui.OperationReward = T("OperationReward", operation);
        ui.Objective = Ui("Objectives", operation);
        // Three objective texts, enough for the three objectives of later maps.
        for (int k = 0; k < 3; k++) T("Objective" + k, ui.Objective);
        // Three star images, matching the most stars any operation has.
        ui.Stars = new[] { Img("Star0", operation), Img("Star1", operation), Img("Star2", operation) };
        B("CloseOperation", operation, ui.CloseOperationDetail);

        ui.nationmanager = Assets.Nations;
        ui.NormalButton = normal.GetComponent<Animator>();
        ui.ShopAnimator = shop.GetComponent<Animator>();
        ui.mainmenumanager = mm;
        ui.TimeWaitToDisable = 1f;
        // One review texture per MapNames entry, in the same order as the names.
        ui.MapReviewTexture = Array.ConvertAll(Assets.MapNames, n => (Texture)Build.Art(n));
        ui.FocusUI = focus;
        // Operation data in map order, as MenuAssets built it.
        ui.OperationData = Assets.Operations;

        // ---- Knowledge board: the abilities of each tank.
        var abilities = Ui("Abilities", knowledge, false);
        for (int k = 0; k < 3; k++)
        {
            // Three slots, one per ability, each with detail, name and icon.
            var slot = Ui("AbilitySlot" + k, abilities);
            T("Knowledge" + k + "Detail", slot);
            T("Knowledge" + k + "Name", slot);
            Raw("Knowledge" + k + "Icon", slot);
        }
        ui.AbilitiesLayout = abilities;
        // Before any knowledge button is clicked, the board starts from the first tank's display
        // data.
        ui.InitiateData = Assets.Tanks[0].DisplayData;
        ui.FocusLine = Ui("FocusLine", knowledge, false);
        for (int i = 0; i < tanks.Length; i++)
        {
            var data = tanks[i].data.DisplayData;
            // b is declared before it is assigned, so the lambda can move the focus line to its
            // own button; the lambda only reads b on a click, after the assignment.
            Button b = null;
            b = B("Knowledge_" + tanks[i].data.VerifyName, knowledge, () => { ui.DisplayAbilityDetail(data); ui.ChangeAbilityFocusLineTo(b.transform); });
            // The first tank's button is the starting one.
            if (i == 0) ui.InititateDetailButton = b.transform;
        }
        B("CloseKnowledge", knowledge, () => ui.DeactiveateAndShowAll(knowledge.gameObject));

        // ---- Equipment shop: one option row per slot, the stat boards and their tabs, the buy and apply boards.
        var avatars = Array.ConvertAll(new[] { "maingun", "bodyarmor", "turretarmor", "engine", "smoke", "wheel", "radio" }, n => (Texture)Build.Art(n));
        var et = equipment.transform;
        // Each slot holds Name + "Slot", then Name + "Options" inside it, then three cards; the
        // click listener is added after the handler exists, because the button is made before its
        // handler.
        Transform Slot(string name)
        {
            var options = Ui(name + "Options", Ui(name + "Slot", et));
            for (int k = 0; k < 3; k++)
            {
                var card = B(name + k, options, null);
                card.gameObject.AddComponent<Shadow>();
                var h = card.gameObject.AddComponent<EquipUIOption_Handler>();
                card.onClick.AddListener(h.SelectedByButton);
                h.UIName = T(name + k + "Name", card.transform);
                h.UIPrice = T(name + k + "Price", card.transform);
                h.Avarta = Raw(name + k + "Icon", card.transform);
                // Each card has its own buy button, which calls the card handler's BuyCurrentItem.
                h.BuyButton = B("Buy" + name + k, card.transform, h.BuyCurrentItem).gameObject;
                h.ObjRect = Rect(card);
                // A card grows from 200 to 240 when selected; a green shadow marks the equipped
                // part.
                h.UnSelectSize = new Vector2(200, 200);
                h.SelectingSize = new Vector2(240, 240);
                h.ShadowEquipedColor = new Color(0.2f, 0.8f, 0.2f);
                h.ShadowNormalColor = new Color(0, 0, 0, 0.5f);
                h.AVT_maingun = avatars[0]; h.AVT_bodyarmor = avatars[1]; h.AVT_turretarmor = avatars[2];
                h.AVT_engine = avatars[3]; h.AVT_smoke = avatars[4]; h.AVT_wheel = avatars[5]; h.AVT_radio = avatars[6];
            }
            return options;
        }
        equipment.MainGunOption = Slot("MainGun");
        equipment.BodyFrontOption = Slot("BodyFrontArmour");
        equipment.BodySideOption = Slot("BodySideArmour");
        equipment.BodyRearSideOption = Slot("BodyRearArmour");
        equipment.TurretFrontOption = Slot("TurretFrontArmour");
        equipment.TurretSideOption = Slot("TurretSideArmour");
        equipment.TurretRearOption = Slot("TurretRearArmour");
        equipment.EngineOption = Slot("Engine");
        equipment.WheelOption = Slot("Wheel");
        equipment.SmokeOption = Slot("Smoke");
        equipment.RadioOption = Slot("Radio");

        var tabs = Ui("StatTabs", et);
        var boards = Ui("StatBoards", et);
        // Tabs and boards are made in pairs, so the tab at child k belongs to the k-th board; only
        // Armour is shown at first.
        Transform StatBoard(string name, bool shown)
        {
            var board = Ui(name + "Board", boards, shown);
            var tab = B(name + "Tab", tabs, null);
            // A tab marks only itself and shows only its board.
            tab.onClick.AddListener(() => { equipment.OpenButtonOnly(tab.transform); equipment.OpenBoardOnly(board); });
            return board;
        }
        var armourBoard = StatBoard("Armour", true);
        var fireBoard = StatBoard("FirePower", false);
        var maneuverBoard = StatBoard("Maneuver", false);
        var combatBoard = StatBoard("CombatPower", false);
        // GetChild depends on the order the tabs were created: 0 Armour, 1 FirePower, 2 Maneuver,
        // 3 CombatPower.
        equipment.ArmourBoard = armourBoard; equipment.ArmourBoardButton = tabs.GetChild(0);
        equipment.FirePowerBoard = fireBoard; equipment.FirePowerBoardButton = tabs.GetChild(1);
        equipment.ManeuverBoard = maneuverBoard; equipment.ManeuverBoardButton = tabs.GetChild(2);
        equipment.CombatPowerBoard = combatBoard; equipment.CombatPowerBoardButton = tabs.GetChild(3);
        equipment.BFront_TEXT = T("BFront", armourBoard);
        equipment.BSide_TEXT = T("BSide", armourBoard);
        equipment.BRear_TEXT = T("BRear", armourBoard);
        equipment.TFront_TEXT = T("TFront", armourBoard);
        equipment.TSide_TEXT = T("TSide", armourBoard);
        equipment.TRear_TEXT = T("TRear", armourBoard);
        equipment.HitPoint_TEXT = T("HitPoint", armourBoard);
        equipment.APDam_TEXT = T("APDam", fireBoard);
        equipment.APPen_TEXT = T("APPen", fireBoard);
        equipment.HEDam_TEXT = T("HEDam", fireBoard);
        equipment.HEPen_TEXT = T("HEPen", fireBoard);
        equipment.HERange_TEXT = T("HERange", fireBoard);
        equipment.Reload_TEXT = T("Reload", fireBoard);
        equipment.SheelSpeed_TEXT = T("SheelSpeed", fireBoard);
        equipment.StunDuration_TEXT = T("StunDuration", fireBoard);
        equipment.DPM_TEXT = T("DPM", fireBoard);
        equipment.Weight_TEXT = T("EquipWeight", maneuverBoard);
        equipment.EnginePower_TEXT = T("EquipEnginePower", maneuverBoard);
        equipment.MaxSpeed_TEXT = T("EquipMaxSpeed", maneuverBoard);
        equipment.Accelerate_TEXT = T("Accelerate", maneuverBoard);
        equipment.SignalRange_TEXT = T("SignalRange", combatBoard);

        var checkBoard = Board("BuyPartBoard", et, "Buy this part?");
        // The single-part buy board shows the part price and confirm and deny buttons.
        equipment.CheckBoard = checkBoard.gameObject;
        equipment.CurrentPrice = T("PartPrice", checkBoard);
        B("ConfirmBuyPart", checkBoard, equipment.BuyConfirm);
        B("DenyBuyPart", checkBoard, equipment.BuyDeny);
        var applyBoard = Board("ApplyBoard", et, "Apply the new parts?");
        equipment.ApplyBoard = applyBoard.gameObject;
        // Saves the cached parts before going back to the menu.
        B("ConfirmApply", applyBoard, () => { equipment.SaveCatchedDataToMemory(); equipment.ReturnToMainMenu(); });
        Closer("CancelApply", applyBoard);
        // Buys the parts not owned yet and applies them, after showing the total price.
        var buyAll = Board("BuyAndApplyBoard", et, "Buy the parts not owned yet and apply them?");
        equipment.BuyAndApplyBoard = buyAll.gameObject;
        equipment.TotalPrice = T("TotalPrice", buyAll);
        B("ConfirmPurchaseAll", buyAll, equipment.ConfirmPurchaseAll);
        Closer("CancelPurchaseAll", buyAll);
        B("ApplyEquipment", et, equipment.CheckAndConfirmChange);
        B("CloseEquipment", et, equipment.ReturnToMainMenu);
        equipment.mainmenumanager = mm;
        equipment.NormalButtonPack = normal.gameObject;
        equipment.MainMenuEnvironment = environment;
        equipment.BlurMaterial = new Material { name = "Blur" };
        // Camera position used by the equipment system; green marks a stat that rises, red one
        // that falls, white one that stays the same.
        equipment.CameraLocalPos = new Vector3(2, 1, -4);
        equipment.IncreaseColor = new Color(0.2f, 0.8f, 0.2f);
        equipment.DecreaseColor = new Color(0.9f, 0.2f, 0.2f);
        equipment.NoChangeColor = Color.white;
        equipment.FocusUI = focus;

        // ---- Settings: graphics, control, profile (nickname, nation), music.
        var st = settingsBoard;
        var quality = Build.Add<Dropdown>("Quality", st);
        quality.captionText = T("QualityLabel", st);
        quality.options = new System.Collections.Generic.List<Dropdown.OptionData>
            { new Dropdown.OptionData("Automatic"), new Dropdown.OptionData("Low"), new Dropdown.OptionData("Medium"), new Dropdown.OptionData("High") };
        // The new value v is not passed on; the listener only calls the setting manager.
        quality.onValueChanged.AddListener(v => sm.ChangeGraphicQuality());
        B("DefaultGraphic", st, sm.DefaultGraphic);
        var touchControl = B("TouchControl", st, sm.ChangeControlToTouch);
        var gravityControl = B("GravityControl", st, sm.ChangeControlToGravity);
        var sensitivity = Build.Add<Slider>("Sensitivity", st);
        // Sensitivity ranges from 10 to 200.
        sensitivity.minValue = 10;
        sensitivity.maxValue = 200;
        sensitivity.onValueChanged.AddListener(v => sm.ChangeControlSensitive());
        B("DefaultControl", st, sm.DefaultControl);
        var nickname = Build.Add<InputField>("Nickname", st);
        nickname.onEndEdit.AddListener(v => sm.ChangeNickname());
        var settingsFlag = Raw("SettingsFlag", st);
        B("ChangeNation", st, () => nationBoard.gameObject.SetActive(true));
        var music = Build.Add<Toggle>("Music", st);
        music.onValueChanged.AddListener(v => sm.ChangeMusicState());
        B("SaveSetting", st, sm.SaveSetting);
        B("CancelSetting", st, sm.CancelCurrentSetting);
        B("ClearData", st, ann.AnnouceClearDataConfirm);
        B("CloseSettings", st, () => ui.DeactiveateAndShowAll(settingsBoard.gameObject));
        // The setting manager's members are assigned by name through Build.Set.
        Build.Set(sm, "nationmanager", Assets.Nations);
        Build.Set(sm, "QualityChoose", quality);
        Build.Set(sm, "ControlSensitive", sensitivity);
        Build.Set(sm, "SensitiveValue", T("SensitivityValue", st));
        Build.Set(sm, "TouchControl", touchControl.GetComponent<Image>());
        Build.Set(sm, "GravityControl", gravityControl.GetComponent<Image>());
        Build.Set(sm, "NationFlag", settingsFlag);
        Build.Set(sm, "Nickname", nickname);
        Build.Set(sm, "Music", music);

        // ---- Nation lists: one on the first-start board, one in the menu (settings, enemy nation) that closes on a pick.
        void NationList(NationChoose_Engine nc, RawImage chosenFlag)
        {
            var content = Ui("NationContent", nc.transform);
            var item = Build.Add<NationItem_Engine>("NationItem", content);
            item.NationChoose = nc;
            T("NationName", item.transform);
            Raw("NationFlag", item.transform);
            nc.nationmanager = Assets.Nations;
            nc.uimanager = ui;
            nc.NationContent = content;
            nc.NationItem = item.gameObject;
            nc.mainmanumanager = mm;
            nc.settingmanager = sm;
            nc.Content = Rect(content);
            nc.NationFlag = chosenFlag;
        }
        NationList(nationBoard, Raw("ChosenFlag", nationBoard.transform));
        // The menu's nation board skips the nation check, unlike the start-up one.
        nationBoard.IgnoreNationCheck = true;
        Closer("CloseNationBoard", nationBoard.transform);

        // First-start flow: nickname line, then MoveToNationChoose, then the nation list, then the
        // confirm board, then ConfirmStartUpInfor; the normal buttons wait on it.
        var startUp = Build.Add<StartUpBoard_Engine>("StartUpBoard", canvas);
        var nicknameLine = Board("NicknameLine", startUp.transform, "Your nickname?");
        startUp.NicknameLine = nicknameLine.gameObject;
        startUp.NickName = Build.Add<InputField>("NickName", nicknameLine);
        B("NicknameOK", nicknameLine, startUp.MoveToNationChoose);
        var firstNation = Build.Add<NationChoose_Engine>("NationChoose", startUp.transform, false);
        startUp.ChooseNationBoard = firstNation.gameObject;
        // The confirm board has no note; its text is ConfirmNationText.
        var confirmNation = Board("NationConfirm", startUp.transform);
        firstNation.NationConfirmBoard = confirmNation.gameObject;
        firstNation.ConfirmNationText = T("ConfirmNationText", confirmNation);
        NationList(firstNation, Raw("ConfirmFlag", confirmNation));
        B("ConfirmNation", confirmNation, startUp.ConfirmStartUpInfor);
        Closer("DenyNation", confirmNation);
        startUp.ObjectWaitForStartup = new[] { normal.gameObject };

        // ---- Pop-ups (Annoucement_Engine).
        var promote = Board("PromotePlacement", annBoard);
        var promoteBoard = Ui("PromoteBoard", promote);
        B("ClosePromote", promoteBoard, ann.AnnoucePromoteClose);
        var owned = Board("OwnedThisTank", annBoard, "You own this tank already");
        Closer("CloseOwned", owned);
        var buyConfirm = Board("BuyConfirm", annBoard, "Buy this tank?");
        // Buys first, then hides the confirm board.
        B("ConfirmBuy", buyConfirm, () => { mm.BuyCurrentTank(); buyConfirm.gameObject.SetActive(false); });
        Closer("CancelBuy", buyConfirm);
        var notEnough = Board("NotEnoughCoin", annBoard, "Not enough coins");
        Closer("CloseNotEnoughCoin", notEnough);
        equipment.NotEnoughCoin = notEnough.gameObject;
        var clearData = Board("ClearDataCheck", annBoard, "Clear all saved data?");
        B("ConfirmClearData", clearData, saveLoad.ClearData);
        Closer("CancelClearData", clearData);
        var testMode = Board("TestModeVerify", annBoard, "Try this tank in a test battle?");
        B("ConfirmTestMode", testMode, mm.EnterTestMode);
        Closer("CancelTestMode", testMode);
        var update = Board("UpdateAnnouce", annBoard, "The game has been updated");
        Closer("CloseUpdate", update);
        var community = Board("JoinCommunity", annBoard);
        // Opens a fixed link through ann.OpenUrl.
        B("OpenCommunity", community, () => ann.OpenUrl("https://www.facebook.com/groups/tankbattle"));
        Closer("CloseJoinCommunity", community);
        var rate = Board("RateTheGame", annBoard, "Enjoying the game? Rate it!");
        B("RateGame", rate, () => ann.OpenUrl("https://play.google.com/store/apps/details?id=com.tankbattle"));
        Closer("CloseRateTheGame", rate);
        var buySpec = Board("ConfirmBuySPECBoard", annBoard, "Buy 10 SPEC shells?");
        B("ConfirmBuySPEC", buySpec, () => { ann.ConfirmBuySPEC(); buySpec.gameObject.SetActive(false); });
        Closer("CancelBuySPEC", buySpec);
        // The first members go by name through Build.Set, the rest as plain fields.
        Build.Set(ann, "mainmenumanager", mm);
        Build.Set(ann, "PromoteBoard", promoteBoard);
        Build.Set(ann, "PromotePlacement", promote.gameObject);
        Build.Set(ann, "RankAvarta", Img("PromoteRankAvarta", promoteBoard));
        Build.Set(ann, "RankName", T("PromoteRankName", promoteBoard));
        Build.Set(ann, "OwnedThisTankBoard", owned.gameObject);
        Build.Set(ann, "BuyConfirmBoard", buyConfirm.gameObject);
        Build.Set(ann, "NotEnoughCoinBoard", notEnough.gameObject);
        ann.ClearDataCheckBoard = clearData.gameObject;
        ann.TestModeVerifyBoard = testMode.gameObject;
        ann.NormalButton = normal.gameObject;
        ann.UpdateAnnouceBoard = update.gameObject;
        ann.JoinCommunityNote = T("JoinCommunityNote", community, "{0}, join our community!");
        ann.AnnouceJoinCommunityUI = community.gameObject;
        ann.AnnouceRateTheGameUI = rate.gameObject;
        ann.ConfirmBuySPECBoard = buySpec.gameObject;
        ann.SPECPrice = T("SPECPrice", buySpec);

        // ---- The menu manager's remaining references, and the music.
        mm.AllTanks = Array.ConvertAll(tanks, t => t.gameObject);
        mm.TankPackParent = tankPack;
        mm.fulldetail = detail;
        mm.nationmanager = Assets.Nations;
        mm.annoucement = ann;
        mm.RankingSystem = Assets.Ranks;
        // One WavySprite per tank, taken from each tank's flag.
        mm.Flags = Array.ConvertAll(tanks, t => t.Flag.GetComponent<WavySprite>());
        // The scene index from Assets goes to mm by name.
        Build.Set(mm, "sceneindex", Assets.SceneIndex);

        // The music player needs the AudioSource on the same object; it holds two 120-second menu
        // clips and plays in the background.
        var musicObject = Build.Obj("MusicPlayer");
        musicObject.AddComponent<AudioSource>();
        var musicPlayer = musicObject.AddComponent<Music_Processor>();
        musicPlayer.MusicClip = new[] { new AudioClip("Menu theme 1", 120f), new AudioClip("Menu theme 2", 120f) };
        musicPlayer.MaxVolume = 1f;
        musicPlayer.PlayInBackGround = true;
    }

    /// <summary>The texts of a tank's detail board (FullDetailGenerator_Engine): the menu's and the tutorial's.</summary>
    static void DetailBoard(FullDetailGenerator_Engine detail)
    {
        // Used by the menu's detail board and by the tutorial's; every element is a direct child
        // of the board.
        var dt = detail.transform;
        Text T(string name) { return Build.Text(name, dt); }
        detail.TankName = T("TankName");
        detail.Avarta = Build.Add<RawImage>("TankAvarta", dt);
        detail.MainGunDam = T("MainGunDam");
        detail.MainGunReload = T("MainGunReload");
        detail.MainGunPenetration = T("MainGunPenetration");
        detail.BodyFront = T("BodyFront");
        detail.BodySide = T("BodySide");
        detail.BodyRear = T("BodyRear");
        detail.TurretFront = T("TurretFront");
        detail.TurretSide = T("TurretSide");
        detail.TurretRear = T("TurretRear");
        detail.Weight = T("Weight");
        detail.EnginePower = T("EnginePower");
        detail.TopSpeed = T("TopSpeed");
        // Three armour point objects, one for each of the three ArmourPointPosition entries of a
        // tank.
        detail.PathPositionParent = Build.Ui("ArmourPoints", dt).transform;
        for (int k = 0; k < 3; k++) Build.Ui("ArmourPoint" + k, detail.PathPositionParent);
    }
}

// The engine's part: builds in code the scene the game expects (Unity would load it from a scene
// file), each screen from its component's public fields, and the prefabs the game spawns.
using System.Collections.Generic;
using Dorrimex.Pool;
using Dorrimex.Sound;
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using Dorrimex.Util;
using Game;
using GameClient;
using UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds in code the camera, event system, managers and UI hierarchy, then hands them to Host.
    /// Load brackets Build between Host.BeginLoad and Host.EndLoad("Main") and runs half a second
    /// of frames afterwards. Make names, parents, places and sizes every object; Img, Txt and Btn
    /// add an image or text on top, and each Build step fills a screen component's public fields
    /// with children made this way. Objects the game copies at run time are built unparented and
    /// passed through Host.MakeAsset, and the returned object is what gets assigned. Screens start
    /// inactive under one of the three layers the UIController holds, which Commands later reads as
    /// its screen, dialog and tip stacks.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The reference screen is 720 by 1280; Top is the y of each screen's top bar, measured
        /// from the centre, 60 below the upper edge at 640.
        /// </summary>
        const float W = 720, H = 1280, Top = 580;
        /// <summary>
        /// Fully transparent, for images that must catch raycasts without being seen.
        /// </summary>
        static readonly Color Clear = new Color(0, 0, 0, 0);

        /// <summary>Builds the scene, wakes it and runs its first frames.</summary>
        public static void Load()
        {
            Host.BeginLoad();
            Build();
            Host.EndLoad("Main");
            // Thirty frames of 1/60 second, half a second.
            for (int i = 0; i < 30; i++) Host.RunFrame(1 / 60f);
        }

        static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            var go = new GameObject(name);
            // Local values set next are kept as given rather than adjusted to hold a world
            // position.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool raycast = false)
        {
            var image = Make(name, parent, x, y, w, h).AddComponent<Image>();
            // Off by default so decorative images never block touches meant for what lies under
            // them.
            image.raycastTarget = raycast;
            return image;
        }

        static Text Txt(string name, Transform parent, float x = 0, float y = 0, string text = "", float w = 300, float h = 60)
        {
            var t = Make(name, parent, x, y, w, h).AddComponent<Text>();
            // Texts never become the raycast hit, so the touch resolves to the button beneath a
            // label.
            t.raycastTarget = false;
            t.text = text;
            return t;
        }

        static GameObject Btn(string name, Transform parent, float x, float y, float w = 160, float h = 80)
        {
            return Img(name, parent, x, y, w, h, true).gameObject;
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>
        /// The object returned by Host is the one assigned to fields, not the object passed in.
        /// </summary>
        static GameObject Asset(GameObject go) { return Host.MakeAsset(go); }

        static T Tween<T>(GameObject go, string tag, float duration) where T : TweenBase
        {
            var tween = go.AddComponent<T>();
            tween.Tag = tag;
            tween.Duration = duration;
            return tween;
        }

        static void ShowHideTweens(GameObject go)
        {
            Tween<TweenScale>(go, "Show", 0.2f);
            // Show keeps its default values while Hide scales from full size to nothing, each over
            // 0.2 seconds.
            var hide = Tween<TweenScale>(go, "Hide", 0.2f);
            hide.From = Vector3.one;
            hide.To = Vector3.zero;
        }

        static GameObject Effect(string name)
        {
            var go = Make(name, null);
            Add<ParticleSystem>(go);
            // An unparented object with a particle system, turned into an asset for spawners.
            return Asset(go);
        }

        static ParticleSpwaner Spawner(string name, Transform parent, string effect)
        {
            var spawner = Add<ParticleSpwaner>(Make(name, parent));
            spawner.Prefab = Effect(effect);
            return spawner;
        }

        static T Screen<T>(UILayer layer, float alpha = 1) where T : UIBehaviour
        {
            var go = Make(typeof(T).Name, layer.transform, 0, 0, W, H);
            // The full-screen background is a raycast image so touches do not fall through to
            // screens below; dialogs pass 0.8 alpha, the rest stay opaque. BuildGame and
            // BuildOption find it by the name "Background".
            Img("Background", go.transform, 0, 0, W, H, true).color = new Color(0.1f, 0.1f, 0.1f, alpha);
            // Deactivated before the component is added, so each screen's component is attached
            // while its object is inactive.
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        static UILayer Layer(string name, Transform parent, bool overlay)
        {
            var layer = Add<UILayer>(Make(name, parent, 0, 0, W, H));
            // Dialog and Tip are built as overlays, Main is not.
            layer.Overlay = overlay;
            return layer;
        }

        /// <summary>A mixer group whose volume the mixer exposes as NAMEVolume.</summary>
        static AudioMixerGroup Group(AudioMixer mixer, string name)
        {
            // The exposed parameter is the group name plus "Volume", for example "BGMVolume".
            return new AudioMixerGroup { name = name, audioMixer = mixer, volumeParameter = name + "Volume" };
        }

        /// <summary>
        /// Clips come from Resources by name; Resources.Load gives null when none matches.
        /// </summary>
        static AudioClip Clip(string name) { return Resources.Load<AudioClip>(name); }

        /// <summary>A coin button: plays a rewarded video for coins and shows the coins.</summary>
        static UIRewardedVideoBtn CoinButton(string name, Transform parent, float x, float y, string uiName, bool anima)
        {
            var go = Btn(name, parent, x, y, 200, 80);
            var button = Add<UIRewardedVideoBtn>(go);
            button.UIName = uiName;
            button.ImageEnable = new Sprite { name = "AdReady" };
            button.ImageDisable = new Sprite { name = "AdNotReady" };
            // The coin count text starts at "0" and is bound to the "Coin" key.
            Add<UIItemValue>(Txt("CoinText", go.transform, 0, 0, "0", 200, 80).gameObject).Key = "Coin";
            if (anima)
            {
                // Only when asked for: a tip image with a 0.3 second Tip tween and three particle
                // spawners.
                var effect = Add<UIRewardedVideoAnima>(go);
                effect.UIRewardedVideoBtn = button;
                effect.TipImage = Img("TipImage", go.transform, 0, 0, 60, 60);
                Tween<TweenScale>(effect.TipImage.gameObject, "Tip", 0.3f);
                effect.Effect1 = Spawner("Effect1", go.transform, "CoinBurst");
                effect.Effect2 = Spawner("Effect2", go.transform, "CoinRain");
                effect.Effect3 = Spawner("Effect3", go.transform, "CoinShine");
            }
            return button;
        }

        static GameObject PickerButton(string name)
        {
            var go = Btn(name, null, 0, 0, 400, 70);
            Txt("GridText", go.transform, 0, 0, "", 400, 70);
            // 400 by 70, the same as the cell size of each Picker grid these buttons fill.
            return Asset(go);
        }

        static void Build()
        {
            var camera = Make("Main Camera", null);
            // This camera is the one handed to the UIController below.
            var uiCamera = Add<Camera>(camera);
            Add<AudioListener>(camera);

            var events = Make("EventSystem", null);
            Add<EventSystem>(events);
            // Commands finds the touch input on the current EventSystem, so it must sit on the
            // same object.
            Add<TouchInputModule>(events);

            BuildManagers();

            // Placed at the screen centre, so children's local coordinates are offsets from the
            // middle: a button at Top 580 lands at 640 + 580 = 1220 of 1280, inside the visible
            // range Commands checks.
            var root = Make("UIController", null, W / 2, H / 2, W, H);
            var controller = Add<UIController>(root);
            controller.UICamera = uiCamera;
            controller.Main = Layer("Main", root.transform, false);
            controller.Dialog = Layer("Dialog", root.transform, true);
            // These three layers are the Main, Dialog and Tip stacks that Commands.OpenScreens
            // reads.
            controller.Tip = Layer("Tip", root.transform, true);

            // The five full screens go on Main, the three pop-ups on Dialog, and the message box
            // on Tip.
            BuildMain(controller.Main);
            BuildMode(controller.Main);
            BuildRegular(controller.Main);
            BuildGame(controller.Main);
            BuildTimeTrial(controller.Main);
            BuildClear(controller.Dialog);
            BuildOption(controller.Dialog);
            BuildWellDone(controller.Dialog);
            BuildMessageBox(controller.Tip);
        }

        static void BuildManagers()
        {
            var managers = Make("Managers", null);
            Add<Client>(managers);
            Add<PoolManager>(managers);

            var data = Add<GameData>(managers);
            data.Faces4 = new List<Sprite>();
            data.Faces6 = new List<Sprite>();
            // Ten face sprites each for the four-sided and six-sided sets, named with their index.
            for (int i = 0; i < 10; i++)
            {
                data.Faces4.Add(new Sprite { name = "Face4_" + i });
                data.Faces6.Add(new Sprite { name = "Face6_" + i });
            }

            var sfx = Add<SfxManager>(managers);
            sfx.Mixer = new AudioMixer { name = "Mixer" };
            sfx.BGMGroup = Group(sfx.Mixer, "BGM");
            sfx.BGSGroup = Group(sfx.Mixer, "BGS");
            sfx.SEGroup = Group(sfx.Mixer, "SE");
            sfx.MEGroup = Group(sfx.Mixer, "ME");
            sfx.VoiceGroup = Group(sfx.Mixer, "Voice");

            var sound = Add<SoundManager>(managers);
            sound.SE_Flows = new List<AudioClip>();
            // Six flow sounds, SE_Flow0 to SE_Flow5.
            for (int i = 0; i < 6; i++) sound.SE_Flows.Add(Clip("SE_Flow" + i));
            sound.SE_Break = Clip("SE_Break");
            sound.SE_Click = Clip("SE_Click");
            sound.SE_Tips = Clip("SE_Tip");
            sound.SE_Win = Clip("SE_Win");
            sound.SE_GotTip = Clip("SE_GotTip");
            sound.MU_Background = Clip("MU_Background");
        }

        static void BuildMain(UILayer layer)
        {
            var main = Screen<UIMain>(layer);
            main.BtnStart = Btn("BtnStart", main.transform, 0, 0, 300, 120);
            // The start button plays the click sound when pressed.
            Add<ButtonSound>(main.BtnStart).Sound = SfxEnum.SE_Click;
        }

        static void BuildMode(UILayer layer)
        {
            var mode = Screen<UIMode>(layer);
            var t = mode.transform;
            // The top bar holds three buttons at x -250, 0 and 250.
            mode.BtnShare = Btn("BtnShare", t, -250, Top);
            mode.BtnAddCoin = CoinButton("BtnAddCoin", t, 0, Top, "UIMode", true).gameObject;
            mode.BtnSetting = Btn("BtnSetting", t, 250, Top);

            var scroll = Img("ScrollRect", t, 0, -60, W, 1100, true);
            scroll.color = Clear;
            // The mask clips list items scrolled out, which also hides them from Commands' Visible
            // check.
            Add<RectMask2D>(scroll.gameObject);
            mode.ScrollRect = Add<ScrollRect>(scroll.gameObject);
            // Vertical scrolling only.
            mode.ScrollRect.horizontal = false;
            var list = Make("ModeList", scroll.transform, 0, 0, W, 1100);
            var grid = Add<GridLayoutGroup>(list);
            // Grid cells of 640 by 120 match the mode button prefab built below.
            grid.cellSize = new Vector2(640, 120);
            grid.spacing = new Vector2(0, 10);
            mode.ScrollRect.content = (RectTransform)list.transform;
            mode.ModeListTrans = list.transform;

            var prefab = Btn("UIModeBtn", null, 0, 0, 640, 120);
            // The root stays a raycast target but is invisible; the visible parts sit under Body.
            prefab.GetComponent<Image>().color = Clear;
            var btn = Add<UIModeBtn>(prefab);
            var body = Make("Body", prefab.transform, 0, 0, 640, 120);
            btn.TweenPosition = Tween<TweenPosition>(body, "Show", 0.3f);
            // The body slides in from one screen width to the right over 0.3 seconds.
            btn.TweenPosition.From = new Vector3(W, 0, 0);
            btn.Back = Img("Back", body.transform, 0, 0, 640, 120);
            btn.FaceBack = Img("FaceBack", body.transform, -250, 0, 100, 100);
            btn.Face = Img("Face", btn.FaceBack.transform);
            btn.FaceAnimator = Add<Animator>(btn.Face.gameObject);
            btn.Lock = Img("Lock", btn.FaceBack.transform, 0, 0, 60, 60);
            btn.ModeName = Txt("ModeName", body.transform, -20, 25);
            btn.ModeDesc = Txt("ModeDesc", body.transform, -20, -25, "", 360);
            btn.ModeProcess = Txt("ModeProcess", body.transform, 250, 0, "", 120);
            btn.EffectUnlock = Effect("UnlockEffect");
            mode.ModeBtnPrefab = Asset(prefab).GetComponent<UIModeBtn>();
        }

        static void BuildRegular(UILayer layer)
        {
            var regular = Screen<UIRegular>(layer);
            var t = regular.transform;
            regular.BtnBack = Btn("BtnBack", t, -250, Top);
            regular.BtnAddCoin = CoinButton("BtnAddCoin", t, 0, Top, "UIRegular", true).gameObject;
            regular.BtnSetting = Btn("BtnSetting", t, 250, Top);
            regular.TextTitle = Txt("TextTitle", t, 0, 480, "Select a level");
            regular.ModeName = Txt("ModeName", t, 0, 420);
            regular.ModeDesc = Txt("ModeDesc", t, 0, 370, "", 600);

            var scroll = Img("Scroller", t, 0, -50, 646, 800, true);
            scroll.color = Clear;
            // Masked like the mode list, so level buttons on off-screen pages are not listed as
            // clickable.
            Add<RectMask2D>(scroll.gameObject);
            var scrollRect = Add<ScrollRect>(scroll.gameObject);
            // Horizontal scrolling only; the same object also carries the EnhancedScroller.
            scrollRect.vertical = false;
            scrollRect.content = (RectTransform)Make("Container", scroll.transform, 0, 0, 646, 800).transform;
            regular.Scroller = Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(scroll.gameObject);
            regular.LevelListTrans = scroll.transform;
            var pool = Make("Pool", t);
            // An inactive holder for pooled objects, so nothing parked there is shown or clicked.
            pool.SetActive(false);
            regular.PoolTrans = pool.transform;

            var points = Make("PagePoints", t, 0, -500, 400, 30);
            // Page dots of 30 by 30 with 10 units between; Show prints their colours as the only
            // mark of the current page.
            var pointGrid = Add<GridLayoutGroup>(points);
            pointGrid.cellSize = new Vector2(30, 30);
            pointGrid.spacing = new Vector2(10, 0);
            pointGrid.constraintCount = 10;
            regular.PagePointTrans = points.transform;
            regular.PagePointPrefab = Asset(Img("PagePoint", null, 0, 0, 30, 30).gameObject);
            regular.PagePointColorNormal = new Color(0.5f, 0.5f, 0.5f);
            // Grey marks a page, white the selected one.
            regular.PagePointColorSelect = Color.white;

            var levelBtn = Btn("UILevelBtn", null, 0, 0, 130, 130);
            var level = Add<UILevelBtn>(levelBtn);
            level.Renderer = levelBtn.GetComponent<Image>();
            level.LevelName = Txt("LevelName", levelBtn.transform, 0, 0, "", 130, 130);
            level.UnPass = Img("UnPass", levelBtn.transform, 0, 0, 120, 120);
            // The unpassed marker spins in a four-second loop.
            level.TweenRotation = Tween<TweenRotation>(level.UnPass.gameObject, "Spin", 4);
            level.TweenRotation.Loop = true;
            level.BestPlay = Img("BestPlay", levelBtn.transform, 40, 40, 30, 30);
            level.Lock = Img("Lock", levelBtn.transform, 0, 0, 130, 130);
            level.LockImg = Img("LockImg", levelBtn.transform, 0, 0, 60, 60);
            level.TweenSacle = Tween<TweenScale>(levelBtn, "Show", 0.2f);

            var page = Make("UILevelPage", null, 0, 0, 646, 800);
            var levelPage = Add<UILevelPage>(page);
            var grid = Make("Grid", page.transform, 0, 0, 646, 800);
            var gridLayout = Add<GridLayoutGroup>(grid);
            gridLayout.cellSize = new Vector2(130, 130);
            gridLayout.spacing = new Vector2(20, 20);
            // Four 130-unit cells with three 20-unit gaps take 580 units, inside the 646-unit
            // page.
            gridLayout.constraintCount = 4;
            levelPage.Grid = grid.transform;
            levelPage.UILevelBtnPrefab = Asset(levelBtn);
            regular.UILevelPagePrefab = Asset(page).GetComponent<UILevelPage>();
        }

        static void BuildGame(UILayer layer)
        {
            var game = Screen<UIGame>(layer);
            var t = game.transform;
            var background = t.Find("Background").gameObject;
            var light = Add<UISwitch>(background);
            // The background switches between dark and light sprite and colour by the "Light" key.
            light.Key = "Light";
            light.Images = new List<Sprite> { new Sprite { name = "BackDark" }, new Sprite { name = "BackLight" } };
            light.Colors = new List<Color> { new Color(0.1f, 0.1f, 0.1f), new Color(0.9f, 0.9f, 0.9f) };
            light.GameObjects = new List<GameObject>();
            var theme = Add<UISwitch>(Make("Theme", t, 250, -590));
            theme.Key = "Light";
            theme.Images = new List<Sprite>();
            theme.Colors = new List<Color>();
            // A second switch on the same key shows one of two captions, "Dark" or "Light".
            theme.GameObjects = new List<GameObject> { Txt("ThemeDark", theme.transform, 0, 0, "Dark").gameObject, Txt("ThemeLight", theme.transform, 0, 0, "Light").gameObject };

            game.BtnMenu = Btn("BtnMenu", t, -280, Top);
            game.TextLevel = Txt("TextLevel", t, -100, Top, "", 150);
            game.TextRank = Txt("TextRank", t, 60, Top, "", 150);
            game.BtnSetting = Btn("BtnSetting", t, 280, Top);
            game.TextFlow = Txt("TextFlow", t, -200, 500, "", 150);
            game.TextMove = Txt("TextMove", t, 0, 500, "", 150);
            game.TextBest = Txt("TextBest", t, 200, 500, "", 150);
            game.TextBestLevelCount = Txt("TextBestLevelCount", t, -150, 440, "Best", 200);
            game.TextBestLevelCountValue = Txt("TextBestLevelCountValue", game.TextBestLevelCount.transform, 100, 0, "", 100);
            game.TextTime = Txt("TextTime", t, 150, 440, "", 200);

            var board = Make("Chessboard", t, 0, 0, 640, 640);
            var chessboard = game.Chessboard = Add<Chessboard>(board);
            // Separate child holders keep grids, cells, bridges, masks and faces drawn in that
            // order.
            chessboard.GridTrans = Make("Grids", board.transform).transform;
            chessboard.CellTrans = Make("Cells", board.transform).transform;
            chessboard.BridgeTrans = Make("Bridges", board.transform).transform;
            chessboard.MaskTrans = Make("Masks", board.transform).transform;
            chessboard.FaceTrans = Make("Faces", board.transform).transform;
            chessboard.CellPrefab = CellPrefab();
            chessboard.GridPrefab = GridPrefab();
            var bridge = Make("Bridge", null);
            var bridgeItem = Add<BridgeItem>(bridge);
            bridgeItem.Back = Img("Back", bridge.transform);
            bridgeItem.Pass = Img("Pass", bridge.transform);
            bridgeItem.H = Img("H", bridge.transform, 0, 0, 100, 30);
            // Horizontal and vertical bars for a bridge, 100 long and 30 wide.
            bridgeItem.V = Img("V", bridge.transform, 0, 0, 30, 100);
            chessboard.BridgePrefab = Asset(bridge);

            var lines = Img("Lineboard", t, 0, 0, W, 760, true);
            // An invisible raycast image over the 760-unit play area, so drags on the board reach
            // the line board.
            lines.color = Clear;
            var lineboard = game.Lineboard = Add<Lineboard>(lines.gameObject);
            lineboard.TouchTip = Img("TouchTip", lines.transform, 0, 0, 120, 120);
            var line = Make("Line", null);
            var lineItem = Add<LineItem>(line);
            lineItem.Line = Img("Image", line.transform);
            ShowHideTweens(lineItem.Line.gameObject);
            lineboard.LinePrefab = Asset(line);

            var guide = Img("Guideboard", t, 0, 0, W, 760, true);
            guide.color = Clear;
            var guideboard = game.Guideboard = Add<Guideboard>(guide.gameObject);
            guideboard.Indicator = Img("Indicator", guide.transform, 0, 0, 80, 80).gameObject;
            ShowHideTweens(guideboard.Indicator);
            // Built hidden; only the game turns the guide on.
            guide.gameObject.SetActive(false);

            game.BtnPreview = Btn("BtnPreview", t, -280, -500);
            game.BtnRefresh = Btn("BtnRefresh", t, -95, -500);
            game.BtnTip = Btn("BtnTip", t, 95, -500);
            game.BtnNext = Btn("BtnNext", t, 280, -500);
            game.BtnPrompt = Btn("BtnPrompt", t, 0, -590);
        }

        static GameObject CellPrefab()
        {
            var cell = Btn("Cell", null, 0, 0, 100, 100);
            // The cell root is an invisible raycast target; its visible parts sit under Body so
            // the show and hide tweens scale them together.
            cell.GetComponent<Image>().color = Clear;
            var item = Add<CellItem>(cell);
            var body = Make("Body", cell.transform);
            ShowHideTweens(body);
            item.Pass = Img("Pass", body.transform);
            item.Item = Img("Item", body.transform, 0, 0, 60, 60);
            item.Face = Img("Face", body.transform, 0, 0, 60, 60);
            item.Mask = Img("Mask", cell.transform);
            // The mask starts hidden.
            item.Mask.gameObject.SetActive(false);
            return Asset(cell);
        }

        static GameObject GridPrefab()
        {
            var grid = Make("Grid", null);
            var item = Add<GridItem>(grid);
            item.Grid = Img("Image", grid.transform);
            item.OriginColor = new Color(0.2f, 0.2f, 0.2f);
            // Two blink colours for the light theme and two for the dark.
            item.LightBlinkColors = new List<Color> { new Color(1, 0.8f, 0.8f), Color.white };
            item.DarkBlinkColors = new List<Color> { new Color(0.5f, 0.2f, 0.2f), Color.black };
            return Asset(grid);
        }

        static void BuildTimeTrial(UILayer layer)
        {
            var trial = Screen<UITimeTrial>(layer);
            var t = trial.transform;
            trial.BtnBack = Btn("BtnBack", t, -250, Top);
            trial.BtnAddCoin = CoinButton("BtnAddCoin", t, 0, Top, "UITimeTrial", true).gameObject;
            trial.BtnSetting = Btn("BtnSetting", t, 250, Top);
            trial.BtnMode = Add<Button>(Btn("BtnMode", t, 0, 400, 400, 80));
            Txt("GridText", trial.BtnMode.transform, 0, 0, "", 400, 80);
            trial.BtnRank = Add<Button>(Btn("BtnRank", t, 0, 280, 400, 80));
            Txt("GridText", trial.BtnRank.transform, 0, 0, "", 400, 80);
            // One button is built per time entry, stepping 150 down from y 100: 100, -50 and -200.
            trial.Times = new List<int> { 60, 120, 180 };
            trial.BtnTimes = new List<GameObject>();
            for (int i = 0; i < trial.Times.Count; i++)
            {
                var time = Btn("BtnTime" + (i + 1), t, 0, 100 - i * 150, 400, 120);
                Txt("TimeText", time.transform, 0, 25, "", 400, 50);
                Txt("SolvedText", time.transform, 0, -25, "", 400, 50);
                trial.BtnTimes.Add(time);
            }
            trial.ModeBtnMask = Picker("ModeBtnMask", t, 260, out trial.ModeBtnTrans);
            trial.RankBtnMask = Picker("RankBtnMask", t, 140, out trial.RankBtnTrans);
            trial.UITimeModeBtnPrefab = PickerButton("UITimeModeBtn");
            trial.UITimeRankBtnPrefab = PickerButton("UITimeRankBtn");
        }

        static GameObject Picker(string name, Transform parent, float y, out Transform list)
        {
            var mask = Img(name, parent, 0, 0, W, H, true);
            mask.color = new Color(0, 0, 0, 0.5f);
            // The list is 600 tall and centred 300 below y, so its top edge sits at y: 260 for
            // modes and 140 for ranks, just below their buttons at 400 and 280.
            var content = Make("List", mask.transform, 0, y - 300, 400, 600);
            var grid = Add<GridLayoutGroup>(content);
            grid.cellSize = new Vector2(400, 70);
            grid.spacing = new Vector2(0, 5);
            list = content.transform;
            // A half-dark full-screen raycast mask that blocks the screen beneath while open; it
            // starts hidden.
            mask.gameObject.SetActive(false);
            return mask.gameObject;
        }

        static void BuildClear(UILayer layer)
        {
            var clear = Screen<UIClear>(layer, 0.8f);
            var t = clear.transform;
            Txt("Title", t, 0, 250, "Level complete!");
            clear.BtnNext = Btn("BtnNext", t, 0, 100, 300);
            // A coin button without the extra effects, also stored as a plain object.
            clear.UIBtnAds = CoinButton("BtnAds", t, 0, 0, "UIClear", false);
            clear.BtnAds = clear.UIBtnAds.gameObject;
            clear.BtnBack = Btn("BtnBack", t, 0, -100, 300);
            clear.BtnShare = Btn("BtnShare", t, 0, -200, 300);
            clear.Effect_Xingxing = Spawner("Effect_Xingxing", t, "StarEffect");
            clear.Effect_AddCoin = Spawner("Effect_AddCoin", t, "AddCoinEffect");
        }

        static void BuildOption(UILayer layer)
        {
            var option = Screen<UIOption>(layer, 0.8f);
            var t = option.transform;
            option.ImageBack = t.Find("Background").GetComponent<Image>();
            // The reused background is renamed, so Show and click list it as ImageBack.
            option.ImageBack.gameObject.name = "ImageBack";
            Txt("Title", t, 0, 250, "Options");
            option.BtnSEOn = Btn("BtnSEOn", t, 0, 100, 300);
            // Both sound buttons share one spot.
            option.BtnSEOff = Btn("BtnSEOff", t, 0, 100, 300);
            option.BtnReset = Btn("BtnReset", t, 0, -20, 300);
            option.BtnTutorial = Btn("BtnTutorial", t, 0, -140, 300);
        }

        static void BuildWellDone(UILayer layer)
        {
            var done = Screen<UIWellDone>(layer, 0.8f);
            var t = done.transform;
            Txt("Title", t, 0, 250, "Time is up!");
            done.TextMsg = Txt("TextMsg", t, 0, 100, "", 600);
            done.BtnRestart = Btn("BtnRestart", t, -120, -50);
            // Restart and exit sit side by side below the message.
            done.BtnExit = Btn("BtnExit", t, 120, -50);
        }

        static void BuildMessageBox(UILayer layer)
        {
            var box = Screen<UIMessageBox>(layer, 0.8f);
            var t = box.transform;
            box.TextTitle = Txt("TextTitle", t, 0, 150, "", 600);
            box.TextContext = Txt("TextContext", t, 0, 50, "", 600);
            box.BtnYes = Btn("BtnYes", t, -120, -100);
            // Yes and no sit side by side 120 either side of the centre.
            box.BtnNo = Btn("BtnNo", t, 120, -100);
        }
    }
}

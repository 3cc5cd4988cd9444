using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Editor;
using Object = UnityEngine.Object;

namespace Host
{
    /// The scene table, as the Unity editor holds it: each scene's objects, names, layers, scripts and inspector fields.
    public static class Scenes
    {
        // Layers: menus draw their own sprites through a camera that sees only the manager's layer
        // (MenuMain moves its texts to 12, MenuShopText sets 4 itself, MenuGetSP's popups use 17 and "TopCamera").
        public const int Default = 0, Text = 4, Background = 8, Veggie = 9, Item = 11, Menu = 12, Top = 17, Fps = 21, Ui = 22;

        static readonly Dictionary<string, Action> table = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
        {
            ["mainMenu_scene"] = () => MenuScene("MenuMain", "Menu/TitleMenu"),
            ["store_scene"] = () => { MenuScene("MenuShop", "Menu/StoreMat"); MusicSource(); },
            ["upgrade_scene"] = EzguiUpgrade,
            ["menuUpgrade_scene"] = () =>
            {
                MenuScene("MenuUpgrade", "Menu/UpgradeMat");
                // Reached only with --scene: the store is set up here, as the main menu does on start (MenuMain.cs:266).
                IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
            },
            ["getsp_scene"] = () =>
            {
                MenuScene("MenuGetSP", "Menu/GetSPMat");
                MusicSource();
                Cam(Obj("TopCamera", layer: Top), 3, 1 << Top);
            },
            ["prototype_scene"] = Prototype,
            ["menuBG_scene"] = () => Backdrop(),
            ["fps_scene"] = () =>
            {
                Backdrop();
                Add(Obj("FPSDisplay", layer: Fps), "FPSDisplay", "SpriteMaterial", Mat("circlineMat"), "CharacterMap", Text("circline36"),
                    "InitializeOnAwake", true, "CameraDrawOrder", 1);
            },
            ["menuTest_scene"] = () => Add(Obj("MenuTest"), "MenuTest"),
        };

        /// Engine.SceneBuilder: builds the named scene; false when it is not in the table, or names a script
        /// the game assembly does not have yet (then nothing of it is left).
        public static bool Build(string name)
        {
            if (!table.TryGetValue(name, out var build)) return false;
            // Project settings (Physics): Avatar adds gravity once per 0.02 s step, so -0.5 (25 u/s²) lifts a 3-combo (26.8 u/s) ~14 units and a boost (99.5 u/s) ~200, past the 120-unit death range.
            Physics.gravity = new Vector3(0, -0.5f, 0);
            var before = new HashSet<GameObject>(Engine.Objects);
            try { build(); return true; }
            catch (MissingScript e)
            {
                foreach (var g in Engine.Objects.Where(g => !before.Contains(g) && g.transform.parent == null)) Object.DestroyImmediate(g);
                Engine.Print($"(scene {name} needs the script {e.Message}, which the game assembly does not have yet)");
                return false;
            }
        }

        /// The menu background: MenuBG draws Menu/MenuBG full screen behind everything.
        static void Backdrop() =>
            Add(Obj("background", layer: Background), "MenuBG", "SpriteMaterial", Mat("Menu/MenuBG"), "InitializeOnAwake", true,
                "CameraDrawOrder", -2, "CameraClearMode", CameraClearFlags.SolidColor, "CameraClearColor", Color.black);

        /// A menu scene: background, the 3D Samurai and its camera, the menu's sprite manager, MenuShopText and the click source.
        static void MenuScene(string script, string atlas)
        {
            Backdrop();
            var cam = Obj("Main Camera", pos: new Vector3(0, 0, -10));
            cam.tag = "MainCamera";
            Cam(cam, -1, 1 << Default);
            Samurai(new Vector3(1.230528f, -2.206622f, -3.586552f));
            Add(Obj(script, layer: Menu), script, "SpriteMaterial", Mat(atlas), "InitializeOnAwake", true, "CameraDrawOrder", 1);
            Add(Obj("MenuShopText", layer: Text), "MenuShopText", "SpriteMaterial", Mat("circlineMat"), "CharacterMap", Text("circline36"),
                "InitializeOnAwake", true, "CameraDrawOrder", 2);
            Audio(Obj("MenuButtonSource"), "SFX/menubutton");
        }

        /// The shop and Get SP menus find the menu music, which MainMenu keeps across scenes; this silent one
        /// stands in when the scene is started on its own (Find still returns the kept one, made first).
        static void MusicSource() => Audio(Obj("MenuMusicSource"), "Music/Veggie Samurai 2 - Menu", 0.18f, true);

        /// The Samurai model: its suits, hats and weapons are children named as Costume shows them.
        static GameObject Samurai(Vector3 pos)
        {
            var s = Obj("Samurai", pos: pos, yaw: 180);
            Model(s, "samurai");
            var hand = Path(s.transform, "root/chest/shoulder/r_shoulder/r_elbow/r_hand").transform;
            var head = Path(s.transform, "root/chest/head").transform;
            foreach (var suit in new[] { "Torso", "BlueRobe", "GreenRobe", "DragonArmor", "ImperialSuit", "TattooSuit", "BroccoliSuit" })
                Model(Obj(suit, s.transform), "samurai");
            foreach (var hat in new[] { "FlatTopKnot", "TattooKnot", "SpikeyTopKnot", "RiceHat", "DragonHelm" })
                Model(Obj(hat, head), "samurai");
            foreach (var weapon in new[] { "Katana", "Usugama", "GreenSpear", "DragonSword", "Nailbat", "TattooBlade" })
                Model(Obj(weapon, hand), "samurai");
            return s;
        }

        /// The gameplay scene. PlayerInput.Awake runs Constants.Initialize, which finds every object below by name.
        static void Prototype()
        {
            // The camera stands where Avatar's intro sweep starts; the backgrounds are placed against it.
            var cam = Obj("Main Camera", pos: new Vector3(0, 120, -20));
            cam.tag = "MainCamera";
            Cam(cam, -1, 1 << Default | 1 << Veggie | 1 << Item);
            Add(cam, "FollowCam");
            // The GUI camera rides with the following camera: swipes are projected through it, and it draws the backgrounds.
            var gui = Obj("GUICamera", cam.transform, Background);
            Cam(gui, -2, 1 << Background, CameraClearFlags.SolidColor);
            Add(gui, "GUIDisplay");

            var s = Samurai(Vector3.zero);
            Add(s, "Avatar");
            Add(s, "PlayerInput", "minMove", 0.5f);
            Clips(s, "defaultPose", "jump", "dash:0.5", "slice:0.33", "slice2:0.33", "slice3:0.4",
                "flip_begin:0.3", "flip_loop:0.5", "flip_end:0.3", "spin_begin:0.3", "spin_loop:0.4", "spin_end:0.3",
                "leaf_begin:0.4", "leaf_loop", "leaf_end:0.4", "fall_begin:0.5", "fall_loop", "fall_end:0.4",
                "die_start:0.5", "die_loop", "dragon_begin:0.3", "dragon_loop:0.5", "dragon_end:0.4");
            foreach (var slash in new[] { "slash_1", "slash_2", "slash_3", "root/chest/shoulder/r_shoulder/r_elbow/r_hand/slash_4" })
            {
                var plane = Path(s.transform, slash);
                Model(plane, "slice");
                Add(plane, "SlicePlane");
            }

            Obj("Trail", pos: new Vector3(0, -10, -2));
            var darken = Obj("darkenPlane", pos: new Vector3(0, 120, -25));
            darken.transform.localScale = Vector3.one * 40;
            Model(darken, "darkenPlaneMat");

            Add(Obj("ComboAnnouncer"), "ComboAnnouncer");
            Add(Obj("Points"), "PointDisplay");
            Add(Obj("PowerUpDisplay"), "PUDisplay");
            Add(Obj("PowerupText"), "PUText");

            Audio(Obj("MusicSource"), null, 0.3f, true);
            foreach (var source in new[] { "SFXSource", "SFXCutSource", "SFXSwooshSource", "SFXPowerupSource", "SFXHazardSource",
                "SFXWhiffSource", "SFXSelectSource", "SFXRSGSource" })
                Audio(Obj(source));

            // Backgrounds: FollowBG keeps them with the camera, the sky fixed and the mountains with a little parallax.
            foreach (var (name, follow, z) in new[] { ("bgSky", 1f, 80f), ("bgMountains", 0.9f, 60f) })
            {
                var bg = Obj(name, layer: Background, pos: new Vector3(0, 120, z));
                bg.transform.localScale = Vector3.one * 100;
                Model(bg, name);
                Add(bg, "FollowBG", "Follow", follow);
            }
        }

        /// The EZGUI upgrade shop (upgrade_ezgui_script): the children it finds on its own transform, in pixel units
        /// under an orthographic camera. Its list rows are the listItems/ prefabs.
        static void EzguiUpgrade()
        {
            // The shop is entered from the menus, which have loaded the account (Costume.Initialize); started on its own, load it here.
            if (!IxvaLia.AccountManager.initialized) IxvaLia.AccountManager.Initialize();
            Backdrop();
            var cam = Obj("UICamera", pos: new Vector3(0, 0, -100));
            var c = Cam(cam, 1, 1 << Ui);
            c.orthographic = true;
            c.orthographicSize = 480;
            Add(Obj("LoadingBanner"), "loadingBanner");
            Audio(Obj("MenuButtonSource"), "SFX/menubutton");
            Add(Obj("UIManager"), "UIManager");

            // Depth decides which control a touch hits: the list (z 10) lies on the Shop board (z 20), the popups
            // (shown at z 5.65) over both.
            var shop = Obj("UpgradeShop", layer: Ui);
            var script = Add(shop, "upgrade_ezgui_script");
            GameObject Part(string name, Transform parent, float x, float y, float w = 0, float h = 0, string method = null, string type = "UIButton", float z = 0)
            {
                var g = Obj(name, parent, Ui, new Vector3(x, y, z));
                if (w > 0) Add(g, type, "width", w, "height", h, "scriptWithMethodToInvoke", method == null ? null : script, "methodToInvoke", method ?? "");
                return g;
            }
            void Label(string name, Transform parent, float x, float y, string text) => Add(Part(name, parent, x, y), "SpriteText", "text", text);

            Label("spTotal", shop.transform, 0, 400, "SP: 0");
            Label("boostAmount", Part("boost", shop.transform, 230, 400, 120, 60).transform, 20, 0, "0");
            Part("banner", shop.transform, -60, 430, 480, 90);
            var board = Part("board", shop.transform, 0, 320);
            var tabs = new[] { "ButtonUpgrades", "ButtonModes", "ButtonBoosts", "ButtonSP" };
            for (int i = 0; i < tabs.Length; i++) Part("category" + (i + 1), board.transform, -225 + 150 * i, 0, 140, 60, tabs[i], "UIRadioBtn");
            Part("Shop", shop.transform, 0, -20, 600, 600, z: 20);
            var list = Part("ScrollList", shop.transform, 0, -20, z: 10);
            Add(list, "UIScrollList", "viewableArea", new Vector2(560, 560), "itemSpacing", 4f);
            Part("buttonBack", shop.transform, -240, -420, 140, 70, "ButtonBack");
            var hidden = -1000f;
            foreach (var (name, text) in new[] { ("popup_sp", "Not enough SP."), ("popup_purchaseFail", "Purchase failed."),
                ("popup_connecting", "Connecting..."), ("popup_purchaseSuccessful", "Purchase successful!"), ("popup_purchaseConfirm", "Buy it?") })
            {
                var popup = Part(name, shop.transform, hidden, 0, 420, 300);
                Label("text", popup.transform, 0, 60, text);
                if (name == "popup_purchaseConfirm") Label("popupPrice", popup.transform, 0, 0, "");
                // Its buttons: Yes and No on the confirm popup, OK on the others; the connecting popup waits for the store.
                var buttons = name == "popup_purchaseConfirm" ? new[] { ("Yes", "Yes", -100f), ("No", "Close", 100f) }
                    : name == "popup_connecting" ? new (string, string, float)[0] : new[] { ("OK", "Close", 0f) };
                foreach (var (label, method, x) in buttons)
                {
                    var b = Part("button" + label, popup.transform, x, -90, z: -1);
                    Add(b, "UIButton", "width", 140f, "height", 60f, "scriptWithMethodToInvoke", Add(b, "popupButton"), "methodToInvoke", method);
                    Label("control_text", b.transform, 0, 0, label);
                }
            }
        }
    }
}

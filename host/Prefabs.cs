using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Editor;

namespace Host
{
    /// The prefab table (what Resources.Load finds besides data files and art), with the child names the code looks up.
    public static class Prefabs
    {
        static readonly string[] veggies = { "broccoli", "cabbage", "carrot", "corn", "eggplant", "onion", "peapod", "pepper", "potato", "squash" };
        static readonly Dictionary<string, Func<string, GameObject>> table = new Dictionary<string, Func<string, GameObject>>
        {
            ["bombPrefab"] = Bomb,
            ["poisonWholePrefab"] = n => Hazard(n, "IxvaLia.SpecialItems.Poison", "poison"),
            ["oniPrefab"] = n => Hazard(n, "IxvaLia.Oni", "oni"),
            ["Overhang_prefab"] = Overhang,
            ["leftOverhangPrefab"] = Overhang,
            ["CoinPrefab"] = n => Pickup(n, "IxvaLia.SpecialItems.Coin", "coin", false),
            ["boostPrefab"] = n => Pickup(n, "IxvaLia.SpecialItems.Boost", "boostItem", true),
            ["extraTimePrefab"] = n => Pickup(n, "IxvaLia.SpecialItems.extraTime", "extraTimeItem", true),
            ["extraLifePrefab"] = n => Pickup(n, "IxvaLia.SpecialItems.extraLife", "extraLifeItem", true),
            ["PowerupNode"] = n => Node(n, "PowerupNode"),
            ["HazardNode"] = n => Node(n, "ItemNode"),
            ["effectBomb"] = n => Effect(n, "BombEffect", "explosion", "smoke"),
            ["comboParticle"] = n => Effect(n, null, "sparks"),
            ["effectTea"] = n => Effect(n, null, "steam", "teaGlow"),
            ["effectWhirlwind"] = n => Effect(n, null, "wind", "leaves"),
            ["effectPoison"] = n => Effect(n, null, "bubbles", "fumes"),
            ["effectOni"] = n => Effect(n, null, "curse", "skulls"),
            ["boostEffect"] = n => Effect(n, null, "boostTrail", "boostSparks"),
            ["effectDragon"] = EffectDragon,
            ["effectLeaf"] = EffectLeaf,
        };

        static Prefabs()
        {
            foreach (var v in veggies)
            {
                table[v + "WholePrefab"] = n => WholeVeggie(n);
                table[v + "SlicedPrefab"] = n => SlicedVeggie(n, v);
            }
            foreach (var (script, name) in new[] { ("IxvaLia.SpecialItems.Tea", "tea"), ("IxvaLia.SpecialItems.Leaf", "leaf"),
                ("IxvaLia.SpecialItems.Whirlwind", "whirlwind"), ("IxvaLia.SpecialItems.Dragon", "dragon"), ("IxvaLia.SpecialItems.ScratchIt", "scratchit") })
            {
                table[name + "Prefab"] = n => PowerUp(n, script, name);
                table["left" + char.ToUpper(name[0]) + name.Substring(1) + "Prefab"] = n => PowerUp(n, script, name);
            }
            // Each row's title, and the description the script leaves to the prefab (titles and words as MenuUpgrade and MenuGetSP show them).
            foreach (var (item, title, about) in new[] { ("Tea", "Tea Boost", ""), ("Leaf", "Leaf-A-Chute", ""), ("Whirlwind", "Whirlwind", ""),
                ("Dragon", "Dragon Fire", ""), ("ExtraSP", "Extra SP items", ""), ("Hardcore", "Hardcore Mode", "tough but rewarding"),
                ("Precision", "Precision Mode", "tactical slicing"), ("Match", "Match Mode", "fan favorite"), ("Harmony", "Harmony Mode", "relaxing pace"),
                ("Boost1", "1 Boost", "help when in trouble"), ("Boost10", "10 Boost Pack", "good deal"), ("Boost25", "25 Boost Pack", "best deal"),
                ("sp25k", "25,000 SP", ""), ("sp60k", "60,000 SP", ""), ("sp120k", "120,000 SP", ""), ("sp225k", "225,000 SP", ""), ("sp500k", "500,000 SP", "") })
                table["listItems/listItem_" + item] = n => ListItem(n, item, title, about);
        }

        /// Engine.PrefabBuilder: a fresh object for the Resources path, or null when there is no such prefab.
        public static GameObject Build(string path)
        {
            if (!table.TryGetValue(path, out var build)) return null;
            try { return build(path); }
            catch (MissingScript e)
            {
                Engine.Print($"(prefab {path} needs the script {e.Message}, which the game assembly does not have yet)");
                return null;
            }
        }

        static GameObject Particles(string name, Transform parent)
        {
            var g = Obj(name, parent);
            g.AddComponent<ParticleEmitter>();
            return g;
        }

        /// A whole veggie: Veggie on the root, the collider the swipe hits on a child.
        static GameObject WholeVeggie(string name)
        {
            var g = Obj(name);
            Model(g, "main_assets");
            Add(g, "Veggie");
            Sphere(Obj("collision", g.transform), 1f);
            return g;
        }

        /// A sliced veggie: its two halves fly apart, with the "Squash" splash and the slash mark.
        static GameObject SlicedVeggie(string name, string veggie)
        {
            var g = Obj(name);
            Add(g, "SlicedVeggie");
            for (int i = 1; i <= 2; i++)
            {
                var half = Obj(veggie + "_half" + i, g.transform, pos: Vector3.right * (i == 1 ? -0.3f : 0.3f));
                Model(half, "main_assets");
                Add(half, "VeggieHalf");
            }
            Particles("Squash", g.transform);
            Model(Obj("veggie_slash", g.transform), "slice");
            return g;
        }

        /// A bomb: child 0 the lit fuse, child 1 the body (bombMat, turned red in Precision), "Particle System" the blast.
        static GameObject Bomb(string name)
        {
            var g = Obj(name);
            Add(g, "IxvaLia.SpecialItems.Bomb");
            Particles("fuse", g.transform);
            Model(Obj("body", g.transform), "bombMat");
            Particles("Particle System", g.transform);
            return g;
        }

        /// Poison and oni: the item on the root, with its "bubble" and the "effectCloudPoof" shown when it is taken.
        static GameObject Hazard(string name, string script, string model)
        {
            var g = Obj(name);
            Model(g, model);
            Add(g, script);
            Model(Obj("bubble", g.transform), "transparentsMat");
            Particles("effectCloudPoof", g.transform);
            return g;
        }

        /// An overhang: the ledge (Overhang) is the root's child 0, and its own child 0 is the ledge's edge.
        static GameObject Overhang(string name)
        {
            var g = Obj(name);
            var ledge = Obj("overhang", g.transform);
            Model(ledge, "main_assets");
            Add(ledge, "IxvaLia.SpecialItems.Overhang");
            Model(Obj("edge", ledge.transform), "main_assets");
            return g;
        }

        /// Coin, boost, extra time, extra life: the item on the root with its "effectCloudPoof"; the last three
        /// also have the "effectWhirlwind" glow, and their model is the "pasted__pPlane2" icon, hidden when taken.
        static GameObject Pickup(string name, string script, string model, bool icon)
        {
            var g = Obj(name);
            if (!icon) Model(g, model);
            Add(g, script);
            Particles("effectCloudPoof", g.transform);
            if (!icon) return g;
            Particles("effectWhirlwind", g.transform);
            Model(Obj("pasted__pPlane2", g.transform), model);
            return g;
        }

        /// Tea, leaf, whirlwind, dragon and scratch-it ("left" variants alike; ItemManager tells them apart by name and yaw):
        /// root / model (Animation, the bubble "pasted__pPlane3" and "joint1/pasted__pPlane2") / holder (item and its
        /// "effectCloudPoof") / item (script, renderer; child 0 the icon, "effectWhirlwind" the glow).
        static GameObject PowerUp(string name, string script, string item)
        {
            var g = Obj(name);
            var model = Obj("model", g.transform);
            Clips(model, "idle");
            var holder = Obj("holder", model.transform);
            var it = Obj(item, holder.transform);
            Model(it, "PUIconsMat");
            Add(it, script);
            Model(Obj("icon", it.transform), "PUIconsMat");
            Particles("effectWhirlwind", it.transform);
            Particles("effectCloudPoof", holder.transform);
            Model(Obj("pasted__pPlane3", model.transform), "transparentsMat");
            Model(Path(model.transform, "joint1/pasted__pPlane2"), "transparentsMat");
            return g;
        }

        /// PowerupNode and HazardNode: placed by the level, they spawn an item where they stand and go.
        static GameObject Node(string name, string script)
        {
            var g = Obj(name);
            Add(g, script);
            return g;
        }

        /// An effect that follows the avatar: particle children (an optional script on the root).
        static GameObject Effect(string name, string script, params string[] children)
        {
            var g = Obj(name);
            if (script != null) Add(g, script);
            foreach (var c in children) Particles(c, g.transform);
            return g;
        }

        static GameObject EffectDragon(string name)
        {
            var g = Obj(name);
            var dragon = Obj("dragon", g.transform);
            Model(dragon, "dragon");
            Particles("fire", dragon.transform);
            Particles("embers", Obj("trail", g.transform).transform);
            return g;
        }

        /// The leaf parachute: its child carries the Animation with "begin", "loop" and "end".
        static GameObject EffectLeaf(string name)
        {
            var g = Obj(name);
            var leaf = Obj("leaf", g.transform);
            Model(leaf, "PUIconsMat");
            Clips(leaf, "begin:0.4", "loop", "end:0.4");
            Particles("falling", leaf.transform);
            return g;
        }

        /// A row of the EZGUI upgrade shop: "select" (its type, tapped to open the row), "title", "price", the rank pips
        /// "tier1".."tier4" (upgrades only) and "detail_tile/mover" with the "description", the "tile" and the buy button.
        static GameObject ListItem(string name, string item, string title, string about)
        {
            var g = Obj(name, layer: Scenes.Ui);
            var select = Obj("select", g.transform, Scenes.Ui);
            var type = item == "ExtraSP" ? "EXTRA_SP" : item.ToUpperInvariant();
            var selector = Add(select, "listSelectItem", "type", type);
            Add(select, "UIButton", "width", 560f, "height", 80f, "scriptWithMethodToInvoke", selector, "methodToInvoke", "Select");
            Add(Obj("title", g.transform, Scenes.Ui, new Vector3(-140, 0, 0)), "SpriteText", "text", title);
            Add(Obj("price", g.transform, Scenes.Ui, new Vector3(180, 0, 0)), "SpriteText");
            if (Array.IndexOf(new[] { "Tea", "Leaf", "Whirlwind", "Dragon", "ExtraSP" }, item) >= 0)
                for (int i = 1; i <= 4; i++)
                    Add(Obj("tier" + i, g.transform, Scenes.Ui, new Vector3(55 + 25 * i, 20, 1)), "UIButton", "width", 20f, "height", 20f);
            // Closed, the tile and its buy button lie behind the select bar; opened, the mover slides them out below it.
            var mover = Path(g.transform, "detail_tile/mover", Scenes.Ui).transform;
            mover.parent.localPosition = new Vector3(0, -18, 1);
            Add(Obj("description", mover, Scenes.Ui, new Vector3(0, -2, 0)), "SpriteText", "text", about);
            Add(Obj("tile", mover, Scenes.Ui), "UIButton", "width", 560f, "height", 22f);
            var buy = Path(mover, "secMover_buttonBuy/buttonBuy", Scenes.Ui);
            buy.transform.localPosition = new Vector3(200, 0, -0.5f);
            Add(buy, "UIButton", "width", 120f, "height", 20f, "scriptWithMethodToInvoke", Add(buy, "listBuyItem"), "methodToInvoke", "Buy");
            Add(Obj("control_text", buy.transform, Scenes.Ui), "SpriteText", "text", "BUY");
            return g;
        }
    }
}

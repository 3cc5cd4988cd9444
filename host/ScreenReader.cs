using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    /// Reads the screen back: what each camera would draw now, in draw order, one line per text, sprite and object
    /// (pixels from the top-left corner), then what OnGUI drew.
    static class ScreenReader
    {
        sealed class Item
        {
            public int Order;              // draw index: later draws on top
            public string Line;            // a sprite or an object
            public char Glyph;             // a character of a text, when not '\0'
            public Rect Px;                // on screen, top-left origin
            public float Scale;            // screen pixels per glyph pixel
            public object Group;           // texts join only within one string: one manager and material, and the string's position
        }

        static List<(Rect rect, char c)> font;
        static readonly System.Reflection.FieldInfo spritesField = typeof(SpriteManager).GetField("sprites", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        public static void Print()
        {
            foreach (var cam in Camera.allCameras)
            {
                var items = new List<Item>();
                int n = 0;
                var seen = Engine.Objects.Where(g => g.activeInHierarchy && (cam.cullingMask & (1 << g.layer)) != 0).ToList();
                var quads = new List<(Renderer r, double depth, Vector3 at)>();
                var models = new HashSet<Transform>();
                foreach (var g in seen)
                    foreach (var r in g.GetComponents<Renderer>().Where(r => r.enabled))
                    {
                        if (Manager(g) != null)
                        {
                            var c = r.transform.TransformPoint(Centre(r));
                            quads.Add((r, Math.Round(Vector3.Dot(c - cam.transform.position, cam.transform.forward), 3), cam.WorldToScreenPoint(c)));
                        }
                        else if (g.GetComponent<SpriteManager>() == null) models.Add(g.transform.root);
                    }
                // Far to near; quads at one depth top to bottom, left to right.
                foreach (var (r, depth, _) in quads.OrderByDescending(q => q.depth).ThenByDescending(q => Math.Round(q.at.y)).ThenBy(q => q.at.x))
                { var it = Quad(cam, r); if (it != null) { it.Order = n++; items.Add(it); } }
                foreach (var root in models)
                {
                    var p = Point(cam, root.position);
                    // The Samurai's shown parts (costume) are named, so a look tells what it wears.
                    var parts = root.name != "Samurai" ? "" : string.Concat(seen.Where(g => g.transform.parent != null && g.transform.root == root
                        && g.GetComponent<Renderer>() is Renderer r && r.enabled).Select(g => " " + g.name));
                    if (p.HasValue) items.Add(new Item { Order = n++, Line = $"object {root.name.Replace("(Clone)", "")} {P(p.Value.x)},{P(p.Value.y)}{parts}" });
                }
                foreach (var g in seen)
                {
                    var p = Point(cam, g.transform.position);
                    if (!p.HasValue) continue;
                    var at = $"{P(p.Value.x)},{P(p.Value.y)}";
                    var t = g.GetComponent<SpriteText>();
                    if (t != null && t.enabled && t.Text.Length > 0) items.Add(new Item { Order = n++, Line = $"text \"{t.Text}\" {at}" });
                    var b = g.GetComponent<AutoSpriteControlBase>();
                    if (b != null && b.enabled) items.Add(new Item { Order = n++, Line = $"button {g.name} {at} {P(b.width)}x{P(b.height)}" });
                }
                var lines = Texts(items).Concat(items.Where(i => i.Glyph == '\0').Select(i => (i.Order, i.Line))).OrderBy(l => l.Item1).ToList();
                if (lines.Count == 0) continue;
                var owner = cam.transform.parent != null ? cam.transform.parent.name + "/" : "";
                Engine.Print($"[camera {owner}{cam.name}, depth {cam.depth}]");
                foreach (var l in lines) Engine.Print("  " + l.Item2);
            }
            if (Engine.GuiDrawn.Count > 0) Engine.Print("[gui]");
            foreach (var d in Engine.GuiDrawn)
                Engine.Print($"  gui {(d.Texture != null ? d.Texture.name : "\"" + d.Text + "\"")} {Box(d.Rect)}");
        }

        /// The sprite manager a quad belongs to: each sprite is a child object of its manager.
        static SpriteManager Manager(GameObject g) => g.transform.parent == null ? null : g.transform.parent.GetComponent<SpriteManager>();

        static Vector3 Centre(Renderer r)
        {
            var v = r.GetComponent<MeshFilter>()?.sharedMesh?.vertices;
            return v == null || v.Length == 0 ? Vector3.zero : v.Aggregate(Vector3.zero, (a, b) => a + b) / v.Length;
        }

        /// A sprite's quad: where it lands on screen, and its rectangle in the texture (pixels, top-left).
        static Item Quad(Camera cam, Renderer r)
        {
            var mesh = r.GetComponent<MeshFilter>()?.sharedMesh;
            if (mesh == null || mesh.vertexCount != 4 || mesh.uv.Length != 4) return null;
            if (mesh.colors.Length == 4 && mesh.colors.All(c => c.a <= 0)) return null;
            var px = Bounds(mesh.vertices.Select(v => { var p = cam.WorldToScreenPoint(r.transform.TransformPoint(v)); return new Vector2(p.x, Screen.height - p.y); }));
            if (px.width < 0.5f || px.height < 0.5f || !OnScreen(px)) return null;
            var tex = r.sharedMaterial != null ? r.sharedMaterial.mainTexture : null;
            float tw = tex != null ? tex.width : 1024, th = tex != null ? tex.height : 1024;
            var uv = Bounds(mesh.uv.Select(u => new Vector2(u.x * tw, (1 - u.y) * th)));
            var mat = r.sharedMaterial != null ? r.sharedMaterial.name : "(none)";
            var manager = Manager(r.gameObject);
            if (manager is FontManager)
            {
                var g = Glyph(uv);
                // StringInfo gives each of a string's characters the string's Position (the cursor goes in Origin).
                var sd = ((SpriteData[])spritesField.GetValue(manager))?.FirstOrDefault(x => x != null && x.gObject == r.gameObject);
                if (g.c != '\0') return new Item { Glyph = g.c, Px = px, Scale = px.width / g.rect.width, Group = (manager, mat, sd?.Position) };
            }
            return new Item { Line = $"sprite {mat} {Box(px)} uv {Box(uv)}" };
        }

        /// The glyph of the font map circline36 whose rectangle is the quad's (StringInfo's CharacterOffset may stretch it down a little).
        static (Rect rect, char c) Glyph(Rect uv)
        {
            if (font == null)
            {
                font = new List<(Rect, char)>();
                var map = (TextAsset)Resources.Load("circline36", typeof(TextAsset));
                if (map != null)
                    using (var r = new BinaryReader(new MemoryStream(map.bytes)))
                        for (int f = r.ReadInt32(); f > 0; f--)
                            for (int i = 0, count = r.ReadInt32(); i < count; i++)
                                font.Add((new Rect(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32()), (char)('!' + i)));
            }
            return font.Where(g => Math.Abs(g.rect.xMin - uv.xMin) < 0.5f && Math.Abs(g.rect.xMax - uv.xMax) < 0.5f
                                   && Math.Abs(g.rect.yMin - uv.yMin) <= 16 && Math.Abs(g.rect.yMax - uv.yMax) <= 16)
                       .OrderBy(g => Math.Abs(g.rect.yMin - uv.yMin) + Math.Abs(g.rect.yMax - uv.yMax)).FirstOrDefault();
        }

        /// Glyphs joined into texts: a row of one string (see Group), split where the gap is wide. StringInfo advances a
        /// space by 5 glyph pixels on top of its character spacing (-15 or -20), so extra gap counts spaces.
        static IEnumerable<(int, string)> Texts(List<Item> items)
        {
            var rows = new List<List<Item>>();
            foreach (var g in items.Where(i => i.Glyph != '\0').OrderBy(i => i.Px.yMin).ThenBy(i => i.Px.xMin))
            {
                var row = rows.FirstOrDefault(r => Equals(r[0].Group, g.Group) && Math.Abs(r[0].Px.yMin - g.Px.yMin) < 0.3f * g.Px.height);
                if (row == null) rows.Add(row = new List<Item>());
                row.Add(g);
            }
            foreach (var row in rows)
            {
                var line = row.OrderBy(i => i.Px.xMin).ToList();
                var gaps = line.Zip(line.Skip(1), (a, b) => (b.Px.xMin - a.Px.xMax) / a.Scale).ToList();
                float spacing = Math.Min(-15f, gaps.Where(g => g <= 40).DefaultIfEmpty(-15f).Min());
                var run = new List<Item> { line[0] };
                var text = new StringBuilder().Append(line[0].Glyph);
                for (int i = 1; i < line.Count; i++)
                {
                    if (gaps[i - 1] > 40)
                    {
                        yield return Text(run, text);
                        run = new List<Item>();
                        text.Clear();
                    }
                    else text.Append(' ', (int)Math.Round((gaps[i - 1] - spacing) / 5f));
                    run.Add(line[i]);
                    text.Append(line[i].Glyph);
                }
                yield return Text(run, text);
            }
        }

        static (int, string) Text(List<Item> run, StringBuilder text) => (run.Min(x => x.Order), $"text \"{text}\" {P(run[0].Px.xMin)},{P(run[0].Px.yMin)}");

        static Rect Bounds(IEnumerable<Vector2> points)
        {
            var p = points.ToList();
            return Rect.MinMaxRect(p.Min(v => v.x), p.Min(v => v.y), p.Max(v => v.x), p.Max(v => v.y));
        }

        static bool OnScreen(Rect r) => r.xMax > 0 && r.yMax > 0 && r.xMin < Screen.width && r.yMin < Screen.height;

        /// A world point on screen (top-left pixels), or null when the camera does not see it.
        static Vector2? Point(Camera cam, Vector3 world)
        {
            var p = cam.WorldToScreenPoint(world);
            var v = new Vector2(p.x, Screen.height - p.y);
            return p.z > 0 && v.x >= 0 && v.y >= 0 && v.x <= Screen.width && v.y <= Screen.height ? v : (Vector2?)null;
        }
        static string Box(Rect r) => $"{P(r.xMin)},{P(r.yMin)} {P(r.width)}x{P(r.height)}";
        static string P(float v) => Math.Round(v).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}

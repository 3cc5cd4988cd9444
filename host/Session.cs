using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    /// Plays the game as a player would: one command in, what was printed out (Debug.Log lines, scene loads, OpenURL,
    /// plug-in calls, screen readings). X and Y are screen pixels from the top-left corner.
    public sealed class Session
    {
        const int Settle = 5; // frames after a tap, drag or key, so the menu reacts
        readonly StringBuilder printed = new StringBuilder();
        bool quit;

        public const string Usage = "commands: wait SECONDS | tap X Y | drag X1 Y1 X2 Y2 SECONDS | key NAME | tilt X | screen | quit";

        /// Starts the game at the scene (mainMenu_scene by default; menuBG_scene while the menus cannot be built).
        public Session(string scene = null, int seed = 0)
        {
            Engine.Reset(seed);
            Engine.Output = line => printed.AppendLine(line);
            Engine.SceneBuilder = Scenes.Build;
            Engine.PrefabBuilder = Prefabs.Build;
            Engine.ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            Engine.LoadScene(scene ?? "mainMenu_scene");
            if (scene == null && Application.loadedLevelName == "") Engine.LoadScene("menuBG_scene");
        }

        public bool Ended => quit || Engine.QuitRequested;

        /// What was printed since the last call.
        public string Take()
        {
            var s = printed.ToString();
            printed.Clear();
            return s;
        }

        public string Do(string command)
        {
            var w = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w.Length == 0 ? "" : w[0].ToLowerInvariant())
                {
                    case "": break;
                    case "wait": Engine.Run(F(w, 1)); break;
                    case "tap":
                        var p = At(w, 1);
                        Touch(TouchPhase.Began, p, Vector2.zero);
                        Touch(TouchPhase.Ended, p, Vector2.zero);
                        Frames(Settle);
                        break;
                    case "drag":
                        Vector2 from = At(w, 1), to = At(w, 3), last = from;
                        int n = Math.Max(1, (int)Math.Round(F(w, 5) / Engine.Step));
                        Touch(TouchPhase.Began, from, Vector2.zero);
                        for (int i = 1; i <= n; i++)
                        {
                            var q = Vector2.Lerp(from, to, (float)i / n);
                            Touch(TouchPhase.Moved, q, q - last);
                            last = q;
                        }
                        Touch(TouchPhase.Ended, to, Vector2.zero);
                        Frames(Settle);
                        break;
                    case "key":
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                        Frames(1 + Settle);
                        break;
                    case "tilt": Engine.SetAcceleration(new Vector3(0, -F(w, 1), -1)); break; // Avatar steers by the y axis (held landscape)
                    case "screen": ScreenReader.Print(); break;
                    case "quit": quit = true; break;
                    default: Engine.Print(Usage); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Engine.Print(Usage);
            }
            return Take();
        }

        static float F(string[] w, int i) => float.Parse(w[i], CultureInfo.InvariantCulture);

        /// A top-left pixel as Unity's touch position (origin bottom-left).
        static Vector2 At(string[] w, int i) => new Vector2(F(w, i), Screen.height - F(w, i + 1));

        void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Engine.SetTouches(new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta });
            Frames(1);
        }

        void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
        }
    }
}

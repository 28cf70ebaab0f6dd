using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.SplashScreen;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>What the inspector and the build would set, and the commands given as arguments.</summary>
    public class Options
    {
        public bool Free;
        public string Build;
        public SystemLanguage Language = SystemLanguage.English;
        /// <summary>Where the saved options live; none gives a fresh install each run.</summary>
        public string Data;
        /// <summary>The news address; none leaves the news off.</summary>
        public string News;
        /// <summary>The game the Modulario host runs as a module (--module); none runs the app.</summary>
        public string Module;
        /// <summary>The games the Modulario host can run as a module.</summary>
        public static readonly string[] Modules = { "addition", "subtraction", "counting", "largest", "smallest" };
        public EntryPointBase.ResourcesLoadType Load;
        public int Seed;
        /// <summary>UseActivationCode, ShowPromotion and ShowModularioPromo of the application object.</summary>
        public bool Activation, Promotion, ModularioPromo;
        /// <summary>ShowSplashScreen of the application object, with a splash prefab.</summary>
        public bool Splash;
        public readonly List<string> Commands = new List<string>();

        public string BuildName
        {
            get { return Build ?? (Free ? "googlePlayFree" : "googlePlayFull"); }
        }

        public static Options Parse(params string[] args)
        {
            var options = new Options();
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--free": options.Free = true; break;
                    case "--full": options.Free = false; break;
                    case "--build": options.Build = args[++i]; break;
                    case "--lang": options.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
                    case "--data": options.Data = args[++i]; break;
                    case "--news": options.News = args[++i]; break;
                    case "--module":
                        options.Module = args[++i];
                        if (!Modules.Contains(options.Module.ToLowerInvariant()))
                            throw new ArgumentException("unknown module " + options.Module);
                        break;
                    case "--load": options.Load = (EntryPointBase.ResourcesLoadType)Enum.Parse(typeof(EntryPointBase.ResourcesLoadType), args[++i], true); break;
                    case "--seed": options.Seed = int.Parse(args[++i]); break;
                    case "--activation": options.Activation = true; break;
                    case "--promotion": options.Promotion = true; break;
                    case "--modulario-promo": options.ModularioPromo = true; break;
                    case "--splash": options.Splash = true; break;
                    default:
                        if (args[i].StartsWith("--")) throw new ArgumentException("unknown option " + args[i]);
                        options.Commands.Add(args[i]);
                        break;
                }
            }
            return options;
        }
    }

    /// <summary>
    /// The player's side of the engine: boots the scene, then takes typed commands (tap, hold,
    /// drag, wait, back, screen) and answers with what the program logged and what the screen shows.
    /// </summary>
    public class Player
    {
        /// <summary>Simulated seconds run after each command, so animations and page changes finish.</summary>
        private const float SettleSeconds = 1f;

        public readonly Scene Scene;
        private int _logShown;

        public Player(Options options)
        {
            EngineHost.Reset();
            EngineHost.ResourceFolders.Add(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"));
            // Without --data each process (run) has a folder of its own, emptied at the start.
            EngineHost.PersistentDataPath = options.Data ?? Path.Combine(Path.GetTempPath(), "math-start-" + Environment.ProcessId);
            if (options.Data == null)
                PlayerPrefs.DeleteAll();
            EngineHost.SystemLanguage = options.Language;
            UnityEngine.Random.InitState(options.Seed);
            Scene = new Scene(options);
            Scene.Root.SetActive(true);
            // The first frame starts the scripts, which put up the loading page until the main menu has loaded.
            Settle();
        }

        /// <summary>Runs one command line and returns the new log lines and the screen.</summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var verb = words.Count > 0 ? words[0].ToLowerInvariant() : "screen";
            if (words.Count > 0)
                words.RemoveAt(0);
            string error = null;
            switch (verb)
            {
                case "tap":
                    error = Act(string.Join(" ", words), go => UICamera.Tap(go));
                    break;
                case "hold":
                    var seconds = 2.5f;
                    if (words.Count > 1 && IsNumber(words.Last()))
                    {
                        seconds = Number(words.Last());
                        words.RemoveAt(words.Count - 1);
                    }
                    error = Act(string.Join(" ", words), go =>
                    {
                        UICamera.Press(go, true);
                        EngineHost.Run(seconds);
                        UICamera.Press(go, false);
                    });
                    break;
                case "drag":
                    if (words.Count < 3 || !IsNumber(words[words.Count - 1]) || !IsNumber(words[words.Count - 2]))
                        return "usage: drag <name> <dx> <dy>" + Environment.NewLine;
                    var delta = new Vector2(Number(words[words.Count - 2]), Number(words[words.Count - 1]));
                    error = Act(string.Join(" ", words.Take(words.Count - 2)), go => Drag(go, delta));
                    break;
                case "wait":
                    if (words.Count != 1 || !IsNumber(words[0]))
                        return "usage: wait <seconds>" + Environment.NewLine;
                    EngineHost.Run(Number(words[0]));
                    break;
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    break;
                case "away":
                    Away();
                    break;
                case "screen":
                    break;
                default:
                    return "commands: tap <name>, hold <name> [seconds], drag <name> <dx> <dy>, wait <seconds>, back, away, screen" + Environment.NewLine;
            }
            if (error != null)
                return error;
            if (verb != "wait" && verb != "screen")
                Settle();
            return NewLog() + Screen();
        }

        /// <summary>
        /// Runs a frame (a pressed key acts in it), frames while the loading page shows (a page is
        /// loading) with no splash screen over it, then the settle time.
        /// </summary>
        private static void Settle()
        {
            EngineHost.Frame();
            for (var i = 0; i < 600 && EntryPointBase.Loading != null && EntryPointBase.Loading.activeSelf && UnityEngine.Object.FindObjectOfType<SplashScreenPageBase>() == null; i++)
                EngineHost.Frame();
            EngineHost.Run(SettleSeconds);
        }

        private static string Act(string name, Action<GameObject> act)
        {
            var target = Find(name);
            if (target == null)
                return "nothing to tap named \"" + name + "\"" + Environment.NewLine + Screen();
            act(target);
            return null;
        }

        /// <summary>Press, move in ten steps of a frame each, release.</summary>
        private static void Drag(GameObject go, Vector2 delta)
        {
            UICamera.Press(go, true);
            EngineHost.MouseHeld = true;
            for (var i = 0; i < 10; i++)
            {
                UICamera.Drag(go, delta * 0.1f);
                EngineHost.Frame();
            }
            EngineHost.MouseHeld = false;
            UICamera.Press(go, false);
        }

        /// <summary>
        /// The player leaves the game (e.g. for the store it opened) and comes back: focus and
        /// pause messages to every running script, as the engine sends them.
        /// </summary>
        private static void Away()
        {
            var scripts = Shown().SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(m => m.enabled).ToList();
            Action<string, bool> send = (message, value) => scripts.ForEach(m => EngineHost.SendMessageTo(m, message, value));
            send("OnApplicationFocus", false);
            send("OnApplicationPause", true);
            send("OnApplicationPause", false);
            send("OnApplicationFocus", true);
        }

        private static bool IsNumber(string word)
        {
            float value;
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static float Number(string word)
        {
            return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        // ---- what the screen shows ----

        /// <summary>Every object of the scene that is shown, parents before children, later siblings after.</summary>
        private static List<GameObject> Shown()
        {
            var list = new List<GameObject>();
            foreach (var root in EngineHost.SceneRoots())
                Add(list, root);
            return list;
        }

        private static void Add(List<GameObject> list, GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            list.Add(go);
            foreach (Transform child in go.transform)
                Add(list, child.gameObject);
        }

        private static bool Visible(UIWidget widget)
        {
            var panel = widget.panel;
            return widget.enabled && widget.alpha > 0 && (panel == null || panel.alpha > 0);
        }

        private static bool Tappable(GameObject go)
        {
            var collider = go.GetComponent<Collider>();
            return collider != null && collider.enabled;
        }

        /// <summary>A name as the player reads it: without the list prefixes ("0. ") and "(Clone)".</summary>
        private static string Clean(string name)
        {
            return Regex.Replace(name.Replace("(Clone)", ""), @"^(\d+\.\s*)+", "");
        }

        private static string LabelOf(GameObject go)
        {
            var label = go.GetComponentsInChildren<UILabel>().FirstOrDefault(Visible);
            return label != null ? label.text : null;
        }

        private static string SpriteOf(GameObject go)
        {
            var sprite = go.GetComponent<UISprite>();
            return sprite != null && Visible(sprite) && !string.IsNullOrEmpty(sprite.spriteName) ? sprite.spriteName : null;
        }

        /// <summary>
        /// The shown object with an enabled collider named so (or whose label or sprite shows so),
        /// the one drawn on top first.
        /// </summary>
        private static GameObject Find(string name)
        {
            var tappable = Shown().Where(Tappable).Reverse().ToList();
            Func<string, bool> same = s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase);
            return tappable.FirstOrDefault(go => same(Clean(go.name)) || same(go.name))
                ?? tappable.FirstOrDefault(go => same(LabelOf(go)))
                ?? tappable.FirstOrDefault(go => same(SpriteOf(go)));
        }

        /// <summary>The active page and its pop-ups, the visible labels and sprites, and what can be tapped.</summary>
        public static string Screen()
        {
            var shown = Shown();
            var text = new StringBuilder();
            var navigation = EntryPointBase.NavigationController;
            var page = navigation != null ? navigation.ActivPage() : null;
            text.Append("page: ").Append(page != null ? page.name : "-");
            if (page != null && page.PopUps.Count > 0)
                text.Append(" + ").Append(string.Join(", ", page.PopUps.Select(p => Clean(p.name))));
            if (EntryPointBase.Loading != null && EntryPointBase.Loading.activeSelf)
                text.Append(" (loading)");
            text.AppendLine();
            var labels = shown.SelectMany(go => go.GetComponents<UILabel>()).Where(l => Visible(l) && l.text != "").Select(l => "\"" + l.text + "\"");
            text.Append("labels: ").AppendLine(string.Join(", ", labels));
            var sprites = shown.SelectMany(go => go.GetComponents<UISprite>()).Where(s => Visible(s) && !string.IsNullOrEmpty(s.spriteName))
                .GroupBy(s => s.spriteName).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            text.Append("sprites: ").AppendLine(string.Join(", ", sprites));
            var taps = shown.Where(Tappable).Select(go =>
            {
                var entry = Clean(go.name);
                var label = LabelOf(go);
                if (label != null && label != entry)
                    entry += " \"" + label + "\"";
                var toggle = go.GetComponent<UIToggle>();
                return toggle != null && toggle.value ? entry + " (on)" : entry;
            }).GroupBy(e => e).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            text.Append("tap: ").AppendLine(string.Join(", ", taps));
            // The clips the animators play, e.g. a hand hint appearing.
            var clips = shown.SelectMany(go => go.GetComponents<Animator>()).Where(a => a.State != null).Select(a => Clean(a.name) + " " + a.State).ToList();
            if (clips.Count > 0)
                text.Append("animations: ").AppendLine(string.Join(", ", clips));
            return text.ToString();
        }

        private string NewLog()
        {
            var text = new StringBuilder();
            for (; _logShown < EngineHost.Log.Count; _logShown++)
                text.Append("  ").AppendLine(EngineHost.Log[_logShown].Split('\n')[0]);
            return text.ToString();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Boots the game and shows the screen, then plays the commands given as arguments or,
        /// without any, the lines of standard input, until their end, "quit" or the game quits.
        /// </summary>
        public static int Main(string[] args)
        {
            Options options;
            try
            {
                options = Options.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: Example [--free|--full] [--build <name>] [--lang <SystemLanguage>] [--data <folder>] [--news <url>] [--module <game>] [--load <Default|Bytes|StreamingAssets>] [--seed <n>] [--activation] [--promotion] [--modulario-promo] [--splash] [commands...]");
                return 2;
            }
            var player = new Player(options);
            Console.Write(player.Run("screen"));
            IEnumerable<string> commands = options.Commands.Count > 0 ? options.Commands : ReadLines();
            foreach (var command in commands)
            {
                if (command.Trim() == "quit")
                    break;
                if (options.Commands.Count > 0 || Console.IsInputRedirected)
                    Console.WriteLine("> " + command);
                Console.Write(player.Run(command));
                if (EngineHost.QuitRequested)
                    break;
            }
            if (options.Data == null)
                Directory.Delete(EngineHost.PersistentDataPath, true);
            return 0;
        }

        private static IEnumerable<string> ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() != "" && !line.TrimStart().StartsWith("#"))
                    yield return line;
            }
        }
    }
}

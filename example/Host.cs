// The example host, Unity's part of the game: resets the stand-ins, runs the
// [RuntimeInitializeOnLoadMethod] methods, makes the ProjectContext, registers the scenes and loads
// MainMenuScene, then runs frames on the simulated clock and carries out typed commands
// (click, type, toggle, select, key, wait, screen, quit). Tests drive it in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Evlemex.OpenCoop.Keys;
using Mirror;
using PlayFab;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace OpenCoop.Example
{
    public sealed partial class Host
    {
        /// <summary>Frames run after each command.</summary>
        public const int FramesPerCommand = 5;

        /// <summary>The PlayFab title the game is set up for (Unity keeps it in PlayFab's shared settings asset).</summary>
        public const string TitleId = "OPENCOOP";

        private bool quitCommand;

        /// <summary>The options this host was started with.</summary>
        public bool OnlyMirror { get; private set; }
        public bool BatchMode { get; private set; }
        public string SteamUser { get; private set; }
        public string DataFolder { get; private set; }

        /// <summary>The scenes, prefabs and settings assets of this run.</summary>
        public GameScenes Scenes { get; private set; }

        /// <summary>True once `quit` was typed or the game called Application.Quit.</summary>
        public bool Quit => quitCommand || EngineLoop.QuitRequested;

        private Host() { }

        /// <summary>Starts a run from fresh stand-in state: options `--only-mirror`, `-batchmode`,
        /// `--steam-user NAME`, `--data DIR`; ends with MainMenuScene loaded and a few frames run.</summary>
        public static Host Start(params string[] args)
        {
            var host = new Host { DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data") };
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--only-mirror": host.OnlyMirror = true; break;
                    case "-batchmode": host.BatchMode = true; break;
                    case "--steam-user" when i + 1 < args.Length: host.SteamUser = args[++i]; break;
                    case "--data" when i + 1 < args.Length: host.DataFolder = Path.GetFullPath(args[++i]); break;
                    default: Console.WriteLine($"host: unknown option {args[i]}"); break;
                }
            }
            Directory.CreateDirectory(host.DataFolder);

            EngineLoop.Reset(host.DataFolder, host.BatchMode);
            ProjectContext.Reset();
            NetworkServer.Reset();
            PlayFabSettings.Reset();
            PlayFabSettings.TitleId = TitleId;
            SteamAPI.Reset();
            SteamAPI.StandInUser = host.SteamUser;

            host.Scenes = new GameScenes(host.OnlyMirror);
            host.Scenes.Register();

            RunInitializers(t => t != RuntimeInitializeLoadType.AfterSceneLoad);
            ProjectContext.Create(host.Scenes.InstallProject);
            SceneManager.LoadScene(Keys.SceneKeys.MAIN_MENU_SCENE);
            host.Frames(1);
            RunInitializers(t => t == RuntimeInitializeLoadType.AfterSceneLoad);
            host.Frames(FramesPerCommand - 1);
            return host;
        }

        /// <summary>Runs the static [RuntimeInitializeOnLoadMethod] methods of the loaded assemblies
        /// whose load type matches, in Unity's order of load types.</summary>
        private static void RunInitializers(Func<RuntimeInitializeLoadType, bool> which)
        {
            var assemblies = new HashSet<Assembly>(AppDomain.CurrentDomain.GetAssemblies())
            {
                typeof(Evlemex.UI.View).Assembly, typeof(GameObject).Assembly
            };
            var methods = new List<(int rank, MethodInfo method)>();
            string unity = typeof(GameObject).Assembly.FullName;
            // Only assemblies built against the engine can carry its attribute.
            foreach (Assembly assembly in assemblies.Where(a => !a.IsDynamic
                && (a.FullName == unity || a.GetReferencedAssemblies().Any(r => r.FullName == unity))))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types)
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr != null && which(attr.loadType) && m.GetParameters().Length == 0)
                            methods.Add((Rank(attr.loadType), m));
                    }
            }
            foreach (var (_, method) in methods.OrderBy(x => x.rank))
                method.Invoke(null, null);
        }

        private static int Rank(RuntimeInitializeLoadType t) => t switch
        {
            RuntimeInitializeLoadType.SubsystemRegistration => 0,
            RuntimeInitializeLoadType.AfterAssembliesLoaded => 1,
            RuntimeInitializeLoadType.BeforeSplashScreen => 2,
            RuntimeInitializeLoadType.BeforeSceneLoad => 3,
            _ => 4
        };

        /// <summary>Runs n frames of 1/60 s (fewer once the game has asked to quit).</summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.Frame();
                EngineLoop.KeysDown.Clear();
            }
        }

        /// <summary>Ends the run as Unity's player does: Application.Quit (OnApplicationQuit everywhere).</summary>
        public void Stop()
        {
            if (!EngineLoop.QuitRequested) Application.Quit();
            quitCommand = true;
        }

        /// <summary>Carries out one command line, then runs FramesPerCommand frames. Mistakes in the
        /// command (unknown type, member, argument) print one line and change nothing.</summary>
        public void Run(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            Console.WriteLine($"> {line}");
            try
            {
                switch (verb)
                {
                    case "click": Click(rest); break;
                    case "type": TypeText(rest); break;
                    case "toggle": Toggle(rest); break;
                    case "select": Select(rest); break;
                    case "key": Key(rest); return;
                    case "wait": Wait(rest); return;
                    case "screen": Console.Write(ScreenText()); return;
                    case "quit": Stop(); return;
                    default: throw new CommandError($"unknown command '{verb}' (click, type, toggle, select, key, wait, screen, quit)");
                }
            }
            catch (CommandError e)
            {
                Console.WriteLine($"host: {e.Message}");
                return;
            }
            Frames(FramesPerCommand);
        }

        private void Key(string rest)
        {
            if (!Enum.TryParse(rest, true, out KeyCode key))
                throw new CommandError($"unknown key '{rest}'");
            if (EngineLoop.QuitRequested) return;
            EngineLoop.KeysDown.Add(key);
            Frames(1);
            Frames(FramesPerCommand - 1);
        }

        private void Wait(string rest)
        {
            if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) || seconds < 0)
                throw new CommandError($"wait needs seconds, not '{rest}'");
            Frames((int)Math.Round(seconds * 60));
        }
    }

    /// <summary>A mistake in a typed command: reported on one line, never thrown out of the host.</summary>
    public sealed class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }
}

// Tests the client's start and menu navigation (jobs 1, 4), the message round trip, and the helpers and state rules of job 15.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.OpenCoop.States;
using Evlemex.OpenCoop.Utils.Security;
using Evlemex.Signal;
using Evlemex.States;
using Mirror;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;
using static Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace OpenCoop.Tests
{
    public class StartTests
    {
        /// <summary>The views `screen` shows at top level, by component type.</summary>
        private static string[] Views(string screen) => screen.Split('\n')
            .Where(l => l.StartsWith("[")).Select(l => l.Substring(1, l.IndexOf(']') - 1)).ToArray();

        /// <summary>
        /// With no arguments the client is expected to open on the login view, and with
        /// "--only-mirror" it is expected to skip login and open on the main menu.
        /// </summary>
        [Fact]
        public void StartShowsLoginInPlayFabModeAndTheMenuWithOnlyMirror()
        {
            using (var run = HostRun.Start())
                Assert.Equal(new[] { "LoginView" }, Views(run.Screen()));
            using (var run = HostRun.Start("--only-mirror"))
                Assert.Equal(new[] { "MainMenuView" }, Views(run.Screen()));
        }

        [Fact]
        public void MainMenuOpensCreateJoinAndSearchAndBackReturns()
        {
            using var run = HostRun.Start("--only-mirror");
            // Each tuple names the main-menu click handler, the single view it must open and the
            // handler that closes it again. The order matters because each pass must end back on
            // the main menu before the next one starts.
            foreach (var (open, view, back) in new[]
            {
                ("OnCreateButton", "CreateGameView", "CreateGameViewInput.OnBackButton"),
                ("OnJoinButton", "JoinView", "JoinViewInput.OnBackButton"),
                ("OnSearchRoomButton", "SearchView", "SearchViewInput.OnBackOfflineButton"),
            })
            {
                string screen = run.Run("click MainMenuViewInput." + open, "screen");
                Assert.Equal(new[] { view }, Views(screen));
                // Splitting at the dot keeps only the handler name, so
                // "CreateGameViewInput.OnBackButton" becomes "OnBackButton". The screen must list
                // it as "button OnBackButton" before the test clicks it.
                Assert.Contains("button " + back.Split('.')[1], screen);
                Assert.Equal(new[] { "MainMenuView" }, Views(run.Run("click " + back, "screen")));
            }
        }

        [Fact]
        public void DiscoveryMessagesRoundTripThroughWriterAndReader()
        {
            // This registers the generated delegates behind Writer<T>.write and Reader<T>.read, so
            // it must run before either is used.
            GeneratedNetworkCode.InitReadWriters();
            // serverId is 1L << 40, which is past the int range, so the round trip also checks
            // that all 64 bits are kept. The salt and the ints list check that arrays and lists
            // survive the trip.
            var response = new BaseEvlemexDiscoveryResponse
            {
                uri = new Uri("kcp://127.0.0.1:7777"), serverId = 1L << 40, MinJoinLevel = 3, CurrentPlayers = 2, MaxPlayers = 4,
                authRequestMessage = new EvlemexNetworkAuthenticator.AuthRequestMessage
                    { authPassword = "pw", usePassword = true, encryptionSalt = new byte[] { 9, 8, 7 } },
                ints = new List<int> { 1, 0 },
            };
            var request = new EvlemexDiscoveryRequest_OccupyMars
            {
                WeatherType = WeatherType.Hard, TechTreeType = TechTreeType.Advanced,
                PlayerLevel = 20, PlayerDefaultHigh = 25, PlayerDefaultLow = 15, ints = new List<int> { 0, 1 },
            };
            var writer = new NetworkWriter();
            Writer<BaseEvlemexDiscoveryResponse>.write(writer, response);
            Writer<EvlemexDiscoveryRequest_OccupyMars>.write(writer, request);
            Writer<BaseEvlemexDiscoveryResponse>.write(writer, null);
            Writer<EvlemexDiscoveryRequest_OccupyMars>.write(writer, null);

            // Reads must follow the write order: response, request, null response, null request.
            var reader = new NetworkReader(writer.ToArray());
            var r = Reader<BaseEvlemexDiscoveryResponse>.read(reader);
            Assert.Equal((response.uri, response.serverId, response.MinJoinLevel, response.CurrentPlayers, response.MaxPlayers),
                (r.uri, r.serverId, r.MinJoinLevel, r.CurrentPlayers, r.MaxPlayers));
            Assert.Equal(("pw", true), (r.authRequestMessage.authPassword, r.authRequestMessage.usePassword));
            Assert.Equal(response.authRequestMessage.encryptionSalt, r.authRequestMessage.encryptionSalt);
            Assert.Equal(response.ints, r.ints);
            var q = Reader<EvlemexDiscoveryRequest_OccupyMars>.read(reader);
            Assert.Equal((request.WeatherType, request.TechTreeType, request.PlayerLevel, request.PlayerDefaultHigh, request.PlayerDefaultLow),
                (q.WeatherType, q.TechTreeType, q.PlayerLevel, q.PlayerDefaultHigh, q.PlayerDefaultLow));
            Assert.Equal(request.ints, q.ints);
            Assert.Null(Reader<BaseEvlemexDiscoveryResponse>.read(reader));
            Assert.Null(Reader<EvlemexDiscoveryRequest_OccupyMars>.read(reader));
            // Nothing may be left unread. This shows each reader took exactly the bytes its writer
            // produced.
            Assert.Equal(0, reader.Remaining);
        }

        [Fact]
        public void EncryptionDecryptsWithItsKeyOnly()
        {
            // A 32-byte key holding the values 1 through 32. The wrong key holds 2 through 33, so
            // it differs from the real key in every byte.
            byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            byte[] wrong = Enumerable.Range(2, 32).Select(i => (byte)i).ToArray();
            string secret = Encryption.Encrypt("lobby password", key);
            Assert.NotEqual("lobby password", secret);
            Assert.Equal("lobby password", Encryption.Decrypt(secret, key));
            string other;
            // A wrong key may throw or may return other text. Either outcome passes, as long as
            // the original text does not come back.
            try { other = Encryption.Decrypt(secret, wrong); }
            catch (CryptographicException) { other = null; }
            Assert.NotEqual("lobby password", other);

            // A fresh nonce every time, and a changed message is refused rather than read.
            Assert.NotEqual(secret, Encryption.Encrypt("lobby password", key));
            // The ciphertext is decoded from Base64 so a single byte can be altered directly.
            byte[] changed = Convert.FromBase64String(Encryption.Encrypt("a lobby password longer than a block", key));
            // Flipping the low bit of the first byte keeps the string valid Base64 but changes the
            // message content.
            changed[0] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => Encryption.Decrypt(Convert.ToBase64String(changed), key));
        }

        [Fact]
        public void PureSignalInstallerFiresItsFourSignals()
        {
            // A fresh container holds only what the pure installer binds.
            var container = new DiContainer();
            SignalSystemPureInstaller.Install(container);
            var signals = container.Resolve<ISignalSystemFacade>();
            FiresTo(signals, new AnalysisFinishSignal());
            FiresTo(signals, new SceneStackInitializedSignal());
            FiresTo(signals, new SceneStackOnSceneLoadedSignal(3));
            FiresTo(signals, new SearchingFinishSignal());
        }

        /// <summary>
        /// Checks that both a parameterless handler and a typed handler receive a signal, and that
        /// removing one does not affect the other.
        /// </summary>
        private static void FiresTo<T>(ISignalSystemFacade signals, T signal) where T : ICustomSignal
        {
            int plain = 0;
            var got = new List<T>();
            Action onPlain = () => plain++;
            Action<T> onSignal = got.Add;
            // Removing a handler that was never added is expected not to throw.
            signals.UnsubscribeSignal<T>(onPlain);
            signals.SubscribeSignal<T>(onPlain);
            signals.SubscribeSignal<T>(onSignal);
            signals.FireSignal(signal);
            Assert.Equal(1, plain);
            Assert.Equal(new[] { signal }, got);
            signals.UnsubscribeSignal<T>(onPlain);
            // A second removal of the same handler must also pass quietly.
            signals.UnsubscribeSignal<T>(onPlain);
            signals.FireSignal(signal);
            // The parameterless handler is gone, so its count stays at 1. The typed handler is
            // still subscribed, so it receives the second firing and got grows to 2.
            Assert.Equal(1, plain);
            Assert.Equal(2, got.Count);
        }

        // A scene of the host holding only a SceneContext with a root of small recording components.

        private static readonly List<string> Log = new List<string>();

        /// <summary>
        /// Records each lifecycle call in the shared static Log. Because Log outlives a single
        /// test, LoadRootScene clears it.
        /// </summary>
        public class Part : PrimitiveComponent
        {
            /// <summary>
            /// GetType() returns the runtime subclass, so a PartA logs, for example, "init PartA".
            /// </summary>
            private string Name => GetType().Name;
            public override void Initialize() => Log.Add("init " + Name);
            public override void Deinitialize() => Log.Add("deinit " + Name);
            public override void Tick() => Log.Add("tick " + Name);
        }

        /// <summary>
        /// These empty subclasses give each part its own type name. That name appears in the logs
        /// and is used by DisableComponent&lt;T&gt; and EnableComponent&lt;T&gt;.
        /// </summary>
        public class PartA : Part { }

        public class PartB : Part { }

        public class PartC : Part { }

        /// <summary>Switches the root to the two-part state while its own state is coming up.</summary>
        public class Switcher : Part
        {
            private readonly IRootFacade root;
            public Switcher(IRootFacade root) { this.root = root; }
            /// <summary>
            /// The base call logs "init Switcher" before the switch begins. This is why that entry
            /// comes before "deinit Switcher" in the nested-switch test.
            /// </summary>
            public override void Initialize() { base.Initialize(); root.CreateNewState<TwoParts>(); }
        }

        public class TwoParts : StateFactory
        {
            public TwoParts(DiContainer container) : base(container) { }
            public override CompositeComponent Create() => Build(container, typeof(PartA), typeof(PartB));
        }

        public class Switching : StateFactory
        {
            public Switching(DiContainer container) : base(container) { }
            public override CompositeComponent Create() => Build(container, typeof(Switcher), typeof(PartC));
        }

        /// <summary>
        /// Each part is created through the container so its constructor arguments are injected,
        /// such as Switcher's IRootFacade. Parts are added in the order given.
        /// </summary>
        private static CompositeComponent Build(DiContainer container, params Type[] parts)
        {
            var state = new CompositeComponent();
            foreach (Type part in parts) state.AddComponent((IComponent)container.Instantiate(part));
            return state;
        }

        /// <summary>
        /// Loading the scene is expected to initialize PartA and PartB, so TwoParts is the state
        /// the root starts in.
        /// </summary>
        public class TestRoot : Root<TwoParts>
        {
            public TestRoot(DiContainer container) : base(container) { }
        }

        public class TestRootInstaller : BaseRootInstaller<TestRoot> { }

        /// <summary>Loads a scene whose context installs the test root, and returns that context's container.</summary>
        private static DiContainer LoadRootScene(HostRun run)
        {
            // Log is static, so entries left by earlier tests must be removed first.
            Log.Clear();
            SceneManager.RegisterScene("RootTestScene",
                () => new UnityEngine.GameObject("SceneContext").AddComponent<SceneContext>().AddInstaller<TestRootInstaller>());
            SceneManager.LoadScene("RootTestScene");
            // The wait lets the scene load and lets the new state initialize and tick at least
            // once.
            run.Run("wait 0.1");
            return UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
        }

        /// <summary>What the components logged since the last call, ticks counted once.</summary>
        private static string[] Logged()
        {
            // Distinct keeps the first occurrence of each entry in its original order. For
            // example, "tick PartA", "tick PartB", "tick PartA" becomes two entries.
            string[] logged = Log.Distinct().ToArray();
            // Clearing here means the next call reports only what was logged after this one.
            Log.Clear();
            return logged;
        }

        [Fact]
        public void RootFacadeSwitchesAComponentOffAndOn()
        {
            using var run = HostRun.Start("--only-mirror");
            var facade = LoadRootScene(run).Resolve<IRootFacade>();
            Assert.Equal(new[] { "init PartA", "init PartB", "tick PartA", "tick PartB" }, Logged());
            facade.DisableComponent<PartB>();
            run.Run("wait 0.1");
            // PartB is deinitialized and stops ticking, while PartA keeps ticking.
            Assert.Equal(new[] { "deinit PartB", "tick PartA" }, Logged());
            facade.EnableComponent<PartB>();
            run.Run("wait 0.1");
            // Enabling PartB again runs its Initialize before it resumes ticking.
            Assert.Equal(new[] { "init PartB", "tick PartA", "tick PartB" }, Logged());
        }

        [Fact]
        public void RootKeepsInitializingAfterANestedSwitchCompletesAndGoesWithItsScene()
        {
            using var run = HostRun.Start("--only-mirror");
            var root = LoadRootScene(run).Resolve<IRoot>();
            // Discards the entries from loading the scene, so the next assertion sees only the
            // switch.
            Logged();
            root.CreateNewState<Switching>();
            run.Run("wait 0.1");
            // The expected order is: the old parts deinit, Switcher inits and switches to
            // TwoParts, Switcher deinits, and TwoParts' parts init. After that PartC, the rest of
            // the Switching state, still inits, and all three parts then tick.
            Assert.Equal(new[] { "deinit PartA", "deinit PartB", "init Switcher", "deinit Switcher", "init PartA", "init PartB",
                "init PartC", "tick PartA", "tick PartB", "tick PartC" }, Logged());
            root.CompleteCurrentState();
            run.Run("wait 0.1");
            // Sorting lets the parts deinit in any order. No tick entries are expected once the
            // state is completed.
            Assert.Equal(new[] { "deinit PartA", "deinit PartB", "deinit PartC" }, Logged().OrderBy(s => s));
            root.CreateNewState<TwoParts>();
            // Drops the entries from creating the new state, so only the scene change is checked.
            Logged();
            // Loading another scene is expected to take the root's scene away, and the active
            // parts with it.
            SceneManager.LoadScene(Evlemex.OpenCoop.Keys.Keys.SceneKeys.LOBBY_SCENE_ADD1);
            run.Run("wait 0.1");
            // Ticks are filtered out because the parts may tick before the old scene unloads.
            Assert.Equal(new[] { "deinit PartA", "deinit PartB" }, Logged().Where(s => !s.StartsWith("tick")).OrderBy(s => s));
            run.Run("wait 0.1");
            // After the scene is gone, no part may log anything more.
            Assert.Empty(Logged());
        }
    }
}

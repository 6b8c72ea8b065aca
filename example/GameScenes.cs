// The game's Unity project laid out in code: the settings assets, the room manager and pool-entry
// prefabs, the ProjectContext's installers and the scenes (MainMenuScene, LobbyScene, GameScene and
// the empty additional scenes), each a SceneContext with its installers, views, view inputs,
// controllers bound by a ZenjectBinding, and the network objects.
using System.Collections.Generic;
using Evlemex.OccupyMars;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;
using Evlemex.OpenCoop.LobbySettings;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Views;
using kcp2k;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static Evlemex.OpenCoop.Keys.Keys;
using static OpenCoop.Example.Kit;

namespace OpenCoop.Example
{
    public sealed class GameScenes
    {
        /// <summary>The PlayFab build the dedicated server runs.</summary>
        public const string BuildId = "opencoop-build";

        public PlayFabLobbySystemSettingInstaller LobbySettings { get; }
        public PlayFabLoginSystemSettingInstaller LoginSettings { get; }
        public EvlemexNetworkRoomManager RoomManagerPrefab { get; }

        /// <summary>
        /// Field initializers run before the constructor body, so these entry prefabs already exist
        /// when the constructor runs. Each is built once per GameScenes and shared by every scene
        /// that hands it to an installer.
        /// </summary>
        private readonly PreGameMirrorLobbyPlayer mirrorPlayerPrefab = MirrorPlayerPrefab();
        private readonly PreGameLobbyPlayer lobbyPlayerPrefab = LobbyPlayerPrefab();
        private readonly ChatMessage chatMessagePrefab = ChatMessagePrefab();
        private readonly ServerButton_OccupyMars serverButtonPrefab = ServerButtonPrefab();
        private readonly BaseOnlineServerButton onlineServerButtonPrefab = OnlineServerButtonPrefab();
        private readonly Friend friendPrefab = FriendPrefab();
        /// <summary>
        /// A blank network prefab named Tree, kept only as its NetworkIdentity. GameScene gives it
        /// to its TestSpawnObject.
        /// </summary>
        private readonly NetworkIdentity treePrefab = BlankNetworkPrefab("Tree").GetComponent<NetworkIdentity>();

        /// <summary>
        /// The onlyMirror flag goes only into the lobby settings asset, where the PlayFab lobby
        /// system installer of every scene reads it.
        /// </summary>
        public GameScenes(bool onlyMirror)
        {
            LobbySettings = ScriptableObject.CreateInstance<PlayFabLobbySystemSettingInstaller>();
            LobbySettings.name = "PlayFabLobbySystemSettings";
            // Address is left empty. Port is also copied into the room manager's KCP transport, so
            // the lobby settings and the transport use the same port.
            LobbySettings.settings = new PlayFabLobbySystemSettings
            {
                Port = ServerSettings.SERVER_PORT, Address = "", BuildID = BuildId, OnlyMirror = onlyMirror
            };
            // The login settings asset is created with default settings. It is handed only to the
            // ProjectContext's login installer.
            LoginSettings = ScriptableObject.CreateInstance<PlayFabLoginSystemSettingInstaller>();
            LoginSettings.name = "PlayFabLoginSystemSettings";
            LoginSettings.settings = new PlayFabLoginSystemSettings();
            // This must run after LobbySettings is filled, because RoomManager reads
            // LobbySettings.settings.Port for the transport.
            RoomManagerPrefab = RoomManager();
        }

        /// <summary>
        /// Only registers the builder delegates: no scene is built here. The four additional scene
        /// keys get an empty builder, so each additional scene the room manager lists is registered
        /// but has nothing in it.
        /// </summary>
        public void Register()
        {
            SceneManager.RegisterScene(SceneKeys.MAIN_MENU_SCENE, MainMenuScene);
            SceneManager.RegisterScene(SceneKeys.LOBBY_SCENE, LobbyScene);
            SceneManager.RegisterScene(SceneKeys.GAME_SCENE, GameScene);
            foreach (string empty in new[] { SceneKeys.LOBBY_SCENE_ADD1, SceneKeys.LOBBY_SCENE_ADD2,
                         SceneKeys.GAME_SCENE_ADD1, SceneKeys.GAME_SCENE_ADD2 })
                SceneManager.RegisterScene(empty, () => { });
        }

        /// <summary>The ProjectContext's installers (the services every scene shares).</summary>
        public void InstallProject(ProjectContext project)
        {
            // Installers are added in this order. The login installer alone gets a settings asset:
            // LoginSettings, set into its "playFabLoginSystemSettingInstaller" field.
            project.AddInstaller<SignalSystemInstaller>();
            project.AddInstaller<ServicesInstaller>();
            Set(project.AddInstaller<PlayFabLoginSystemInstaller>(), "playFabLoginSystemSettingInstaller", LoginSettings);
            project.AddInstaller<PlayFabDataSystemInstaller>();
            project.AddInstaller<InvitationSystemInstaller>();
            project.AddInstaller<TimerSystemInstaller>();
            project.AddInstaller<PlayFabFriendsSystemInstaller>();
        }

        /// <summary>
        /// The room player prefab is built first because the manager's roomPlayerPrefab must point
        /// at it. The manager object then gets its transport, authenticator and discovery before
        /// the manager component that references them.
        /// </summary>
        private EvlemexNetworkRoomManager RoomManager()
        {
            GameObject player = EngineLoop.NewPrefab("EvlemexNetworkRoomPlayer");
            // NetworkIdentity is added before the room player component, so that component already
            // has an identity on the same object.
            player.AddComponent<NetworkIdentity>();
            var roomPlayer = player.AddComponent<EvlemexNetworkRoomPlayer>();
            // FillBlanks runs after every component is on the player object.
            FillBlanks(player);

            GameObject go = EngineLoop.NewPrefab("EvlemexNetworkRoomManager");
            var transport = go.AddComponent<KcpTransport>();
            // With the lobby settings built from ServerSettings.SERVER_PORT, the transport listens
            // on that same port.
            transport.Port = LobbySettings.settings.Port;
            var authenticator = go.AddComponent<EvlemexNetworkAuthenticator>();
            var discovery = go.AddComponent<EvlemexNetworkDiscovery>();
            // Discovery and manager share the one KcpTransport on this object.
            discovery.transport = transport;
            var manager = go.AddComponent<EvlemexNetworkRoomManager>();
            manager.transport = transport;
            manager.authenticator = authenticator;
            // The discovery goes into the manager's "evlemexNetworkDiscovery" field through Set,
            // alongside the public fields assigned around it.
            Set(manager, "evlemexNetworkDiscovery", discovery);
            // Offline maps to the main menu. Online and room both map to the lobby, and gameplay
            // maps to the game scene, so the room manager's scene changes land on scenes
            // registered in Register.
            manager.offlineScene = SceneKeys.MAIN_MENU_SCENE;
            manager.onlineScene = SceneKeys.LOBBY_SCENE;
            manager.RoomScene = SceneKeys.LOBBY_SCENE;
            manager.GameplayScene = SceneKeys.GAME_SCENE;
            // Caps connections at DiscoveryValues.MAX_PLAYERS_PER_LOBBY.
            manager.maxConnections = DiscoveryValues.MAX_PLAYERS_PER_LOBBY;
            manager.roomPlayerPrefab = roomPlayer;
            // Registers one blank network prefab as spawnable, separate from the room player
            // prefab.
            manager.spawnPrefabs.Add(BlankNetworkPrefab("SpawnPrefab"));
            // These key lists match the empty builders registered in Register, lobby pair first
            // and then game pair below.
            Set(manager, "roomAdditionalScenes", new List<string> { SceneKeys.LOBBY_SCENE_ADD1, SceneKeys.LOBBY_SCENE_ADD2 });
            Set(manager, "gameplayAdditionalScenes", new List<string> { SceneKeys.GAME_SCENE_ADD1, SceneKeys.GAME_SCENE_ADD2 });
            // FillBlanks runs last, once every component and field on the manager object is set.
            FillBlanks(go);
            return manager;
        }

        // ---- scenes

        private void MainMenuScene()
        {
            // Context<> runs before the Layout constructor, so the SceneContext object is made
            // before the layout's Canvas and Controllers objects.
            var s = new Layout(this, Context<MainMenuRootInstaller>());
            // One settings panel instance is made here and passed to both CreateGame and Search.
            // Both views therefore hold the same panel object.
            LobbySettings_OccupyMars lobbySettings = LobbySettingsPanel(s.Canvas);

            var (menu, menuInput) = s.View<MainMenuView, MainMenuViewInput>();
            // The create, join and search buttons sit on the menu view's own object, with handlers
            // on its input component.
            Buttons(menu.gameObject, menuInput, "OnCreateButton", "OnJoinButton", "OnSearchRoomButton");
            // The view goes into the installer's "mainMenuView" field, using that installer type
            // name as it stands.
            Set(s.Install<MianMenuViewInstaller>(), "mainMenuView", menu);
            s.Install<MainMenuControllerInstaller>();
            s.Controller<MainMenuController>();

            // Each call adds one group of view, input, installers and controller. Login,
            // Invitation, CreateGame, Join and Search appear only in this scene.
            s.Login();
            s.Invitation();
            s.CreateGame(lobbySettings);
            s.Join();
            s.Search(lobbySettings);
            s.PreGame();
            s.Chat();
            // Done must come last: it calls FillBlanks on the context, canvas and controllers
            // after all their children exist.
            s.Done();
        }

        private void LobbyScene()
        {
            var s = new Layout(this, Context<LobbyRootInstaller>());
            // The lobby view's input is discarded; no button is wired to it.
            var (lobby, _) = s.View<LobbyView, LobbyViewInput>();
            Set(s.Install<LobbyViewInstaller>(), "lobbyView", lobby);
            s.Install<LobbyControllerInstaller>();
            s.Install<LobbySystemInstaller>();
            s.Controller<LobbyController>();

            // The same PreGame and Chat groups as in the main menu, plus Friends. Each call builds
            // fresh objects but reuses the shared entry prefabs.
            s.PreGame();
            s.Chat();
            s.Friends();
            // Matchmaking is installed only in the lobby scene.
            s.Install<PlayFabMatchmakingSystemInstaller>();
            s.Done();
        }

        private void GameScene()
        {
            // The game scene reuses the lobby's Chat group. It adds its own server view and
            // controller, lag compensation and player reflection installers, and four test
            // objects.
            var s = new Layout(this, Context<GameRootInstaller>());
            var (game, _) = s.View<GameView, GameViewInput>();
            game.gameObject.SetActive(true);   // nothing shows it: it is on in the scene
            Set(s.Install<GameViewInstaller>(), "gameView", game);
            s.Install<GameControllerInstaller>();
            s.Install<GameSystemInstaller>();
            s.Install<PlayFabGameSystemInstaller>();
            s.Controller<GameController>();

            s.Chat();

            // The server view gets the same pattern as the game view, except it stays inactive
            // like other views.
            var (server, _) = s.View<PlayFabServerView, PlayFabServerViewInput>();
            Set(s.Install<PlayFabServerViewInstaller>(), "serverView", server);
            s.Install<PlayFabServerControllerInstaller>();
            s.Install<PlayFabServerSystemInstaller>();
            s.Controller<PlayFabServerController>();

            s.Install<HybridLagCompensationInstaller>();
            s.Install<PlayerReflectionSystemInstaller_OccupyMars>();

            // These test objects are added with no parent, unlike the views under Canvas.
            Add<TestInteractionObject>("TestInteractionObject");
            // Only TestSpawnObject gets a prefab: the shared Tree network prefab.
            Add<TestSpawnObject>("TestSpawnObject").treePrefab = treePrefab;
            Add<TestRandomObject>("TestRandomObject");
            Add<TestNetworkSendFileObject>("TestNetworkSendFileObject");
            s.Done();
        }

        /// <summary>Every scene's context: Mirror, the PlayFab lobby system with the shared settings
        /// asset, and the scene's root installer.</summary>
        private SceneContext Context<TRootInstaller>() where TRootInstaller : MonoInstaller
        {
            // Every scene's SceneContext is built the same way. Mirror and lobby installers come
            // first, and the scene's root installer is added last.
            var context = Add<SceneContext>("SceneContext");
            // All scenes give their Mirror installer the same room manager prefab instance built
            // in the constructor.
            Set(context.AddInstaller<MirrorInstaller>(), "evlemexNetworkRoomManager", RoomManagerPrefab);
            // The field name is passed as it stands, "playFabLoobbySystemSettingInstaller", and
            // receives the shared LobbySettings asset.
            Set(context.AddInstaller<PlayFabLobbySystemInstaller>(), "playFabLoobbySystemSettingInstaller", LobbySettings);
            context.AddInstaller<TRootInstaller>();
            return context;
        }

        /// <summary>The weather and tech tree panel the create and search views share.</summary>
        private static LobbySettings_OccupyMars LobbySettingsPanel(GameObject canvas)
        {
            // Created inactive under the canvas, with weather and tech tree dropdowns as children.
            var panel = Add<LobbySettings_OccupyMars>("LobbySettings", canvas, false);
            Set(panel, "weatherType", Dropdown(panel.gameObject, "WeatherType"));
            Set(panel, "techTreeType", Dropdown(panel.gameObject, "TechTreeType"));
            return panel;
        }

        // ---- pool-entry prefabs

        private static PreGameMirrorLobbyPlayer MirrorPlayerPrefab()
        {
            // Prefab objects come from EngineLoop.NewPrefab, not from a scene, so they are not
            // under any scene's canvas.
            GameObject p = EngineLoop.NewPrefab("PreGameMirrorLobbyPlayer");
            var entry = p.AddComponent<PreGameMirrorLobbyPlayer>();
            Set(entry, "networkId", Text(p, "NetworkId"));
            Set(entry, "hostAdress", Text(p, "HostAddress"));
            // The "You" label sits on an inactive child, and the entry holds that child object
            // rather than the text.
            GameObject authority = Go("AuthorityText", p, false);
            Text(authority, "Label", "You");
            Set(entry, "authorityText", authority);
            // The ready button's click goes to the entry's own OnReadyButton.
            Set(entry, "readyButton", Button(p, "ReadyButton", entry, "OnReadyButton"));
            return entry;
        }

        private static PreGameLobbyPlayer LobbyPlayerPrefab()
        {
            GameObject p = EngineLoop.NewPrefab("PreGameLobbyPlayer");
            var entry = p.AddComponent<PreGameLobbyPlayer>();
            Set(entry, "plafabID", Text(p, "PlayFabId"));
            TMP_Text owner = Text(p, "OwnerText", "Owner"), local = Text(p, "LocalPlayerText", "You");
            // Both labels start with their text components disabled, not their objects
            // deactivated.
            owner.enabled = local.enabled = false;
            Set(entry, "ownerText", owner);
            Set(entry, "localPlayerText", local);
            Button ready = Button(p, "ReadyButton");
            // This ready button has no listener and starts non-interactive, unlike the Mirror
            // entry's ready button.
            ready.interactable = false;
            Set(entry, "readyButton", ready);
            return entry;
        }

        private static ChatMessage ChatMessagePrefab()
        {
            GameObject p = EngineLoop.NewPrefab("ChatMessage");
            var entry = p.AddComponent<ChatMessage>();
            Set(entry, "messageAuthor", Text(p, "MessageAuthor"));
            Set(entry, "messageText", Text(p, "MessageText"));
            return entry;
        }

        private static ServerButton_OccupyMars ServerButtonPrefab()
        {
            GameObject p = EngineLoop.NewPrefab("ServerButton");
            var entry = p.AddComponent<ServerButton_OccupyMars>();
            Set(entry, "hostAdress", Text(p, "HostAddress"));
            Set(entry, "playersCount", Text(p, "PlayersCount"));
            Set(entry, "weatherType", Text(p, "WeatherType"));
            Set(entry, "techTreeType", Text(p, "TechTreeType"));
            // The password input lives under an inactive parent, which the entry also holds.
            GameObject password = Go("PasswordParent", p, false);
            Set(entry, "passwordParent", password);
            Set(entry, "password", Input(password, "Password"));
            Set(entry, "wrongPasswordText", Text(p, "WrongPasswordText"));
            // The join button is not stored in the entry; only its click to OnJoinButton is wired.
            Button(p, "JoinButton", entry, "OnJoinButton");
            return entry;
        }

        private static BaseOnlineServerButton OnlineServerButtonPrefab()
        {
            GameObject p = EngineLoop.NewPrefab("OnlineServerButton");
            var entry = p.AddComponent<BaseOnlineServerButton>();
            Set(entry, "lobbyId", Text(p, "LobbyId"));
            Set(entry, "connectionString", Text(p, "ConnectionString"));
            Set(entry, "playersCount", Text(p, "PlayersCount"));
            Set(entry, "lobbyStatusText", Text(p, "LobbyStatus"));
            GameObject password = Go("PasswordParent", p, false);
            Set(entry, "passwordParent", password);
            Set(entry, "password", Input(password, "Password"));
            // This online entry holds an accept-password button and, unlike the other server
            // button, hides its wrong-password text by deactivating that text's object.
            Set(entry, "acceptPassword", Button(password, "AcceptPassword"));
            TMP_Text wrong = Text(password, "WrongPasswordText", "Wrong password");
            wrong.gameObject.SetActive(false);
            Set(entry, "wrongPasswordText", wrong);
            Button(p, "JoinButton", entry, "OnJoinButton");
            return entry;
        }

        private static Friend FriendPrefab()
        {
            GameObject p = EngineLoop.NewPrefab("Friend");
            var entry = p.AddComponent<Friend>();
            // The avatar is a RawImage component directly under the entry.
            Set(entry, "avatar", Add<RawImage>("Avatar", p));
            Set(entry, "friendName", Text(p, "FriendName"));
            Set(entry, "friendID", Text(p, "FriendID"));
            // Both buttons are stored and wired to handlers on the Friend entry itself.
            Set(entry, "inviteToGame", Button(p, "InviteToGame", entry, "InviteToGameOnClick"));
            Set(entry, "removeFromFriends", Button(p, "RemoveFromFriends", entry, "RemoveFriendOnClick"));
            return entry;
        }

        /// <summary>One scene under construction: its context, canvas of views and controllers.</summary>
        private sealed class Layout
        {
            /// <summary>
            /// Gives the scene groups access to the owning GameScenes' shared entry prefabs.
            /// </summary>
            private readonly GameScenes assets;
            public readonly SceneContext Context;
            /// <summary>
            /// Canvas and Controllers are made by field initializers when a Layout is constructed,
            /// so each scene gets its own pair.
            /// </summary>
            public readonly GameObject Canvas = Go("Canvas");
            public readonly GameObject Controllers = Go("Controllers");

            public Layout(GameScenes assets, SceneContext context)
            {
                this.assets = assets;
                Context = context;
            }

            /// <summary>
            /// Every installer goes onto this scene's SceneContext.
            /// </summary>
            public T Install<T>() where T : MonoInstaller => Context.AddInstaller<T>();

            /// <summary>A view and its input on one GameObject, hidden until its controller shows it.</summary>
            public (TView, TInput) View<TView, TInput>() where TView : Evlemex.UI.View where TInput : MonoBehaviour
            {
                // The object is named after the view type and created inactive under Canvas.
                GameObject go = Go(typeof(TView).Name, Canvas, false);
                // View and input share one GameObject, so buttons wired to the input live inside
                // the view's hierarchy.
                return (go.AddComponent<TView>(), go.AddComponent<TInput>());
            }

            /// <summary>A controller, bound in the scene's context by a ZenjectBinding.</summary>
            public T Controller<T>() where T : MonoBehaviour
            {
                var controller = Add<T>(typeof(T).Name, Controllers);
                // The binding's Components array holds just this controller, on the controller's
                // own object under Controllers.
                controller.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { controller };
                return controller;
            }

            public void Done()
            {
                // The three roots get FillBlanks in this order: context, canvas, controllers.
                FillBlanks(Context.gameObject);
                FillBlanks(Canvas);
                FillBlanks(Controllers);
            }

            public void Login()
            {
                var (view, input) = View<LoginView, LoginViewInput>();
                // The login buttons group stays active while the custom ID panel below starts
                // inactive. The view holds both as transforms.
                GameObject buttons = Go("Buttons", view.gameObject);
                Buttons(buttons, input, "OnAutoLoginClick", "OnCreateNewCustomIDAccountClick", "ShowCustomIDPanelOnClick", "OnLoginWithSteamAccountClick");
                GameObject panel = Go("CustomLoginPanel", view.gameObject, false);
                Set(view, "idInputField", Input(panel, "IdInputField"));
                Buttons(panel, input, "OnLoginWithExistCustomIDClick");
                Set(view, "buttons", buttons.transform);
                Set(view, "customLoginPanel", panel.transform);
                Set(Install<LoginViewInstaller>(), "loginView", view);
                Controller<LoginController>();
            }

            public void Invitation()
            {
                var (view, input) = View<InvitationView, InvitationViewInput>();
                // The invitation panel starts inactive; its name and ID texts and the accept and
                // decline buttons are inside it.
                GameObject panel = Go("InvitationPanel", view.gameObject, false);
                Set(view, "invitationPanel", panel);
                Set(view, "invitingPlayerName", Text(panel, "InvitingPlayerName"));
                Set(view, "invitingPlayerID", Text(panel, "InvitingPlayerID"));
                Buttons(panel, input, "OnAcceptClick", "OnDeclineClick");
                Set(Install<InvitationViewInstaller>(), "invitationView", view);
                Install<InvitationControllerInstaller>();
                Controller<InvitationController>();
            }

            public void CreateGame(LobbySettings_OccupyMars lobbySettings)
            {
                var (view, input) = View<CreateGameView, CreateGameViewInput>();
                GameObject settings = Go("Settings", view.gameObject, false);
                var toggle = Add<Toggle>("LobbyPasswordToggle", settings);
                // The listener ignores the toggle's new value and calls OnTogglePasswordButton on
                // every change, on and off alike.
                toggle.onValueChanged.AddListener(_ => input.OnTogglePasswordButton());
                Set(view, "lobbyPasswordToggle", toggle);
                // The password field starts inactive inside the inactive Settings object.
                Set(view, "lobbyPassword", Add<TMP_InputField>("LobbyPassword", settings, false));
                Set(view, "lobbySettingsButtonsTransform", Go("LobbySettingsButtons", settings).transform);
                Set(view, "settingsParent", settings);
                Set(view, "lobbySettings", lobbySettings);
                Buttons(view.gameObject, input, "OnCreateLobbyButton", "OnBackButton");
                Set(Install<CreateGameViewInstaller>(), "createGameView", view);
                Install<CreateGameControllerInstaller>();
                Install<CreateGameSystemInstaller>();
                Controller<CreateGameController>();
            }

            public void Join()
            {
                var (view, input) = View<JoinView, JoinViewInput>();
                // The join address field is a UnityEngine.UI InputField, unlike the TMP input
                // fields the other views get.
                Set(view, "textInput", Add<InputField>("TextInput", view.gameObject));
                // Failure and progress objects both start inactive, each holding a fixed message
                // text.
                GameObject failed = Go("ConnectionFailed", view.gameObject, false);
                Text(failed, "Message", "Connection failed");
                GameObject progress = Go("ConnectionProgress", view.gameObject, false);
                Text(progress, "Message", "Connecting...");
                Set(view, "connectionFailedObject", failed);
                Set(view, "connectionProgressObject", progress);
                Buttons(view.gameObject, input, "OnJoinButton", "OnBackButton");
                Set(Install<JoinViewInstaller>(), "joinView", view);
                Install<JoinControllerInstaller>();
                Install<JoinSystemInstaller>();
                Controller<JoinController>();
            }

            public void Search(LobbySettings_OccupyMars lobbySettings)
            {
                var (view, input) = View<SearchView, SearchViewInput>();
                Set(view, "lobbySettings", lobbySettings);
                Set(view, "lobbySettingsButtonsTransform", Go("LobbySettingsButtons", view.gameObject).transform);
                // The offline, online, timer and servers groups all start inactive. Only the
                // Servers list under the servers panel is created active.
                GameObject offline = Go("OfflineButtons", view.gameObject, false);
                Buttons(offline, input, "OnSearchOfflineButton", "OnCancelOfflineSearchButton", "OnBackOfflineButton");
                GameObject online = Go("OnlineButtons", view.gameObject, false);
                Buttons(online, input, "OnSearchOnlineButton", "OnCancelOnlineSearchButton", "OnBackOnlineButton");
                GameObject timer = Go("Timer", view.gameObject, false);
                Set(view, "timerText", Text(timer, "TimerText"));
                Buttons(timer, input, "OnCancelAutoCreateButton");
                GameObject servers = Go("ServersPanel", view.gameObject, false);
                GameObject list = Go("Servers", servers);
                Set(view, "offlineButtons", offline);
                Set(view, "onlineButtons", online);
                Set(view, "timerParent", timer);
                Set(view, "serversPanel", servers);
                var installer = Install<SearchViewInstaller>();
                Set(installer, "searchView", view);
                // Both server entry prefabs go to the search installer, along with the list
                // transform where entries are placed.
                Set(installer, "serverButton", assets.serverButtonPrefab);
                Set(installer, "onlineServerButton", assets.onlineServerButtonPrefab);
                Set(installer, "serversTransform", list.transform);
                Install<SearchControllerInstaller>();
                Install<SearchSystemInstaller>();
                Controller<SearchController>();
            }

            public void PreGame()
            {
                var (view, input) = View<PreGameView, PreGameViewInput>();
                // The controller is created before the buttons because the friends button is wired
                // to the controller, not to the view input.
                var controller = Controller<PreGameController>();
                Set(view, "ipAddress", Text(view.gameObject, "IpAddress"));
                GameObject players = Go("Players", view.gameObject);
                // The start button starts inactive and non-interactive.
                Button start = Button(view.gameObject, "StartButton", input, "OnStartGameButton", false);
                start.interactable = false;
                Set(view, "startButton", start);
                Button(view.gameObject, "BackButton", input, "OnBackButton");
                GameObject friends = Go("FriendsPanel", view.gameObject);
                Button(friends, "FriendsButton", controller, "OnFriendsButton");
                Set(view, "friendsPanel", friends.transform);
                var installer = Install<PreGameViewInstaller>();
                Set(installer, "preGameView", view);
                Set(installer, "playersTransform", players.transform);
                Set(installer, "preGamePlayer", assets.mirrorPlayerPrefab);
                Set(installer, "preGameLobbyPlayer", assets.lobbyPlayerPrefab);
                Install<PreGameControllerInstaller>();
                Install<PreGameSystemInstaller>();
            }

            public void Chat()
            {
                var (view, input) = View<ChatView, ChatViewInput>();
                // The controller is made first so the JoinNetwork button can target it directly.
                var controller = Controller<ChatController>();
                Set(view, "chatTitle", Text(view.gameObject, "ChatTitle", "Global chat"));
                GameObject messages = Go("Messages", view.gameObject);
                Set(view, "inputField", Input(view.gameObject, "InputField"));
                Buttons(view.gameObject, input, "OnSendButton", "OnTeamChatButton", "OnGlobalChatButton");
                Set(view, "networkIdTextBox", Input(view.gameObject, "NetworkIdTextBox"));
                Button(view.gameObject, "JoinNetworkButton", controller, "JoinNetwork");
                var installer = Install<ChatViewInstaller>();
                Set(installer, "chatView", view);
                Set(installer, "chatMessage", assets.chatMessagePrefab);
                Set(installer, "messagesTransform", messages.transform);
                Install<ChatControllerInstaller>();
                Install<ChatSystemInstaller>();
            }

            public void Friends()
            {
                var (view, input) = View<FriendsView, FriendsViewInput>();
                // The controller is made first because the ID type dropdown and ID input are set
                // on the controller rather than on the view.
                var controller = Controller<FriendsController>();
                GameObject panel = Go("FriendsPanel", view.gameObject, false);
                GameObject list = Go("Friends", panel);
                Buttons(panel, input, "OnRefreshClick", "OnInviteFriendClick", "OnExitFriendViewButton");
                GameObject add = Go("AddFriendPanel", view.gameObject, false);
                Set(controller, "idType", Dropdown(add, "IdType"));
                Set(controller, "idInputField", Input(add, "IdInputField"));
                Buttons(add, input, "OnSendInviteFriendClick", "OnExitInviteFriendViewClick");
                // The view's "view" field gets the view's own transform; the panel and add-friend
                // panel are set as separate transforms.
                Set(view, "view", view.transform);
                Set(view, "viewPanel", panel.transform);
                Set(view, "addFriendsPanel", add.transform);
                var installer = Install<FriendsViewInstaller>();
                Set(installer, "friendsView", view);
                // The shared Friend entry prefab and the Friends list transform go to the view
                // installer.
                Set(installer, "friend", assets.friendPrefab);
                Set(installer, "friendsTransform", list.transform);
                Install<FriendsControllerInstaller>();
            }
        }
    }
}

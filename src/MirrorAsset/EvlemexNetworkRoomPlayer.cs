/*
 * A Mirror room player that joins the room manager, listens for local signals and carries client
 * requests to the server through Command and ClientRpc pairs: lobby chat, authority over
 * controllable objects, networked spawning, server-side random numbers, ping reports and chunked
 * file transfers. Inject must run before any network callback, because Register, OnStopClient and
 * the Rpc handlers use the signal facade and lobby settings without null checks. Authority
 * requests and file chunks share one throttle, lastInteractionSendTime plus
 * playerControlInteractionInterval. Signal subscriptions made in Register are undone in
 * OnStopClient, so the two lists must stay in step.
 */
using Mirror;
using Evlemex.OpenCoop.HybridLagCompensation;
using Evlemex.OpenCoop.Keys;
using Evlemex.OpenCoop.NetworkRandom;
using Evlemex.OpenCoop.NetworkSendFile;
using Evlemex.OpenCoop.NetworkSpawn;
using Evlemex.OpenCoop.PlayerControl;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evlemex.OpenCoop.MirrorAsset
{
    /// <summary>
    /// Each networked player object exists on the server and on every client, so each Command below
    /// runs on the server's copy and each ClientRpc runs on every client's copy of this same
    /// player.
    /// </summary>
    public class EvlemexNetworkRoomPlayer : NetworkRoomPlayer
    {
        private ISignalSystemFacade signalSystemFacade;
        private IHybridLagCompensationSystemFacade hybridLagCompensationSystemFacade;

        /// <summary>
        /// Set from TeamIdBroadcastSignal and sent with every chat message; RpcHandleMessage
        /// compares it with the local player's value to filter team chat.
        /// </summary>
        [SerializeField] private uint teamId;
        [SerializeField] private GameObject controllersParent;
        /// <summary>
        /// Enabled and disabled together with the CharacterController and controllersParent by
        /// SetPlayerControl.
        /// </summary>
        [SerializeField] private List<MonoBehaviour> localControllers;
        [SerializeField] private CharacterController characterController;
        public GameObject ControllersParent { get => controllersParent; set => controllersParent = value; }
        public CharacterController CharacterController { get => characterController; set => characterController = value; }

        /// <summary>
        /// Starts as true, so messages are global until a ChangeChatSignal says otherwise; the
        /// value is read at send time, not when a message is received.
        /// </summary>
        private bool isGlobalChat = true;

        /// <summary>
        /// Authority requests that arrived while the throttle was closed, drained oldest first by
        /// PlayerControlQueueEnumerator.
        /// </summary>
        private List<IPlayerControlObject> playerControlQueue = new List<IPlayerControlObject>();

        private uint gameModeId;
        private IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        /// <summary>
        /// Must be called before the object is started on the network, since Register fires and
        /// subscribes signals through signalSystemFacade right away.
        /// </summary>
        public void Inject(ISignalSystemFacade signalSystemFacade, IPlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
        }

        /// <summary>
        /// Empty overrides keep the base class's Start and OnDisable logic from running; joining
        /// the room manager is done by Register instead.
        /// </summary>
        public override void Start() { }

        public override void OnDisable() { }

        /// <summary>
        /// In host mode OnStartClient also runs on this object, so registering here as well would
        /// register twice and subscribe every handler twice; only a dedicated server registers from
        /// this callback.
        /// </summary>
        public override void OnStartServer()
        {
            Debug.LogError("[EvlemexNetworkRoomPlayer] OnStartServer");
            if (NetworkManager.singleton.mode != NetworkManagerMode.ServerOnly)
            {
                return;
            }
            Register();
        }

        /// <summary>
        /// Public entry point that registers the player and enables its local controls in one call.
        /// </summary>
        public void StartPlayer()
        {
            Register();
            SetPlayerControl(new SetPlayerControlSignal(true));
        }

        public override void OnStopServer()
        {
            // A dedicated server never stops the client side, so the subscriptions Register made
            // in OnStartServer are removed here.
            if (NetworkManager.singleton.mode == NetworkManagerMode.ServerOnly)
            {
                OnStopClient();
            }
        }

        public override void OnStartClient()
        {
            Debug.Log("[EvlemexNetworkRoomPlayer] OnStartClient");
            Register();
        }

        /// <summary>
        /// Adds this player to the room manager, announces it, refreshes room indices on the server
        /// and calls the manager's enter-room callback on clients. If the manager is of another
        /// type it only logs an error, but the signal subscriptions and join message below still
        /// happen.
        /// </summary>
        private void Register()
        {
            if (NetworkManager.singleton is EvlemexNetworkRoomManager room)
            {
                Debug.LogError("[EvlemexNetworkRoomPlayer] Register");
                if (room.dontDestroyOnLoad)
                {
                    DontDestroyOnLoad(gameObject);
                }
                room.Register(this);
                signalSystemFacade.FireSignal<PlayerConnectedToPreGameSignal>(new PlayerConnectedToPreGameSignal(this));
                Debug.Log("[EvlemexNetworkRoomPlayer] Register:: " + NetworkManager.singleton.mode.ToString());
                if (NetworkServer.active)
                {
                    room.RecalculateRoomPlayerIndices();
                }
                if (NetworkClient.active)
                {
                    room.CallOnClientEnterRoom();
                }
            }
            else
            {
                Debug.LogError("[EvlemexNetworkRoomPlayer] RoomPlayer could not find a NetworkRoomManager. The RoomPlayer requires a NetworkRoomManager object to function. Make sure that there is one in the scene.");
            }
            Debug.Log("[EvlemexNetworkRoomPlayer] OnStartClient");
            // Each subscription here has a matching unsubscription in OnStopClient; a new one
            // needs both.
            signalSystemFacade.SubscribeSignal<LobbyMessageSentSignal>(PrepareSendMessage);
            signalSystemFacade.SubscribeSignal<TeamIdBroadcastSignal>(SetTeamId);
            signalSystemFacade.SubscribeSignal<ChangeChatSignal>(SetChatGlobalization);
            signalSystemFacade.SubscribeSignal<PlayerControlInteractionIntervalChangeSingal>(SetPlayerControlInteractionInterval);
            signalSystemFacade.SubscribeSignal<SetPlayerControlSignal>(SetPlayerControl);

            // Sends a chat line only for the local player and only in OnlyMirror mode.
            PlayerJoinedLobbyMessage();
        }

        /// <summary>
        /// Also reached from OnStopServer on a dedicated server, the side that registered in
        /// OnStartServer.
        /// </summary>
        public override void OnStopClient()
        {
            signalSystemFacade.UnsubscribeSignal<LobbyMessageSentSignal>(PrepareSendMessage);
            signalSystemFacade.UnsubscribeSignal<TeamIdBroadcastSignal>(SetTeamId);
            signalSystemFacade.UnsubscribeSignal<ChangeChatSignal>(SetChatGlobalization);
            signalSystemFacade.UnsubscribeSignal<PlayerControlInteractionIntervalChangeSingal>(SetPlayerControlInteractionInterval);
            signalSystemFacade.UnsubscribeSignal<SetPlayerControlSignal>(SetPlayerControl);
            signalSystemFacade.FireSignal<PlayerDisconnectedFromPreGameSignal>(new PlayerDisconnectedFromPreGameSignal(this));
        }

        /// <summary>
        /// Outside OnlyMirror mode the local player's controls are enabled as soon as it starts; in
        /// OnlyMirror mode they stay as they are until StartPlayer or a SetPlayerControlSignal.
        /// </summary>
        public override void OnStartLocalPlayer()
        {
            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                SetPlayerControl(new SetPlayerControlSignal(true));
            }
        }

        public override void OnStartAuthority()
        {
            base.OnStartAuthority();
        }

        public override void OnStopAuthority() { }

        public override void OnClientEnterRoom() { }

        public override void OnClientExitRoom() { }

        public override void IndexChanged(int oldIndex, int newIndex) { }

        public override void ReadyStateChanged(bool oldReadyState, bool newReadyState)
        {
            // The null-conditional call means nothing is fired if Inject has not run yet.
            signalSystemFacade?.FireSignal<PlayerReadyStatusChangedSignal>(new PlayerReadyStatusChangedSignal(this, newReadyState));
        }

        public override void OnGUI()
        {
            base.OnGUI();
        }

        void SetTeamId(TeamIdBroadcastSignal teamIdBroadcastSignal)
        {
            teamId = teamIdBroadcastSignal.TeamId;
        }

        void SetChatGlobalization(ChangeChatSignal changeChatSignal)
        {
            isGlobalChat = changeChatSignal.IsGlobal;
        }

        void PlayerJoinedLobbyMessage()
        {
            if (playFabLobbySystemSettings.OnlyMirror && isLocalPlayer)
            {
                // For a player whose netId is 5 this gives "Player 5 joined the game".
                string message = "Player " + netId.ToString() + " joined the game";
                PrepareSendMessage(new LobbyMessageSentSignal(message));
            }
        }

        /// <summary>
        /// Captures the sender's current team and chat mode and sends them with the text, so each
        /// receiver can filter without asking the sender.
        /// </summary>
        private void PrepareSendMessage(LobbyMessageSentSignal lobbyMessageSignal)
        {
            CmdSendMessage(lobbyMessageSignal, teamId, isGlobalChat);
        }
        [Command]
        void CmdSendMessage(LobbyMessageSentSignal lobbyMessageSignal, uint teamID, bool isGlobal)
        {
            // The server relays the message to all clients unchanged; filtering happens in
            // RpcHandleMessage.
            RpcHandleMessage(lobbyMessageSignal.Message, teamID, isGlobal);
        }

        [ClientRpc]
        void RpcHandleMessage(string message, uint teamID, bool isGlobal)
        {
            // A team message is shown only to players of the sender's team.
            if (!isGlobal && teamID != ((EvlemexNetworkRoomManager)NetworkManager.singleton).LocalPlayer?.teamId)
            {
                return;
            }
            // The signal carries this sender player, not the local one.
            signalSystemFacade.FireSignal<LobbyMessageReceivedSignal>(new LobbyMessageReceivedSignal(message, this));
        }

        public bool IsHost()
        {
            // Mirror's isServer is true wherever this object runs on the server, including a
            // dedicated server where no local player exists.
            return isServer;
        }

        private double lastInteractionSendTime;
        /// <summary>
        /// Compared against NetworkTime.time in seconds; zero turns the throttle off for both
        /// authority requests and file chunks.
        /// </summary>
        private double playerControlInteractionInterval;

        private void SetPlayerControlInteractionInterval(PlayerControlInteractionIntervalChangeSingal playerControlInteractionIntervalChangeSingal)
        {
            playerControlInteractionInterval = playerControlInteractionIntervalChangeSingal.Interval;
        }

        private bool CheckInteractionTimeCondition()
        {
            // With lastInteractionSendTime 10.0 and interval 0.5, the check fails at time 10.3 and
            // passes from 10.5 on.
            if (playerControlInteractionInterval == 0 || lastInteractionSendTime + playerControlInteractionInterval <= NetworkTime.time)
            {
                return true;
            }
            return false;
        }

        private Coroutine playerControlQueueCoroutine;

        /// <summary>
        /// Sending a request moves lastInteractionSendTime, so the next pass usually waits; with an
        /// interval of zero the whole queue drains in one frame without yielding.
        /// </summary>
        IEnumerator PlayerControlQueueEnumerator()
        {
            while (playerControlQueue.Count > 0)
            {
                if (CheckInteractionTimeCondition())
                {
                    // Null entries at the head, such as objects destroyed while waiting, are
                    // dropped so they are never sent.
                    while (playerControlQueue.Count > 0 && playerControlQueue[0] == null)
                    {
                        playerControlQueue.RemoveAt(0);
                    }

                    if(playerControlQueue.Count > 0)
                    {
                        lastInteractionSendTime = NetworkTime.time;
                        GiveAuthorityCMD(playerControlQueue[0].networkIdentity_IPlayerControlObject);
                        playerControlQueue.RemoveAt(0);
                        Debug.Log("[C][EvlemexNetworkRoomPlayer] GiveAuthority");
                    }
                }
                else
                {
                    // Waits only the remaining time: last send 10.0, interval 0.5 and now 10.3
                    // give a wait of 0.2 seconds of real time.
                    yield return new WaitForSecondsRealtime((float)(lastInteractionSendTime + playerControlInteractionInterval - NetworkTime.time));
                }
            }
            // Clearing the handle lets GiveAuthority start a new coroutine for later requests.
            playerControlQueueCoroutine = null;
        }
        /// <summary>
        /// Sends at once when the throttle allows; otherwise queues the object and starts the
        /// draining coroutine if none is running.
        /// </summary>
        public void GiveAuthority(IPlayerControlObject playerControlObject)
        {
            if (CheckInteractionTimeCondition())
            {
                lastInteractionSendTime = NetworkTime.time;
                GiveAuthorityCMD(playerControlObject.networkIdentity_IPlayerControlObject);
                Debug.Log("[C][EvlemexNetworkRoomPlayer] GiveAuthority");
            }
            else
            {
                playerControlQueue.Add(playerControlObject);
                if (playerControlQueueCoroutine == null)
                {
                    playerControlQueueCoroutine = StartCoroutine(PlayerControlQueueEnumerator());
                }
            }
        }
        /// <summary>
        /// Grants authority only if the object has no owning client or is already owned by this
        /// player's connection; an object owned by another client gets a false reply instead.
        /// </summary>
        [Command]
        void GiveAuthorityCMD(NetworkIdentity identity)
        {

            Debug.Log("[C][EvlemexNetworkRoomPlayer] GiveAuthorityCMD");

            if (identity == null || !identity.TryGetComponent(out IPlayerControlObject _))
            {
                return;
            }

            // A null connectionToClient means no client owns the object yet.
            if (identity.connectionToClient == null || identity.connectionToClient == netIdentity.connectionToClient)
            {
                Debug.Log("[C][EvlemexNetworkRoomPlayer] GiveAuthorityCMD true");
                identity.AssignClientAuthority(netIdentity.connectionToClient);
                GiveAuthorityRPC(identity, true);
            }
            else
            {
                GiveAuthorityRPC(identity, false);
            }
        }

        [ClientRpc]
        void GiveAuthorityRPC(NetworkIdentity identity, bool succes)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GiveAuthorityRPC");
            // The Rpc reaches every client's copy of this player, but only the owning client
            // passes the result to the object.
            if (netIdentity.isOwned)
            {
                identity.GetComponent<IPlayerControlObject>().OnHostResponse(succes);
            }
        }

        public void RemoveAuthority(NetworkIdentity identity)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] RemoveAuthority");
            RemoveAuthorityCMD(identity);
        }

        [Command]
        void RemoveAuthorityCMD(NetworkIdentity identity)
        {
            // Removes authority only when this player's connection owns the object; any other
            // request is ignored without a reply.
            Debug.Log("[C][EvlemexNetworkRoomPlayer] RemoveAuthorityCMD");
            if (identity.connectionToClient == netIdentity.connectionToClient)
            {
                Debug.Log("[C][EvlemexNetworkRoomPlayer] RemoveAuthorityCMD true");
                identity.RemoveClientAuthority();
            }
        }

        /// <summary>
        /// Runs only on the client that owns this player, so a signal raised elsewhere does not
        /// touch other players' controls.
        /// </summary>
        void SetPlayerControl(SetPlayerControlSignal setPlayerControlSignal)
        {
            if (isOwned)
            {
                if (characterController != null)
                {
                    characterController.enabled = setPlayerControlSignal.ShouldBeControlled;
                }
                controllersParent?.SetActive(setPlayerControlSignal.ShouldBeControlled);

                foreach (var localController in localControllers)
                {
                    localController.enabled = setPlayerControlSignal.ShouldBeControlled;
                }
            }
        }

        /// <summary>
        /// Takes two round trips: the server checks the object, every client runs the register
        /// response, then the owning client asks the server to spawn and every client gets the
        /// spawned identity through ManageRPC.
        /// </summary>
        public void RegisterAndSpawnStart(INetworkSpawnObject networkSpawnObject)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] RegisterAndSpawnStart");
            RegisterAndSpawnCMD(networkSpawnObject.networkIdentity_INetworkSpawnObject);
        }
        /// <summary>
        /// Skips the register round trip and goes straight to the server-side spawn.
        /// </summary>
        public void SpawnWithoutRegisterStart(INetworkSpawnObject networkSpawnObject)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] SpawnWithoutRegisterStart");
            SpawnCMD(networkSpawnObject.networkIdentity_INetworkSpawnObject);
        }

        [Command]
        void RegisterAndSpawnCMD(NetworkIdentity identity)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] RegisterAndSpawnCMD");
            if (identity == null || !identity.TryGetComponent(out INetworkSpawnObject _))
            {
                return;
            }
            RegisterRPC(identity);
        }

        [ClientRpc]
        void RegisterRPC(NetworkIdentity identity)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] RegisterRPC");
            identity.GetComponent<INetworkSpawnObject>().OnHostNetworkSpawnResponseRegister();
            // Only the owning client sends SpawnCMD, so the object is spawned once rather than
            // once per client.
            if (netIdentity.isOwned)
            {
                SpawnCMD(identity);
            }
        }

        [Command]
        void SpawnCMD(NetworkIdentity identity)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] SpawnCMD");
            if (identity == null || !identity.TryGetComponent(out INetworkSpawnObject networkSpawnObject))
            {
                return;
            }
            // The spawn callback runs on the server and returns the new object's identity, which
            // is passed on to all clients.
            NetworkIdentity spawnedObjectIdentity = networkSpawnObject.OnHostNetworkSpawnResponseSpawn();
            ManageRPC(identity, spawnedObjectIdentity);
        }

        [ClientRpc]
        void ManageRPC(NetworkIdentity identity, NetworkIdentity spawnedObjectIdentity)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] ManageRPC");
            // isOwned tells each client's object whether this client made the request.
            identity.GetComponent<INetworkSpawnObject>().OnHostNetworkSpawnResponseManage(spawnedObjectIdentity, netIdentity.isOwned);
        }

        public void GetRandomValueInt(INetworkRandomObject networkRandomObject, int minValue, int maxValue)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueInt");
            GetRandomValueIntCMD(networkRandomObject.networkIdentity_INetworkRandomObject, minValue, maxValue);
        }

        [Command]
        void GetRandomValueIntCMD(NetworkIdentity identity, int minValue, int maxValue)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueIntCMD");
            // Unity's integer Range excludes the maximum, so minValue 1 and maxValue 7 give 1 to
            // 6.
            int generated = UnityEngine.Random.Range(minValue, maxValue);
            GetRandomValueIntRPC(identity, generated);
        }

        [ClientRpc]
        void GetRandomValueIntRPC(NetworkIdentity identity, int result)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueIntRPC");
            // Only the requesting client's object receives the server's number.
            if (netIdentity.isOwned)
            {
                identity.GetComponent<INetworkRandomObject>().OnHostNetworkRandomResponseInt(result);
            }
        }

        public void GetRandomValueFloat(INetworkRandomObject networkRandomObject, float minValue, float maxValue)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueFloat");
            GetRandomValueFloatCMD(networkRandomObject.networkIdentity_INetworkRandomObject, minValue, maxValue);
        }

        [Command]
        void GetRandomValueFloatCMD(NetworkIdentity identity, float minValue, float maxValue)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueFloatCMD");
            // Unity's float Range includes both ends.
            float generated = UnityEngine.Random.Range(minValue, maxValue);
            GetRandomValueFloatRPC(identity, generated);
        }

        [ClientRpc]
        void GetRandomValueFloatRPC(NetworkIdentity identity, float result)
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] GetRandomValueFloatRPC");
            if (netIdentity.isOwned)
            {
                identity.GetComponent<INetworkRandomObject>().OnHostNetworkRandomResponseFloat(result);
            }
        }

        public void SendActualRtt(uint id, double rtt)
        {
            SendActualRttCMD(id, rtt);
        }

        [Command]
        void SendActualRttCMD(uint id, double rtt)
        {
            // The ping signal fires on the server's signal system, not on the client that measured
            // it.
            signalSystemFacade.FireSignal<PlayerPingSignal>(new PlayerPingSignal(id, rtt));
        }

        public void SendFile(INetworkSendFile networkSendFileObject, byte[] sendArray, double sendTime)
        {
            StartCoroutine(SendFileEnumerator(networkSendFileObject, sendArray, sendTime));
        }

        private IEnumerator SendFileEnumerator(INetworkSendFile networkSendFileObject, byte[] sendArray, double sendTime)
        {
            // Splits the data into full chunks plus a remainder: with a limit of 1000 bytes, 2500
            // bytes give two full chunks and a 500-byte remainder, three packages in all.
            int howManyPackages = sendArray.Length / Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES;
            int modulo = sendArray.Length % Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES;

            for (int i = 0; i < howManyPackages; ++i)
            {
                if (!CheckInteractionTimeCondition())
                {
                    yield return new WaitForSecondsRealtime((float)(lastInteractionSendTime + playerControlInteractionInterval - NetworkTime.time));
                    // The decrement undoes the loop's increment, so the same chunk is retried
                    // after the wait.
                    --i;
                    continue;
                }
                lastInteractionSendTime = NetworkTime.time;
                // Sends up to two full chunks per throttle slot: with three full chunks, the first
                // slot sends 0 and 1, the second sends 2, after which the index passes the count
                // and the loop ends.
                for (int j = 0; j < 2 && i < howManyPackages; ++j)
                {
                    byte[] sendByteArray = new byte[Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES];

                    for (int k = 0; k < Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES; ++k)
                    {
                        sendByteArray[k] = sendArray[i * Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES + k];
                    }
                    // The total counts the remainder as one more package, so the server knows
                    // which index is last.
                    SendFileCMD(networkSendFileObject.networkIdentity_INetworkSendFileObject, sendByteArray, howManyPackages + (modulo > 0 ? 1 : 0), i, sendTime);
                    if (j == 0)
                    {
                        ++i;
                    }
                }
            }


            if (modulo > 0)
            {
                // The throttle is checked once here and is not checked again after the wait.
                if (!CheckInteractionTimeCondition())
                {
                    yield return new WaitForSecondsRealtime((float)(lastInteractionSendTime + playerControlInteractionInterval - NetworkTime.time));
                }
                lastInteractionSendTime = NetworkTime.time;
                byte[] lastByteArray = new byte[modulo];

                for (int i = 0; i < modulo; ++i)
                {
                    lastByteArray[i] = sendArray[howManyPackages * Keys.Keys.NetworkSendFile.MAX_SEND_FILE_BYTES + i];
                }
                // The remainder always takes the last index, equal to the number of full chunks.
                SendFileCMD(networkSendFileObject.networkIdentity_INetworkSendFileObject, lastByteArray, howManyPackages + 1, howManyPackages, sendTime);
            }
        }

        /// <summary>
        /// Reassembles on the server's copy of this player: index 0 clears the buffer and records
        /// the start time, each chunk is appended, and the last index triggers the reply. It relies
        /// on chunks arriving in order with index 0 first.
        /// </summary>
        [Command]
        public void SendFileCMD(NetworkIdentity identity, byte[] sendArray, int howManyPackages, int actualPackageIndex, double sendTime)
        {
            if (actualPackageIndex == 0)
            {
                packageStartTime = sendTime;
                packageReciveBytes.Clear();
            }

            packageReciveBytes.AddRange(sendArray);

            if (actualPackageIndex == howManyPackages - 1)
            {
                // The elapsed value is meaningful only if the caller passed sendTime on the
                // NetworkTime clock.
                SendFileRPC(identity, NetworkTime.time - packageStartTime);
            }
        }

        /// <summary>
        /// Buffer state for one transfer per player; a new index 0 wipes any transfer still in
        /// progress.
        /// </summary>
        double packageStartTime;
        List<byte> packageReciveBytes = new List<byte>();

        [ClientRpc]
        public void SendFileRPC(NetworkIdentity identity, double deliveredTime)
        {
            // Every client's copy of the object is told the transfer finished, not only the
            // sender's.
            identity.GetComponent<INetworkSendFile>().OnPackageDelivered(deliveredTime);
        }



        /// <summary>
        /// Only logs this player's netId.
        /// </summary>
        public void OnAnimation()
        {
            Debug.Log("[C][EvlemexNetworkRoomPlayer] OnAnimation" + netId.ToString());

        }
    }
}

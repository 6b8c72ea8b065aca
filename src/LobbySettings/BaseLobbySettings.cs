using System.Collections.Generic;
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;

namespace Evlemex.OpenCoop.LobbySettings
{
    /// <summary>
    /// The lobby settings panel shared by the create and search views: each view moves it under
    /// its own transform when shown. The game's subclass supplies its request and response types
    /// and the settings carried in ints.
    /// </summary>
    public abstract class BaseLobbySettings : MonoBehaviour
    {
        public void SetTransform(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        public virtual void OnShow()
        {
            gameObject.SetActive(true);
        }

        public virtual void OnHide()
        {
            gameObject.SetActive(false);
        }

        public BaseEvlemexDiscoveryRequest GetRequestData()
        {
            BaseEvlemexDiscoveryRequest request = CreateRequest();
            request.ints = GetInts();
            return request;
        }

        /// <summary>
        /// password is already encrypted with encryptionSalt, the lobby's key.
        /// </summary>
        public BaseEvlemexDiscoveryResponse GetResponseData(bool usePassword, string password, byte[] encryptionSalt)
        {
            BaseEvlemexDiscoveryResponse response = CreateResponse();
            response.MaxPlayers = Keys.Keys.DiscoveryValues.MAX_PLAYERS_PER_LOBBY;
            response.authRequestMessage = new EvlemexNetworkAuthenticator.AuthRequestMessage
            {
                authPassword = password,
                usePassword = usePassword,
                encryptionSalt = encryptionSalt
            };
            response.ints = GetInts();
            return response;
        }

        protected abstract BaseEvlemexDiscoveryRequest CreateRequest();

        protected abstract BaseEvlemexDiscoveryResponse CreateResponse();

        protected abstract List<int> GetInts();
    }
}

/*
 * Writes a fixed appearance profile for the logged-in player to PlayFab user data, and requests
 * user data for a given player id. The constructor subscribes SetDataForPlayer to the login result
 * signal, so the write runs when that signal is raised. SetDataForPlayer takes no argument, so it
 * runs whatever LoginSucceeded holds. Both requests only log their outcome, and nothing is
 * signalled back.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab
{
    using static Evlemex.OpenCoop.Keys.Keys;
    public class PlayFabDataSystem : IPlayFabDataSystem
    {
        private readonly ISignalSystemFacade signalSystemFacade;

        public PlayFabDataSystem(ISignalSystemFacade signalSystemFacade)
        {
            this.signalSystemFacade = signalSystemFacade;
            signalSystemFacade.SubscribeSignal<PlayFabLogin_ResultSignal>(SetDataForPlayer);
        }

        public void SetDataForPlayer()
        {
            // Each appearance group is turned into a JSON string and stored as the value of one
            // user-data key, because the request's Data is string-to-string; the values here are
            // fixed.
            JsonObject playerSuitInfo = new JsonObject()
            {
                { OccupyMars.PLAYER_SUIT_COLOR, "Red"}
            };

            JsonObject playerFaceInfo = new JsonObject()
            {
                { OccupyMars.PLAYER_FACE_TYPE, "Oval" },
                { OccupyMars.PLAYER_HAIR_COLOR, "Blonde"}
            };

            var request = new UpdateUserDataRequest //we can update data, but we only can update player data
            {
                Data = new System.Collections.Generic.Dictionary<string, string>
                {
                    {OccupyMars.PLAYER_SUIT, playerSuitInfo.ToString() },
                    {OccupyMars.PLAYER_FACE, playerFaceInfo.ToString() }
                }
            };
            PlayFabClientAPI.UpdateUserData(request, OnDataSendSuccess, OnDataSendFail);
        }

        private void OnDataSendSuccess(UpdateUserDataResult result)
        {
            Debug.Log("Successfully updated data!");
        }

        private void OnDataSendFail(PlayFabError error)
        {
            Debug.Log("Failed to update data for player");
        }

        //Use this method to get data for player. This is universal method.
        public void GetDataForPlayer(string PlayFabId)
        {
            var request = new GetUserDataRequest()
            {
                PlayFabId = PlayFabId
            };
            // The reply lands in OnDataRecieveSuccess, which logs and keeps nothing from
            // result.Data.
            PlayFabClientAPI.GetUserData(request, OnDataRecieveSuccess, OnDataRevieveFail);
        }

        private void OnDataRevieveFail(PlayFabError error)
        {
            Debug.Log("Failed to recieve data!");
        }

        private void OnDataRecieveSuccess(GetUserDataResult result)
        {
            Debug.Log("Successfully recieved data!");
        }
    }
}

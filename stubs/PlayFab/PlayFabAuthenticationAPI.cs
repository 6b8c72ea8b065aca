// Stand-in for PlayFab's Authentication API (PlayFabAuthenticationAPI.GetEntityToken): issues an
// entity token for the caller's title player account on a later frame.
using System;
using PlayFab.AuthenticationModels;
using PlayFab.SharedModels;

namespace PlayFab
{
    public static class PlayFabAuthenticationAPI
    {
        public static void GetEntityToken(GetEntityTokenRequest request, Action<GetEntityTokenResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Authentication/GetEntityToken", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = StandInService.Caller(r);
                if (r.Entity != null && r.Entity.Id != account.TitlePlayerAccountId && r.Entity.Id != account.PlayFabId)
                    throw StandInService.Fail(PlayFabErrorCode.NotAuthenticated, $"the caller may not get a token for entity {r.Entity.Id}");
                return new GetEntityTokenResponse
                {
                    Entity = new EntityKey { Id = account.TitlePlayerAccountId, Type = StandInService.TitlePlayerAccount },
                    EntityToken = StandInService.NewEntityToken(account)
                };
            });
        }
    }
}

namespace PlayFab.AuthenticationModels
{
    public class EntityKey { public string Id; public string Type; }

    /// <summary>Entity null: the caller's own title player account.</summary>
    public class GetEntityTokenRequest : PlayFabRequestCommon { public EntityKey Entity; }

    /// <summary>
    /// This response has no TokenExpiration, unlike PlayFab's GetEntityTokenResponse, which carries
    /// one.
    /// </summary>
    public class GetEntityTokenResponse { public EntityKey Entity; public string EntityToken; }
}

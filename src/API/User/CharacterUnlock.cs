/*
 * Unlocks a character on the server. On success, the local user is replaced from the reply, an
 * analytics event is logged with the numeric id, and then onSuccess runs. Errors are ignored, so
 * neither the event nor the callback fires when the call fails.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

namespace API.User
{
    /// <summary>
    /// Unlocks a character. The converted numeric id is sent, and kept for the analytics event.
    /// </summary>
    public class CharacterUnlock : APIBase
    {
        private Action onSuccess;
        private int characterId;

        public CharacterUnlock(CharacterId characterId, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            this.characterId = Common.CharacterEnum2CharacterId(characterId);
            AddParam("characterId", this.characterId);
        }

        protected override string GetApiPath() => "/user/character/unlock";

        protected override void OnAPICallback(string apiResult)
        {
            // decode json to ApiJson data
            Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(apiResult);
            // Throws if the reply lacks a "user" object. This happens before UpdateUser or the
            // analytics call.
            var apiUser = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);

            Game.runtimeData.UpdateUser(apiUser);
            // Logged after UpdateUser and before onSuccess, so an event is only recorded for a
            // reply that parsed.
            Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.CharacterEvent,
                "Unlock", "CharacterId", characterId);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }
    }
}

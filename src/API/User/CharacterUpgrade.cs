/*
 * Upgrades a character on the server. It replaces the local user from the reply and logs an
 * analytics event with the character's level before calling onSuccess. Errors reach an empty
 * handler.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

namespace API.User
{
    public class CharacterUpgrade : APIBase
    {
        private Action onSuccess;
        /// <summary>
        /// Kept as the enum, unlike the converted int sent to the server, because it serves as both
        /// the event label and the key into user.characters.
        /// </summary>
        private CharacterId characterId;

        public CharacterUpgrade(CharacterId characterId, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            this.characterId = characterId;
            AddParam("characterId", Common.CharacterEnum2CharacterId(characterId));
        }

        protected override string GetApiPath() => "/user/character/upgrade";

        protected override void OnAPICallback(string apiResult)
        {
            // decode json to ApiJson data
            Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(apiResult);
            var apiUser = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);

            Game.runtimeData.UpdateUser(apiUser);
            // The level is read after UpdateUser, so the event reports the level stored from this
            // reply. The indexer throws if the character is missing from user.characters.
            Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.CharacterEvent,
                "Upgrade", characterId.ToString(), Game.runtimeData.user.characters[characterId].currentLevel);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }
    }
}

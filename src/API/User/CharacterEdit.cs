/*
 * Sends the current character and outlook string to the server. If both are already marked as in
 * sync, onSuccess runs at once and no request is made. A successful reply replaces the local user,
 * and errors are ignored.
 */
using MiniJSON;
using System;
using System.Collections.Generic;


namespace API.User
{
    public class CharacterEdit : APIBase
    {
        private Action onSuccess;

        public CharacterEdit(Action onSuccess)
        {
            this.onSuccess = onSuccess;

            // Both values are read from runtime data when this object is built, so changes made
            // after construction are not sent by this instance.
            AddParam("characterId", Common.CharacterEnum2CharacterId(
                Game.runtimeData.user.currentCharacter.characterId));
            AddParam("outlook", Game.runtimeData.user.outlooksString);
        }

        protected override string GetApiPath() => "/user/character/edit";
        
        public override void Request(bool haveWaitingDialog = true)
        {
            // The call is skipped only when both flags are true. If either one is false, the
            // request goes out.
            if (Game.runtimeData.user.isCurrentCharacterSyncWithServer 
                && Game.runtimeData.user.isOutlookSyncWithServer) {

                onSuccess();
                return;
            }

            base.Request();
        }

        protected override void OnAPICallback(string apiResult)
        {
            // decode json to ApiJson data.
            Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(apiResult);
            // Decodes inline with MiniJSON instead of an ApiResult class. A missing "user" key
            // throws before UpdateUser or onSuccess run.
            var apiUser = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);

            Game.runtimeData.UpdateUser(apiUser);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }
    }
}

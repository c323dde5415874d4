/*
 * Sends a request to the battle log endpoint with one fixed parameter and clears
 * shouldWaitRessponse in the constructor. Its success and error callbacks both do nothing, so the
 * response is never read.
 */
using static ApiJson;

namespace API.Battle
{
    //關閉API的wait dialog.
    public class Log : APIBase
    {
        private System.Action<string> onSuccess = null;

        public Log()
        {
            this.AddParam("cheat", 1);
            shouldWaitRessponse = false;
        }

        protected override string GetApiPath()
        {
            return "/battle/log";
        }

        protected override void OnAPICallback(string apiResult)
        {
        
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
          
        }
    }
}

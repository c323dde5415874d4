/*
 * Reports another user in a battle room to the server. On success it records the room and target
 * pair in Game.runtimeData.reportRecords and calls onSuccess. Errors are ignored.
 */
using static ApiJson;
using static ApiJson.GameApi;

namespace API.Battle
{
    public class Report : APIBase
    {
        private System.Action onSuccess = null;
        private string roomId = string.Empty;
        private int targetSearchKey = 0;

        public Report(Data.BaseUser target, string roomId, int type, System.Action onSuccess)
        {
            this.targetSearchKey = target.searchKey;
            this.roomId = roomId;
            this.onSuccess = onSuccess;

            this.AddParam("searchKey", target.searchKey);
            this.AddParam("roomId", roomId);
            this.AddParam("type", type);
        }

        protected override string GetApiPath()
        {
            return "/battle/report";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The record key is the room id with the search key appended as text. For example,
            // room "R1" and search key 42 give "R142".
            Game.runtimeData.reportRecords.Add(roomId + targetSearchKey);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
   
        }
    }
}

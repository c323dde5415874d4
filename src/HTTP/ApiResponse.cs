/*
 * Turns raw response text into a status and a payload. ResultObj reads the result and data fields,
 * the result code selects an ApiStatus, and the data is serialized back to JSON for the API
 * handlers to parse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using API;

namespace HTTP
{
	public class ResultObj : JsonObject
	{
		public string result = "";
		public object data = "";
		
		public ResultObj(string jsonString) : base(jsonString) {}

		public ResultObj(Dictionary<string, object> jsonObject) : base(jsonObject) {}
		
		public override void DeserializeFromDict (Dictionary<string, object> dict)
		{
			result = dict["result"].ToString();
			data = dict["data"];
		}
		
		public override Dictionary<string, object> SerializeToDict ()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			return dict;
		}
	}
	
	public class ApiResponse
	{
		public string apiResult = "";
		public ApiStatus apiStatus;
		
		/// <summary>
		/// Any exception while parsing, such as a missing result or data key, gives JSON_FAIL with
		/// the unparsed text as the result.
		/// </summary>
		public ApiResponse(string result)
		{
			try
			{
				ResultObj resultObj = new ResultObj(result);
				
				apiStatus = GetApiStatus(resultObj.result);				
				apiResult = MiniJSON.Json.Serialize(resultObj.data);
			}
			catch(Exception)
			{
				apiStatus = ApiStatus.JSON_FAIL;				
				apiResult = result;
			}
		}
		
		private ApiStatus GetApiStatus(string result)
		{
			// Codes 1 to 5 map to the named statuses; anything else, for example "0" or "ok",
			// stays ERROR.
			var status = ApiStatus.ERROR;
			
			if(result == "1")
			{
				status = ApiStatus.SUCCESS;			
			}
			else if(result == "2")
			{
				status = ApiStatus.PARAMS_ERROR;							
			}
			else if(result == "3")
			{
				status = ApiStatus.NOT_SYNC;							
			}
			else if(result == "4")
			{
				status = ApiStatus.SESSION_ERROR;
			}
			else if(result == "5")
			{
				status = ApiStatus.API_NOT_FINISH;
			}
			return status;
		}
	}
}

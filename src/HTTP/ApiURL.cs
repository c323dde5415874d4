/*
 * Holds the path, method and parameters of one API call and renders them as a POST form or a GET
 * query. Each instance starts with a fresh random hash plus the stored uid and session. Each
 * rendering appends an s value derived from the current parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static Common;

namespace HTTP
{
	public class ApiURL
	{		
		public enum Method
		{
			POST = 0, GET
		}
		
		public class Parameter
		{
			public string key = "";
			public string value = "";
			
			private Parameter(){}
			
			public Parameter(string key, string value)
			{
				this.key = key;
				this.value = value;
			}
			
			/// <summary>
			/// Only the value is URL-escaped; the key is used as it is.
			/// </summary>
			public string mappedString { get { return key + "=" + WWW.EscapeURL(value); } }
		}
		
		public Method method = Method.POST;
		public string apiPath = "";
		public List<Parameter> parameters = new List<Parameter>();
		
		private ApiURL(){}
		
		public ApiURL(string apiPath)
		{
			this.apiPath = apiPath;
			// A new GUID for each ApiURL, so resends of the same object carry the same hash.
			AddParams("hash", Guid.NewGuid().ToString());
			
			var accountData = new Data.AccountData();
			AddParams("uid", accountData.uid);
			AddParams("session", accountData.session);
		}
		
		/// <summary>
		/// For example, the path /user/mine/start becomes apiServerAddress followed by
		/// /api/user/mine/start.
		/// </summary>
		public string fullUrl { get { return Game.runtimeData.apiServerAddress + "/api" + apiPath; } }
		
		public WWWForm paramsForm
		{	
			get
			{
				WWWForm form = new WWWForm();
				
				parameters.ForEach
				(
					(parameter) =>
					{
						form.AddField(parameter.key, parameter.value);
					}
				);
				
				form.AddField("s", v);
				return form;
			}
		}
		
		public string paramsString
		{
			get
			{
				List<string> paramList = new List<string>();
				
				parameters.ForEach
				(
					(parameter) =>
					{
						paramList.Add(parameter.mappedString);
					}
				);
				
				Parameter s = new Parameter("s", v);
				paramList.Add(s.mappedString);
				
				if(paramList.Count == 0)
					return "";
				else
					return "?" + string.Join("&", paramList.ToArray());
			}
		}
		
		public string paramsTrace
		{
			get
			{
				List<string> paramList = new List<string>();
				
				parameters.ForEach
				(
					(parameter) =>
					{
						paramList.Add(parameter.mappedString);
					}
				);
				
				Parameter s = new Parameter("s", v);
				paramList.Add(s.mappedString);
				
				if(paramList.Count == 0)
					return "";
				else
					return string.Join("\n", paramList.ToArray());
			}
		}
		
		/// <summary>
		/// Takes up to the first six characters of each non-empty value, in order, and passes the
		/// joined string to Common.MD5String; values "abcdefgh", "42" and "" give "abcdef42". It
		/// reads only the parameters list, so s itself never feeds into it.
		/// </summary>
		public string v
		{
			get
			{
				string _v = "";				
				parameters.ForEach
				(
					(parameter) =>
					{
						if(!string.IsNullOrEmpty(parameter.value))
						{
							_v += parameter.value.Substring(0, Mathf.Min(6, parameter.value.Length));
						}
					}
				);
				
				return Common.MD5String(_v);
			}			
		}
		
		public void AddParams(string key, object value)
		{
			// A null value is dropped. An existing key has its value replaced instead of being
			// duplicated, and it keeps its original position.
			if(value == null)
				return;
				
			if(parameters.Count > 0)
			{
				foreach(Parameter parameter in parameters)
				{
					if(parameter.key == key)
					{
						parameter.value = value.ToString();
						return;
					}
				}
			}
			
			parameters.Add(new Parameter(key, value.ToString()));
		}
	}
}

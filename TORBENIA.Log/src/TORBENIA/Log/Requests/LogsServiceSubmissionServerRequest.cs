/*
 * Carries the JSON body posted to the log service. Each field starts as an empty string rather
 * than null.
 */
using System;
using UnityEngine;

namespace TORBENIA.Log.Requests
{
	[Serializable]
	internal class LogsServiceSubmissionServerRequest
	{
		public string playerId;
		public string displayName;
		public string subject;
		public string body;
		public string logFileTimeStamp;
		public string logs;
		
		public LogsServiceSubmissionServerRequest()
		{
			playerId = string.Empty;
			displayName = string.Empty;
			logFileTimeStamp = string.Empty;
			logs = string.Empty;
			subject = string.Empty;
			body = string.Empty;
		}
		
		/// <summary>
		/// JsonUtility uses the public field names as JSON keys, so renaming a field changes what
		/// the service receives.
		/// </summary>
		public string ToJSONString()
		{
			return JsonUtility.ToJson(this);
		}
		
		public static LogsServiceSubmissionServerRequest FromJSONString(string jsonString)
		{
			return JsonUtility.FromJson<LogsServiceSubmissionServerRequest>(jsonString);
		}
	}
}

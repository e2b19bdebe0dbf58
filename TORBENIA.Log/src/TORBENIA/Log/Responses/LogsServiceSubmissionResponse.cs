/*
 * Two response shapes that each pair a request with an error message. The server variant is
 * Serializable and round-trips through Unity JsonUtility. Its constructor sets errorMessage to
 * string.Empty and creates a request object, so neither field starts null.
 */
using System;

using TORBENIA.Log.Requests;


namespace TORBENIA.Log.Responses
{
	public class LogsServiceSubmissionResponse
    {
		public LogsServiceSubmissionRequest request;
		public string errorMessage;
	}

	[Serializable]
	internal class LogsServiceSubmissionServerResponse
    {
		public LogsServiceSubmissionServerRequest request;
		public string errorMessage;

		public LogsServiceSubmissionServerResponse()
		{
			errorMessage = string.Empty;
			request = new LogsServiceSubmissionServerRequest();
		}

		public string ToJSONString()
		{
			return UnityEngine.JsonUtility.ToJson( this );
		}

		public static LogsServiceSubmissionServerResponse FromJSONString( string jsonString )
		{
			return UnityEngine.JsonUtility.FromJson<LogsServiceSubmissionServerResponse>( jsonString );
		}
	}
}

/*
 * Holds the endpoint URL plus the player and message fields for a service submission.
 */
namespace TORBENIA.Log.Requests
{
	public class LogsServiceSubmissionRequest
	{
		public string serviceURL;
		public string playerId;
		public string playerDisplayName;
		public string subject;
		public string body;
	}
}

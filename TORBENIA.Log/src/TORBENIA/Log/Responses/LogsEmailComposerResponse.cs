/*
 * Pairs an email-composer result's error message with the request that produced it.
 */
using TORBENIA.Log.Requests;

namespace TORBENIA.Log.Responses
{
	public class LogsEmailComposerResponse
	{
		public string errorMessage;
		
		public LogsEmailComposerRequest request;
	}
}

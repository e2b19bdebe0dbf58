/*
 * Holds the address, subject, body and file name for emailing logs.
 */
namespace TORBENIA.Log.Requests
{
	public class LogsEmailComposerRequest
	{
		public string emailAddress;
		public string subject;
		public string body;
		public string logFileName;
	}
}

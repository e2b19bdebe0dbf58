/*
 * Response pairing a ZipLogsToFileRequest with a log file path string.
 */
using TORBENIA.Log.Requests;


namespace TORBENIA.Log.Responses
{
	public class ZipLogsToFileResponse
    {
		public ZipLogsToFileRequest request;
		public string logFilePath;
	}
}

/*
 * Request holding only a log file name, referenced by ZipLogsToFileResponse.
 */
namespace TORBENIA.Log.Requests
{
	public class ZipLogsToFileRequest
    {
		public string logFileName;
	}
}

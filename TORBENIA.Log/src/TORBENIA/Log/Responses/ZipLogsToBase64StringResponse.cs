/*
 * Response pairing a ZipLogsToBase64StringRequest with the zipped log as Base64 text.
 */
using TORBENIA.Log.Requests;


namespace TORBENIA.Log.Responses
{
	public class ZipLogsToBase64StringResponse
    {
		public ZipLogsToBase64StringRequest request;
		public string base64ZippedLogFile;
	}
}

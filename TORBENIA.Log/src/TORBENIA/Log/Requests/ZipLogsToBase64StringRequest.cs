/*
 * Request class with no fields, referenced by ZipLogsToBase64StringResponse.request.
 */
namespace TORBENIA.Log.Requests
{
	public class ZipLogsToBase64StringRequest
    {

	}
}

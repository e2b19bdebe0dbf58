/*
 * Captures each Unity log message into IxnoRa's entry list and keeps those entries in a text file
 * under persistentDataPath. On the first Start or unpause it imports the previous file, rewrites
 * it, then starts a coroutine that rewrites it every minute. Pausing and quitting stop that
 * coroutine and save once more. The public requests save first so the file matches memory. They
 * then either zlib-compress the file to Base64, returning it or posting it as JSON to a service,
 * or pack it into a zip file. The email overload throws unless a subclass overrides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORBENIA.Log.Requests;
using TORBENIA.Log.Responses;
using Ionic.Zip;
using Ionic.Zlib;
using UnityEngine;

namespace TORBENIA.Log
{
	/// <summary>
	/// Mirrors Unity log output into IxnoRa and keeps it in a file under persistentDataPath,
	/// saving every minute, on pause and on quit.
	/// </summary>
	public class IxnoRaManager : MonoBehaviour
	{
		/// <summary>
		/// Entry limits per platform. Update copies the matching one into IxnoRa.Limit every
		/// frame, so Inspector edits apply while running.
		/// </summary>
		public int editorWindowsPlatformLimit = IxnoRa.LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT;
		public int editorOSXPlatformLimit = IxnoRa.LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT;
		public int standaloneWindowsPlatformLimit = IxnoRa.LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT;
		public int standaloneOSXPlatformLimit = IxnoRa.LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT;
		public int iOSPlatformLimit = IxnoRa.LOG_ENTRIES_MOBILE_PLATFORM_DEFAULT_LIMIT;
		public int androidPlatformLimit = IxnoRa.LOG_ENTRIES_MOBILE_PLATFORM_DEFAULT_LIMIT;
		public int defaultPlatformLimit = IxnoRa.LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT;

		private static IxnoRaManager _instance;
		/// <summary>
		/// Lazily looked up with FindObjectOfType on first access and then cached; it is null when
		/// no manager exists. The setter only takes effect while nothing is cached, so later
		/// assignments are ignored.
		/// </summary>
		public static IxnoRaManager Instance 
		{ 
			get 
			{ 
				if(_instance != null)
				{
					return _instance;
				}
				
				Instance = GameObject.FindObjectOfType<IxnoRaManager>();
				
				return _instance; 
			} 
			set 
			{ 
				if(_instance != null)
				{
					return;
				}
				
				_instance = value;
			} 
		}
		
		private const float INTERVAL = 60f;
		private const string LOG_FILE_NAME = "Log";
		/// <summary>
		/// Formats a DateTime as fourteen digits, year down to second.
		/// </summary>
		private const string LOG_FILE_TIMESTAMP_FORMAT = "{0:yyyyMMddHHmmss}";
		/// <summary>
		/// Filled with a directory and a name, so the internal file is
		/// {persistentDataPath}/Log.txt.
		/// </summary>
		private const string LOG_FILE_FORMAT = "{0}/{1}.txt";
		private const string ZIPPED_LOG_FILE_FORMAT = "{0}/{1}.zip";

		private Coroutine _serializeLogsCoroutine;
		
		private float _timer;
		private bool _initialized;
		private string _internalLogSavePath;
		
		/// <summary>
		/// Only HandleLog takes this lock, so a message and its stack trace are appended as one
		/// adjacent pair.
		/// </summary>
		private object _threadLock;

		#region MonoBehaviour
		
		private void Awake()
		{	
			_serializeLogsCoroutine = null;
			
			_timer = 0;
			_initialized = false;
			// Fixed for the object's lifetime; every load, save and compress uses this one path.
			_internalLogSavePath = string.Format(LOG_FILE_FORMAT, Application.persistentDataPath, LOG_FILE_NAME);
			_threadLock = new object();
		}
		
		private void OnEnable()
		{
			// Paired with OnDisable, so messages are captured only while the component is enabled.
			Application.logMessageReceived += HandleLog;
		}
		
		private void OnDisable()
		{
			Application.logMessageReceived -= HandleLog;
		}
		
		/// <summary>
		/// _initialized prevents a double import. If OnApplicationPause(false) runs before Start,
		/// that path imports and Start skips it; otherwise Start imports and later unpauses only
		/// resume.
		/// </summary>
		private void Start()
		{
			if(!_initialized)
			{
				StartLogging();
				
				_initialized = true;
			}
		}
		
		private void Update()
		{
			UpdatePlatformLimit();
		}
		
		private void OnApplicationPause(bool paused)
		{
			if(paused)
			{
				// Stops the periodic save and writes the current entries once.
				StopLogging();
			}
			else
			{
				if(!_initialized)
				{
					StartLogging();
					
					_initialized = true;
				}
				else
				{
					// Skips DeserializeLogs, because the file was written from the entries already
					// held in memory when pausing.
					ResumeLogging();
				}
			}
		}
		
		private void OnApplicationQuit()
		{
			StopLogging();
		}
		
		#endregion

		#region Serializing Logs Coroutine
		
		private void StartSerializeLogsCoroutine()
		{
			// An unpause that comes after Start would otherwise leave a second coroutine saving.
			StopSerializeLogsCoroutine();
			
			_serializeLogsCoroutine = StartCoroutine(SerializeLogsCoroutine());
		}
		
		private void StopSerializeLogsCoroutine()
		{
			if(_serializeLogsCoroutine != null)
			{
				StopCoroutine(_serializeLogsCoroutine);
				
				_serializeLogsCoroutine = null;
			}
		}
		
		/// <summary>
		/// Uses scaled Time.deltaTime, so saves stop while Time.timeScale is 0. Subtracting
		/// INTERVAL keeps the overshoot: a timer of 60.02 becomes 0.02, so later saves don't drift.
		/// </summary>
		private IEnumerator SerializeLogsCoroutine()
		{
			// Each restart waits a full interval, since its caller has just saved.
			_timer = 0;
			
			while(true)
			{			
				yield return null;
				
				_timer += Time.deltaTime;
				
				if(_timer >= INTERVAL)
				{
					_timer -= INTERVAL;
					
					SerializeLogs();
				}
			}
		}
		
		#endregion

		#region Logging
		
		/// <summary>
		/// The old file is imported before saving; otherwise the save would overwrite it with only
		/// this session's entries.
		/// </summary>
		private void StartLogging()
		{
			DeserializeLogs();
			SerializeLogs();
			
			StartSerializeLogsCoroutine();
		}
		
		private void ResumeLogging()
		{
			SerializeLogs();
			
			StartSerializeLogsCoroutine();
		}
		
		private void StopLogging()
		{
			StopSerializeLogsCoroutine();
			
			SerializeLogs();
		}
		
		/// <summary>
		/// A missing file, such as on a first run, leaves the entries unchanged; each line of the
		/// file is passed in as one line of the array.
		/// </summary>
		private void DeserializeLogs()
		{					
			if(!File.Exists(_internalLogSavePath))
			{
				return;
			}
			
			IxnoRa.ImportOldEntries(File.ReadAllLines(_internalLogSavePath));
		}
		
		private void SerializeLogs()
		{			
			// Rewrites the whole file from the current entries, so the file never holds more than
			// IxnoRa keeps.
			File.WriteAllLines(_internalLogSavePath, IxnoRa.Entries);
		}
		
		/// <summary>
		/// Reads the whole file as text, zlib-compresses it and Base64-encodes the bytes. It reads
		/// the file, not memory, so callers save first.
		/// </summary>
		private string CompressLogsToBase64String()
		{
			return System.Convert.ToBase64String(ZlibStream.CompressString(File.ReadAllText(_internalLogSavePath)));
		}
		
		/// <summary>
		/// Writes {persistentDataPath}/{logFileName}.zip holding {logFileName}.txt at the archive
		/// root and returns the zip's path. For example, "Bug" gives Bug.zip containing Bug.txt.
		/// </summary>
		private string CompressLogsToZipFile(string logFileName)
		{
			string zipFilePath = string.Format(ZIPPED_LOG_FILE_FORMAT, Application.persistentDataPath, logFileName);
			string logFilePath = string.Format(LOG_FILE_FORMAT, Application.persistentDataPath, logFileName);
			
			// Deleting first makes the archive start empty instead of opening the old zip and
			// adding to its entries.
			if(File.Exists(zipFilePath))
			{
				File.Delete(zipFilePath);
			}
			
			// The copy gives the zip entry the requested name. It overwrites an earlier copy and
			// stays beside the zip. The log file itself already has that name.
			if(logFilePath != _internalLogSavePath)
			{
				File.Copy(_internalLogSavePath, logFilePath, true);
			}
			
			// UTF-8 is the encoding used for entry names inside the archive.
			using(ZipFile zipFile = new ZipFile(zipFilePath, Encoding.UTF8))
			{
				zipFile.AddFile(logFilePath, string.Empty);
				zipFile.Save();
			}
				
			return zipFilePath;
		}
		
		#endregion
		
		#region Requests
		
		/// <summary>
		/// Saving and compressing happen synchronously on this call, while the upload runs as a
		/// coroutine. Any callbacks fire on a later frame, once the request completes.
		/// </summary>
		public void SendLogs(LogsServiceSubmissionRequest request, Action<LogsServiceSubmissionResponse> successCallback = null, Action<LogsServiceSubmissionResponse> errorCallback = null)
		{
			SerializeLogs();
			
			string base64StringLogFile = CompressLogsToBase64String();
			
			StartCoroutine(SendLogsServiceSubmissionRequest(request, base64StringLogFile, successCallback, errorCallback));
		}
		
		/// <summary>
		/// Always throws here; a subclass has to override it to compose an email.
		/// </summary>
		public virtual void SendLogs(LogsEmailComposerRequest request, Action<LogsEmailComposerResponse> successCallback = null, Action<LogsEmailComposerResponse> errorCallback = null)
		{
			throw new NotImplementedException("Please implement in an extended class if required");
		}
		
		/// <summary>
		/// When the requested name differs from the internal file, the .txt copy made for the zip
		/// stays on disk.
		/// </summary>
		public ZipLogsToFileResponse ZipLogs(ZipLogsToFileRequest request)
		{
			SerializeLogs();
			
			string logFilePath = CompressLogsToZipFile(request.logFileName);
			
			return new ZipLogsToFileResponse()
			{
				logFilePath = logFilePath,
				request = request
			};
		}
		
		/// <summary>
		/// Returns the same Base64 payload that the service submission sends, without any network
		/// call.
		/// </summary>
		public ZipLogsToBase64StringResponse ZipLogs(ZipLogsToBase64StringRequest request)
		{
			SerializeLogs();
			
			string base64StringLogFile = CompressLogsToBase64String();
			
			return new ZipLogsToBase64StringResponse()
			{
				base64ZippedLogFile = base64StringLogFile,
				request = request
			};
		}
		
		#endregion

		#region SendLogsServiceSubmissionRequest
		
		private IEnumerator SendLogsServiceSubmissionRequest(LogsServiceSubmissionRequest request, string base64StringLogFile, Action<LogsServiceSubmissionResponse> successCallback, Action<LogsServiceSubmissionResponse> errorCallback)
		{
			// The timestamp is UTC at send time, not the time the file was last written.
			LogsServiceSubmissionServerRequest serviceRequest = new LogsServiceSubmissionServerRequest()
			{
				playerId = request.playerId,
				displayName = request.playerDisplayName,
				subject = request.subject,
				body = request.body,
				logFileTimeStamp = string.Format(LOG_FILE_TIMESTAMP_FORMAT, DateTime.UtcNow),
				logs = base64StringLogFile
			};
					
			string jsonString = serviceRequest.ToJSONString();
			
			byte[] jsonByteArray = Encoding.UTF8.GetBytes(jsonString);

			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			
			// Supplying a body makes WWW send a POST; the using block disposes it after the
			// callbacks run.
			using(WWW www = new WWW(request.serviceURL, jsonByteArray, headers))
			{
				yield return www;
						
				if(string.IsNullOrEmpty(www.error))
				{
					IxnoRa.LogFormat("Log sumitted successfully");

					if(successCallback != null)
					{
						LogsServiceSubmissionServerResponse serverResponse = LogsServiceSubmissionServerResponse.FromJSONString(www.text);
						
						LogsServiceSubmissionResponse response = new LogsServiceSubmissionResponse()
						{
							errorMessage = serverResponse.errorMessage,
							request = request
						};
						
						successCallback(response);
					}
				}
				else
				{
					IxnoRa.LogErrorFormat("Error submitting logs - {0}", www.error);
					
					if(errorCallback != null)
					{
						LogsServiceSubmissionResponse response = new LogsServiceSubmissionResponse()
						{
							errorMessage = www.error,
							request = request
						};
						
						errorCallback(response);
					}
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// Every message adds one entry. Exception, Assert and Error add the stack trace as a
		/// second entry; Log and Warning don't.
		/// </summary>
		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			lock (_threadLock)
			{
				IxnoRa.AppendLogEntry(logString);
				switch (type)
				{
					case LogType.Exception:
					case LogType.Assert:
					case LogType.Error:
						IxnoRa.AppendLogEntry(stackTrace);
						break;
				}
			}
		}
		
		/// <summary>
		/// Platforms not listed here fall back to defaultPlatformLimit.
		/// </summary>
		private void UpdatePlatformLimit()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.WindowsEditor:	IxnoRa.Limit = editorWindowsPlatformLimit; 		break;
				case RuntimePlatform.OSXEditor: 	IxnoRa.Limit = editorOSXPlatformLimit; 			break;
				case RuntimePlatform.WindowsPlayer: IxnoRa.Limit = standaloneWindowsPlatformLimit;	break;
				case RuntimePlatform.OSXPlayer: 	IxnoRa.Limit = standaloneOSXPlatformLimit; 		break;
				case RuntimePlatform.IPhonePlayer:	IxnoRa.Limit = iOSPlatformLimit; 					break;
				case RuntimePlatform.Android: 		IxnoRa.Limit = androidPlatformLimit; 				break;
				default: 							IxnoRa.Limit = defaultPlatformLimit; 				break;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Ionic.Zip;
using Ionic.Zlib;
using TORBENIA.Log;
using TORBENIA.Log.Requests;
using TORBENIA.Log.Responses;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The static state is reset here and in Dispose; this relies on xUnit running one class's
    /// tests one at a time.
    /// </summary>
    public class LogTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _logPath;
        private readonly List<Tuple<string, LogType>> _logged = new List<Tuple<string, LogType>>();

        public LogTests()
        {
            Application.persistentDataPath = _folder;
            _logPath = Path.Combine(_folder, "Log.txt");
            Application.platform = RuntimePlatform.LinuxPlayer;
            // With the limit at zero the import trims the history to nothing, clearing what
            // earlier tests logged; the limit is raised afterwards so tests can log again.
            IxnoRa.Limit = 0;
            IxnoRa.ImportOldEntries(new string[0]);
            IxnoRa.Limit = 1000;
            Application.logMessageReceived += Record;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Record;
            // Quit comes before the folder is deleted, because quitting saves Log.txt into it.
            PlayerLoop.Quit();
            Directory.Delete(_folder, true);
        }

        private void Record(string message, string stackTrace, LogType type)
        {
            _logged.Add(Tuple.Create(message, type));
        }

        private string LogFile
        {
            get { return File.ReadAllText(_logPath); }
        }

        private static IxnoRaManager StartManager()
        {
            IxnoRaManager manager = new GameObject("IxnoRa").AddComponent<IxnoRaManager>();
            // The first frame is where the manager imports the old Log.txt; a zero delta keeps it
            // from counting toward the sixty-second save.
            PlayerLoop.RunFrame(0f);

            return manager;
        }

        private static void RunFramesUntil(Func<bool> done)
        {
            // At most 1000 frames with a 10 ms sleep each, so a hang fails the test after about
            // ten seconds.
            for (int frame = 0; frame < 1000 && !done(); frame++)
            {
                Thread.Sleep(10);
                PlayerLoop.RunFrame(0.01f);
            }

            Assert.True(done());
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick an unused port, freed again for the service to bind or
            // for nothing to listen on.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            return port;
        }

        [Fact]
        public void ConsoleLinesNameTheCallerWithTheirLogType()
        {
            GameObject context = new GameObject("Context");

            IxnoRa.Log("plain");
            IxnoRa.LogFormat("formatted {0}", 1);
            IxnoRa.LogWarning("warned", context);
            IxnoRa.LogErrorFormat(context, "failed {0}", 2);
            IxnoRa.LogAssertion("asserted");
            IxnoRa.LogAssertion("asserted", context);
            IxnoRa.LogAssertionFormat("asserted {0}", 3);
            IxnoRa.LogAssertionFormat(context, "asserted {0}", 4);

            string[] messages = { "plain", "formatted 1", "warned", "failed 2", "asserted", "asserted", "asserted 3", "asserted 4" };
            Assert.Equal(messages.Length, _logged.Count);
            for (int i = 0; i < messages.Length; i++)
            {
                // A time to four decimals of a second, then the calling test's full name: the
                // caller is the test, not IxnoRa.
                Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d\.\d{4} \| Tests\.LogTests\.ConsoleLinesNameTheCallerWithTheirLogType - " + messages[i] + "$"), _logged[i].Item1);
            }
            Assert.Equal(new[] { LogType.Log, LogType.Log, LogType.Warning, LogType.Error, LogType.Assert, LogType.Assert, LogType.Assert, LogType.Assert }, _logged.Select(entry => entry.Item2));
            // No manager was started, so nothing reached the history.
            Assert.Empty(IxnoRa.Entries);
        }

        [Fact]
        public void HistoryKeepsImportedEntriesFirstAndTrimsTheOldest()
        {
            IxnoRa.Limit = 3;
            IxnoRa.AppendLogEntry("a");
            IxnoRa.AppendLogEntry("b");
            // With limit 3, importing x and y puts them before a and b, and trimming from the
            // front leaves y, a, b.
            IxnoRa.ImportOldEntries(new[] { "x", "y" });
            Assert.Equal(new[] { "y", "a", "b" }, IxnoRa.Entries);

            IxnoRa.AppendLogEntry("c");
            string[] entries = IxnoRa.Entries;
            // Entries hands out a copy; changing it leaves the history as it was.
            entries[0] = "changed";
            Assert.Equal(new[] { "a", "b", "c" }, IxnoRa.Entries);

            IxnoRa.Limit = 0;
            // Lowering the limit trims nothing until the next entry is appended.
            Assert.Equal(3, IxnoRa.Entries.Length);
            IxnoRa.AppendLogEntry("d");
            Assert.Empty(IxnoRa.Entries);
        }

        [Fact]
        public void ManagerKeepsEverythingTheEngineLogsInLogFile()
        {
            File.WriteAllLines(_logPath, new[] { "last session" });
            IxnoRaManager manager = StartManager();

            Assert.Same(manager, IxnoRaManager.Instance);
            Assert.Equal(manager.defaultPlatformLimit, IxnoRa.Limit);
            Assert.Equal("last session" + Environment.NewLine, LogFile);

            UnityEngine.Debug.Log("this session");
            PlayerLoop.Quit();
            Assert.Equal(new[] { "last session", "this session" }, File.ReadAllLines(_logPath));
        }

        [Fact]
        public void StackTracesAreKeptForErrorsAndAssertionsOnly()
        {
            StartManager();

            UnityEngine.Debug.Log("log");
            UnityEngine.Debug.LogWarning("warning");
            UnityEngine.Debug.LogError("error");
            UnityEngine.Debug.LogAssertion("assertion");

            string[] entries = IxnoRa.Entries;
            // Log and warning get no trace; error and assertion are each followed by a stack trace
            // entry, six entries in all.
            Assert.Equal(new[] { "log", "warning", "error" }, entries.Take(3));
            Assert.Contains(nameof(StackTracesAreKeptForErrorsAndAssertionsOnly), entries[3]);
            Assert.Equal("assertion", entries[4]);
            Assert.Contains(nameof(StackTracesAreKeptForErrorsAndAssertionsOnly), entries[5]);
            Assert.Equal(6, entries.Length);
        }

        [Fact]
        public void StartImportsTheOldFileBeforeItsFirstWrite()
        {
            File.WriteAllLines(_logPath, new[] { "old 1", "old 2" });
            IxnoRa.AppendLogEntry("before start");
            // Awake and OnEnable have run but no frame yet, so the file is untouched.
            IxnoRaManager manager = new GameObject("IxnoRa").AddComponent<IxnoRaManager>();
            Assert.Equal("old 1" + Environment.NewLine + "old 2" + Environment.NewLine, LogFile);

            PlayerLoop.RunFrame(0f);
            Assert.Equal(new[] { "old 1", "old 2", "before start" }, IxnoRa.Entries);
            Assert.Equal(new[] { "old 1", "old 2", "before start" }, File.ReadAllLines(_logPath));
        }

        [Fact]
        public void LogIsSavedEverySixtySecondsOfFramesAndOnPause()
        {
            StartManager();

            UnityEngine.Debug.Log("first minute");
            PlayerLoop.RunFrame(30f);
            // 30 + 29.5 = 59.5 seconds is short of the minute; the next 0.5 reaches 60 and saves.
            PlayerLoop.RunFrame(29.5f);
            Assert.DoesNotContain("first minute", LogFile);
            PlayerLoop.RunFrame(0.5f);
            Assert.Contains("first minute", LogFile);

            UnityEngine.Debug.Log("before pause");
            PlayerLoop.Pause();
            Assert.Contains("before pause", LogFile);

            UnityEngine.Debug.Log("while paused");
            // Frames while paused do not save, even a full minute of them; resuming does.
            PlayerLoop.RunFrame(60f);
            Assert.DoesNotContain("while paused", LogFile);
            PlayerLoop.Resume();
            Assert.Contains("while paused", LogFile);

            UnityEngine.Debug.Log("after resume");
            PlayerLoop.RunFrame(60f);
            Assert.Contains("after resume", LogFile);
        }

        [Fact]
        public void EachPlatformGetsItsOwnLimit()
        {
            IxnoRaManager manager = StartManager();
            // The limit is chosen from the platform on each frame, so the change takes effect at
            // the next frame.
            manager.androidPlatformLimit = 2;
            Application.platform = RuntimePlatform.Android;
            PlayerLoop.RunFrame(0f);
            Assert.Equal(2, IxnoRa.Limit);

            UnityEngine.Debug.Log("one");
            UnityEngine.Debug.Log("two");
            UnityEngine.Debug.Log("three");
            Assert.Equal(new[] { "two", "three" }, IxnoRa.Entries);

            Application.platform = RuntimePlatform.IPhonePlayer;
            PlayerLoop.RunFrame(0f);
            Assert.Equal(manager.iOSPlatformLimit, IxnoRa.Limit);
        }

        [Fact]
        public void InstanceFindsTheNextManagerOnceTheFirstIsDestroyed()
        {
            IxnoRaManager first = StartManager();
            IxnoRaManager second = new GameObject("Second").AddComponent<IxnoRaManager>();
            Assert.Same(first, IxnoRaManager.Instance);

            // This stub destroys at once, so Instance moves to the second manager without a frame.
            UnityEngine.Object.Destroy(first.gameObject);
            Assert.Same(second, IxnoRaManager.Instance);

            UnityEngine.Object.Destroy(second.gameObject);
            Assert.Null(IxnoRaManager.Instance);
        }

        [Fact]
        public void ZipLogsToFileHoldsTheSavedLog()
        {
            IxnoRaManager manager = StartManager();
            UnityEngine.Debug.Log("zipped");

            // No frame ran after logging, so ZipLogs itself saves the log before zipping.
            ZipLogsToFileResponse response = manager.ZipLogs(new ZipLogsToFileRequest() { logFileName = "Report" });

            Assert.Equal(Path.Combine(_folder, "Report.zip"), response.logFilePath);
            using (ZipFile zipFile = ZipFile.Read(response.logFilePath))
            {
                Assert.Equal(new[] { "Report.txt" }, zipFile.EntryFileNames);
                MemoryStream content = new MemoryStream();
                zipFile["Report.txt"].Extract(content);
                Assert.Equal("zipped" + Environment.NewLine, System.Text.Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        [Fact]
        public void ZipLogsToBase64StringHoldsTheSavedLog()
        {
            IxnoRaManager manager = StartManager();
            UnityEngine.Debug.Log("compressed");

            ZipLogsToBase64StringResponse response = manager.ZipLogs(new ZipLogsToBase64StringRequest());

            Assert.Equal("compressed" + Environment.NewLine, ZlibStream.UncompressString(Convert.FromBase64String(response.base64ZippedLogFile)));
        }

        [Fact]
        public void SendLogsPostsTheLogToTheService()
        {
            string received = Path.Combine(_folder, "received");
            HttpListener service = LogsService.Start(FreePort(), received);
            try
            {
                IxnoRaManager manager = StartManager();
                UnityEngine.Debug.Log("sent");
                LogsServiceSubmissionRequest request = new LogsServiceSubmissionRequest()
                {
                    serviceURL = service.Prefixes.Single(),
                    playerId = "player",
                    playerDisplayName = "Player",
                    subject = "Subject",
                    body = "Body"
                };

                LogsServiceSubmissionResponse success = null;
                manager.SendLogs(request, response => success = response, response => Assert.Fail(response.errorMessage));
                RunFramesUntil(() => success != null);

                Assert.Same(request, success.request);
                Assert.Equal(string.Empty, success.errorMessage);
                Assert.Equal("sent" + Environment.NewLine, File.ReadAllText(Assert.Single(Directory.GetFiles(received, "player-*.txt"))));

                request.playerId = string.Empty;
                success = null;
                // The service answers 200 even when it rejects the request, so its errorMessage
                // arrives through the success callback.
                manager.SendLogs(request, response => success = response);
                RunFramesUntil(() => success != null);
                Assert.Equal("playerId is empty", success.errorMessage);
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void SendLogsCallsErrorCallbackWhenNothingListens()
        {
            IxnoRaManager manager = StartManager();
            LogsServiceSubmissionRequest request = new LogsServiceSubmissionRequest() { serviceURL = string.Format("http://127.0.0.1:{0}/", FreePort()), playerId = "player" };

            LogsServiceSubmissionResponse failure = null;
            manager.SendLogs(request, response => Assert.Fail("no service should answer"), response => failure = response);
            RunFramesUntil(() => failure != null);

            Assert.False(string.IsNullOrEmpty(failure.errorMessage));
            // A refused connection goes to the error callback and is also logged as an error.
            Assert.Contains(_logged, entry => entry.Item2 == LogType.Error && entry.Item1.Contains("Error submitting logs"));
        }
    }
}

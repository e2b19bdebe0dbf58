// The engine's part for the logger: builds a scene with an IxnoRaManager and runs frames through the
// Unity stand-in's player loop. Usage: Example <serviceURL> [words to log...]
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TORBENIA.Log;
using TORBENIA.Log.Requests;
using TORBENIA.Log.Responses;
using UnityEngine;

public static class Program
{
    private const float FRAME_TIME = 1f / 60f;

    public static void Main(string[] args)
    {
        Console.WriteLine("persistentDataPath: {0}", Application.persistentDataPath);

        IxnoRaManager manager = new GameObject("IxnoRa").AddComponent<IxnoRaManager>();
        // Old Log.txt lines reach IxnoRa.Entries only once a frame has run, so this frame comes
        // before reading them.
        PlayerLoop.RunFrame(FRAME_TIME);

        string[] imported = IxnoRa.Entries;
        Console.WriteLine("Imported {0} entries from Log.txt{1}", imported.Length, imported.Length > 0 ? ", the last lines logged:" : string.Empty);
        // Lines logged through IxnoRa carry a time and " | " before the caller, so engine lines
        // and stack traces are skipped here.
        foreach (string entry in imported.Where(line => line.Contains(" | ")).TakeLast(3))
        {
            Console.WriteLine("  {0}", entry);
        }

        foreach (string word in args.Skip(1))
        {
            IxnoRa.Log(word);
        }
        IxnoRa.LogWarning("A warning from the example");
        IxnoRa.LogError("An error from the example");
        PlayerLoop.RunFrame(FRAME_TIME);

        ZipLogsToFileResponse zipFile = manager.ZipLogs(new ZipLogsToFileRequest() { logFileName = "ExampleLogs" });
        Console.WriteLine("ZipLogs to file: {0} ({1} bytes)", zipFile.logFilePath, new FileInfo(zipFile.logFilePath).Length);

        ZipLogsToBase64StringResponse zipString = manager.ZipLogs(new ZipLogsToBase64StringRequest());
        Console.WriteLine("ZipLogs to Base64: {0} characters", zipString.base64ZippedLogFile.Length);

        LogsServiceSubmissionResponse reply = null;
        string outcome = null;
        // args[0] is required; without it this throws, after the zips have already been made.
        LogsServiceSubmissionRequest request = new LogsServiceSubmissionRequest()
        {
            serviceURL = args[0],
            playerId = "example-player",
            playerDisplayName = "Example Player",
            subject = "Example logs",
            body = "Sent by the example"
        };
        manager.SendLogs(request, response => { reply = response; outcome = "success"; }, response => { reply = response; outcome = "error"; });

        // The callbacks fire during frames, so frames keep running until one of them sets reply.
        while (reply == null)
        {
            Thread.Sleep(10);
            PlayerLoop.RunFrame(FRAME_TIME);
        }
        Console.WriteLine("SendLogs {0}: errorMessage '{1}'", outcome, reply.errorMessage);

        // Quit saves this run's lines to Log.txt without waiting for the sixty-second save.
        PlayerLoop.Quit();
    }
}

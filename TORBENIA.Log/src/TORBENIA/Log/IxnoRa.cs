/*
 * Wraps Unity's Debug logging so that each message is prefixed with the calling class and method,
 * read from a stack frame, and then with a local-time timestamp. Every public Log, LogWarning,
 * LogError and LogAssertion overload goes through CompileLog and hands the result to the matching
 * Debug call, optionally with a context object. Separately, a static FIFO queue holds string
 * entries added by AppendLogEntry or ImportOldEntries, and after each change the oldest entries
 * are dropped until the count fits Limit. The logging methods themselves never add to this queue.
 */
using UnityEngine;

using System;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace TORBENIA.Log
{
    public static class IxnoRa
    {
        private const string TIMESTAMP_FORMAT = "{0} | {1}";
        private const string CODESOURCE_FORMAT = "{0}.{1} - {2}";
        /// <summary>
        /// Frame index counted from PrefixCodeSource. Frame 0 is PrefixCodeSource, 1 is
        /// CompileLog(string), 2 is the object or format CompileLog overload, 3 is the public Log
        /// method and 4 is its caller. Adding or removing a layer in this chain shifts which method
        /// gets reported.
        /// </summary>
        private const int STACKFRAME_FRAME_NUMBER = 4;

        public const int LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT = 100000;
        public const int LOG_ENTRIES_MOBILE_PLATFORM_DEFAULT_LIMIT = 20000;

        /// <summary>
        /// The head holds the oldest entry. ImportOldEntries replaces the whole queue instance.
        /// </summary>
        private static Queue<string> _entries;

        /// <summary>
        /// TrimEntriesToLimit enforces this only on the next append or import, so lowering it does
        /// not trim right away. Zero or a negative value empties the queue on the next trim.
        /// </summary>
        public static int Limit { get; set; }

        /// <summary>
        /// Queue.ToArray copies the entries oldest first, so changing the returned array does not
        /// touch the queue.
        /// </summary>
        public static string[] Entries { get => _entries.ToArray(); }

        static IxnoRa()
        {
            _entries = new Queue<string>();
            // Only the mobile default is applied here. Callers may raise it, for example to
            // LOG_ENTRIES_PC_PLATFORM_DEFAULT_LIMIT.
            Limit = LOG_ENTRIES_MOBILE_PLATFORM_DEFAULT_LIMIT;
        }

        private static string PrefixTimestamp(string message)
        {
            // Local time of day with no date, for example 14:03:07.1234.
            string timestamp = string.Format("{0:HH:mm:ss.ffff}", DateTime.Now);

            return string.Format(TIMESTAMP_FORMAT, timestamp, message);
        }

        private static string PrefixCodeSource(string message)
        {
            StackTrace stackTrace = new StackTrace(true);
            if (stackTrace is null)
            {
                return message;
            }

            // GetFrame returns null when the stack has fewer than five frames, and the message
            // then passes through without a prefix.
            StackFrame stackFrame = stackTrace.GetFrame(STACKFRAME_FRAME_NUMBER);
            if (stackFrame is null)
            {
                return message;
            }

            System.Reflection.MethodBase method = stackFrame.GetMethod();
            if (method is null)
            {
                return message;
            }

            // Example: class Game.Player, method Update and message hi give "Game.Player.Update -
            // hi".
            string logClass = method.DeclaringType.ToString();
            string logMethod = method.Name;

            return string.Format(CODESOURCE_FORMAT, logClass, logMethod, message);
        }

        private static string CompileLog(string message)
        {
            // The code source is applied first, so the timestamp ends up outermost: "14:03:07.1234
            // | Game.Player.Update - hi".
            return PrefixTimestamp(PrefixCodeSource(message));
        }

        private static string CompileLog(object message)
        {
            // message must not be null, because ToString is called on it directly.
            return CompileLog(message.ToString());
        }

        private static string CompileLog(string format, params object[] args)
        {
            // A malformed format string or too few args makes string.Format throw to the caller.
            return CompileLog(string.Format(format, args));
        }

        private static void TrimEntriesToLimit()
        {
            // The queue is FIFO, so the oldest entries are dropped until Count <= Limit or the
            // queue is empty.
            while (_entries.Count > 0 && _entries.Count > Limit)
            {
                _entries.Dequeue();
            }
        }

        public static void Log(object message)
        {
            Debug.Log(CompileLog(message));
        }

        public static void Log(object message, UnityEngine.Object context)
        {
            Debug.Log(CompileLog(message), context);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Debug.Log(CompileLog(format, args));
        }

        public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
        {
            Debug.Log(CompileLog(format, args), context);
        }

        public static void LogWarning(object message)
        {
            Debug.LogWarning(CompileLog(message));
        }

        public static void LogWarning(object message, UnityEngine.Object context)
        {
            Debug.LogWarning(CompileLog(message), context);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Debug.LogWarning(CompileLog(format, args));
        }

        public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
        {
            Debug.LogWarning(CompileLog(format, args), context);
        }

        public static void LogError(object message)
        {
            Debug.LogError(CompileLog(message));
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            Debug.LogError(CompileLog(message), context);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Debug.LogError(CompileLog(format, args));
        }

        public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args)
        {
            Debug.LogError(CompileLog(format, args), context);
        }

        public static void LogAssertion(object message)
        {
            Debug.LogAssertion(CompileLog(message));
        }

        public static void LogAssertion(object message, UnityEngine.Object context)
        {
            Debug.LogAssertion(CompileLog(message), context);
        }

        public static void LogAssertionFormat(string format, params object[] args)
        {
            Debug.LogAssertion(CompileLog(format, args));
        }

        public static void LogAssertionFormat(UnityEngine.Object context, string format, params object[] args)
        {
            Debug.LogAssertion(CompileLog(format, args), context);
        }

        public static void ImportOldEntries(string[] entries)
        {
            // Imported entries go first and current ones after them, so the older log stays ahead
            // of anything logged since. Trimming then drops from the imported side. Example:
            // importing [a,b] with current [c] and Limit 2 leaves [b,c]. A null array throws in
            // the Queue constructor.
            Queue<string> newEntries = new Queue<string>(entries);

            foreach (string entry in _entries)
            {
                newEntries.Enqueue(entry);
            }

            _entries = newEntries;

            TrimEntriesToLimit();
        }

        public static void AppendLogEntry(string entry)
        {
            // Trimming after each enqueue keeps Count at or below Limit whenever Limit is
            // non-negative.
            _entries.Enqueue(entry);

            TrimEntriesToLimit();
        }
    }
}

/*
 * Writes messages to the Windows Application event log under one fixed source, registering that
 * source first if it is missing. Each public method funnels into one private writer with its entry
 * level, and the exception overload first flattens the exception chain into a single line. Every
 * failure in formatting or writing is caught and dropped, so logging does not throw back to the
 * caller.
 */
using System;
using System.Diagnostics;

namespace PowerTriggersService
{
    /// <summary>
    /// Helper functions to log to the application log.
    /// </summary>
    internal static class EventLogHelper
    {

        private const string ApplicationEventSource = "PowerTriggersService";

        public static void LogInformation(string message)
        {
            LogEntry(message, EventLogEntryType.Information);
        }

        public static void LogWarning(string message)
        {
            LogEntry(message, EventLogEntryType.Warning);
        }

        public static void LogError(string message)
        {
            LogEntry(message, EventLogEntryType.Error);
        }

        public static void LogError(string message, Exception ex)
        {
            try
            {
                if (ex == null)
                {
                    message = message.Trim() + ": Unknown error";
                }
                else
                {
                    message = message.Trim() + ": " + ex.Message.Trim();
                    Exception inner = ex;
                    // Walks the chain and appends each inner message unless, after trimming, it
                    // equals its outer message; outer "A" with inner "A" and innermost "B" gives
                    // "msg: A, B".
                    while (inner.InnerException != null)
                    {
                        if (inner.InnerException.Message.Trim() !=
                            inner.Message.Trim())
                        {
                            message = message + ", " +
                                inner.InnerException.Message.Trim();
                        }
                        inner = inner.InnerException;
                    }
                }
            }
            catch { }
            // Runs even if formatting threw, writing the message as last assigned.
            LogEntry(message, EventLogEntryType.Error);
        }

        private static void LogEntry(string message, EventLogEntryType logType)
        {
            try
            {
                // If checking, registering or writing fails, the empty catch below drops the entry
                // silently.
                if (!EventLog.SourceExists(ApplicationEventSource))
                {
                    EventLog.CreateEventSource(
                        ApplicationEventSource, "Application");
                }
                using (EventLog log = new EventLog())
                {
                    log.Source = ApplicationEventSource;
                    log.WriteEntry(message.Trim(), logType);
                }
            }
            catch { }
        }
    }
}

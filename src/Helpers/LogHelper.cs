/*
 * Writes one entry to the Windows Application event log under a fixed source, opening and
 * disposing a fresh log handle on each call.
 */
using System.Diagnostics;

namespace BrimeBex.ActiveDirectoryPassSync.Services.Helpers
{
    public static class LogHelper
    {
        public static void Log(string message, EventLogEntryType level)
        {
            using (EventLog eventLog = new EventLog("Application"))

            {
                eventLog.Source = "ESS.ADAM.PS.API";
                eventLog.WriteEntry(message, level);

            }
        }
    }
}

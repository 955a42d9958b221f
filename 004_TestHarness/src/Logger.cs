using System.Collections.Generic;
using System.IO;

namespace TestHarness
{
    public interface ILogger
    {
        void append(string text);
        string[] getLogsText();
        void flushLogs();
    }

    public class Logger : ILogger // keeps log lines in memory until flushed
    {
        // The permanent result folder, resolved against the current working directory.
        public static string logResultPath = Path.GetFullPath("./ResultLogs/");
        List<string> logs = new List<string>();

        public void append(string text)
        {
            logs.Add(text);
        }
        public string[] getLogsText()
        {
            return logs.ToArray();
        }
        public void flushLogs()
        {
            logs.Clear();
        }
    }
}

using System;
using System.IO;

namespace AgentFramework
{
    /// <summary>
    /// Writes timestamped lines under a component name to Folder\controller.log. Level is shared by
    /// every Log: a line is written when its severity is at or under it (1 error, 2 warning, 3 info).
    /// </summary>
    public class Log
    {
        public const int ErrorLevel = 1, WarningLevel = 2, InfoLevel = 3;

        public static int Level { get; set; } = InfoLevel;
        public static string Folder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
        public static string FileName { get { return Path.Combine(Folder, "controller.log"); } }

        private static readonly object fileLock = new object();
        private readonly string name;

        public Log(string name)
        {
            this.name = name;
        }

        public void Info(string format, params object[] args) { Write(InfoLevel, "INFO", format, args); }

        public void Warning(string format, params object[] args) { Write(WarningLevel, "WARNING", format, args); }

        public void Error(string format, params object[] args) { Write(ErrorLevel, "ERROR", format, args); }

        private void Write(int severity, string label, string format, object[] args)
        {
            if (severity > Level)
                return;
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            lock (fileLock)
            {
                Directory.CreateDirectory(Folder);
                File.AppendAllText(FileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}{4}",
                    DateTime.Now, label, name, text, Environment.NewLine));
            }
        }
    }
}

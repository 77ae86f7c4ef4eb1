using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.IO;

namespace TordeLin
{
    /// <summary>
    /// Sets NLog up once, to write to NORRALIN\NORRALIN.log in the user's local application data.
    /// </summary>
    public static class NORRALINLoggerManager
    {
        static NORRALINLoggerManager()
        {
            LoggingConfiguration config = new LoggingConfiguration();
            FileTarget file = new FileTarget("file")
            {
                FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NORRALIN", "NORRALIN.log"),
            };
            config.AddRule(LogLevel.Info, LogLevel.Fatal, file);
            LogManager.Configuration = config;
        }

        /// <summary>
        /// All NORRALIN classes log under one name, into the one file.
        /// </summary>
        public static Logger ClassLogger()
        {
            return LogManager.GetLogger("NORRALIN");
        }
    }
}

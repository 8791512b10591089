/*
 * Every public writer funnels into Write, which filters by level and then appends to the path
 * built by SetLogFileParams. That call must come first, because _logFile starts unset and would
 * otherwise reach File.AppendAllText as a null path. Level filtering relies on the enum's numeric
 * order, where lower values are more severe.
 */
using System;
using System.IO;

using calravia.common.Exceptions;

namespace calravia.common.Logging
{
    /// <summary>
    /// Appends one line per message to appName.log in the log folder, with a timestamp and the
    /// level name, when the message's level is at or under the level set (INFO by default).
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// With the default INFO (3), DEBUG (4) messages are dropped and FATAL through INFO are
        /// written.
        /// </summary>
        public enum LogLevelType { FATAL = 0, ERROR = 1, WARN = 2, INFO = 3, DEBUG = 4 }

        private LogLevelType _level = LogLevelType.INFO;
        private string _logFile;

        public void SetLevel(LogLevelType level)
        {
            _level = level;
        }

        /// <summary>
        /// The int is cast without a range check, so a value above 4 lets every level through and a
        /// negative one drops them all.
        /// </summary>
        public void SetLevel(int level)
        {
            SetLevel((LogLevelType)level);
        }

        public void SetLogFileParams(string appName, string logDir)
        {
            // Creating the folder here lets later appends succeed for a folder that did not yet
            // exist, and CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory(logDir);
            _logFile = Path.Combine(logDir, appName + ".log");
        }

        public void info(string msg)
        {
            Write(LogLevelType.INFO, msg);
        }

        public void error(string msg)
        {
            Write(LogLevelType.ERROR, msg);
        }

        public void Log(string msg)
        {
            Write(LogLevelType.INFO, msg);
        }

        public void Log(string format, params object[] args)
        {
            // Formatting happens before the level check, so a bad format string throws even when
            // INFO is filtered out.
            Write(LogLevelType.INFO, string.Format(format, args));
        }

        public void errorExc(string msg, BTException ex)
        {
            Write(LogLevelType.ERROR, string.Format("{0} - BT ErrorCode = {1} : {2}", msg, ex.ErrorCode, ex.Message));
        }

        public void LogException(string msg, Exception ex)
        {
            Write(LogLevelType.ERROR, string.Format("{0} - {1}", msg, ex.Message));
        }

        private void Write(LogLevelType level, string msg)
        {
            // A message passes when its level is numerically at or below _level, that is, at least
            // as severe.
            if (level > _level)
            {
                return;
            }
            // Each call opens, appends and closes the file, writing the timestamp, the level's
            // enum name and the message on one line.
            File.AppendAllText(_logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, msg, Environment.NewLine));
        }
    }
}

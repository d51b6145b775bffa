using System;

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
    /// Internal logger interface.
    /// </summary>
    internal interface ILogger
    {
        /// <summary>
        /// Configures the log source with the specified configuration file.
        /// </summary>
        /// <param name="configFile"></param>
        void Configure(string configFile);

        /// <summary>
        /// Logs message with trace logging level.
        /// </summary>
        /// <param name="logEntry"></param>
        void Debug(object logEntry);

        /// <summary>
        /// Logs message with trace and error information.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="logEntry"></param>
        void Debug(Exception t, object logEntry);

        /// <summary>
        /// Logs message with info logging level.
        /// </summary>
        /// <param name="logEntry"></param>
        void Info(object logEntry);

        /// <summary>
        /// Logs message with info logging level, with error information.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="logEntry"></param>
        void Info(Exception t, object logEntry);

        /// <summary>
        /// Logs message with warning logging level.
        /// </summary>
        /// <param name="logEntry"></param>
        void Warn(object logEntry);

        /// <summary>
        /// Logs message with warning error information.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="logEntry"></param>
        void Warn(Exception t, object logEntry);

        /// <summary>
        /// Logs with error logging level.
        /// </summary>
        /// <param name="logEntry"></param>
        void Error(object logEntry);

        /// <summary>
        /// Logs message with error logging level with error information.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="logEntry"></param>
        void Error(Exception t, object logEntry);

        /// <summary>
        /// Logs message with fatal logging level.
        /// </summary>
        /// <param name="logEntry"></param>
        void Fatal(object logEntry);

        /// <summary>
        /// Logs message with fatal logging level with error information.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="logEntry"></param>
        void Fatal(Exception t, object logEntry);
    }
}

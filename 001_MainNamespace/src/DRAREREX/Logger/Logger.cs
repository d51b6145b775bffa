using System;
using DRAREREX.Misc;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Logger
{
    /// <summary>
    /// Logger 
    /// </summary>
    class Logger: DRAREREXNotification<ILoggerEvents>, ILoggerEvents
    {
        // Static: fields

        private static Logger _instance = new Logger();

        // Static: properties

        public static Logger Instance { get { return _instance; } }

        // Implemented interface Logger Event: methods

        /// <summary>
        /// Write to trace
        /// </summary>
        public void WriteLine(String message)
        {
            // Each subscriber gets the message. With none subscribed, the message goes nowhere.
            foreach (ILoggerEvents ev in this) ev.WriteLine(message);
        }

        // ctor

        public Logger()
        {
            
        }
    }
}

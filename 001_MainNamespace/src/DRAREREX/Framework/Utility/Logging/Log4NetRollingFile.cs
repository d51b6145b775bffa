using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
    /// Class for interface with log4net
    /// </summary>
    internal class Log4NetRollingFile : ILogger
    {
        /// <summary>
        /// Logger name (logger name)
        /// </summary>
        string m_NameLogger;
        #region Public: fields
        /// <summary>
        /// Logger object
        /// </summary>
        private ILog _logger;
        #endregion
        #region Public: properties
        /// <summary>
        /// Configure file name
        /// </summary>
        public string ConfigureFile { get { return m_ConfigFile; } }
        /// <summary>
        /// Name logger
        /// </summary>
        public string NameLogger { get { return m_NameLogger; } }
        /// <summary>
        /// Full path to logger file
        /// </summary>
        public string LogFileName { get { return m_appender.File; } set {
            // The setter appends ".LOG", so the getter returns the name with the extension.
            // Writing the getter's value back gives "x.LOG.LOG". ActivateOptions makes the
            // appender reopen under the new name.
            if (string.IsNullOrEmpty(value)) { throw new ArgumentException(); }
            m_appender.File = value + ".LOG"; m_appender.ActivateOptions(); } }
        /// <summary>
        /// MaxFileSize
        /// </summary>
        public Int64 MaxFileSize { get { return m_appender.MaxFileSize; } set { 
            // Negative sizes are rejected and zero is accepted. ActivateOptions applies the new
            // limit to the open appender.
            if (value < 0) { throw new ArgumentException(); } m_appender.MaxFileSize = value; m_appender.ActivateOptions(); } }
        /// <summary>
        /// ConversionPattern
        /// </summary>
        public string ConversionPattern { get { return ((m_appender.Layout.GetType() == typeof(PatternLayout))) ?
                                                        ((PatternLayout)m_appender.Layout).ConversionPattern : string.Empty; } set {
            // The setter throws on null or empty, so every level pattern in conversion must be
            // non-empty before any write.
            if (string.IsNullOrEmpty(value)) { throw new ArgumentException(); }
            // This matches only the exact PatternLayout type, so a derived layout is rejected.
            // ActivateOptions is needed before the new pattern is used.
            if (m_appender.Layout.GetType() == typeof(PatternLayout)){ ((PatternLayout)m_appender.Layout).ConversionPattern = value; ((PatternLayout)m_appender.Layout).ActivateOptions(); }
                                                                   else { throw new ArgumentException(); }}}
        /// <summary>
        /// ConversionLogPattern
        /// </summary> 
        public ConversionLogPattern conversion = new ConversionLogPattern("[%t %d] %m");
         #endregion
        /// <summary>
        /// Sync-object
        /// </summary>
        private readonly object lockLogging = new object();
        /// <summary>
        /// Appender
        /// </summary>
        RollingFileAppender m_appender = new RollingFileAppender();
        /// <summary>
        /// ConfigureFile
        /// </summary>
        string m_ConfigFile = "itvlog.xml";
        #region Public: methods
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="nameLogger">Logger name</param>
        public Log4NetRollingFile(string nameLogger)
        {
            // The name must be set before CreateLogging, which uses it for the repository, the
            // logger and the file name.
            m_NameLogger = nameLogger;
            CreateLogging();
        }
        
        /// <summary>
        /// Writes a block of platform, machine and assembly details, framed above and below by a
        /// line of "=".
        /// </summary>
        public void WriteInfo()
        {
            Assembly global = Assembly.GetExecutingAssembly(); 
            string info = string.Format("Platform: [ {1} ({2}) ] Process Count: {3} WorkingSet: {4}{0}Computer: {5} User: {6}{0}Module: {7}{0}Info: {8}",
              Environment.NewLine, Environment.OSVersion.VersionString, Environment.OSVersion.Version, Environment.ProcessorCount, Environment.WorkingSet, Environment.MachineName, Environment.UserName, global.GetModules()[0].FullyQualifiedName, global.FullName);   
            // maxLineLength holds the widest line seen so far. lineLength counts characters since
            // the last line break.
            string frameLine = string.Empty; int maxLineLength = 0; int lineLength = 0;
             for (int i = 0; i < info.Length; i++)
             {
                   lineLength++;
                   if (maxLineLength < lineLength) {frameLine += "="; maxLineLength = lineLength;}
                   // The counter resets at each Environment.NewLine. The frame ends up about as
                   // wide as the longest line, e.g. a 40-character line gives 40 "=".
                   if (info.Length > i + Environment.NewLine.Length) { if(info.IndexOf(Environment.NewLine, i, Environment.NewLine.Length) == i) lineLength = 0;}
             }
              // The Info pattern is switched to "%m" so the block gets no thread or date prefix,
              // then restored for later Info calls. The lock keeps other Info writes out meanwhile.
              lock (lockLogging) { string conv = conversion.Info; conversion.Info = "%m"; Info(string.Format("{0}{1}{2}{1}{0}", frameLine, Environment.NewLine, info)); conversion.Info = conv; }
        }
       
        /// <summary>
        /// ReConfigure
        /// </summary>
        public void ReConfigure() {
            // lockLogging may already be held by the caller. Monitor locks are re-entrant on the
            // same thread, so this does not block.
            lock(lockLogging) {
                // The repository is configured once. After that the call only returns.
                if (_logger.Logger.Repository.Configured) { return; }
                // ActivateOptions must run before Configure so the appender opens its file with
                // the current settings.
                m_appender.ActivateOptions();
                BasicConfigurator.Configure(_logger.Logger.Repository, m_appender); 
            } 
        }
        /// <summary>
        /// Configurate log4net
        /// </summary>
        public void Configure(String configFile)
        {
            // A null or empty argument keeps the previous file name, "itvlog.xml" by default.
            if (!String.IsNullOrEmpty(configFile)) m_ConfigFile = configFile;
            // Nothing happens if the file is missing. ConfigureAndWatch reloads the file whenever
            // it changes.
            if (!String.IsNullOrEmpty(m_ConfigFile) && File.Exists(m_ConfigFile)) 
                 XmlConfigurator.ConfigureAndWatch(new FileInfo(m_ConfigFile));
        }
        /// <summary>
        /// Writes the specified message
        /// </summary>
        public void Debug(object logEntry)
        {
            // The one appender shares its layout across all levels, so each write sets its own
            // pattern first. The lock keeps the pattern and the write together when threads log at
            // different levels.
            lock(lockLogging) {
                ConversionPattern = conversion.Debug; 
                ReConfigure(); 
                // Unlike the other levels, this overload adds no trailing newline.
                _logger.Debug(logEntry); 
            }
        }
        /// <summary>
        /// Writes the specified exception into log 
        /// </summary>
        /// <param name="t">Specified exception</param>
        public void Debug(System.Exception t, object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Debug; 
                ReConfigure(); 
                _logger.Debug(logEntry + Environment.NewLine, t); 
            }
        }
        /// <summary>
        /// Writes the specified message
        /// </summary>
        public void Info(object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Info; 
                ReConfigure(); 
                _logger.Info(logEntry + Environment.NewLine); 
            }
        }
        /// <summary>
        /// Writes the specified exception into log 
        /// </summary>
        /// <param name="t">Specified exception</param>
        public void Info(System.Exception t, object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Info; 
                ReConfigure(); 
                _logger.Info(logEntry + Environment.NewLine, t); 
            }
        }
        /// <summary>
        /// Writes the specified message
        /// </summary>
        public void Warn(object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Warning; 
                ReConfigure(); 
                _logger.Warn(logEntry + Environment.NewLine);
            }
        }
        /// <summary>
        /// Writes the specified exception into log 
        /// </summary>
        /// <param name="t">Specified exception</param>
        public void Warn(System.Exception t, object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Warning;
                ReConfigure(); 
                _logger.Warn(logEntry + Environment.NewLine, t); 
            }
        }
        /// <summary>
        /// Writes the specified message
        /// </summary>
        public void Error(object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Error; 
                ReConfigure(); 
                _logger.Error(logEntry + Environment.NewLine); 
            }
        }
        /// <summary>
        /// Writes the specified exception into log 
        /// </summary>
        /// <param name="t">Specified exception</param>
        public void Error(System.Exception t, object logEntry)
        {
            lock (lockLogging) {
                ConversionPattern = conversion.Error; 
                ReConfigure(); 
                _logger.Error(logEntry + Environment.NewLine, t);
            }
        }
        /// <summary>
        /// Writes the specified message
        /// </summary>
        public void Fatal(object logEntry)
        {
            lock (lockLogging) {  
                ConversionPattern = conversion.Fatal; 
                ReConfigure(); 
                _logger.Fatal(logEntry + Environment.NewLine); 
            }
        }
        /// <summary>
        /// Writes the specified exception into log 
        /// </summary>
        /// <param name="t">Specified exception</param>
        public void Fatal(System.Exception t, object logEntry)
        {
            lock (lockLogging) { 
                ConversionPattern = conversion.Fatal;
                ReConfigure();
                _logger.Fatal(logEntry + Environment.NewLine, t);
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Configurate log4net
        /// </summary>
        private void CreateLogging()
        {
            // Find of create the repository of log4net by name component and component instance
            ILoggerRepository repository;
            // GetRepository throws LogException when no repository has this name, and the catch
            // then creates it.
            try
            {
                repository = LogManager.GetRepository(NameLogger);
            }
            catch (LogException)
            {
                repository = LogManager.CreateRepository(NameLogger);
            }
            // Find or create the logger of log4net by name component and instance
            _logger = LogManager.GetLogger(repository.Name, NameLogger);
            // Configure of logger
            m_appender.AppendToFile = true;
            // This is a relative path, so the file lands in the process's current directory as
            // "<name>.LOG".
            m_appender.File = string.Format("{0}.LOG", NameLogger);
            m_appender.StaticLogFileName = true;
            m_appender.MaximumFileSize = "5MB";
            // With a static file name and one backup, the current file rolls to "<name>.LOG.1" at
            // 5MB. At most about 10MB is kept.
            m_appender.MaxSizeRollBackups = 1;
            m_appender.CountDirection = -1;
            m_appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            m_appender.Name = "RollingAppender";
            // The layout starts with conversion.Default, but each write replaces the pattern for
            // its level. Below, Debug, Warning, Error and Fatal get "%p" added and Info keeps its
            // own pattern.
            m_appender.Layout = new PatternLayout(conversion.Default);
            // All logging
            conversion.Debug = conversion.Warning = conversion.Error = conversion.Fatal = "[%t %d] %p %m";  
        }
        #endregion
    }
}

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
    /// log4net conversion patterns, one for each level; all start as the default pattern
    /// </summary>
    internal class ConversionLogPattern
    {
        public ConversionLogPattern(string defaultPattern)
        {
            Default = Debug = Info = Warning = Error = Fatal = defaultPattern;
        }

        public string Default { get; set; }
        public string Debug { get; set; }
        public string Info { get; set; }
        public string Warning { get; set; }
        public string Error { get; set; }
        public string Fatal { get; set; }
    }
}

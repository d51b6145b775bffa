namespace MainNamespace.GlobalSetting
{
    /// <summary>
    /// These are the action names and parameter keys for messages sent to the core. Every message
    /// carries its description in "param0", so changing a value changes what the server receives.
    /// </summary>
    public class CoreDefine
    {
        /// <summary>
        /// Действие с данными
        /// </summary>
        public const string DATA_ACTION = "DATA";
        /// <summary>
        /// Действие при ошибках
        /// </summary>
        public const string ERROR_ACTION = "ERROR";
        /// <summary>
        /// Действие при сообщении статуса
        /// </summary>
        public const string INFO_ACTION = "INFO";
        /// <summary>
        /// Параметр с полученными данными
        /// </summary>
        public const string DATA_PARAM = "data";
        /// <summary>
        /// Параметр с сообщением об ошибке
        /// </summary>
        public const string ERROR_PARAM = "error";
        /// <summary>
        /// Параметр с подробностями команды
        /// </summary>
        public const string INFO_PARAM = "info";
        /// <summary>
        /// Общий аргумент для описаниия. Например, описание команды
        /// </summary>
        public const string DESCRIPTION_PARAM = "param0";
    }
}

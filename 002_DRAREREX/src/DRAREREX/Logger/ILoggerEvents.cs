namespace DRAREREX.Logger
{
    /// <summary>
    /// Интерфейс обработки событий логгера
    /// </summary>
    interface ILoggerEvents
    {
        /// <summary>
        /// Вывести сообщения в лог
        /// </summary>
        /// <param name="message">Сообщение</param>
        void WriteLine(string message);
    }

}

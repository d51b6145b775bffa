using System.Data.SqlClient;

namespace PosAggregator
{
    /// <summary>
    /// Интерфейс журнала работы 
    /// </summary>
    public interface ILogWriter
    {
        /// <summary>
        /// Запись в журнал
        /// </summary>
        /// <param name="msg">сообщение</param>
        void WriteLog(string msg);
    }
}

using System;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Обработчик исключений с параметризованным аргументом
    /// </summary>
    /// <typeparam name="T">Тип генерируемого типа ошибки</typeparam>
    public delegate void ContainingEventHandler<T>(object sender, ContainingEventArgs<T> e);

    /// <summary>
    /// Интерфейс обработки исключений
    /// </summary>
    public interface IErrorReporter
    {
        /// <summary>
        /// Событие, вызываемое при возникновении ошибок
        /// </summary> 
        event ContainingEventHandler<Exception> OnError;
    }
}

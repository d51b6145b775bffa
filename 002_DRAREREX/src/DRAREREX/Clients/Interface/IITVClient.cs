using System;


namespace DRAREREX.Clients.Interface
{
    /// <summary>
    /// Интерфейс, описывающий сущность с ролью "клиент"
    /// </summary>
    public interface IITVClient
    {
        #region Поля

        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Тип клиента
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// Название клиента
        /// </summary>
        string Name { get; set; }

        #endregion

        #region Методы

        /// <summary>
        /// Есть ли значения хотябы у одного поля клиента?
        /// </summary>
        bool IsEmpty();

        /// <summary>
        /// Создать нового клиента с заданными значениями
        /// </summary>
        /// <param name="type">Тип (DRAREREX_CLIENT_TYPES)</param>
        /// <param name="id">Идентификатор</param>
        /// <param name="name">Имя</param>
        void Create(string type, string id, string name);

        /// <summary>
        /// Создать нового клиента с заданными значениями
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="name">Имя</param>
        void Create(string id, string name);

        /// <summary>
        /// Освободить ресурсы
        /// </summary>
        void Release();

        #endregion

    }

}

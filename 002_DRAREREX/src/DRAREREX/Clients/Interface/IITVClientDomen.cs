namespace DRAREREX.Clients.Interface
{
    /// <summary>
    /// Интерфейс "домена" клиентов
    /// </summary>
    public interface IITVClientDomen
    {
        #region Методы

        /// <summary>
        /// Добавить клиента в "домен" с заданным ключом
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <param name="client">Клиент</param>
        /// <returns>Ссылка на клиента в "домене"</returns>
        IITVClient AddClient(string key, IITVClient client);

        /// <summary>
        /// Добавить клиента в "домен"
        /// </summary>
        /// <param name="client">Клиент</param>
        /// <returns>Ссылка на клиента в "домене"</returns>
        IITVClient AddClient(IITVClient client);

        /// <summary>
        /// Получить ссылку на клиента по идентификатору из "домена"
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Ссылка на клиента (null, если клиент не найден)</returns>
        IITVClient GetClient(string id);

        /// <summary>
        /// Удалить клиента по идентификатору из "домена"
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void RemoveClient(string id);

        /// <summary>
        /// Удалить всех клиентов
        /// </summary>
        void RemoveAll();

        /// <summary>
        /// Содержит ли заданного клиента?
        /// </summary>
        /// <param name="id">Идентификатор клиента</param>
        /// <returns>Есть ли заданный клиент?</returns>
        bool ContainsClient(string id);

        #endregion
    }

}

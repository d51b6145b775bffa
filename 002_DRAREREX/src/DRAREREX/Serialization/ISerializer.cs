namespace DRAREREX.Serialization
{
    /// <summary>
    /// Интерфейс сериализации/десериализации
    /// </summary>
    public interface ISerializer<T>
    {
        /// <summary>
        /// Сериализовать значение
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns></returns>
        bool Serialize(T value);

        /// <summary>
        /// Десериализовать значение
        /// </summary>
        T Deserialize();
    }

}

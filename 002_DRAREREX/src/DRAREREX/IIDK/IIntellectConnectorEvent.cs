using System;

namespace DRAREREX.IIDK
{
    /// <summary>
    /// Интерфейс обработчика событий полученных от сервера Интеллект
    /// </summary>
    public interface IIntellectConnectorEvent 
    {
        /// <summary>
        /// Обработчик подключения к серверу
        /// </summary>
        void OnConnected(object sender, EventArgs args);

        /// <summary>
        /// Обработчик отключения от сервера
        /// </summary>
        void OnDisconnected(object sender, EventArgs args);

        /// <summary>
        /// Обработчик сообщения от сервера Интеллект
        /// </summary>
        /// <param name="sender">IDrarerexClient</param>
        /// <param name="args"></param>
        void OnMessage(Object sender, DrarerexMessageEventArgs args);

        /// <summary>
        /// Обработчик видеокадров от сервера
        /// </summary>
        /// <param name="sender">IDrarerexChannelVideoDecoder</param>
        /// <param name="args"></param>
        void OnVideoFrame(Object sender, DrarerexVideoFrameEventArgs args);
    }
}

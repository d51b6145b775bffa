using System;
using DRAREREX.Misc;

namespace DRAREREX.IIDK
{
    /// <summary>
    /// Сообщение, полученное от ядра
    /// </summary>
    public class DrarerexMessageEventArgs : EventArgs
    {
        public DrarerexMessageEventArgs(Msg msg)
        {
            Msg = msg;
        }

        public Msg Msg { get; private set; }
    }

    /// <summary>
    /// Видеокадр от сервера. Этот модуль видео не получает, поэтому кадр ничего не несёт.
    /// </summary>
    public class DrarerexVideoFrameEventArgs : EventArgs
    {
    }
}

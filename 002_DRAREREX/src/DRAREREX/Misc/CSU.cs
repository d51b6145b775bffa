using System;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Вызов событий: обработчик вызывается, только если он задан
    /// </summary>
    public static class CSU
    {
        public static void Call(object sender, EventHandler handler)
        {
            if (handler != null) handler(sender, EventArgs.Empty);
        }

        public static void Call<T>(object sender, ContainingEventHandler<T> handler, T data)
        {
            if (handler != null) handler(sender, new ContainingEventArgs<T>(data));
        }
    }
}

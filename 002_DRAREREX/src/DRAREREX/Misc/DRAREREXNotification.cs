/*
 * Holds subscribers in a list guarded by its own lock. Duplicates are allowed, and Unsubscribe
 * removes the first matching entry.
 */
using System.Collections;
using System.Collections.Generic;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Список подписчиков. Перечисление идёт по копии, поэтому подписка из другого потока
    /// не мешает рассылке.
    /// </summary>
    public class DRAREREXNotification<T> : IEnumerable<T>
    {
        private readonly List<T> _subscribers = new List<T>();

        public void Subscribe(T subscriber)
        {
            lock (_subscribers) _subscribers.Add(subscriber);
        }

        public void Unsubscribe(T subscriber)
        {
            lock (_subscribers) _subscribers.Remove(subscriber);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Because the snapshot is taken under the lock, a change made during a broadcast
            // affects only later enumerations.
            lock (_subscribers) return ((IEnumerable<T>)_subscribers.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

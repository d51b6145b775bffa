/*
 * Keeps clients by string key behind one lock. Adding with a key that already exists replaces the
 * entry without releasing the old client.
 */
using System.Collections.Generic;
using DRAREREX.Clients.Interface;

namespace DRAREREX.Clients
{
    /// <summary>
    /// "Домен" клиентов по идентификатору. RemoveAll освобождает клиентов (Release), RemoveClient только убирает.
    /// </summary>
    public class ITVClientDomen : IITVClientDomen
    {
        private readonly Dictionary<string, IITVClient> _clients = new Dictionary<string, IITVClient>();

        public IITVClient AddClient(string key, IITVClient client)
        {
            lock (_clients) _clients[key] = client;
            return client;
        }

        public IITVClient AddClient(IITVClient client)
        {
            // Keyed by the client's own Id.
            return AddClient(client.Id, client);
        }

        public IITVClient GetClient(string id)
        {
            IITVClient client;
            // Returns null for an unknown id.
            lock (_clients) return _clients.TryGetValue(id, out client) ? client : null;
        }

        public void RemoveClient(string id)
        {
            lock (_clients) _clients.Remove(id);
        }

        public void RemoveAll()
        {
            List<IITVClient> clients;
            lock (_clients)
            {
                // The values are copied and the map cleared while the lock is held.
                clients = new List<IITVClient>(_clients.Values);
                _clients.Clear();
            }
            // Release runs outside the lock on the snapshot, so a slow Release does not block
            // other callers.
            foreach (IITVClient client in clients) client.Release();
        }

        public bool ContainsClient(string id)
        {
            lock (_clients) return _clients.ContainsKey(id);
        }
    }
}

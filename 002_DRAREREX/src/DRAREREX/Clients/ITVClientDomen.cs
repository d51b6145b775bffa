using System.Collections.Generic;
using DRAREREX.Clients.Interface;

namespace DRAREREX.Clients
{
    /// <summary>
    /// "Домен" клиентов по идентификатору. Удалённый из домена клиент освобождается (Release).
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
            return AddClient(client.Id, client);
        }

        public IITVClient GetClient(string id)
        {
            IITVClient client;
            lock (_clients) return _clients.TryGetValue(id, out client) ? client : null;
        }

        public void RemoveClient(string id)
        {
            IITVClient client;
            lock (_clients)
            {
                if (!_clients.TryGetValue(id, out client)) return;
                _clients.Remove(id);
            }
            client.Release();
        }

        public void RemoveAll()
        {
            List<IITVClient> clients;
            lock (_clients)
            {
                clients = new List<IITVClient>(_clients.Values);
                _clients.Clear();
            }
            foreach (IITVClient client in clients) client.Release();
        }

        public bool ContainsClient(string id)
        {
            lock (_clients) return _clients.ContainsKey(id);
        }
    }
}

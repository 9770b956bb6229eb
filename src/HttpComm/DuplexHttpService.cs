using System;
using System.Threading;
using System.Threading.Tasks;

namespace HttpComm
{
    /// <summary>
    /// Both directions over one host: the clients' requests go to onClientRequest, and the host's
    /// requests reach a client through its poll.
    /// </summary>
    public class DuplexHttpService
    {
        public Func<Message, Message> onClientRequest;

        private readonly CommServerHost host;

        public DuplexHttpService(CommServerHost host)
        {
            this.host = host;
            host.requestHandler = request => onClientRequest(request);
        }

        public Task<Message> SendRequestAsync(Guid clientId, Message request, CancellationToken ct)
        {
            return host.SendRequestAsync(clientId, request, ct);
        }
    }
}

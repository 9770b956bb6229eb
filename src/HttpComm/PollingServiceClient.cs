using System;
using System.Threading;
using AgentFramework;

namespace HttpComm
{
    /// <summary>
    /// Receives the host's requests through a long poll and hands each to onRequest off the polling
    /// thread; at most maxServerRequests of them are open at once, until Respond answers one.
    /// </summary>
    public class PollingServiceClient : ServiceClient
    {
        private readonly Action<Message> onRequest;
        private readonly SemaphoreSlim freeSlots;
        private Log log = new Log("PollingServiceClient");

        public PollingServiceClient(Guid id, string address, string user, string encryptedPassword, string proxy,
            string proxyUser, string proxyPassword, int archiveOverSize, int timeoutSeconds, int maxServerRequests, Action<Message> onRequest)
            : base(id, address, user, encryptedPassword, proxy, proxyUser, proxyPassword, archiveOverSize, timeoutSeconds)
        {
            this.onRequest = onRequest;
            this.freeSlots = new SemaphoreSlim(maxServerRequests);
        }

        /// <summary>
        /// Starts polling on a background thread; a failed poll is tried again a second later.
        /// </summary>
        public void Receive()
        {
            new Thread(Poll) { IsBackground = true }.Start();
        }

        public void Respond(Message response)
        {
            try
            {
                PostForMessage("respond", response);
            }
            finally
            {
                freeSlots.Release();
            }
        }

        private void Poll()
        {
            while (true)
            {
                try
                {
                    bool accept = freeSlots.CurrentCount > 0;
                    Message request = PostForMessage("poll", null, webRequest =>
                    {
                        webRequest.Headers[Wire.PollSecondsHeader] = Math.Max(1, timeoutSeconds / 2).ToString();
                        webRequest.Headers[Wire.AcceptHeader] = accept ? "1" : "0";
                    });
                    if (request != null)
                    {
                        freeSlots.Wait();
                        // A thread of its own: a handler waiting on HTTP must not hold a pool thread,
                        // which Mono's HttpWebRequest needs to complete every request, this poll's too.
                        new Thread(() => onRequest(request)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception e)
                {
                    log.Warning("Poll failed: {0}", e.Message);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Net;
using System.Threading;
using AgentFramework;

namespace HttpComm
{
    /// <summary>
    /// Sends the client's own requests to the host.
    /// </summary>
    public class NormalServiceClient : ServiceClient
    {
        private Log log = new Log("NormalServiceClient");

        public NormalServiceClient(Guid id, string address, string user, string encryptedPassword, string proxy,
            string proxyUser, string proxyPassword, int archiveOverSize, int timeoutSeconds)
            : base(id, address, user, encryptedPassword, proxy, proxyUser, proxyPassword, archiveOverSize, timeoutSeconds)
        {
        }

        /// <summary>
        /// Returns at once; callback gets the host's reply, or null when there is none or the
        /// request failed.
        /// </summary>
        public void Send(Message request, Action<Message> callback)
        {
            new Thread(() =>
            {
                Message response = null;
                try
                {
                    response = PostForMessage("request", request);
                }
                catch (Exception e)
                {
                    log.Error("Send failed: {0}", e.Message);
                }
                callback(response);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A stream request: the host's stream for it, or null when the host has none.
        /// </summary>
        public Stream Download(Message request)
        {
            HttpWebResponse response = Post("stream", request);
            if (response.StatusCode == HttpStatusCode.OK)
                return response.GetResponseStream();
            response.Close();
            return null;
        }
    }
}

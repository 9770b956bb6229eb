using System;
using System.IO;
using System.Net;
using AgentFramework;

namespace HttpComm
{
    /// <summary>
    /// The client end's HTTP: every call names the client, carries its credentials, goes through
    /// its proxy when one is set, and gives up after timeoutSeconds.
    /// </summary>
    public abstract class ServiceClient
    {
        protected readonly Guid id;
        protected readonly int timeoutSeconds;
        private readonly string address;
        private readonly string user;
        private readonly string password;
        private readonly string proxy;
        private readonly string proxyUser;
        private readonly string proxyPassword;
        private readonly int archiveOverSize;

        protected ServiceClient(Guid id, string address, string user, string encryptedPassword, string proxy,
            string proxyUser, string proxyPassword, int archiveOverSize, int timeoutSeconds)
        {
            this.id = id;
            this.address = Wire.WithSlash(address);
            this.user = user;
            // Decrypted once here and reused for every call's Authorization header.
            this.password = Security.Decrypt(encryptedPassword);
            this.proxy = proxy;
            this.proxyUser = proxyUser;
            this.proxyPassword = proxyPassword;
            this.archiveOverSize = archiveOverSize;
            this.timeoutSeconds = timeoutSeconds;
        }

        /// <summary>
        /// Posts the message to address + action; the caller disposes the response.
        /// </summary>
        protected HttpWebResponse Post(string action, Message message, Action<HttpWebRequest> prepare = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address + action);
            request.Method = "POST";
            // Both limits are in milliseconds, so 30 seconds gives 30000; above 2147483 seconds
            // the product no longer fits an int.
            request.Timeout = request.ReadWriteTimeout = timeoutSeconds * 1000;
            request.AutomaticDecompression = DecompressionMethods.GZip;
            // These settings belong to the ServicePoint shared by every request to this host, not
            // to this request alone.
            request.ServicePoint.ConnectionLimit = 1000;
            // The body goes out without waiting for a 100 Continue reply.
            request.ServicePoint.Expect100Continue = false;
            // Cleared first so that no system default proxy is used when none is configured.
            request.Proxy = null;
            if (!string.IsNullOrEmpty(proxy))
            {
                request.Proxy = new WebProxy(proxy);
                if (!string.IsNullOrEmpty(proxyUser))
                    request.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword);
            }
            request.Headers["Authorization"] = Wire.BasicAuthorization(user, password);
            request.Headers[Wire.ClientIdHeader] = id.ToString();
            request.Headers[Wire.ArchiveOverSizeHeader] = archiveOverSize.ToString();
            // Runs after the standard headers so it can override them, and before the body is
            // written.
            if (prepare != null)
                prepare(request);
            byte[] body = message == null ? new byte[0] : ProtoBufDataSerializer.Serialize(message);
            // WriteBody sets Content-Encoding before it opens the request stream, after which
            // headers are fixed, so the stream goes in unopened.
            Wire.WriteBody(request.GetRequestStream, encoding => request.Headers["Content-Encoding"] = encoding, body, archiveOverSize);
            return (HttpWebResponse)request.GetResponse();
        }

        protected Message PostForMessage(string action, Message message, Action<HttpWebRequest> prepare = null)
        {
            // AutomaticDecompression already inflates gzip replies, so no encoding is passed on;
            // an empty reply gives null.
            using (HttpWebResponse response = Post(action, message, prepare))
                return Wire.ReadMessage(response.GetResponseStream(), null);
        }
    }
}

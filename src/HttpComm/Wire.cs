using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using AgentFramework;

namespace HttpComm
{
    /// <summary>
    /// The HTTP both ends share: a message travels as its protobuf bytes, gzipped when it is over
    /// the client's archiveOverSize (sent to the host in the X-Archive-Over-Size header).
    /// </summary>
    static class Wire
    {
        public const string ClientIdHeader = "X-Client-Id";
        public const string ArchiveOverSizeHeader = "X-Archive-Over-Size";
        public const string PollSecondsHeader = "X-Poll-Seconds";
        public const string AcceptHeader = "X-Accept-Request";

        public static void WriteBody(Func<Stream> output, Action<string> setEncoding, byte[] body, int archiveOverSize)
        {
            // Strictly greater: with a limit of 1024, a 1024-byte body goes plain and a 1025-byte
            // one gzipped; a negative limit gzips even an empty body.
            bool archive = body.Length > archiveOverSize;
            if (archive)
                setEncoding("gzip");
            // Disposing target first writes the gzip trailer, then closes stream; unarchived, both
            // names are one stream.
            using (Stream stream = output())
            using (Stream target = archive ? new GZipStream(stream, CompressionMode.Compress) : stream)
                target.Write(body, 0, body.Length);
        }

        public static Message ReadMessage(Stream input, string contentEncoding)
        {
            using (Stream body = contentEncoding == "gzip" ? new GZipStream(input, CompressionMode.Decompress) : input)
            using (MemoryStream buffer = new MemoryStream())
            {
                body.CopyTo(buffer);
                // An empty body yields null, not an empty Message.
                return buffer.Length == 0 ? null : ProtoBufDataSerializer.Deserialize<Message>(buffer.ToArray());
            }
        }

        public static string BasicAuthorization(string user, string password)
        {
            // User "a" and password "b" give "Basic YTpi".
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
        }

        public static string WithSlash(string address)
        {
            // Callers append the action directly, so the separator is added here.
            return address.EndsWith("/") ? address : address + "/";
        }
    }
}

using System.IO;

namespace AgentFramework
{
    public static class ProtoBufDataSerializer
    {
        public static byte[] Serialize<T>(T data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, data);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Null or empty data reads as an instance with every field at its default.
        /// </summary>
        public static T Deserialize<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data ?? new byte[0]))
                return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    }
}

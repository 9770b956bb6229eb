using System;
using System.IO;
using ProtoBuf;

namespace HttpComm
{
    /// <summary>
    /// What travels between the ends: type packs the service id in its high 16 bits and the method
    /// id in its low 16; tag names who the request is for; data is a serialized contract.
    /// </summary>
    [ProtoContract(Name = "Message")]
    public class Message
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int type;
        [ProtoMember(3)] public int flags;
        [ProtoMember(4)] public UInt32 dataLength;
        [ProtoMember(5)] public int tag;
        [ProtoMember(6)] public byte[] data;
    }

    [Flags]
    public enum Flag
    {
        none = 0,
        response = 1,
        exception = 2
    }

    public static class MessageFactory
    {
        public static Message CreateMessage()
        {
            return new Message() { flags = (int)Flag.none, data = new byte[0] };
        }

        /// <summary>
        /// A reply that carries a serialized ErrorInformation instead of a result.
        /// </summary>
        public static Message CreateExceptionMessage(byte[] data)
        {
            return new Message() { flags = (int)(Flag.response | Flag.exception), data = data, dataLength = (UInt32)data.Length };
        }
    }

    public delegate void ClientConnectedEvent(Guid clientId);

    public delegate void ClientDisconnectedEvent(Guid clientId);

    public delegate Stream SourceStreamEvent(Message request);
}

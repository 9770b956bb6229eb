/*
 * Wraps a protobuf-serialized payload in a new message with flags none, type 0 and dataLength set
 * to the serialized byte count. The id is left as MessageFactory sets it;
 * ProcessAgentRequestToController overwrites it with the request id.
 */
using AgentFramework;
using ControllerServiceInterop;
using HttpComm;
using System;
using IntegratorController;

namespace AgentController
{
    class MessageHelper
    {
        public static Message CreateMessageWithData<T> (T data)
        {
            Message request = MessageFactory.CreateMessage();
            request.flags = (int)Flag.none;
            request.type = 0;
            request.data = ProtoBufDataSerializer.Serialize<T>(data);
            request.dataLength = (UInt32)request.data.Length;
            return request;
        }
    }
}

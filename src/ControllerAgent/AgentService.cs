/*
 * Turns the controller's four calls to a single agent into typed methods. Each method serializes
 * its argument, sends it through the shared CommServerHost to Destination, and raises an
 * AgentException when the reply is an error. Destination is read when Send runs, so it must be set
 * before each call, and one instance reaches one agent at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AgentFramework;
using HttpComm;
using IntegratorController;

namespace ControllerAgent
{
    /// <summary>
    /// The controller's requests to the agent at Destination: service 1 of the agent, tagged
    /// Common.agentCommId. An error reply is raised as an AgentException.
    /// </summary>
    public class AgentService
    {
        public const short ServiceId = 1;

        public enum Method : short
        {
            GetAgentInfo = 1,
            SetAgentKnownName = 2,
            UpdateAgentSettings = 3,
            NewAgentAvailable = 4
        }

        public Guid Destination { get; set; }

        private readonly CommServerHost host;

        public AgentService(CommServerHost host)
        {
            this.host = host;
        }

        public async Task<AgentInfo> GetAgentInfo(CancellationToken ct)
        {
            // The request has no payload. An empty reply body deserializes to an AgentInfo with
            // default fields.
            Message response = await Send(Method.GetAgentInfo, new byte[0], ct);
            return ProtoBufDataSerializer.Deserialize<AgentInfo>(response.data);
        }

        public Task SetAgentKnownName(CancellationToken ct, SetAgentKnownNameParameters parameters)
        {
            return Send(Method.SetAgentKnownName, ProtoBufDataSerializer.Serialize(parameters), ct);
        }

        public Task UpdateAgentSettings(CancellationToken ct, UpdateSettings updateSettings)
        {
            return Send(Method.UpdateAgentSettings, ProtoBufDataSerializer.Serialize(updateSettings), ct);
        }

        public Task NewAgentAvailable(CancellationToken ct, AgentVersion agentVersion)
        {
            return Send(Method.NewAgentAvailable, ProtoBufDataSerializer.Serialize(agentVersion), ct);
        }

        private async Task<Message> Send(Method method, byte[] data, CancellationToken ct)
        {
            Message request = MessageFactory.CreateMessage();
            // The service goes in the high 16 bits and the method in the low 16 bits:
            // UpdateAgentSettings gives (1 << 16) | 3 = 65539.
            request.type = (ServiceId << 16) | (int)method;
            request.tag = AgentController.Common.agentCommId;
            request.data = data;
            // The length follows the payload, so an empty payload gives 0.
            request.dataLength = (UInt32)data.Length;
            Message response = await host.SendRequestAsync(Destination, request, ct);
            // An error reply becomes a faulted task carrying the agent's error and system codes,
            // so callers never get the error message itself back.
            if ((response.flags & (int)Flag.exception) != 0)
            {
                ErrorInformation error = ProtoBufDataSerializer.Deserialize<ErrorInformation>(response.data);
                throw new AgentException(error.errorCode, error.systemErrorCode);
            }
            return response;
        }
    }
}

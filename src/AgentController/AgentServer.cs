/*
 * Hosts the controller's side of agent communication. It builds a CommServerHost and a
 * DuplexHttpService from the agent comm settings, sends one-off commands to a single agent, and
 * dispatches the requests agents send in. Incoming requests and stream downloads are routed by
 * their tag: a tag equal to the controller's communicationId is split into a service id and a
 * method id and handled here, and any other plain request goes to onRequestToIntegrator. Data
 * owned elsewhere (MSI streams, MSI versions, status changes) is fetched through the public
 * delegate fields. These are invoked directly, so they must be assigned before matching requests
 * arrive.
 */
using AgentFramework;
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using HttpComm;
using IntegratorController;
using System.Threading;
using ControllerAgent;
using System.Reflection;

namespace AgentController
{
    public class AgentServer
    {
        /// <summary>
        /// Replaced on every Init call; the event accessors and all agent commands use whichever
        /// host is current at the time of the call.
        /// </summary>
        private CommServerHost commServer;
        private DuplexHttpService service;
        /// <summary>
        /// Kept so the request handlers re-read controller.communicationId from the settings for
        /// each incoming message.
        /// </summary>
        private ControllerServiceInterop.CommSettings commSettings;

        /// <summary>
        /// Receives plain requests whose tag is not the controller's communicationId;
        /// OnAgentRequest blocks on the returned task's Result.
        /// </summary>
        public delegate Task<Message> OnRequestToIntegrator(Message request);
        public OnRequestToIntegrator onRequestToIntegrator = null;

        /// <summary>
        /// Supplies the MSI stream for stream method 10; version is null when the requested version
        /// text does not parse.
        /// </summary>
        public delegate Stream OnGetAgentMSI(string agentId, int agentType, Version version);
        public OnGetAgentMSI onGetAgentMSI = null;

        /// <summary>
        /// Item1 becomes AgentVersion.version and Item2 becomes AgentVersion.checksum in the reply.
        /// </summary>
        public delegate Tuple<string, string> OnGetAgentMSIVersion(int agentType);
        public OnGetAgentMSIVersion onGetAgentMSIVersion = null;

        /// <summary>
        /// Invoked by NotifyAgentStatusChanged with the decoded agent id, name and status.
        /// </summary>
        public delegate void OnAgentStatusChanged(string agentId, string agentName, AgentStatus newStatus);
        public OnAgentStatusChanged onAgentStatusChanged = null;

        /// <summary>
        /// Subscribing attaches the handler to the host that exists at that moment, not to the
        /// AgentServer itself.
        /// </summary>
        public event ClientConnectedEvent onClientConnected
        {
            add { commServer.onClientConnected += value; }
            remove { commServer.onClientConnected -= value; }
        }

        public event ClientDisconnectedEvent onClientDisconnected
        {
            add { commServer.onClientDisconnected += value; }
            remove { commServer.onClientDisconnected -= value; }
        }

        public event SourceStreamEvent onStreamDownloadEvent
        {
            add { commServer.onStreamDownload += value; }
            remove { commServer.onStreamDownload -= value; }
        }

        private Log log = new Log("AgentServer");

        /// <summary>
        /// Builds the host immediately, but it stays closed until Start is called.
        /// </summary>
        public AgentServer(ControllerServiceInterop.CommSettings commSettings)
        {
            this.commSettings = commSettings;
            Init(commSettings);
        }

        /// <summary>
        /// Closes and replaces commServer and service each time it is called; handlers attached to the
        /// previous host through the events above are not carried over.
        /// </summary>
        public void Init(ControllerServiceInterop.CommSettings commSettings)
        {
           // The host is given a single-entry address list, and the configured password is
           // decrypted before it is handed over.
           ControllerServiceInterop.ControllerServer controller
                = commSettings.GetAgentComm().controller;
           List<string> list = new List<string>();
           list.Add(controller.address);
           // commServer is null on the first call from the constructor; on later calls the old
           // host is closed before it is replaced.
           if (commServer != null)
               commServer.Close();
           // Init creates the new host but does not open it, so Start has to be called again after
           // a re-Init.
           commServer = new CommServerHost(list, controller.user, new ControllerServiceInterop.Security().Decrypt(controller.password));
           commServer.onStreamDownload += OnAgentStreamRequest;
           // The service wraps the host just created, so both always belong to the same Init call.
           service = new DuplexHttpService(commServer);
           service.onClientRequest = OnAgentRequest;
        }

        public void Start()
        {
            log.Info("[Start]");
            // Opens whichever host the last Init created.
            commServer.Open();
        }

        public void Stop()
        {
            log.Info("[Stop]");
            if (commServer != null)
            {
                commServer.Close();
            }
        }

        public async Task<Message> SendRequestAsync(Guid destination, Message request, CancellationToken ct)
        {
            // Passes the caller's token straight through; no timeout is added here.
            return await service.SendRequestAsync(destination, request, ct);
        }

        /// <summary>
        /// Blocks the calling thread on Result for up to 60 seconds. A timeout or failure surfaces
        /// as an AggregateException thrown from Result.
        /// </summary>
        public AgentInfo GetAgentInfo(Guid clientId)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                cts.CancelAfter(60000);
                // A fresh AgentService is created per call and addressed to this one client
                // through Destination.
                AgentService agentService = new AgentService(commServer) { Destination = clientId };
                log.Info("GetNewAgentInfo for agent {0}.", clientId);
                AgentInfo newAgentInfo = agentService.GetAgentInfo(cts.Token).Result;
                // An empty address list is only logged; the info is still returned.
                if (newAgentInfo.IpAddresses.Count == 0)
                   log.Info("AgentInfo contains no ipAddress");

                log.Info("GetNewAgentInfo {0}: {1}", clientId, newAgentInfo);
                return newAgentInfo;
            }
        }

        /// <summary>
        /// Same blocking pattern as GetAgentInfo: a 60 second cap, and Wait rethrows failures
        /// wrapped in AggregateException.
        /// </summary>
        public void SetAgentKnownName(Guid clientId, string agentKnownName)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                cts.CancelAfter(60000); //globalni mezni timeout
                AgentService agentService = new AgentService(commServer) { Destination = clientId };
                log.Info("SetAgentKnownName for agent={0} with agentKnownName={1} ...", clientId, agentKnownName);

                SetAgentKnownNameParameters setAgentKnownNameParam = new SetAgentKnownNameParameters();
                setAgentKnownNameParam.agentKnownName = agentKnownName;
                agentService.SetAgentKnownName(cts.Token, setAgentKnownNameParam).Wait();

                log.Info("SetAgentKnownName for agent {0} with agentKnownName {1} finished.", clientId, agentKnownName);
            }
        }

        /// <summary>
        /// Blocking push of new settings to one agent, capped at 10 seconds.
        /// </summary>
        public void UpdateAgentSettings(Guid clientId, UpdateSettings updateSettings)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                cts.CancelAfter(10000);
                AgentService agentService = new AgentService(commServer) { Destination = clientId };
                agentService.UpdateAgentSettings(cts.Token, updateSettings).Wait();
            }
        }

        /// <summary>
        /// Blocking notice to one agent that a new version exists, capped at 10 seconds.
        /// </summary>
        public void NewAgentAvailable(Guid clientId, AgentVersion agentVersion)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                cts.CancelAfter(10000);
                AgentService agentService = new AgentService(commServer) { Destination = clientId };
                agentService.NewAgentAvailable(cts.Token, agentVersion).Wait();
            }
        }

        public void RemoveConnectedAgent (Guid clientId)
        {
            commServer.RemoveConnectedClient (clientId);
        }

        /// <summary>
        /// Only service id 1 is served for streams. Unlike the message path, errors are logged and
        /// rethrown, so the host sees the exception instead of an error reply.
        /// </summary>
        public Stream ProcessAgentStreamRequestToController(Message request)
        {
            Int16 serviceId = IntegratorClient.GetServiceId(request.type);
            try
            {
                switch (serviceId)
                {
                    case 1: return ProcessAgentStreamOperations(request);
                    default:
                        throw new Exception("Unknown service (id=" + serviceId + ")");
                }
            }
            catch (AgentException exc)
            {
                log.Error(exc.ToString());
                throw;
            }
            catch (Exception exc)
            {
                log.Error(exc.ToString());
                throw;
            }
        }

        /// <summary>
        /// Service 1 goes to ProcessAgentOperations and service 6 to ProcessNewAgentRequest. Every
        /// exception becomes an error reply instead of propagating. An AgentException keeps its
        /// ErrorCode; any other exception, such as the one for an unknown service 3, is reported as
        /// InternalError; both carry the exception's HResult.
        /// </summary>
        public Message ProcessAgentRequestToController (Message request)
        {
            Int16 serviceId = IntegratorClient.GetServiceId(request.type);
            Message response = null;
            try
            {
                switch (serviceId)
                {
                    case 1: response =  ProcessAgentOperations(request); break;
                    case 6: response = ProcessNewAgentRequest(request); break;
                    default:
                        throw new Exception("Unknown service (id=" + serviceId + ")");
                }
            }
            catch (AgentException exc)
            {
                log.Error(exc.ToString());
                response = IntegratorClient.GetExceptionMessage (exc.ErrorCode, exc.HResult);
            }
            catch (Exception exc)
            {
                log.Error(exc.ToString());
                response = IntegratorClient.GetExceptionMessage((int)AgentError.InternalError, exc.HResult);
            }
            // The request id is copied onto every non-null reply, error replies included, so the
            // sender can match the reply to its request.
            if (response != null)
            {
               response.id = request.id;
            }

            log.Info(string.Format("ProcessAgentRequestToController service {0}", serviceId.ToString()));
            return response;
        }

        private Message ProcessNewAgentRequest(Message request)
        {
            // The raw method id is cast to NewAgentServiceMethod; only AgentStatusChanged is
            // handled, and any other value throws, which the caller turns into an InternalError
            // reply.
            NewAgentServiceMethod methodId = (NewAgentServiceMethod)IntegratorClient.GetMethodId(request.type);
            log.Info(string.Format("Process service {0}, method {1}",
                    ControllerServicesHelper.ServiceText(request),
                    ControllerServicesHelper.MethodText(request)));

            switch (methodId)
            {
                case NewAgentServiceMethod.AgentStatusChanged: return NotifyAgentStatusChanged(request);

                default:
                    throw new Exception("Unknown method (id=" + methodId + ")");
            }
        }

        private Message NotifyAgentStatusChanged(Message request)
        {
            log.Info(string.Format("NotifyAgentStatusChanged >> service {0}, method {1}",
                    ControllerServicesHelper.ServiceText(request),
                    ControllerServicesHelper.MethodText(request)));

            // The payload is protobuf-decoded, and the raw status number is cast to AgentStatus
            // before being handed to the delegate.
            AgentStatusChanged statusChanged = ProtoBufDataSerializer.Deserialize<AgentStatusChanged>(request.data);
            onAgentStatusChanged(statusChanged.agentId,
                        statusChanged.agentName,
                        (AgentStatus)statusChanged.status);

            // The acknowledgement carries no data, only the request id and the response flag.
            Message response = CreateEmptyResponse(request.id);

            log.Info(string.Format("NotifyAgentStatusChanged << service {0}, method {1}",
                    ControllerServicesHelper.ServiceText(request),
                    ControllerServicesHelper.MethodText(request)));

            return response;
        }

        /// <summary>
        /// Sets type 0 and dataLength 0 and assigns no data buffer.
        /// </summary>
        private Message CreateEmptyResponse(int id)
        {
            return new Message()
           {
               id = id,
               type = 0,
               flags = (int)Flag.response,
               dataLength = 0
           };
        }

        /// <summary>
        /// Method 10 is the only stream method.
        /// </summary>
        private Stream ProcessAgentStreamOperations(Message request)
        {
            Int16 methodId = IntegratorClient.GetMethodId(request.type);
            log.Info(string.Format("Process service {0}, method {1}",
                    ControllerServicesHelper.ServiceText(request),
                    ControllerServicesHelper.MethodText(request)));
            switch(methodId) 
            {
                case 10: return ProcessGetAgentMSI(request);
                default:
                    throw new Exception("Unknown method (id=" + methodId +")");
            }
        }

        /// <summary>
        /// Method 10 is served only over the stream path. Over the plain message path it gets an
        /// InternalError reply with a fixed code. Method 11 returns the MSI version.
        /// </summary>
        private Message ProcessAgentOperations(Message request)
        {
            Int16 methodId = IntegratorClient.GetMethodId(request.type);
            log.Info (string.Format ("Process service {0}, method {1}", 
                     ControllerServicesHelper.ServiceText (request),
                     ControllerServicesHelper.MethodText (request)));
            switch(methodId) 
            {
                case 10: return IntegratorClient.GetExceptionMessage((int)AgentError.InternalError, -2147483647);
                case 11: return ProcessGetAgentMSIVersion (request);
                default:
                    throw new Exception("Unknown method (id=" + methodId +")");
            }
        }

        private Message ProcessGetAgentMSIVersion(Message request)
        {
            // The agentType is accepted when it is a defined Subagents value or exactly -1;
            // anything else throws and becomes an InternalError reply.
            GetAgentMSIVersionParameters getAgentMSIVersionParam = ProtoBufDataSerializer.Deserialize<GetAgentMSIVersionParameters> (request.data);
            if ((Enum.IsDefined(typeof(Subagents), getAgentMSIVersionParam.agentType)) || getAgentMSIVersionParam.agentType == -1)
            {
                Tuple<string, string> agentNewVersionInfo = onGetAgentMSIVersion(getAgentMSIVersionParam.agentType);

                // The reply has flags none and type 0; its id is set afterwards by
                // ProcessAgentRequestToController.
                return MessageHelper.CreateMessageWithData<AgentVersion>(new AgentVersion()
                    { version = agentNewVersionInfo.Item1, checksum = agentNewVersionInfo.Item2 });
            }
            else
                throw new Exception("Unknown Subagent type (" + getAgentMSIVersionParam.agentType + ")!");
        }

        private Stream ProcessGetAgentMSI(Message request)
        {
            GetMSIParameters getMSIParam = ProtoBufDataSerializer.Deserialize<GetMSIParameters> (request.data);
            if ((Enum.IsDefined(typeof(Subagents), getMSIParam.agentType)) || getMSIParam.agentType == -1)
            {
                // TryParse overwrites this default value. For text such as "abc" it sets version
                // to null, and that null is what onGetAgentMSI receives.
                Version version = new Version();
                Version.TryParse(getMSIParam.version, out version);
                return onGetAgentMSI(getMSIParam.agentId, getMSIParam.agentType, version);
            }
            else
                throw new Exception("Unknown agent type (" + getMSIParam.agentType + ")!");
        }

        /// <summary>
        /// Stream requests not tagged with the controller's communicationId get a null stream and a
        /// warning.
        /// </summary>
        private Stream OnAgentStreamRequest(Message request)
        {
            if (request.tag == commSettings.GetAgentComm().controller.communicationId)
            {
                //If an incoming message has a specified tag then the message informs that there is a new request from an the agent
                log.Info("Agent request, for stream operation, was received");
                return ProcessAgentStreamRequestToController(request);
            }
            log.Warning("Stream request for integrator is not supported!");
            return null;
        }

        private Message OnAgentRequest(Message request)
        {
            if (request.tag == commSettings.GetAgentComm().controller.communicationId)
            {//If an incoming message has a specified tag then the message informs that there is a new request from an the agent
                log.Info("An agent request was received");
                return ProcessAgentRequestToController(request);
            }
            //Else there is a new request message from the peer party - an integrator
            log.Info("An agent request for integrator was received");
            // Blocks on the integrator's task. A fault there is rethrown wrapped in an
            // AggregateException to the host.
            return onRequestToIntegrator(request).Result;
        }
    }
}

/*
 * Connects the controller to the integrator server. Start builds a polling client that receives
 * pushed requests and a normal client that Send uses for requests the controller starts itself.
 * OnRequest runs each pushed request on its own task, and Execute routes it either to the agents
 * through onRequestForAgent or to a controller service. The service is chosen from the high 16
 * bits of the message type and the method from the low 16 bits. Most controller methods
 * deserialize protobuf parameters, call a delegate field set by the owner and wrap the result in a
 * message. Failures become exception messages, and each response goes back through the polling
 * client with the request's id. Start must run before Send, Stop or any incoming request, because
 * the clients, the task factory and its cancellation source are created there.
 */
using AgentFramework;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using System.Xml;
using System.IO;

namespace AgentController
{
    class IntegratorClient : IDisposable
    {
        #region Public - Delegates
        /// <summary>
        /// Delegate types for the callbacks the owner assigns; the dispatch methods below invoke
        /// them with the deserialized request parameters.
        /// </summary>
        public delegate void OnConfigChange(string locationPath, string user, string password);

        /// <summary>
        /// Shared by install and uninstall; the callback reports the resulting agent ID through
        /// agentID, which is then sent back in an AgentID message.
        /// </summary>
        public delegate void OnDeploy(string computer, string user, string password, out string agentID);

        /// <summary>
        /// Returns the agent version number that GetAgentInfo sends back in an AgentInfo message.
        /// </summary>
        public delegate long OnGetAgentInfo(string computer, string user, string password);

        public delegate void OnSetAsNotControlled(string computer);

        public delegate List<UserSearcher.UserInfo> OnSearchForUser(string searchPattern, int maxResults);

        public delegate Tuple<List<ComputerInfo>, ControllerServiceInterop.DiscoveryResultDetail> OnStartDiscovery(string user, string password, DateTime lastLogon);

        public delegate void OnStopDiscovery();

        public delegate String OnNewController();

        public delegate DebugSeverityLevel OnGetDebugLevel();

        public delegate void OnSetDebugLevel(DebugSeverityLevel severityLevel);

        public delegate ResultsList OnCollectLogs();

        public delegate void OnGetControllerInfo();

        public delegate void OnNewSettings(String policyId, Int32 settingsId);

        public delegate bool OnCheckProxyServerConnection();
        #endregion

        #region Public - Fields
        /// <summary>
        /// Callbacks are invoked without a null check, except onGetControllerInfo, so each one a
        /// supported request uses must be assigned before requests arrive. An unset one throws
        /// NullReferenceException, which reaches Execute and becomes an error response.
        /// </summary>
        public OnConfigChange onConfigChange;
        /// <summary>
        /// Handles requests meant for agents. It receives the message, whether results should be
        /// aggregated and the destination list, which is null when the request was not a forward
        /// wrapper.
        /// </summary>
        public Func<Message, bool, List<string>, Task<Message>> onRequestForAgent;
        public OnDeploy onInstall;
        public OnDeploy onUninstall;
        public OnGetAgentInfo onGetAgentInfo;
        public OnSetAsNotControlled onSetAsNotControlled;
        public OnSearchForUser onSearchForUser;
        public OnStartDiscovery onStartDiscovery;
        public OnStopDiscovery onStopDiscovery;
        public OnNewController onNewController;
        public OnGetDebugLevel onGetDebugLevel;
        public OnSetDebugLevel onSetDebugLevel;
        public OnCollectLogs onCollectLogs;
        public OnGetControllerInfo onGetControllerInfo;
        public OnNewSettings onNewSettings;
        public OnCheckProxyServerConnection onCheckProxyServerConnection;
        #endregion

        #region Private - Enumerations
        /// <summary>
        /// Method ids of the Controller service; the signed low 16 bits of the message type are
        /// cast to this enum before comparison.
        /// </summary>
        private enum ControllerServiceMethod : ushort
        {
            GetInfo = 1,
            NewSettings = 2,
            CheckProxyServerConnection = 3,
            GetAgentCommunicationSettings = 4,
            GetAgentInstaller = 5
        }
        #endregion

        #region Private - Constants
        /// <summary>
        /// Service 8 with method 1 marks a forward message whose payload wraps a request for
        /// agents; e.g. type 0x00080001 matches both.
        /// </summary>
        private const byte forwardServiceId = 8;
        private const byte forwardMethodId = 1;
        /// <summary>
        /// Timeouts in seconds, handed to the polling and normal clients when Start builds them.
        /// </summary>
        private const int pollingClientTimeout = 30;    // seconds
        private const int normalClientTimeout = 90;    // seconds

        #endregion

        #region Private - Fields
        private AgentFramework.Log log = new AgentFramework.Log("IntegratorClient");

        private CommSettings settings;
        private GeneralSettings generalSettings;
        private ProxyServerSettings proxyServerSettings;
        private IpConfigurationProvider ipConfigurationProvider;
        private PollingServiceClient client;
        private NormalServiceClient normalServiceClient;
        private string serverAddress;
        /// <summary>
        /// Credentials, proxy data and limits are copied here from the settings by Start and passed
        /// to both clients.
        /// </summary>
        private string user;
        private string password;
        private string proxy;
        private string proxyUser;
        private string proxyPassword;
        private int archiveOverSize;
        private int maxServerRequests;

        /// <summary>
        /// Stop cancels this source; once it is cancelled, the factory built on its token no longer
        /// starts new request tasks.
        /// </summary>
        private CancellationTokenSource requestTasksCancellation;
        private TaskFactory requestTasks;

        /// <summary>
        /// Stop signals this event to release any Send still waiting for a response; Start resets
        /// it so the client can be started again.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);

        private bool disposedValue = false;
        #endregion

        #region Public - Constructors
        /// <summary>
        /// Only stores the providers; nothing is read from them until Start, so settings are taken
        /// as they stand at Start time.
        /// </summary>
        public IntegratorClient(CommSettings commSettings, GeneralSettings generalSettings, ProxyServerSettings proxyServerSettings, IpConfigurationProvider ipConfigurationProvider)
        {
            log.Info("+++IntegratorClient()");

            this.settings = commSettings;
            this.generalSettings = generalSettings;
            this.proxyServerSettings = proxyServerSettings;
            this.ipConfigurationProvider = ipConfigurationProvider;

            log.Info("--IntegratorClient()");
        }
        #endregion

        #region Public - Methods - Start / Stop

        public void Start()
        {
            log.Info("[Start]");

            // Integrator connection details are copied into fields here, so they stay fixed until
            // the next Start.
            var integratorComm = settings.GetIntegratorComm();
            var integrator = integratorComm.integrator;

            this.serverAddress = integratorComm.integrator.address;
            this.user = integrator.user;
            this.password = integrator.password;
            this.proxy = integrator.proxy;
            this.proxyUser = integrator.proxyUser;
            this.proxyPassword = integrator.proxyPassword;
            this.archiveOverSize = integratorComm.controller.archiveOverSize;
            this.maxServerRequests = integratorComm.controller.maxServerRequests;

            // A fresh cancellation source is needed on each Start, because one already cancelled
            // by Stop cannot be reset.
            this.requestTasksCancellation = new CancellationTokenSource();
            this.requestTasks = new TaskFactory(requestTasksCancellation.Token);
            this.stopEvent.Reset();

            // Guid.Parse throws FormatException if the stored ID is not a GUID, and Start then
            // fails before any client exists.
            Guid id = Guid.Parse(generalSettings.GetID());

            // The polling client hands each pushed request to OnRequest; the password is passed to
            // it in encrypted form.
            this.client = new PollingServiceClient(id, this.serverAddress, this.user,
                AgentFramework.Security.Encrypt(this.password), this.proxy, this.proxyUser, this.proxyPassword, this.archiveOverSize, pollingClientTimeout, this.maxServerRequests, this.OnRequest);
            // Begins receiving pushed requests; responses to them go back through this same client
            // in Execute.
            this.client.Receive();

            // A separate client for requests the controller starts through Send, with the longer
            // 90-second timeout.
            this.normalServiceClient = new NormalServiceClient(id, this.serverAddress, this.user,
                    AgentFramework.Security.Encrypt(this.password), this.proxy, this.proxyUser, this.proxyPassword, this.archiveOverSize, normalClientTimeout);
        }

        public void Stop()
        {
            log.Info("[Stop]");

            // Releases any waiting Send calls. Cancelling the token afterwards keeps the factory
            // from starting new request tasks, while tasks already running carry on.
            this.stopEvent.Set();

            this.requestTasksCancellation.Cancel();
        }

        /// <summary>
        /// Turns the callback-based normal client into a task. The callback stores the response and
        /// signals an event, and a pool task waits until either that event or the stop event is
        /// set.
        /// </summary>
        public async Task<Message> Send(Message request)
        {
            log.Info("Send request to integrator");

            AutoResetEvent responseReceivedEvent = new AutoResetEvent(false);
            Message response = null;

            // The callback may run on another thread, so the response is handed over through the
            // captured variable and the event.
            normalServiceClient.Send(request, (resp) =>
                {
                    log.Info("Send request to integrator - response = resp {0}", resp != null ? "NOT NULL" : "NULL");
                    response = resp;
                    responseReceivedEvent.Set();
                });

            return await Task.Run(() =>
            {
                // The stop event sits at index 0, and WaitAny returns the lowest signalled index,
                // so a stop wins even when the response arrives at the same moment.
                var evts = new WaitHandle[] { stopEvent, responseReceivedEvent };
                var result = WaitHandle.WaitTimeout;
                // Waiting in one-second slices has no overall limit: with no response and no Stop,
                // the loop keeps waiting.
                do
                {
                    result = WaitHandle.WaitAny(evts, 1000);
                } while (result == WaitHandle.WaitTimeout);
                
                if (result == 0)
                {
                    // Callers awaiting Send receive this exception when Stop is called before a
                    // response arrives.
                    throw new Exception("Controller is stopping");
                }

                responseReceivedEvent.Dispose();
                log.Info("Received response");
                // This can be null when the client reported a null response, as the log line in
                // the callback records.
                return response;
            });
        }
        #endregion

        #region Private - Methods from client Notification

        // called when a message pushed by the Integrator is received
        private void OnRequest(Message request)
        {
            // Runs when the polling client delivers a request; the work moves to a task, so this
            // request does not hold up the next one.
            log.Info("Received request from integrator");

            // StartNew with an async lambda returns a task that completes at the lambda's first
            // await. Errors raised while handling the request are caught inside Execute and turned
            // into responses.
            requestTasks.StartNew(async () =>
            {
                await Execute(request);
            });
        }

        /// <summary>
        /// A request tagged with this controller's communication id is either a forward wrapper,
        /// which is unwrapped and passed to the agents, or a request for a controller service. Any
        /// other tag sends the request straight to the agents.
        /// </summary>
        private async Task Execute(Message request)
        {
            Message response;

            try
            {
                if (AddressedToController(request))
                {
                    if (IsForwardRequest(request))
                    {
                        var unwrapped = UnwrapForwardRequest(request.data);

                        // UnwrapForwardRequest returns destinations, the aggregate flag and the
                        // wrapped message, in that order, so the items are passed here in reverse
                        // to match onRequestForAgent.
                        response = await onRequestForAgent(unwrapped.Item3, unwrapped.Item2, unwrapped.Item1);
                    }
                    else
                    {
                        response = ProcessRequestToController(request);
                    }
                }
                else
                {
                    // Not tagged for the controller: the request is passed on unchanged, without
                    // aggregation and with no destination list.
                    response = await onRequestForAgent(request, false, null);
                }
            }
            catch (AgentException e)
            {
                // An AgentException keeps its own error code; any other exception is reported as
                // InternalError. Both carry the exception's HResult.
                log.Error("Execute request failed: {0}", e.ToString());
                response = GetExceptionMessage(e.ErrorCode, e.HResult);
            }
            catch (Exception e)
            {
                log.Error("Execute request failed: {0}", e.ToString());
                response = GetExceptionMessage((int)AgentError.InternalError, e.HResult);
            }

            // Copying the request id lets the integrator match this response, including an error
            // response, to its request.
            response.id = request.id;
            this.client.Respond(response);
            log.Info("Execute client.Respond.");
        }

        /// <summary>
        /// Packs the error code and system code into a protobuf ErrorInformation and wraps it in an
        /// exception message; it is public static, so other classes can build the same error reply.
        /// </summary>
        public static Message GetExceptionMessage(int errorCode, int systemErrorCode)
        {
            var bytes = ProtoBufDataSerializer.Serialize(new ErrorInformation { errorCode = errorCode, systemErrorCode = systemErrorCode });

            return MessageFactory.CreateExceptionMessage(bytes);
        }

        private bool IsForwardRequest(Message request)
        {
            // Both halves of the type must match, e.g. service 8 with method 2 is not a forward
            // request.
            return IntegratorClient.GetServiceId(request.type) == IntegratorClient.forwardServiceId && IntegratorClient.GetMethodId(request.type) == IntegratorClient.forwardMethodId;
        }

        private bool AddressedToController(Message request)
        {
            // The settings are read on each call, so the comparison uses whatever communicationId
            // the provider returns at that moment.
            return request.tag == settings.GetIntegratorComm().controller.communicationId;
        }

        private Message ProcessRequestToController(Message request)
        {
            // The service id comes from the high 16 bits; an unknown service throws, and Execute
            // reports that as InternalError.
            short serviceId = IntegratorClient.GetServiceId(request.type);

            switch (serviceId)
            {
                case ((short)ServiceId.ConfigChange):
                    return ProcessConfigChangeServiceRequest(request);
                case ((short)ServiceId.Deployment):
                    return ProcessDeploymentServiceRequest(request);
                case ((short)ServiceId.ComputersDiscovery):
                    return ProcessComputerDiscoveryServiceRequest(request);
                case ((short)ServiceId.NewController):
                    return ProcessNewControllerServiceRequest(request);
                case ((short)ServiceId.ControllerDebug):
                    return ProcessControllerDebugServiceRequest(request);
                case ((short)ServiceId.Controller):
                    return ProcessControllerServiceRequest(request);
                case ((short)ServiceId.SearchForUser):
                    return ProcessSearchForUserServiceRequest(request);
            }

            throw new Exception(string.Format("Unknown service (id={0})", serviceId));
        }
        #endregion

        #region Private - Methods - Config Change
        /// <summary>
        /// Only the config change notification is handled; any other method id throws.
        /// </summary>
        private Message ProcessConfigChangeServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.ConfigChange;
            short methodId = GetMethodId(request.type);

            switch (methodId)
            {
                case ((short)ConfigChangeMethod.NotifyConfigChaged):
                    return NotifyConfigChaged(request);
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
        }

        private Message NotifyConfigChaged(Message request)
        {
            // Passes the location path and credentials to onConfigChange; the empty message
            // returned acknowledges success.
            var configChangeMessage = ProtoBufDataSerializer.Deserialize<ConfigChangeMessage>(request.data);
            this.onConfigChange(configChangeMessage.locationPath, configChangeMessage.user, configChangeMessage.password);
            return MessageFactory.CreateMessage();
        }
        #endregion

        #region Private - Methods - Deployment

        private Message ProcessDeploymentServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.Deployment;
            short methodId = GetMethodId(request.type);

            switch (methodId)
            {
                case ((short)DeploymentMethod.Install):
                    return DeployAgent(request, false);
                case ((short)DeploymentMethod.Uninstall):
                    return DeployAgent(request, true);
                case ((short)DeploymentMethod.GetAgentInfo):
                    return GetAgentInfo(request);
                case ((short)DeploymentMethod.SetAsNotControlled):
                    return SetAsNotControlled(request);
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
        }

        /// <summary>
        /// The uninstall flag picks the callback. Both callbacks fill newAgentID, which is returned
        /// even for an uninstall.
        /// </summary>
        private Message DeployAgent(Message request, bool uninstall)
        {
            var parameters = ProtoBufDataSerializer.Deserialize<DeploymentParameters>(request.data);

            string newAgentID;
            if (uninstall)
            {
                this.onUninstall(parameters.computerName, parameters.user, parameters.password, out newAgentID);
            }
            else
            {
                this.onInstall(parameters.computerName, parameters.user, parameters.password, out newAgentID);
            }

            return MessageHelper.CreateMessageWithData<AgentID>(new AgentID { id = newAgentID });
        }

        private Message GetAgentInfo(Message request)
        {
            // Reuses DeploymentParameters and sends the computer and credentials to
            // onGetAgentInfo.
            var parameters = ProtoBufDataSerializer.Deserialize<DeploymentParameters>(request.data);

            long version = this.onGetAgentInfo(parameters.computerName, parameters.user, parameters.password);

            return MessageHelper.CreateMessageWithData<AgentInfo>(new AgentInfo { version = version });
        }

        private Message SetAsNotControlled(Message request)
        {
            // Only the computer name is used from the parameters here.
            var parameters = ProtoBufDataSerializer.Deserialize<DeploymentParameters>(request.data);

            this.onSetAsNotControlled(parameters.computerName);

            return MessageFactory.CreateMessage();
        }
        #endregion

        #region Private - Methods - SearchForUser
        private Message ProcessSearchForUserServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.SearchForUser;
            short methodId = GetMethodId(request.type);

            switch (methodId)
            {
                case ((short)SearchForUserMethod.SearchForUser):
                    return SearchForUser(request);
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
        }

        /// <summary>
        /// maxResults is passed on unchanged; the callback decides how it limits the search.
        /// </summary>
        private Message SearchForUser(Message request)
        {
            var parameters = ProtoBufDataSerializer.Deserialize<SearchForUserParameters>(request.data);
            List<UserSearcher.UserInfo> users = this.onSearchForUser(parameters.searchPattern, parameters.maxResults);
            return MessageHelper.CreateMessageWithData<Users>(SerializeUsers(users));
        }
        #endregion

        #region Private - Methods - Discovery
        private Message ProcessComputerDiscoveryServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.ComputersDiscovery;
            short methodId = GetMethodId(request.type);

            switch (methodId)
            {
                case ((short)ComputerDiscoveryMethod.StartDiscovery):
                    return StartDiscovery(request);
                case ((short)ComputerDiscoveryMethod.StopDiscovery):
                    return StopDiscovery();
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
        }

        private Message StartDiscovery(Message request)
        {
            var parameters = ProtoBufDataSerializer.Deserialize<DiscoveryParameters>(request.data);
            // lastLogon arrives as an OLE Automation date, a double counting days, and is
            // converted to a DateTime before reaching the callback.
            var result = this.onStartDiscovery(parameters.user, parameters.password, DateTime.FromOADate(parameters.lastLogon));
            var computers = result.Item1;
            var detail = result.Item2;

            // The computers are converted first, and the discovery detail is then attached to the
            // same result object.
            var discoveryResult = SerializeComputers(computers);
            discoveryResult.detail = SerializeDiscoveryResultDetail(detail);

            return MessageHelper.CreateMessageWithData<Computers>(discoveryResult);
        }

        private Message StopDiscovery()
        {
            this.onStopDiscovery();
            return MessageFactory.CreateMessage();
        }
        /// <summary>
        /// Maps the two known detail values by name; any other value becomes None.
        /// </summary>
        private IntegratorController.DiscoveryResultDetail SerializeDiscoveryResultDetail(ControllerServiceInterop.DiscoveryResultDetail detail)
        {
            switch (detail)
            {
                case ControllerServiceInterop.DiscoveryResultDetail.BrowserServiceStarted: return IntegratorController.DiscoveryResultDetail.BrowserServiceStarted;
                case ControllerServiceInterop.DiscoveryResultDetail.BrowserServiceStartFailed: return IntegratorController.DiscoveryResultDetail.BrowserServiceStartFailed;
            }

            return IntegratorController.DiscoveryResultDetail.None;
        }
        /// <summary>
        /// Copies each computer field by field, casting the type and operating system enums to
        /// short and int for the wire format; an empty list yields an empty Computers message.
        /// </summary>
        private Computers SerializeComputers(List<ControllerServiceInterop.ComputerInfo> computers)
        {
            var result = new Computers();
            foreach (ControllerServiceInterop.ComputerInfo computer in computers)
            {
                var serializedComputer = new Computer();
                serializedComputer.type = (short)computer.type;
                serializedComputer.operatingSystem = (int)computer.operatingSystem;
                serializedComputer.name = computer.name;
                serializedComputer.servicePack = computer.servicePack;
                serializedComputer.lastLogon = computer.lastLogon;
                serializedComputer.osVersion = computer.osVersion;
                result.computer.Add(serializedComputer);
            }

            return result;
        }

        /// <summary>
        /// Maps each user to the wire User type one field at a time; an empty list gives an empty
        /// Users message.
        /// </summary>
        private Users SerializeUsers(List<UserSearcher.UserInfo> users)
        {
            var serializedUsers = new Users();
            foreach(var currUser in users) 
            {
                var u = new User
                {
                    name = currUser.Name,
                    displayName = currUser.DisplayName,
                    description = currUser.Description,
                    firstName = currUser.FirstName,
                    lastName = currUser.LastName,
                    guid = currUser.Guid,
                    sid = currUser.SID,
                    domain = currUser.Domain,
                    isGroup = currUser.IsGroup
                };
                serializedUsers.users.Add(u);
            }
            return serializedUsers;
        }

        #endregion

        #region Private - Methods - New Controller
        private Message ProcessNewControllerServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.NewController;
            short methodId = GetMethodId(request.type);

            switch (methodId)
            {
                case ((short)NewControllerMethod.GetOldControllerInfo):
                    return GetOldControllerInfo();
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
        }

        /// <summary>
        /// The callback supplies the id that is returned in a ControllerId message.
        /// </summary>
        private Message GetOldControllerInfo()
        {
            string id = this.onNewController();
            return MessageHelper.CreateMessageWithData<ControllerId>(new ControllerId { id = id });
        }
        #endregion

        #region Private - Methods - Controller
        private Message ProcessControllerServiceRequest(Message request)
        {
            ushort serviceId = (ushort)ServiceId.Controller;

            // The signed method id is cast to the ushort enum; a value that matches no member
            // falls through to the throw below.
            var method = (ControllerServiceMethod)GetMethodId(request.type);

            switch (method)
            {
                case (ControllerServiceMethod.GetInfo):
                    return GetControllerInfo();

                case (ControllerServiceMethod.NewSettings):
                    return NotifyNewSettings(request);

                case (ControllerServiceMethod.CheckProxyServerConnection):
                    return CheckProxyServerConnection(request);

                case (ControllerServiceMethod.GetAgentCommunicationSettings):
                    return GetAgentCommunicationSettings(request);

                case (ControllerServiceMethod.GetAgentInstaller):
                    return GetAgentInstaller(request);
            }

            throw new Exception(string.Format("Unknown method (id={0}, service id={1})", method, serviceId));
        }

        /// <summary>
        /// This is the only callback checked for null, so GetInfo still answers when
        /// onGetControllerInfo is unset.
        /// </summary>
        private Message GetControllerInfo()
        {
            if (this.onGetControllerInfo != null)
            {
                this.onGetControllerInfo();
            }

            var controllerInfo = new ControllerInfo();
            controllerInfo.hostName = System.Net.Dns.GetHostName();
            controllerInfo.tenantID = generalSettings.GetTenantID();
            controllerInfo.ID = generalSettings.GetID();
            // GetIpAddress picks the address and can throw when the host has no usable address.
            controllerInfo.address = GetIpAddress();
            log.Info("Controller Info: hostName={0}, tenantID={1}, ID={2}", controllerInfo.hostName, controllerInfo.tenantID, controllerInfo.ID);
            return MessageHelper.CreateMessageWithData<ControllerInfo>(controllerInfo);
        }

        /// <summary>
        /// Takes the first IPv4 address of the host and falls back to the first IPv6 address only
        /// when there is none; First throws InvalidOperationException when neither kind is present.
        /// </summary>
        private string GetIpAddress()
        {
            IPAddress[] hostIPAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            // first look for IPv4 address
            if (hostIPAddresses.Any(ip => ip.AddressFamily == AddressFamily.InterNetwork))
            {
                return hostIPAddresses.First(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            else
            {
                return hostIPAddresses.First(ip => ip.AddressFamily == AddressFamily.InterNetworkV6).ToString();
            }
        }

        private Message NotifyNewSettings(Message request)
        {
            // The policy id and settings id go to onNewSettings; the empty message returned
            // acknowledges them.
            var newSettingsParams = ProtoBufDataSerializer.Deserialize<NewSettingsParameters>(request.data);
            this.onNewSettings(newSettingsParams.policyId, newSettingsParams.settingsId);
            return MessageFactory.CreateMessage();
        }

        private Message CheckProxyServerConnection(Message request)
        {
            // Response parameter
            var response = new CheckProxyServerResponse();

            try
            {
                // The callback's answer becomes the valid flag; exceptions other than WebException
                // pass to Execute unchanged.
                bool readyForUpdates = this.onCheckProxyServerConnection();

                response.valid = readyForUpdates;

                log.Info("Check ProxyServer connection has received - return {0}", readyForUpdates);
            }
            catch (WebException webEx)
            {
                log.Info("Check ProxyServer connection failed: status={0}", webEx.Status);

                // The default is connectionError. Name resolution failures, including the proxy
                // name, map to WebExNameResolutionFailure, and connect or protocol failures map to
                // SendingRequestFailed; e.g. a Timeout status keeps connectionError.
                var errValue = ControllerErrorCode.connectionError;
                if (WebExceptionStatus.ProxyNameResolutionFailure == webEx.Status || WebExceptionStatus.NameResolutionFailure == webEx.Status)
                {
                    errValue = ControllerErrorCode.WebExNameResolutionFailure;
                }
                else if (WebExceptionStatus.ConnectFailure == webEx.Status ||
                    WebExceptionStatus.ProtocolError == webEx.Status)
                {
                    errValue = ControllerErrorCode.SendingRequestFailed;
                }

                // The system code falls back to E_FAIL when the HResult equals S_OK, so the
                // reported code never signals success; Execute then keeps this error code.
                throw new AgentException((int)errValue, webEx.HResult != System.Convert.ToInt32(HResult.S_OK) ? webEx.HResult : System.Convert.ToInt32(HResult.E_FAIL));
            }

            return MessageHelper.CreateMessageWithData<CheckProxyServerResponse>(response);
        }

        /**
         * This custom call is intended to provide self contained response to controller requests.
         * The controller may now serve bandwidth saver and provide it's own communication parameters to agents
         */ 
        private Message GetAgentCommunicationSettings(Message request)
        {
            // Builds one settings message for agents from the agent-side server credentials, the
            // update proxy credentials and the addresses from the IP configuration provider.
            var agentServer = this.settings.GetAgentComm().controller;
            var updateserver = proxyServerSettings.GetProxyServer();
            // The secondary generic address is preferred; the primary is tried only when that is
            // null or empty.
            var commaDelimitedControllerAddress = ipConfigurationProvider.GetAddressString(ConfigurationType.Generic, AddressClass.Secondary);
            if (string.IsNullOrEmpty(commaDelimitedControllerAddress))
            {
                commaDelimitedControllerAddress = ipConfigurationProvider.GetAddressString(ConfigurationType.Generic, AddressClass.Primary);
            }
            // Stays empty when neither address is available, and the settings are still sent.
            string secondaryControllerAddress = "";
            if (string.IsNullOrEmpty(commaDelimitedControllerAddress))
            {
                log.Warning("GetAgentCommunicationSettings() failed to get controller address");
            }
            else
            {
                secondaryControllerAddress = commaDelimitedControllerAddress.Split(';')[0];
            }

            // The same first-entry rule applies to the update (bandwidth saver) address, with no
            // secondary fallback; an empty value is sent as it is.
            var commaDelimitedBandwidthSaverAddress = ipConfigurationProvider.GetAddressString(ConfigurationType.Update, AddressClass.Primary);
            if (string.IsNullOrEmpty(commaDelimitedBandwidthSaverAddress))
            {
                log.Warning("GetAgentCommunicationSettings() failed to get bandwidth saver address");
            }
            else
            {
                commaDelimitedBandwidthSaverAddress = commaDelimitedBandwidthSaverAddress.Split(';')[0];
            }

            // Passwords are encrypted with Security.Encrypt before they go into the message, and
            // the log line below leaves them out.
            var settings = new AgentCommunicationSettings()
            {
                serverAddress = secondaryControllerAddress,
                serverAddressesList = ipConfigurationProvider.GetAddressString(ConfigurationType.Generic, AddressClass.Full),
                serverUser = agentServer.user,
                serverPassword = AgentFramework.Security.Encrypt(agentServer.password),
                proxyAddress = agentServer.proxy,
                proxyUser = agentServer.proxyUser,
                proxyPassword = AgentFramework.Security.Encrypt(agentServer.proxyPassword),
                validateCertificate = agentServer.validateCertificate,
                updateProxyAddress = commaDelimitedBandwidthSaverAddress,
                updateProxyAddressesList = ipConfigurationProvider.GetAddressString(ConfigurationType.Update, AddressClass.Full),
                updateProxyUser = updateserver.user,
                updateProxyPassword = AgentFramework.Security.Encrypt(updateserver.password)
            };

            log.Info("Agent communication settings: serverAddress={0}, serverAddressesList = {1}, serverUser={2}, proxyAddress={3}, proxyUser={4}, validateCertificate={5}, updateProxyAddress={6}, updateProxyAddressesList={7}, updateProxyUser={8}",
                settings.serverAddress, settings.serverAddressesList, settings.serverUser, settings.proxyAddress, settings.proxyUser, settings.validateCertificate, settings.updateProxyAddress, settings.updateProxyAddressesList, settings.updateProxyUser);

            return MessageHelper.CreateMessageWithData<AgentCommunicationSettings>(settings);
        }

        /// <summary>
        /// Returns the agent installer package with its version, checksum and size; when anything
        /// is missing, the response keeps the defaults set below.
        /// </summary>
        private Message GetAgentInstaller(Message request)
        {
            string crmiHome = CrmiIniFactory.Create().Path();
            string agentInstaller = crmiHome + @"\Agent\OneGuardAgent.msi";
            string agentsVersionsFileName = crmiHome + @"\Agent\agentsVersions.xml";
            AgentInstallerResponse agentInstallerResponse = new AgentInstallerResponse();

            // These defaults mean no installer: size -1, empty version and checksum, and a
            // zero-length data array.
            agentInstallerResponse.InstallerSize = -1;
            agentInstallerResponse.InstallerCheckSum = String.Empty;
            agentInstallerResponse.InstallerVersion = String.Empty;
            agentInstallerResponse.InstallerData = new byte[0];

            // crmiHome is checked only after the paths are built from it; an empty home leaves the
            // default response.
            if (!String.IsNullOrEmpty(crmiHome) && File.Exists(agentInstaller))
            {
                log.Info("Downloading OneGuardAgent Installer from : {0}", agentInstaller);
                String installerVersion = String.Empty;
                String installerChecksum = String.Empty;

                // The installer is read only when both version and checksum are found in
                // agentsVersions.xml. The checksum comes from that file and is not computed here.
                if (GetInstallerVersion(agentsVersionsFileName, ref installerVersion, ref installerChecksum))
                {
                    agentInstallerResponse.InstallerVersion = installerVersion;
                    agentInstallerResponse.InstallerData = File.ReadAllBytes(agentInstaller);
                    // The size is the byte count actually read, so it matches the data sent.
                    agentInstallerResponse.InstallerSize = agentInstallerResponse.InstallerData.Length;
                    agentInstallerResponse.InstallerCheckSum = installerChecksum;
                    log.Info("GetAgentInstaller() return values: InstallerVersion = {0}, Installersize = {1}, Checksum={2}",
                        agentInstallerResponse.InstallerVersion, agentInstallerResponse.InstallerSize, agentInstallerResponse.InstallerCheckSum);
                }
                else
                {
                    log.Info("GetAgentInstaller() Unable to read agent version or installer Checksum not matching with installer file ");
                }
            }
            else
            {
                log.Info("GetAgentInstaller() The installer file not found !");
            }

            return MessageHelper.CreateMessageWithData<AgentInstallerResponse>(agentInstallerResponse);
        }

        /// <summary>
        /// Reads the version and checksum of the Agent entry with Type -1 from the XML file; any
        /// failure, including a missing file or node, returns false.
        /// </summary>
        public bool GetInstallerVersion(string agentsVersionsFileName, ref String installerVersion, ref String installerChecksum)
        {
            bool result = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(agentsVersionsFileName);
                XmlNode installerMetadata = doc.SelectSingleNode("/Configuration/Agent[@Type='-1']"); //Agent type of -1 is the installer
                // A missing node yields null, and the property access then throws, which the catch
                // turns into false. installerVersion may already be set when only Checksum is
                // missing.
                installerVersion = installerMetadata.SelectSingleNode("Version").InnerText;
                installerChecksum = installerMetadata.SelectSingleNode("Checksum").InnerText;
            }
            catch (System.Exception)
            {
                result = false;
            }
            return result;
        }

        #endregion

        #region Private - Methods - Debug

        /// <summary>
        /// Every failure here, including an unknown method, is rethrown as ControllerDebugException
        /// with DebugError, so this service reports one error code.
        /// </summary>
        private Message ProcessControllerDebugServiceRequest(Message request)
        {
            try
            {
                ushort serviceId = (ushort)ServiceId.ControllerDebug;
                short methodId = GetMethodId(request.type);

                switch (methodId)
                {
                    case ((short)DebugServiceMethod.GetDebugSeverityLevel):
                        return GetDebugLevel();
                    case ((short)DebugServiceMethod.SetDebugSeverityLevel):
                        return SetDebugLevel(request);
                    case ((short)DebugServiceMethod.CollectLogs):
                        return CollectLogs();
                }

                throw new Exception(string.Format("Unknown method (id={0}, service id={1})", methodId, serviceId));
            }
            catch (Exception ex)
            {

                // Keeps the inner HResult unless it equals S_OK, in which case E_FAIL is used.
                throw new ControllerDebugException(ControllerErrorCode.DebugError, ex.HResult != System.Convert.ToInt32(HResult.S_OK) ? ex.HResult : System.Convert.ToInt32(HResult.E_FAIL));
            }
        }

        private Message GetDebugLevel()
        {
            var severityLevel = this.onGetDebugLevel();
            return MessageHelper.CreateMessageWithData<DebugSeverityLevel>(severityLevel);
        }

        private Message SetDebugLevel(Message request)
        {
            // The request data is the protobuf-serialized severity level itself, not a parameter
            // wrapper.
            var severityLevel = ProtoBufDataSerializer.Deserialize<DebugSeverityLevel>(request.data);
            this.onSetDebugLevel(severityLevel);
            return MessageFactory.CreateMessage();
        }

        private Message CollectLogs()
        {
            // Whatever ResultsList the callback gathers is returned as the message data.
            var resultsList = this.onCollectLogs();
            return MessageHelper.CreateMessageWithData<ResultsList>(resultsList);
        }
        #endregion

        #region Public - Static Methods
        /// <summary>
        /// Builds a new Message whose header fields and data are each assigned from the source
        /// message.
        /// </summary>
        public static Message CopyMessage(Message message)
        {
            return new Message()
            {
                id = message.id,
                type = message.type,
                dataLength = message.dataLength,
                flags = message.flags,
                tag = message.tag,
                data = message.data
            };
        }

        /// <summary>
        /// The service id is the high 16 bits of type, e.g. 0x00080001 &gt;&gt; 16 = 8.
        /// </summary>
        public static Int16 GetServiceId(Int32 type)
        {
            return (Int16)(type >> 16);
        }

        public static Int16 GetMethodId(Int32 type)
        {
            // The method id is the low 16 bits, and the Int16 cast makes values of 0x8000 and
            // above negative, e.g. 0x0002FFFF gives -1.
            return (Int16)type;
        }

        /// <summary>
        /// Deserializes the ForwardMessage and returns its destination list, aggregate flag and
        /// wrapped message, in that order.
        /// </summary>
        private Tuple<List<String>, bool, Message> UnwrapForwardRequest(byte[] data)
        {
            var forwardMessage = ProtoBufDataSerializer.Deserialize<ForwardMessage>(data);
            return new Tuple<List<string>, bool, Message>(forwardMessage.destinations, forwardMessage.aggregateResult, forwardMessage.wrappedMessage);
        }
        #endregion

        #region Public - Static Methods - Create exceptions
        /// <summary>
        /// Builds a failure entry for one agent, with no content and archived set to false, for
        /// results that must report an error for that agent.
        /// </summary>
        public static ResultsList.AgentResult CreateExceptionAgentResult(string name, int errorCode, int systemError)
        {
            return new ResultsList.AgentResult()
            {
                name = name,
                errorCode = errorCode,
                systemErrorCode = systemError,
                archived = false,
                content = null
            };
        }
        #endregion

        #region Dispose pattern
        /// <summary>
        /// On the finalizer path nothing managed is disposed; only the flag is set.
        /// </summary>
        ~IntegratorClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// The stop event is the only resource released here, and calls after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.stopEvent.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes the managed state and tells the GC to skip the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

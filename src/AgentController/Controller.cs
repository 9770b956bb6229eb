/*
 * Builds the controller from one home folder and routes the callbacks of the agent server and the
 * integrator client into it. Agents connect to the agent server, requests from the integrator are
 * fanned out to them, and agent packages are fetched into the local repository. All parts read one
 * shared Settings instance. The one mutable collection is connectedAgents: a background thread per
 * connection fills it and the disconnect handler empties it. Every access takes its lock, and
 * readers work on copies. Start follows construction, and Stop shuts the integrator side before
 * the agent server.
 */
using AgentFramework;
using ControllerAgent;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace AgentController
{
    /// <summary>
    /// The controller as a whole: the settings of a home, the agent server, the integrator client
    /// and the agents repository, with every handler handed.
    /// </summary>
    class Controller
    {
        private readonly CrmiIni crmiIni;
        private readonly Settings settings;
        private readonly AgentServer agentServer;
        private readonly IntegratorClient integratorClient;
        private readonly AgentsDownload agentsDownload;
        private readonly AgentsRepository agentsRepository;
        private readonly WindowsNetwork.Network network;
        /// <summary>
        /// Keyed by agent id and touched from connection threads, the disconnect handler and
        /// request handlers, so every access locks this dictionary. Readers copy the keys or the
        /// whole map, so that downloads and requests run outside the lock.
        /// </summary>
        private readonly Dictionary<Guid, ConnectedAgentInfo> connectedAgents = new Dictionary<Guid, ConnectedAgentInfo>();
        private Log log = new Log("Controller");

        public Controller(CrmiIni crmiIni)
        {
            this.crmiIni = crmiIni;
            // Set before Settings.Load and before the components below are built, so any log line
            // they write goes to the home's Logs folder and not to the default under the program
            // folder.
            Log.Folder = Path.Combine(crmiIni.Path(), "Logs");
            settings = Settings.Load(crmiIni);
            CommSettings commSettings = new CommSettings(settings);
            agentsRepository = new AgentsRepository(settings);
            agentsDownload = new AgentsDownload(crmiIni, new Branding(), agentsRepository, new AgentsVersions(crmiIni));
            // The lambda asks for the installer (type -1) version on each call, so the network
            // side sees the current local version, not one captured here.
            network = new WindowsNetwork.Network(Path.Combine(crmiIni.Path(), "network.txt"), () => LocalAgentVersion(-1).version);

            agentServer = new AgentServer(commSettings);
            // The version and checksum come from LocalAgentVersion on each query, so a package
            // downloaded later is reported without restarting.
            agentServer.onGetAgentMSIVersion = type => { ControllerServiceInterop.AgentVersion local = LocalAgentVersion(type); return Tuple.Create(local.version, local.checksum); };
            agentServer.onGetAgentMSI = GetAgentMSI;
            agentServer.onAgentStatusChanged = OnAgentStatusChanged;
            // Agent info and package downloads run on a background thread, so the connection
            // handler returns at once, and the thread does not keep the process alive.
            agentServer.onClientConnected += id => new Thread(() => OnAgentConnected(id)) { IsBackground = true }.Start();
            // Dictionary.Remove of an id that is absent does nothing.
            agentServer.onClientDisconnected += id => { lock (connectedAgents) connectedAgents.Remove(id); };

            // Every settings view passed here wraps the same Settings instance.
            integratorClient = new IntegratorClient(commSettings, new GeneralSettings(settings), new ProxyServerSettings(settings), new IpConfigurationProvider(settings));
            // Agent requests meant for the integrator are forwarded unchanged; the integrator
            // reaches agents in turn through RequestForAgents.
            agentServer.onRequestToIntegrator = integratorClient.Send;
            integratorClient.onRequestForAgent = RequestForAgents;
            integratorClient.onNewSettings = OnNewSettings;
            integratorClient.onCollectLogs = CollectLogs;
            integratorClient.onGetDebugLevel = () => new DebugSeverityLevel { level = Log.Level };
            integratorClient.onSetDebugLevel = severity => Log.Level = severity.level;
            integratorClient.onNewController = () => settings.ID;
            integratorClient.onConfigChange = OnConfigChange;
            integratorClient.onCheckProxyServerConnection = CheckProxyServerConnection;
            integratorClient.onInstall = network.Install;
            integratorClient.onUninstall = network.Uninstall;
            integratorClient.onGetAgentInfo = network.GetAgentInfo;
            integratorClient.onSetAsNotControlled = network.SetAsNotControlled;
            integratorClient.onStartDiscovery = network.StartDiscovery;
            integratorClient.onStopDiscovery = network.StopDiscovery;
            integratorClient.onSearchForUser = network.SearchForUser;
        }

        public void Start()
        {
            // The Windows Firewall is on Windows only; elsewhere Mono aborts on creating its COM object.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && FirewallRule.IsFirewallEnabled())
                FirewallRule.AddPortRule("AgentController", new Uri(settings.AgentComm.controller.address).Port);
            // Uri.Port gives the explicit port of the controller address, or the scheme's default
            // (443 for https) when none is written. The agent server starts before the integrator
            // client, and Stop runs the two in reverse order.
            agentServer.Start();
            integratorClient.Start();
        }

        public void Stop()
        {
            // The integrator client stops first, so no new agent requests are forwarded while the
            // agent server shuts down.
            integratorClient.Stop();
            agentServer.Stop();
        }

        /// <summary>
        /// Type -1 is the installer and the others are the Subagents values. The answer comes from
        /// the local version list that agentsDownload gives at the time of the call.
        /// </summary>
        private ControllerServiceInterop.AgentVersion LocalAgentVersion(int type)
        {
            return agentsDownload.GetLocalAgentVersion(type, agentsDownload.GetLocalAgentsVersions());
        }

        /// <summary>
        /// The requested version is only logged: the file served is whichever file the local list
        /// names for the type. A null fileName means no package is kept. The path is home,
        /// AgentsLocalPath, fileName; an absolute AgentsLocalPath replaces the home part, because
        /// Path.Combine keeps the last rooted argument. The caller owns the returned stream.
        /// </summary>
        private Stream GetAgentMSI(string agentId, int type, Version version)
        {
            string fileName = LocalAgentVersion(type).fileName;
            log.Info("Agent {0} downloads agent type {1} (asked for version {2}): {3}", agentId, type, version, fileName);
            if (fileName == null)
                throw new FileNotFoundException("No package of agent type " + type);
            return File.OpenRead(Path.Combine(crmiIni.Path(), agentsRepository.GetLocalPath(), fileName));
        }

        private void OnAgentStatusChanged(string agentId, string agentName, AgentStatus newStatus)
        {
            log.Info("Agent {0} ({1}) is {2}", agentId, agentName, newStatus);
            Guid id;
            // Only Uninstalling, with an id that parses as a Guid, drops the agent from the
            // server. Other statuses are only logged, and an id that does not parse is ignored.
            if (newStatus == AgentStatus.Uninstalling && Guid.TryParse(agentId, out id))
                agentServer.RemoveConnectedAgent(id);
        }

        /// <summary>
        /// Keeps the agent's subagent versions, then brings the repository up to date for the agent
        /// types connected agents have and tells every connected agent when the installer (type -1)
        /// changed.
        /// </summary>
        private void OnAgentConnected(Guid id)
        {
            try
            {
                // If the agent does not answer here, the catch below logs it and the agent never
                // enters connectedAgents.
                AgentInfo info = agentServer.GetAgentInfo(id);
                Dictionary<Guid, ConnectedAgentInfo> agents;
                lock (connectedAgents)
                {
                    // Each subagent type maps to its version. A duplicate type in the reply makes
                    // ToDictionary throw, which the catch logs. The copy taken next lets the
                    // download run without holding the lock.
                    connectedAgents[id] = new ConnectedAgentInfo { id = id, SubagentsVersions = info.subagents.ToDictionary(s => s.agentType, s => s.version) };
                    agents = new Dictionary<Guid, ConnectedAgentInfo>(connectedAgents);
                }
                // The installer comes first, then every Subagents value; with the values shown the
                // list is -1, 1, 2, 3.
                List<int> types = new List<int> { -1 };
                types.AddRange(Enum.GetValues(typeof(Subagents)).Cast<int>());
                // Downloads from concurrent connection threads are serialized, so each
                // before/after installer comparison sees only the download of its own thread.
                lock (agentsDownload)
                {
                    // The installer version is read before and after the download; only a
                    // difference between the two triggers notifications.
                    string installerVersion = LocalAgentVersion(-1).version;
                    using (WebClient webClient = CreateWebClient())
                        agentsDownload.DownloadAgents(webClient, agentsDownload.GetRequiredAgentsVersions(types, agents));
                    ControllerServiceInterop.AgentVersion installer = LocalAgentVersion(-1);
                    // The comparison is on strings, so any difference counts as a new installer,
                    // including a null version that becomes a value.
                    if (installer.version != installerVersion)
                    {
                        // Every agent in the snapshot is told, including the one that just
                        // connected.
                        foreach (Guid agent in agents.Keys)
                            agentServer.NewAgentAvailable(agent, new IntegratorController.AgentVersion { version = installer.version, checksum = installer.checksum });
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Connection of agent {0}: {1}", id, e.ToString());
            }
        }

        /// <summary>
        /// The ids are copied under the lock, so callers can iterate over them while agents connect
        /// or disconnect.
        /// </summary>
        private List<Guid> ConnectedAgentIds()
        {
            lock (connectedAgents)
                return connectedAgents.Keys.ToList();
        }

        /// <summary>
        /// Sends the request to each destination (every connected agent when null); with aggregate
        /// the reply holds a result per agent, else it is the first agent's reply.
        /// </summary>
        private async Task<Message> RequestForAgents(Message request, bool aggregate, List<string> destinations)
        {
            // Null destinations means the agents connected at this moment. Each id goes through
            // Guid.Parse inside SendToAgent, so an id that does not parse faults only that agent's
            // task.
            List<string> agents = destinations ?? ConnectedAgentIds().Select(id => id.ToString()).ToList();
            // All requests start before any reply is awaited, so agents are asked in parallel,
            // each with its own one-minute limit.
            List<Task<Message>> replies = agents.Select(agent => SendToAgent(agent, request)).ToList();
            // Without aggregate only the first destination's reply is awaited, and the other
            // replies are not read. An empty destination list makes First throw
            // InvalidOperationException.
            if (!aggregate)
                return await replies.First();
            ResultsList results = new ResultsList();
            // Replies are awaited in destination order, so each result lines up with its agent
            // name.
            for (int i = 0; i < agents.Count; i++)
            {
                try
                {
                    Message reply = await replies[i];
                    // A reply flagged as an exception carries ErrorInformation and becomes an
                    // exception result for that agent instead of content.
                    if ((reply.flags & (int)Flag.exception) != 0)
                    {
                        ErrorInformation error = ProtoBufDataSerializer.Deserialize<ErrorInformation>(reply.data);
                        results.results.Add(IntegratorClient.CreateExceptionAgentResult(agents[i], error.errorCode, error.systemErrorCode));
                    }
                    else
                        results.results.Add(new ResultsList.AgentResult { name = agents[i], content = reply.data });
                }
                catch (Exception e)
                {
                    log.Error("Request for agent {0} failed: {1}", agents[i], e.ToString());
                    // A thrown AgentException keeps its own code. Anything else, such as a
                    // FormatException from an id that does not parse, reports InternalError (1)
                    // with the exception's HResult.
                    AgentException agentException = e as AgentException;
                    results.results.Add(IntegratorClient.CreateExceptionAgentResult(agents[i],
                        agentException != null ? agentException.ErrorCode : (int)AgentError.InternalError, e.HResult));
                }
            }
            // With aggregate and no destinations, the reply holds an empty ResultsList.
            return MessageHelper.CreateMessageWithData<ResultsList>(results);
        }

        private async Task<Message> SendToAgent(string agent, Message request)
        {
            // The token cancels after 60000 ms. The source is disposed only after the awaited send
            // completes.
            using (CancellationTokenSource cts = new CancellationTokenSource(60000))
                return await agentServer.SendRequestAsync(Guid.Parse(agent), request, cts.Token);
        }

        private void OnNewSettings(string policyId, int settingsId)
        {
            // The new policy and settings ids go to each agent connected at this moment. One
            // agent's failure is logged and the others still get the update.
            foreach (Guid id in ConnectedAgentIds())
            {
                try
                {
                    agentServer.UpdateAgentSettings(id, new UpdateSettings { policyId = policyId, settingsId = settingsId });
                }
                catch (Exception e)
                {
                    log.Error("UpdateAgentSettings for agent {0} failed: {1}", id, e.ToString());
                }
            }
        }

        /// <summary>
        /// The log folder, copied aside and zipped, as one archived result.
        /// </summary>
        private ResultsList CollectLogs()
        {
            // A fresh Guid-named folder under the system temp path keeps collections apart. The
            // finally block deletes it and everything in it, zip included, after the zip's bytes
            // are read.
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                Directory.CreateDirectory(temp);
                Folder.Copy(Log.Folder, temp);
                string zip = Path.Combine(temp, "logs.zip");
                // The copy is expected under temp with the log folder's own name, e.g. temp/Logs.
                // The zip is written beside that folder, so it is not part of what it compresses.
                Folder.CompressDirectory(Path.Combine(temp, new DirectoryInfo(Log.Folder).Name), zip);
                ResultsList results = new ResultsList();
                results.results.Add(new ResultsList.AgentResult { name = settings.ID, archived = true, content = File.ReadAllBytes(zip) });
                return results;
            }
            finally
            {
                Directory.Delete(temp, true);
            }
        }

        private void OnConfigChange(string locationPath, string user, string password)
        {
            // Only the password is encrypted, and a null or empty password stays as it is. Save
            // then writes the whole shared Settings back to settings.xml.
            settings.ConfigLocation = new ConfigLocation { locationPath = locationPath, user = user, password = AgentFramework.Security.Encrypt(password) };
            settings.Save();
        }

        /// <summary>
        /// Whether the agents repository answers through the proxy server; a WebException is let
        /// through for the caller to tell why it did not.
        /// </summary>
        private bool CheckProxyServerConnection()
        {
            using (WebClient webClient = CreateWebClient())
            {
                // The response body is discarded and any answer counts as success. A failure
                // throws out of the method, so false is never returned.
                webClient.DownloadData(agentsRepository.GetServerURL());
                return true;
            }
        }

        /// <summary>
        /// A client for the agents repository, through the proxy server when one is set.
        /// </summary>
        private WebClient CreateWebClient()
        {
            ProxyServer proxyServer = settings.ProxyServer;
            WebClient webClient = new WebClient();
            // Clearing the proxy first means that with no proxy address the client connects
            // directly instead of using the system's default proxy.
            webClient.Proxy = null;
            if (!string.IsNullOrEmpty(proxyServer.address))
                webClient.Proxy = new WebProxy(proxyServer.address) { Credentials = new NetworkCredential(proxyServer.user, proxyServer.password) };
            return webClient;
        }
    }
}

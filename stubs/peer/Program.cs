// Stand-in for the controller's two peers, which are other products: the integrator (the management
// server) and an agent on a network computer. It talks to the controller over HttpComm with the
// addresses and credentials of the sample home's settings, sends what is typed on its input and
// prints every reply decoded. Roles:
//   peer.exe integrator                      hosts the integrator's end; the controller polls it
//   peer.exe agent [TYPE=VERSION ...]        connects to the agent server under a new agent id
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AgentFramework;
using ControllerAgent;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;

/// <summary>
/// Runs in one of two console roles chosen by the first argument, reading commands from standard
/// input until it ends and printing each decoded reply or error. As integrator it hosts a
/// CommServerHost, remembers the first controller that polls, and sends each typed request to it
/// with a 90-second cancellation, answering requests relayed from agents with "acknowledged". As
/// agent it answers GetAgentInfo with this host's addresses and the argument's subagent versions,
/// and echoes every other request's data back. Typed agent commands go through a normal client, and
/// download saves the streamed package to a file.
/// </summary>
static class Peer
{
    static Settings settings = Settings.Load(CrmiIniFactory.Create());

    // The tag of the controller's own requests to an agent (Common.agentCommId).
    const int agentCommId = 255;

    static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "integrator")
            Integrator();
        else if (args.Length > 0 && args[0] == "agent")
            Agent(args.Skip(1).Select(a => a.Split('=')).Select(a => new SubagentVersion { agentType = int.Parse(a[0]), version = a[1] }).ToArray());
        else
        {
            Console.Error.WriteLine("usage: peer.exe integrator | peer.exe agent [TYPE=VERSION ...]");
            return 1;
        }
        return 0;
    }

    static Message Request<T>(int service, int method, int tag, T data)
    {
        byte[] bytes = ProtoBufDataSerializer.Serialize(data);
        return new Message { type = (service << 16) | method, tag = tag, data = bytes, dataLength = (uint)bytes.Length };
    }

    static Message Text(int tag, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        return new Message { type = (3 << 16) | 1, tag = tag, data = bytes, dataLength = (uint)bytes.Length };
    }

    /// <summary>
    /// Prints a reply: its ErrorInformation when it is an error, else its data read as T.
    /// </summary>
    static void Print<T>(Message reply)
    {
        if (reply == null)
            Console.WriteLine("no reply");
        else if ((reply.flags & (int)Flag.exception) != 0)
            Console.WriteLine("error: " + Dump(ProtoBufDataSerializer.Deserialize<ErrorInformation>(reply.data)));
        else if (typeof(T) == typeof(string))
            Console.WriteLine("reply: " + Encoding.UTF8.GetString(reply.data ?? new byte[0]));
        else
            Console.WriteLine("reply: " + Dump(ProtoBufDataSerializer.Deserialize<T>(reply.data)));
    }

    static string Dump(object value)
    {
        if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            return value == null ? "null" : value.ToString();
        if (value is byte[])
            return ((byte[])value).Length + " bytes";
        if (value is IEnumerable)
            return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Dump)) + "]";
        return "{ " + string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + " = " + Dump(p.GetValue(value)))) + " }";
    }

    static void Commands(string help, Func<string[], bool> run)
    {
        Console.WriteLine(help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0 && !run(words))
                    Console.WriteLine(help);
            }
            catch (Exception e)
            {
                Console.WriteLine("failed: " + e.GetBaseException().Message);
            }
        }
    }

    static void Integrator()
    {
        IntegratorServer server = settings.IntegratorComm.integrator;
        int tag = settings.IntegratorComm.controller.communicationId;
        CommServerHost host = new CommServerHost(new List<string> { server.address }, server.user, server.password);
        TaskCompletionSource<Guid> controller = new TaskCompletionSource<Guid>();
        host.onClientConnected += id => { Console.WriteLine("controller " + id + " polls"); controller.TrySetResult(id); };
        host.onClientDisconnected += id => Console.WriteLine("controller " + id + " stopped polling");
        DuplexHttpService service = new DuplexHttpService(host);
        service.onClientRequest = request =>
        {
            Console.WriteLine("relayed from an agent: service {0}, method {1}, data: {2}", request.type >> 16, (short)request.type,
                Encoding.UTF8.GetString(request.data ?? new byte[0]));
            return new Message { id = request.id, flags = (int)Flag.response, data = Encoding.UTF8.GetBytes("acknowledged") };
        };
        host.Open();
        Console.WriteLine("integrator on " + server.address + "; waiting for the controller");
        Func<Message, Message> send = request =>
        {
            using (CancellationTokenSource cts = new CancellationTokenSource(90000))
                return service.SendRequestAsync(controller.Task.Result, request, cts.Token).Result;
        };
        Commands(@"requests:
  info | newsettings POLICY ID | proxy | commsettings | installer
  config PATH USER PASSWORD | oldcontroller | getlevel | setlevel 1-3 | logs
  install|uninstall|agentinfo COMPUTER USER PASSWORD | release COMPUTER
  discover USER PASSWORD YYYY-MM-DD | stopdiscovery | users PATTERN MAX
  forward AGENT-ID,...|all aggregate|first TEXT | agents TEXT | unknown", w =>
        {
            switch (w[0])
            {
                case "info": Print<ControllerInfo>(send(Request(6, 1, tag, new AgentID()))); break;
                case "newsettings": Print<string>(send(Request(6, 2, tag, new NewSettingsParameters { policyId = w[1], settingsId = int.Parse(w[2]) }))); break;
                case "proxy": Print<CheckProxyServerResponse>(send(Request(6, 3, tag, new AgentID()))); break;
                case "commsettings": Print<AgentCommunicationSettings>(send(Request(6, 4, tag, new AgentID()))); break;
                case "installer": Print<AgentInstallerResponse>(send(Request(6, 5, tag, new AgentID()))); break;
                case "config": Print<string>(send(Request(1, 1, tag, new ConfigChangeMessage { locationPath = w[1], user = w[2], password = w[3] }))); break;
                case "oldcontroller": Print<ControllerId>(send(Request(4, 1, tag, new AgentID()))); break;
                case "getlevel": Print<DebugSeverityLevel>(send(Request(5, 1, tag, new AgentID()))); break;
                case "setlevel": Print<string>(send(Request(5, 2, tag, new DebugSeverityLevel { level = int.Parse(w[1]) }))); break;
                case "logs":
                    Message logs = send(Request(5, 3, tag, new AgentID()));
                    Print<ResultsList>(logs);
                    if ((logs.flags & (int)Flag.exception) == 0)
                    {
                        File.WriteAllBytes("logs.zip", ProtoBufDataSerializer.Deserialize<ResultsList>(logs.data).results[0].content);
                        Console.WriteLine("saved logs.zip");
                    }
                    break;
                case "install": Print<AgentID>(send(Request(2, 1, tag, new DeploymentParameters { computerName = w[1], user = w[2], password = w[3] }))); break;
                case "uninstall": Print<AgentID>(send(Request(2, 2, tag, new DeploymentParameters { computerName = w[1], user = w[2], password = w[3] }))); break;
                case "agentinfo": Print<AgentInfo>(send(Request(2, 3, tag, new DeploymentParameters { computerName = w[1], user = w[2], password = w[3] }))); break;
                case "release": Print<string>(send(Request(2, 4, tag, new DeploymentParameters { computerName = w[1] }))); break;
                case "discover": Print<Computers>(send(Request(3, 1, tag, new DiscoveryParameters { user = w[1], password = w[2], lastLogon = DateTime.Parse(w[3]).ToOADate() }))); break;
                case "stopdiscovery": Print<string>(send(Request(3, 2, tag, new AgentID()))); break;
                case "users": Print<Users>(send(Request(7, 1, tag, new SearchForUserParameters { searchPattern = w[1], maxResults = int.Parse(w[2]) }))); break;
                case "forward":
                    ForwardMessage forward = new ForwardMessage { aggregateResult = w[2] == "aggregate", wrappedMessage = Text(0, string.Join(" ", w.Skip(3))) };
                    if (w[1] != "all")
                        forward.destinations = w[1].Split(',').ToList();
                    Message reply = send(Request(8, 1, tag, forward));
                    if (forward.aggregateResult && (reply.flags & (int)Flag.exception) == 0)
                        foreach (ResultsList.AgentResult result in ProtoBufDataSerializer.Deserialize<ResultsList>(reply.data).results)
                            Console.WriteLine("  {0}: {1}", result.name, result.content != null ? "reply: " + Encoding.UTF8.GetString(result.content) : "error " + result.errorCode + ", system error " + result.systemErrorCode);
                    else
                        Print<string>(reply);
                    break;
                case "agents": Print<string>(send(Text(0, string.Join(" ", w.Skip(1))))); break;
                case "unknown": Print<string>(send(Request(9, 1, tag, new AgentID()))); break;
                default: return false;
            }
            return true;
        });
        host.Close();
    }

    static void Agent(SubagentVersion[] subagents)
    {
        ControllerServer server = settings.AgentComm.controller;
        int tag = server.communicationId;
        Guid id = Guid.NewGuid();
        PollingServiceClient polling = null;
        polling = new PollingServiceClient(id, server.address, server.user, server.password, null, null, null, 4096, 30, 4, request =>
        {
            Message reply = new Message { flags = (int)Flag.response, data = request.data };
            AgentService.Method method = (AgentService.Method)(short)request.type;
            if (request.tag != agentCommId)
                Console.WriteLine("request for agents: " + Encoding.UTF8.GetString(request.data ?? new byte[0]) + " (echoed)");
            else if (method == AgentService.Method.GetAgentInfo)
            {
                AgentInfo info = new AgentInfo();
                info.IpAddresses.AddRange(Dns.GetHostAddresses(Dns.GetHostName()).Select(a => a.ToString()));
                info.subagents.AddRange(subagents);
                reply.data = ProtoBufDataSerializer.Serialize(info);
                Console.WriteLine("GetAgentInfo: " + Dump(info));
            }
            else if (method == AgentService.Method.SetAgentKnownName)
                Console.WriteLine("SetAgentKnownName: " + Dump(ProtoBufDataSerializer.Deserialize<SetAgentKnownNameParameters>(request.data)));
            else if (method == AgentService.Method.UpdateAgentSettings)
                Console.WriteLine("UpdateAgentSettings: " + Dump(ProtoBufDataSerializer.Deserialize<UpdateSettings>(request.data)));
            else if (method == AgentService.Method.NewAgentAvailable)
                Console.WriteLine("NewAgentAvailable: " + Dump(ProtoBufDataSerializer.Deserialize<IntegratorController.AgentVersion>(request.data)));
            reply.id = request.id;
            polling.Respond(reply);
        });
        NormalServiceClient client = new NormalServiceClient(id, server.address, server.user, server.password, null, null, null, 4096, 90);
        Func<Message, Message> send = request =>
        {
            TaskCompletionSource<Message> reply = new TaskCompletionSource<Message>();
            client.Send(request, response => reply.SetResult(response));
            return reply.Task.Result;
        };
        polling.Receive();
        Console.WriteLine("agent " + id + " on " + server.address);
        Commands(@"requests:
  version TYPE | download TYPE FILE | status Installed|Started|Stopping|Uninstalling | integrator TEXT", w =>
        {
            switch (w[0])
            {
                case "version": Print<IntegratorController.AgentVersion>(send(Request(1, 11, tag, new GetAgentMSIVersionParameters { agentType = int.Parse(w[1]) }))); break;
                case "download":
                    using (Stream package = client.Download(Request(1, 10, tag, new GetMSIParameters { agentType = int.Parse(w[1]), version = "", agentId = id.ToString() })))
                    using (FileStream file = File.Create(w[2]))
                        package.CopyTo(file);
                    Console.WriteLine("saved " + w[2] + ", " + new FileInfo(w[2]).Length + " bytes");
                    break;
                case "status":
                    Print<string>(send(Request(6, 1, tag, new AgentStatusChanged { agentId = id.ToString(), agentName = Dns.GetHostName(),
                        status = (AgentStatusChanged.AgentStatus)Enum.Parse(typeof(AgentStatusChanged.AgentStatus), w[1]) })));
                    break;
                case "integrator": Print<string>(send(Text(0, string.Join(" ", w.Skip(1))))); break;
                default: return false;
            }
            return true;
        });
    }
}

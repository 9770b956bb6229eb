/*
 * Test doubles for every party the controller talks to, run on loopback. CreateHome builds a
 * throwaway controller home whose agent, integrator and CDN addresses point at fresh local ports.
 * Integrator, Agent and Cdn then listen on or poll those addresses. Request, Data and Error build
 * messages and unpack the replies. Each double blocks its caller for up to 30 seconds rather than
 * returning early. That keeps tests sequential, and the assembly attribute below requires it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using AgentController;
using AgentFramework;
using ControllerAgent;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The other ends of the controller, on loopback: a home like the sample one on free ports, the
/// integrator's end, an agent, and the agents CDN.
/// </summary>
static class Loopback
{
    /// <summary>
    /// The password Agent connects with unless a test passes another.
    /// </summary>
    public const string AgentPassword = "agent-secret";

    /// <summary>
    /// Every port FreePort has returned during the process, so two addresses never share a port.
    /// </summary>
    private static readonly HashSet<int> usedPorts = new HashSet<int>();

    /// <summary>
    /// A free port not handed before in this run: the clients of earlier tests still poll theirs.
    /// </summary>
    public static int FreePort()
    {
        int port;
        do
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped right away,
            // so the port is only likely to still be free when used.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }
        while (!usedPorts.Add(port));
        return port;
    }

    /// <summary>
    /// Returns the saved settings and, through crmiIni, the home they live in. Any code that logs
    /// afterwards writes under this home, because Log.Folder is static.
    /// </summary>
    public static Settings CreateHome(out CrmiIni crmiIni)
    {
        string output = Path.GetDirectoryName(typeof(Loopback).Assembly.Location);
        string home = Path.Combine(Path.GetTempPath(), "controller-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(home, "Data"));
        Directory.CreateDirectory(Path.Combine(home, "Agent"));
        Log.Folder = Path.Combine(home, "Logs");
        // fciv.exe, network.txt and the sample settings must sit next to the test assembly, or
        // File.Copy throws.
        File.Copy(Path.Combine(output, "fciv.exe"), Path.Combine(home, "fciv.exe"));
        File.Copy(Path.Combine(output, "network.txt"), Path.Combine(home, "network.txt"));
        File.Copy(Path.Combine(output, "Data", "settings.xml"), Path.Combine(home, "Data", "settings.xml"));
        crmiIni = new CrmiIni(home);
        Settings settings = Settings.Load(crmiIni);
        // Each address gets its own free port, so one test's listeners never answer another test's
        // clients.
        settings.AgentComm.controller.address = "http://127.0.0.1:" + FreePort() + "/agents/";
        settings.IntegratorComm.integrator.address = "http://127.0.0.1:" + FreePort() + "/integrator/";
        settings.AgentsServerURL = "http://127.0.0.1:" + FreePort() + "/";
        settings.Save();
        return settings;
    }

    public static Message Request<T>(int service, int method, int tag, T data)
    {
        Message request = MessageHelper.CreateMessageWithData(data);
        // The service id goes in the high 16 bits and the method id in the low 16. For example,
        // service 1 and method 11 give 0x0001000B.
        request.type = (service << 16) | method;
        request.tag = tag;
        return request;
    }

    public static T Data<T>(Message reply)
    {
        // Fails the test if the reply carries the exception flag, since its data would then be an
        // ErrorInformation.
        Xunit.Assert.Equal(0, reply.flags & (int)Flag.exception);
        return ProtoBufDataSerializer.Deserialize<T>(reply.data);
    }

    public static ErrorInformation Error(Message reply)
    {
        Xunit.Assert.NotEqual(0, reply.flags & (int)Flag.exception);
        return ProtoBufDataSerializer.Deserialize<ErrorInformation>(reply.data);
    }

    /// <summary>
    /// The integrator's end: sends requests once the controller polls, and answers what the
    /// controller relays with the relayed data while answering is set.
    /// </summary>
    public class Integrator
    {
        /// <summary>
        /// Every request the controller relays, in arrival order, for tests to take and inspect.
        /// </summary>
        public readonly BlockingCollection<Message> relayed = new BlockingCollection<Message>();
        /// <summary>
        /// Starts set. Resetting it holds every relayed request unanswered until a test sets it
        /// again.
        /// </summary>
        public readonly ManualResetEventSlim answering = new ManualResetEventSlim(true);
        private readonly DuplexHttpService service;
        /// <summary>
        /// Completes with the id of the first client that connects. TrySetResult ignores later
        /// connections, so Send always targets that first client.
        /// </summary>
        private readonly TaskCompletionSource<Guid> polled = new TaskCompletionSource<Guid>();

        public Integrator(IntegratorServer server)
        {
            CommServerHost host = new CommServerHost(new List<string> { server.address }, server.user, server.password);
            host.onClientConnected += id => polled.TrySetResult(id);
            service = new DuplexHttpService(host);
            service.onClientRequest = request =>
            {
                relayed.Add(request);
                answering.Wait();
                // The reply echoes the request's data under its id with the response flag, so the
                // controller can match it.
                return new Message { id = request.id, flags = (int)Flag.response, data = request.data };
            };
            host.Open();
        }

        public Message Send(Message request)
        {
            // Blocks until the controller has polled once, then waits up to 30 seconds for the
            // reply.
            using (CancellationTokenSource cts = new CancellationTokenSource(30000))
                return service.SendRequestAsync(polled.Task.Result, request, cts.Token).Result;
        }
    }

    /// <summary>
    /// An agent: answers AgentService's GetAgentInfo with this machine's addresses and its
    /// subagents, and echoes the data of every other request.
    /// </summary>
    public class Agent
    {
        public readonly Guid id = Guid.NewGuid();
        public readonly BlockingCollection<Message> received = new BlockingCollection<Message>();
        public readonly NormalServiceClient client;
        private readonly PollingServiceClient polling;
        private readonly SubagentVersion[] subagents;

        public Agent(ControllerServer server, string password = AgentPassword, params SubagentVersion[] subagents)
        {
            this.subagents = subagents;
            // The polling client receives the controller's requests and hands each to Answer. The
            // normal client below carries requests the agent starts itself.
            polling = new PollingServiceClient(id, server.address, server.user, AgentFramework.Security.Encrypt(password), null, null, null, 1024, 10, 4, Answer);
            client = new NormalServiceClient(id, server.address, server.user, AgentFramework.Security.Encrypt(password), null, null, null, 1024, 10);
            polling.Receive();
        }

        public static List<string> Addresses()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).Select(a => a.ToString()).ToList();
        }

        private void Answer(Message request)
        {
            Message reply = new Message { data = request.data };
            // The request is treated as GetAgentInfo only when the tag is the agent comm id and
            // the low 16 bits of the type match. Every other request is echoed.
            if (request.tag == Common.agentCommId && (short)request.type == (short)AgentService.Method.GetAgentInfo)
            {
                AgentInfo info = new AgentInfo();
                info.IpAddresses.AddRange(Addresses());
                info.subagents.AddRange(subagents);
                // CreateMessageWithData makes a new message, so the request id is set only after
                // this point, for both kinds of reply.
                reply = MessageHelper.CreateMessageWithData(info);
            }
            reply.id = request.id;
            // The request is queued for Next before the reply is sent.
            received.Add(request);
            polling.Respond(reply);
        }

        /// <summary>
        /// The next request the controller sent of that AgentService method.
        /// </summary>
        public Message Next(AgentService.Method method)
        {
            Message request;
            // Each wait lasts up to 30 seconds. Requests of other methods are taken and dropped,
            // so a later Next cannot see them.
            while (received.TryTake(out request, 30000))
            {
                if ((short)request.type == (short)method)
                    return request;
            }
            throw new TimeoutException("No " + method);
        }

        public Message Send(Message request)
        {
            TaskCompletionSource<Message> reply = new TaskCompletionSource<Message>();
            // Blocks the caller until the client's callback delivers the response.
            client.Send(request, response => reply.SetResult(response));
            return reply.Task.Result;
        }
    }

    /// <summary>
    /// The agents CDN: serves the files of a folder.
    /// </summary>
    public class Cdn : IDisposable
    {
        /// <summary>
        /// A fresh CrmiIni home in a temp folder. Its data dir holds both the served files and the
        /// versions list that Publish writes.
        /// </summary>
        private readonly CrmiIni home = new CrmiIni(Path.Combine(Path.GetTempPath(), "cdn-" + Guid.NewGuid()));
        private readonly string folder;
        private readonly HttpListener listener = new HttpListener();

        public Cdn(string url)
        {
            folder = home.DataDir();
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        // The URL path, minus its leading slash, is taken relative to the served
                        // folder. For example, /agent.msi maps to folder\agent.msi.
                        string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                        if (File.Exists(file))
                            using (Stream output = context.Response.OutputStream)
                                output.Write(File.ReadAllBytes(file), 0, (int)new FileInfo(file).Length);
                        else
                            context.Response.StatusCode = 404;
                        // Closing the response completes the request, whether a file was sent or
                        // the status is 404.
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Puts a package and lists it in agentsVersions.xml with the given checksum, or its true one.
        /// </summary>
        public void Publish(int type, string fileName, string version, string content, string checksum = null)
        {
            // The file and its version entry both go into the same folder that the listener
            // serves.
            File.WriteAllText(Path.Combine(folder, fileName), content);
            AgentsVersions versions = new AgentsVersions(home);
            versions.SetAgentVersion(new ControllerServiceInterop.AgentVersion
            {
                type = type, fileName = fileName, version = version, checksum = checksum ?? Sha1(content)
            });
            versions.Save();
        }

        public static string Sha1(string content)
        {
            using (System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create())
                return string.Concat(sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(content)).Select(b => b.ToString("x2")));
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContext throw, which the loop swallows.
            // IsListening is then false, so the serving thread ends.
            listener.Close();
        }
    }
}

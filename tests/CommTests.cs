/*
 * Exercises the HTTP communication layer end to end on loopback: an AgentServer answering
 * simulated agents, an IntegratorClient talking to a simulated integrator, and a CommServerHost
 * with a DuplexHttpService pushing requests to a PollingServiceClient. The constructor wires the
 * AgentServer with stub callbacks. They echo the requested type into the version and checksum,
 * stream a fixed 5000-byte package, and answer integrator-bound requests with the reversed payload
 * while recording the request in toIntegrator. The tests then check routing by service and method,
 * relaying, streamed downloads, password refusal, the Start/Stop order, and how many pushed
 * requests a polling client holds at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AgentController;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;
using Xunit;

/// <summary>
/// AgentServer and IntegratorClient as they are, over real HTTP on loopback.
/// </summary>
public class CommTests
{
    private readonly Settings settings;
    private readonly AgentServer server;
    /// <summary>
    /// Byte values 0 to 255 repeat across 5000 bytes, so a truncated or reordered download would
    /// not compare equal.
    /// </summary>
    private readonly byte[] package = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
    private Message toIntegrator;

    public CommTests()
    {
        CrmiIni crmiIni;
        settings = Loopback.CreateHome(out crmiIni);
        server = new AgentServer(new CommSettings(settings));
        // Type 2 yields version 1.0.2 and checksum checksum2, which the first test asserts.
        server.onGetAgentMSIVersion = type => Tuple.Create("1.0." + type, "checksum" + type);
        server.onGetAgentMSI = (agentId, type, version) => new MemoryStream(package);
        // Reversing the data lets a test tell a relayed reply from an echo of its own request;
        // toIntegrator stays null until a request gets this far.
        server.onRequestToIntegrator = request => { toIntegrator = request; return Task.FromResult(new Message { data = request.data.Reverse().ToArray() }); };
        server.Start();
    }

    [Fact]
    public void AgentRequestsAreServedByTagAndService()
    {
        Loopback.Agent agent = new Loopback.Agent(settings.AgentComm.controller);
        // The controller-side communication id from the agent settings is used as the tag of each
        // request built with Loopback.Request.
        int tag = settings.AgentComm.controller.communicationId;

        IntegratorController.AgentVersion version = Loopback.Data<IntegratorController.AgentVersion>(agent.Send(Loopback.Request(1, 11, tag, new GetAgentMSIVersionParameters { agentType = 2 })));
        Assert.Equal("1.0.2", version.version);
        Assert.Equal("checksum2", version.checksum);

        // Both an unknown agent type (7) and an unknown service (9) are expected to come back as
        // errors with code 1.
        Assert.Equal(1, Loopback.Error(agent.Send(Loopback.Request(1, 11, tag, new GetAgentMSIVersionParameters { agentType = 7 }))).errorCode);
        Assert.Equal(1, Loopback.Error(agent.Send(Loopback.Request(9, 1, tag, new AgentID()))).errorCode);

        byte[] large = Enumerable.Range(0, 20000).Select(i => (byte)(i % 7)).ToArray();
        // (3 << 16) | 1 is 196609. The 20000-byte payload, four times the package size, must reach
        // onRequestToIntegrator unchanged and come back reversed.
        Message relayed = agent.Send(new Message { type = (3 << 16) | 1, tag = 0, data = large, dataLength = (uint)large.Length });
        Assert.Equal(large, toIntegrator.data);
        Assert.Equal(large.Reverse(), relayed.data);

        // Method 10 goes to onGetAgentMSI, whose stub ignores its arguments and returns the fixed
        // package, so the streamed copy must equal it byte for byte.
        using (Stream stream = agent.client.Download(Loopback.Request(1, 10, tag, new GetMSIParameters { agentType = -1, version = "1.0", agentId = agent.id.ToString() })))
        using (MemoryStream copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            Assert.Equal(package, copy.ToArray());
        }
    }

    [Fact]
    public void GetAgentInfoReachesAPollingAgent()
    {
        Loopback.Agent agent = new Loopback.Agent(settings.AgentComm.controller);
        AgentInfo info = null;
        // GetAgentInfo throws until the agent can be reached, so it is retried up to 50 times at
        // 100 ms intervals, about five seconds in all.
        for (int i = 0; i < 50 && info == null; i++)
        {
            try { info = server.GetAgentInfo(agent.id); } catch (AggregateException) { Thread.Sleep(100); } catch (InvalidOperationException) { Thread.Sleep(100); }
        }
        Assert.Equal(Loopback.Agent.Addresses(), info.IpAddresses);
    }

    [Fact]
    public void AClientWithAWrongPasswordIsRefused()
    {
        Loopback.Agent agent = new Loopback.Agent(settings.AgentComm.controller, "wrong");
        // With the wrong password the send returns null and nothing reaches onRequestToIntegrator.
        Assert.Null(agent.Send(new Message { type = (3 << 16) | 1, data = new byte[] { 1 } }));
        Assert.Null(toIntegrator);
        // Even after half a second, GetAgentInfo must still throw for the refused agent's id.
        Thread.Sleep(500);
        Assert.Throws<AggregateException>(() => server.GetAgentInfo(agent.id));
    }

    [Fact]
    public void APushedForwardReachesOnRequestForAgentUnwrapped()
    {
        Loopback.Integrator integrator = new Loopback.Integrator(settings.IntegratorComm.integrator);
        IntegratorClient client = new IntegratorClient(new CommSettings(settings), new GeneralSettings(settings), new ProxyServerSettings(settings), new IpConfigurationProvider(settings));
        Tuple<Message, bool, System.Collections.Generic.List<string>> forwarded = null;
        // The callback records the unwrapped request together with the aggregate flag and the
        // destination list, and it replies with the single byte 42.
        client.onRequestForAgent = (request, aggregate, destinations) =>
        {
            forwarded = Tuple.Create(request, aggregate, destinations);
            return Task.FromResult(new Message { data = new byte[] { 42 } });
        };
        client.Start();

        ForwardMessage forward = new ForwardMessage { aggregateResult = true, destinations = new System.Collections.Generic.List<string> { "a", "b" } };
        forward.wrappedMessage = new Message { type = (2 << 16) | 5, data = new byte[] { 9 } };
        // Service 8, method 1 carries the ForwardMessage; the assertions expect the inner
        // message's type and data, not the wrapper's, to reach onRequestForAgent.
        Message reply = integrator.Send(Loopback.Request(8, 1, settings.IntegratorComm.controller.communicationId, forward));

        Assert.Equal(new byte[] { 42 }, reply.data);
        Assert.Equal((2 << 16) | 5, forwarded.Item1.type);
        Assert.Equal(new byte[] { 9 }, forwarded.Item1.data);
        Assert.True(forwarded.Item2);
        Assert.Equal(new[] { "a", "b" }, forwarded.Item3);
        client.Stop();
    }

    [Fact]
    public void AStopEndsEveryWaitingSendAndSendsWorkAfterTheNextStart()
    {
        Loopback.Integrator integrator = new Loopback.Integrator(settings.IntegratorComm.integrator);
        IntegratorClient client = new IntegratorClient(new CommSettings(settings), new GeneralSettings(settings), new ProxyServerSettings(settings), new IpConfigurationProvider(settings));
        Message hello = new Message { type = (3 << 16) | 1, data = new byte[] { 7 } };
        // A client that is started, stopped and started again must still complete a send, which
        // the simulated integrator echoes back.
        client.Start();
        client.Stop();
        client.Start();
        Assert.Equal(new byte[] { 7 }, client.Send(hello).Result.data);

        // Resetting answering holds back the integrator's replies, so both sends are still pending
        // when Stop runs, and each must fault within five seconds.
        integrator.answering.Reset();
        Task<Message>[] waiting = { client.Send(hello), client.Send(hello) };
        client.Stop();
        Assert.All(waiting, send => Assert.Throws<AggregateException>(() => send.Wait(5000)));
        // Setting the event again releases the held replies, so nothing stays blocked after the
        // test.
        integrator.answering.Set();
    }

    [Fact]
    public void APollingClientHoldsAtMostMaxServerRequestsAndRemovalFailsWhatIsPending()
    {
        string address = "http://127.0.0.1:" + Loopback.FreePort() + "/host/";
        CommServerHost host = new CommServerHost(new System.Collections.Generic.List<string> { address }, "user", "password");
        TaskCompletionSource<Guid> connected = new TaskCompletionSource<Guid>(), disconnected = new TaskCompletionSource<Guid>();
        host.onClientConnected += id => connected.TrySetResult(id);
        host.onClientDisconnected += id => disconnected.TrySetResult(id);
        DuplexHttpService service = new DuplexHttpService(host);
        host.Open();
        System.Collections.Concurrent.BlockingCollection<Message> held = new System.Collections.Concurrent.BlockingCollection<Message>();
        // Each request the host pushes is passed to held.Add; the assertions below expect only one
        // of them to be outstanding at a time.
        PollingServiceClient client = new PollingServiceClient(Guid.NewGuid(), address, "user", AgentFramework.Security.Encrypt("password"), null, null, null, 1024, 4, 1, held.Add);
        client.Receive();
        // Blocks until onClientConnected reports the id that the service then uses to address this
        // client.
        Guid clientId = connected.Task.Result;

        Task<Message> first = service.SendRequestAsync(clientId, new Message { data = new byte[] { 1 } }, CancellationToken.None);
        Task<Message> second = service.SendRequestAsync(clientId, new Message { data = new byte[] { 2 } }, CancellationToken.None);
        Message taken, pushed;
        Assert.True(held.TryTake(out pushed, 5000));
        // While the first pushed request is unanswered, the second must not arrive within three
        // seconds.
        Assert.False(held.TryTake(out taken, 3000));
        // Answering with the pushed message's id completes the first send, and only then is the
        // second request delivered.
        client.Respond(new Message { id = pushed.id, data = new byte[] { 10 } });
        Assert.Equal(new byte[] { 10 }, first.Result.data);
        Assert.True(held.TryTake(out taken, 5000));
        Assert.Equal(new byte[] { 2 }, taken.data);

        // Removing the client raises onClientDisconnected and faults the second send, which was
        // delivered but never answered.
        host.RemoveConnectedClient(clientId);
        Assert.Equal(clientId, disconnected.Task.Result);
        Assert.Throws<AggregateException>(() => second.Result);
        host.Close();
    }
}

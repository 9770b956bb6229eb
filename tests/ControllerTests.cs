/*
 * Starts a full Controller from a fresh loopback home and drives it through a simulated integrator
 * with requests tagged by the integrator-side communication id. ConnectedAgent brings up a
 * simulated agent by waiting for the controller's GetAgentInfo call and then pausing. The
 * forwarding, settings and uninstall tests rely on this before they address that agent. Each test
 * gets its own controller and home, and Dispose stops the controller. The tests cover controller
 * info, package updates from a loopback CDN, aggregated forwarding, settings pushes, log
 * collection, debug level, deployment, discovery, user search, the proxy check, config changes and
 * installer delivery.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AgentController;
using AgentFramework;
using ControllerAgent;
using ControllerServiceInterop;
using HttpComm;
using IntegratorController;
using Xunit;

/// <summary>
/// The controller as its start builds it, between the integrator's end and agents on loopback.
/// </summary>
public class ControllerTests : IDisposable
{
    private readonly CrmiIni crmiIni;
    private readonly Settings settings;
    private readonly Controller controller;
    private readonly Loopback.Integrator integrator;
    private readonly int tag;

    public ControllerTests()
    {
        settings = Loopback.CreateHome(out crmiIni);
        integrator = new Loopback.Integrator(settings.IntegratorComm.integrator);
        controller = new Controller(crmiIni);
        controller.Start();
        // Requests to the controller carry the id from the integrator comm settings, while
        // agent-side requests use the agent comm settings' id.
        tag = settings.IntegratorComm.controller.communicationId;
    }

    public void Dispose()
    {
        controller.Stop();
    }

    /// <summary>
    /// The ServiceId is cast to int because Loopback.Request takes the service as a number
    /// alongside the method.
    /// </summary>
    private Message Send<T>(ServiceId service, int method, T data)
    {
        return integrator.Send(Loopback.Request((int)service, method, tag, data));
    }

    private Loopback.Agent ConnectedAgent(params SubagentVersion[] subagents)
    {
        Loopback.Agent agent = new Loopback.Agent(settings.AgentComm.controller, Loopback.AgentPassword, subagents);
        // Next blocks until the controller calls GetAgentInfo on this agent, and the 300 ms pause
        // gives the controller time to finish handling the connection before a test addresses the
        // agent.
        agent.Next(AgentService.Method.GetAgentInfo);
        Thread.Sleep(300);
        return agent;
    }

    [Fact]
    public void GetInfoAnswersWithTheSettingsIdAndTenant()
    {
        ControllerInfo info = Loopback.Data<ControllerInfo>(Send(ServiceId.Controller, 1, new AgentID()));
        Assert.Equal(settings.ID, info.ID);
        Assert.Equal(settings.TenantID, info.tenantID);
    }

    [Fact]
    public void AnAgentsConnectionUpdatesTheRepositoryAndTellsTheAgent()
    {
        using (Loopback.Cdn cdn = new Loopback.Cdn(settings.AgentsServerURL))
        {
            // Both packages are newer than anything in the fresh home, but when an agent with no
            // subagents connects, only installer type -1 is expected to be fetched and announced.
            cdn.Publish(-1, "agent.msi", "2.0.0.0", "installer");
            cdn.Publish(2, "av.msi", "3.0.0.0", "antivirus");
            Loopback.Agent agent = ConnectedAgent();

            IntegratorController.AgentVersion available = ProtoBufDataSerializer.Deserialize<IntegratorController.AgentVersion>(
                agent.Next(AgentService.Method.NewAgentAvailable).data);

            Assert.Equal("2.0.0.0", available.version);
            Assert.Equal("installer", File.ReadAllText(Path.Combine(crmiIni.Path(), "Agent", "agent.msi")));
            // No connected agent has reported type 2 yet, so its package is not downloaded at the
            // first connection.
            Assert.False(File.Exists(Path.Combine(crmiIni.Path(), "Agent", "av.msi")));

            // Nothing new on the CDN: the subagent package is fetched, and no agent is told of it.
            Loopback.Agent second = ConnectedAgent(new SubagentVersion { agentType = 2, version = "1.0.0.0" });
            string antivirus = Path.Combine(crmiIni.Path(), "Agent", "av.msi");
            // The subagent package arrives in the background, so the file is polled for up to ten
            // seconds and then given half a second more before its contents are read.
            for (int i = 0; i < 100 && !File.Exists(antivirus); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);
            Assert.Equal("antivirus", File.ReadAllText(antivirus));
            // Casting to short keeps the low 16 bits of the message type, the part that is
            // compared with the method number.
            Assert.DoesNotContain(agent.received.Concat(second.received), r => (short)r.type == (short)AgentService.Method.NewAgentAvailable);
        }
    }

    [Fact]
    public void AForwardWithAggregateHoldsEachAgentsReplyAndAFailureForAnUnknownAgent()
    {
        Loopback.Agent first = ConnectedAgent(), second = ConnectedAgent();
        string unknown = Guid.NewGuid().ToString();
        // The unknown id sits between the two real ones, which shows that results keep the
        // destinations' order and that one failure does not stop the others.
        ForwardMessage forward = new ForwardMessage { aggregateResult = true, destinations = new List<string> { first.id.ToString(), unknown, second.id.ToString() } };
        forward.wrappedMessage = new Message { type = (3 << 16) | 1, data = new byte[] { 5, 6 } };

        ResultsList results = Loopback.Data<ResultsList>(integrator.Send(Loopback.Request(8, 1, tag, forward)));

        Assert.Equal(new[] { first.id.ToString(), unknown, second.id.ToString() }, results.results.Select(r => r.name));
        Assert.Equal(new byte[] { 5, 6 }, results.results[0].content);
        // Each real agent echoes the wrapped data back, and the unknown id's slot holds
        // InternalError.
        Assert.Equal((int)AgentError.InternalError, results.results[1].errorCode);
        Assert.Equal(new byte[] { 5, 6 }, results.results[2].content);

        // Without aggregation and with no destinations, the reply is the bare echoed data instead
        // of a ResultsList.
        forward.aggregateResult = false;
        forward.destinations = null;
        Assert.Equal(new byte[] { 5, 6 }, integrator.Send(Loopback.Request(8, 1, tag, forward)).data);
    }

    [Fact]
    public void NewSettingsReachConnectedAgents()
    {
        Loopback.Agent agent = ConnectedAgent();

        // Method 2 on the controller service is expected to push an UpdateAgentSettings with the
        // same policy and settings ids to the connected agent.
        Send(ServiceId.Controller, 2, new NewSettingsParameters { policyId = "policy", settingsId = 7 });

        UpdateSettings update = ProtoBufDataSerializer.Deserialize<UpdateSettings>(agent.Next(AgentService.Method.UpdateAgentSettings).data);
        Assert.Equal("policy", update.policyId);
        Assert.Equal(7, update.settingsId);
    }

    [Fact]
    public void CollectLogsAnswersWithTheLogFolderZipped()
    {
        ResultsList results = Loopback.Data<ResultsList>(Send(ServiceId.ControllerDebug, (int)DebugServiceMethod.CollectLogs, new AgentID()));

        // The single result is marked archived, and its content is a zip whose entries include
        // controller.log.
        Assert.True(results.results.Single().archived);
        using (ZipArchive zip = new ZipArchive(new MemoryStream(results.results.Single().content)))
            Assert.Contains("controller.log", zip.Entries.Select(e => e.FullName));
    }

    [Fact]
    public void TheDebugLevelSetIsTheOneGot()
    {
        // Log.Level is static, so it is read first and restored before the assertion, which keeps
        // later tests from being left at level 2.
        int level = Log.Level;
        Send(ServiceId.ControllerDebug, (int)DebugServiceMethod.SetDebugSeverityLevel, new DebugSeverityLevel { level = 2 });
        DebugSeverityLevel got = Loopback.Data<DebugSeverityLevel>(Send(ServiceId.ControllerDebug, (int)DebugServiceMethod.GetDebugSeverityLevel, new AgentID()));
        Log.Level = level;
        Assert.Equal(2, got.level);
    }

    [Fact]
    public void InstallThenUninstallGiveTheSameAgentIdAndBadCredentialsFail()
    {
        // Install and Uninstall with the same parameters must return the same agent id,
        // GetAgentInfo must then report version 0, and a changed password must make Install fail
        // with InternalError.
        DeploymentParameters deployment = new DeploymentParameters { computerName = "WS-BOB", user = @"CORP\administrator", password = "Adm1n!" };

        string installed = Loopback.Data<AgentID>(Send(ServiceId.Deployment, (int)DeploymentMethod.Install, deployment)).id;
        string uninstalled = Loopback.Data<AgentID>(Send(ServiceId.Deployment, (int)DeploymentMethod.Uninstall, deployment)).id;

        Assert.Equal(installed, uninstalled);
        Assert.Equal(0, Loopback.Data<AgentInfo>(Send(ServiceId.Deployment, (int)DeploymentMethod.GetAgentInfo, deployment)).version);
        deployment.password = "wrong";
        Assert.Equal((int)AgentError.InternalError, Loopback.Error(Send(ServiceId.Deployment, (int)DeploymentMethod.Install, deployment)).errorCode);
    }

    [Fact]
    public void DiscoveryDropsComputersNotSeenSinceLastLogon()
    {
        // ToOADate passes lastLogon as an OLE Automation date, a double counting days; the test
        // expects exactly two named computers back, in a fixed order.
        DiscoveryParameters discovery = new DiscoveryParameters { user = "administrator", password = "Adm1n!", lastLogon = new DateTime(2026, 12, 1).ToOADate() };

        Computers computers = Loopback.Data<Computers>(Send(ServiceId.ComputersDiscovery, (int)ComputerDiscoveryMethod.StartDiscovery, discovery));

        Assert.Equal(new[] { "WS-ALICE", "SRV-FILES" }, computers.computer.Select(c => c.name));
    }

    [Fact]
    public void UserSearchHonoursPatternAndMaxResults()
    {
        // The same pattern with maxResults 10 and then 1 must return two users, and then only the
        // first of them.
        Users all = Loopback.Data<Users>(Send(ServiceId.SearchForUser, 1, new SearchForUserParameters { searchPattern = "al*", maxResults = 10 }));
        Users one = Loopback.Data<Users>(Send(ServiceId.SearchForUser, 1, new SearchForUserParameters { searchPattern = "al*", maxResults = 1 }));

        Assert.Equal(new[] { "alice", "albert" }, all.users.Select(u => u.name));
        Assert.Equal(new[] { "alice" }, one.users.Select(u => u.name));
    }

    [Fact]
    public void CheckProxyServerConnectionWithNothingListeningIsASendingFailure()
    {
        // With nothing listening, method 3 on the controller service is expected to fail with
        // SendingRequestFailed.
        ErrorInformation error = Loopback.Error(Send(ServiceId.Controller, 3, new AgentID()));

        Assert.Equal((int)ControllerErrorCode.SendingRequestFailed, error.errorCode);
    }
    [Fact]
    public void ConfigChangeIsSavedInTheSettings()
    {
        // The location and credentials are expected to be saved with the password encrypted, so
        // Settings.Load reads them back and Decrypt recovers the plain value.
        Send(ServiceId.ConfigChange, (int)ConfigChangeMethod.NotifyConfigChaged, new ConfigChangeMessage { locationPath = @"\\server\config", user = "u", password = "p" });

        ConfigLocation saved = Settings.Load(crmiIni).ConfigLocation;
        Assert.Equal(@"\\server\config", saved.locationPath);
        Assert.Equal("p", AgentFramework.Security.Decrypt(saved.password));
        // The NewController service must still answer with the same controller id after the
        // change.
        Assert.Equal(settings.ID, Loopback.Data<ControllerId>(Send(ServiceId.NewController, 1, new AgentID())).id);
    }

    [Fact]
    public void AgentsGetTheControllersCommunicationSettingsAndInstaller()
    {
        AgentCommunicationSettings communication = Loopback.Data<AgentCommunicationSettings>(Send(ServiceId.Controller, 4, new AgentID()));
        // Method 4 returns the agent-facing server address and user from the agent comm settings.
        Assert.Equal("127.0.0.1:8091", communication.serverAddress);
        Assert.Equal(settings.AgentComm.controller.user, communication.serverUser);

        // CONTROLLER_HOME is set to this test's home while method 5 runs and is cleared
        // afterwards, so later tests do not see it.
        Environment.SetEnvironmentVariable("CONTROLLER_HOME", crmiIni.Path());
        File.WriteAllText(Path.Combine(crmiIni.Path(), "Agent", "OneGuardAgent.msi"), "installer");
        // The versions file lists type -1 with its file name and version, and method 5 must return
        // that version together with the file's bytes.
        File.WriteAllText(Path.Combine(crmiIni.Path(), "Agent", "agentsVersions.xml"),
            "<Configuration><Agent Type=\"-1\"><FileName>OneGuardAgent.msi</FileName><Version>2.0.0.0</Version><Checksum>abc</Checksum></Agent></Configuration>");
        AgentInstallerResponse installer = Loopback.Data<AgentInstallerResponse>(Send(ServiceId.Controller, 5, new AgentID()));
        Environment.SetEnvironmentVariable("CONTROLLER_HOME", null);

        Assert.Equal("2.0.0.0", installer.InstallerVersion);
        Assert.Equal("installer", System.Text.Encoding.UTF8.GetString(installer.InstallerData));
    }

    [Fact]
    public void AnUninstallingAgentIsNoLongerConnected()
    {
        Loopback.Agent agent = ConnectedAgent();
        ForwardMessage forward = new ForwardMessage { wrappedMessage = new Message { type = (3 << 16) | 1, data = new byte[] { 1 } } };
        // Before the status change, a plain forward reaches the agent and comes back with its
        // data.
        Assert.Equal(new byte[] { 1 }, integrator.Send(Loopback.Request(8, 1, tag, forward)).data);

        // Service 6, method 1 reports the agent as uninstalling over the agent-side connection,
        // and afterwards the same forward must fail with InternalError.
        agent.Send(Loopback.Request(6, 1, settings.AgentComm.controller.communicationId,
            new AgentStatusChanged { agentId = agent.id.ToString(), status = AgentStatusChanged.AgentStatus.Uninstalling }));

        Assert.Equal((int)AgentError.InternalError, Loopback.Error(integrator.Send(Loopback.Request(8, 1, tag, forward))).errorCode);
    }
}

/*
 * Tests AgentsDownload against a loopback CDN served at the settings' agent server URL, starting
 * from a home folder that already holds an older type 2 package with its recorded version and
 * checksum. Each test publishes packages on the CDN and calls DownloadAgents through a fresh
 * WebClient. It then checks the per-type results, the bytes on disk and the version read back
 * through GetLocalAgentsVersions. xUnit builds a new fixture for each test and disposes the CDN
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using AgentController;
using ControllerServiceInterop;
using Xunit;

/// <summary>
/// AgentsDownload as it is, against a loopback CDN.
/// </summary>
public class AgentsDownloadTests : IDisposable
{
    private readonly CrmiIni crmiIni;
    private readonly Settings settings;
    private readonly Loopback.Cdn cdn;
    private readonly AgentsDownload download;
    private readonly string localPackage;

    public AgentsDownloadTests()
    {
        // CreateHome returns the settings and, through the out parameter, the CrmiIni whose Path()
        // is the home folder that every file check below resolves against.
        settings = Loopback.CreateHome(out crmiIni);
        cdn = new Loopback.Cdn(settings.AgentsServerURL);
        // The repository and version store are built from the same settings and CrmiIni, so
        // downloads are looked for in the same Agent folder that localPackage points at.
        download = new AgentsDownload(crmiIni, new Branding(), new AgentsRepository(settings), new AgentsVersions(crmiIni));
        localPackage = Path.Combine(crmiIni.Path(), "Agent", "av.msi");
        File.WriteAllText(localPackage, "old package");
        AgentsVersions local = new AgentsVersions(crmiIni);
        local.SetAgentVersion(new AgentVersion { type = 2, fileName = "av.msi", version = "1.0.0.0", checksum = Loopback.Cdn.Sha1("old package") });
        local.Save();
    }

    public void Dispose()
    {
        cdn.Dispose();
    }

    /// <summary>
    /// Only the type of each requested AgentVersion is set, and the WebClient is disposed once
    /// DownloadAgents returns; the tests expect one result per requested type, in request order.
    /// </summary>
    private List<AgentVersionResult> Download(params int[] types)
    {
        using (WebClient webClient = new WebClient())
            return download.DownloadAgents(webClient, types.Select(t => new AgentVersion { type = t }).ToList());
    }

    [Fact]
    public void ANewerPackageReplacesTheLocalOneAndItsVersionIsSaved()
    {
        cdn.Publish(2, "av.msi", "1.1.0.0", "new package");

        AgentVersionResult result = Download(2).Single();

        Assert.Equal(0, result.error);
        Assert.Equal("new package", File.ReadAllText(localPackage));
        Assert.Equal("1.1.0.0", download.GetLocalAgentVersion(2, download.GetLocalAgentsVersions()).version);

        // The second publish uses a different file name, so the saved entry's fileName is used to
        // find the new package instead of localPackage.
        cdn.Publish(2, "Antivirus.msi", "1.2.0.0", "newer package");
        Assert.Equal(0, Download(2).Single().error);
        AgentVersion saved = download.GetLocalAgentVersion(2, download.GetLocalAgentsVersions());
        Assert.Equal("1.2.0.0", saved.version);
        Assert.Equal("newer package", File.ReadAllText(Path.Combine(crmiIni.Path(), "Agent", saved.fileName)));
    }

    [Fact]
    public void AChecksumThatDoesNotMatchKeepsTheLocalPackage()
    {
        // The fifth argument advertises the checksum of other text, so the downloaded bytes cannot
        // match it and the old file and version must stay.
        cdn.Publish(2, "av.msi", "1.1.0.0", "new package", Loopback.Cdn.Sha1("other"));

        AgentVersionResult result = Download(2).Single();

        Assert.NotEqual(0, result.error);
        Assert.Equal("old package", File.ReadAllText(localPackage));
        Assert.Equal("1.0.0.0", download.GetLocalAgentVersion(2, download.GetLocalAgentsVersions()).version);
    }

    [Fact]
    public void ATypeTheServerDoesNotListIsAnInvalidArgument()
    {
        cdn.Publish(2, "av.msi", "1.1.0.0", "new package");

        // Type 3 was never published; the test expects this fixed error code instead of a download
        // failure.
        Assert.Equal(-2147024809, Download(3).Single().error);
    }

    [Fact]
    public void ACdnThatDoesNotAnswerFailsEveryAgentAndIsNotAskedAgainForAMinute()
    {
        // Disposing the CDN first leaves nothing answering at the server URL.
        cdn.Dispose();

        List<AgentVersionResult> first = Download(-1, 2);
        List<AgentVersionResult> second = Download(-1, 2);

        Assert.Equal(new[] { -1, 2 }, first.Select(r => r.type));
        // The first pass reports WebException's default HResult for both types and the second a
        // plain Exception's, which is how the test tells that the CDN was not asked again.
        Assert.All(first, r => Assert.Equal(new WebException().HResult, r.error));
        Assert.All(second, r => Assert.Equal(new Exception().HResult, r.error));
    }

    [Fact]
    public void RequiredVersionsAreTheInstallerAndTheTypesConnectedAgentsHave()
    {
        ConnectedAgentInfo agent = new ConnectedAgentInfo { id = Guid.NewGuid() };
        agent.SubagentsVersions[2] = "1.0.0.0";

        // Of types -1, 1, 2 and 3, only -1 and the type 2 that the connected agent reports are
        // expected back, in that order, with type 2 carrying that agent's version.
        List<AgentVersion> required = download.GetRequiredAgentsVersions(new List<int> { -1, 1, 2, 3 },
            new Dictionary<Guid, ConnectedAgentInfo> { { agent.id, agent } });

        Assert.Equal(new[] { -1, 2 }, required.Select(r => r.type));
        Assert.Equal("1.0.0.0", required[1].version);
    }
}

/*
 * Tests the helpers that read a message's type word, and the ones that copy and zip a log folder.
 * A type packs a service id above a method id. A folder is copied in as a named subfolder of the
 * destination.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using AgentController;
using HttpComm;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ServiceAndMethodTextNameKnownIdsAndNumberUnknownOnes()
    {
        // Service 1 goes in the high 16 bits and method 11 in the low. Ids with no name come back
        // as their decimal number.
        Message known = new Message { type = (1 << 16) | 11 };
        Message unknown = new Message { type = (9 << 16) | 99 };
        Assert.Equal("AgentOperations", known.ServiceText());
        Assert.Equal("GetAgentMSIVersion", known.MethodText());
        Assert.Equal("9", unknown.ServiceText());
        Assert.Equal("99", unknown.MethodText());
    }

    [Fact]
    public void TypeSplitsIntoServiceAndMethodWithHighMethodIdsNegative()
    {
        // 0x00088001 splits into 0x0008 = 8 above and 0x8001 below. Read as a signed 16-bit value,
        // 0x8001 is 32769 - 65536 = -32767.
        Assert.Equal(8, IntegratorClient.GetServiceId(0x00088001));
        Assert.Equal(-32767, IntegratorClient.GetMethodId(0x00088001));
    }

    [Fact]
    public void CopyMergesAFolderIntoAnExistingOneAndZipKeepsItsContentsAtTheRoot()
    {
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string source = Path.Combine(root, "Logs");
        Directory.CreateDirectory(Path.Combine(source, "old"));
        File.WriteAllText(Path.Combine(source, "controller.log"), "new");
        File.WriteAllText(Path.Combine(source, "old", "agent.log"), "agent");
        string destination = Path.Combine(root, "copy");
        Directory.CreateDirectory(Path.Combine(destination, "Logs"));
        File.WriteAllText(Path.Combine(destination, "Logs", "controller.log"), "stale");
        File.WriteAllText(Path.Combine(destination, "Logs", "kept.log"), "kept");

        // The source lands as destination/Logs. Its controller.log replaces the stale one,
        // old/agent.log is added, and kept.log, which only the destination had, survives.
        Folder.Copy(source, destination);

        Assert.Equal("new", File.ReadAllText(Path.Combine(destination, "Logs", "controller.log")));
        Assert.Equal("agent", File.ReadAllText(Path.Combine(destination, "Logs", "old", "agent.log")));
        Assert.True(File.Exists(Path.Combine(destination, "Logs", "kept.log")));

        string zip = Path.Combine(root, "logs.zip");
        Folder.CompressDirectory(source, zip);
        // Entry names are relative to the source folder. Backslashes are turned into slashes so
        // the check holds whichever separator the archive used.
        using (ZipArchive archive = ZipFile.OpenRead(zip))
            Assert.Equal(new[] { "controller.log", "old/agent.log" }, archive.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n));
        Directory.Delete(root, true);
    }
}

/*
 * Names where agent packages are fetched from and where they are stored, and keeps the list of
 * locally held package versions in an XML file. AgentsVersions loads the file when it is built and
 * again on Reload. SetAgentVersion changes only the list in memory, so Save must follow for the
 * change to reach disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ControllerServiceInterop
{
    /// <summary>
    /// One package per agent type, with -1 for the installer. fileName is relative to the local
    /// repository folder and is what GetAgentMSI opens.
    /// </summary>
    public class AgentVersion
    {
        public int type;
        public string fileName;
        public string version;
        public string checksum;
    }

    /// <summary>
    /// Where the agent packages come from (the agents CDN) and where they are kept (under the home).
    /// </summary>
    public class AgentsRepository : SettingsSection
    {
        public AgentsRepository(Settings settings) : base(settings)
        {
        }

        public string GetServerURL()
        {
            return settings.AgentsServerURL;
        }

        public string GetLocalPath()
        {
            return settings.AgentsLocalPath;
        }
    }

    /// <summary>
    /// The versions of the packages kept, in DataDir's agentsVersions.xml:
    /// Configuration/Agent[@Type] with FileName, Version and Checksum.
    /// </summary>
    public class AgentsVersions
    {
        private readonly string fileName;
        private List<AgentVersion> versions = new List<AgentVersion>();

        public AgentsVersions(CrmiIni crmiIni)
        {
            fileName = Path.Combine(crmiIni.DataDir(), "agentsVersions.xml");
            Reload();
        }

        public void Reload()
        {
            // A missing file gives an empty list. A present Agent element without a Type attribute
            // makes the int cast throw, while missing child elements read as null.
            versions = !File.Exists(fileName) ? new List<AgentVersion>() : XDocument.Load(fileName).Root.Elements("Agent")
                .Select(a => new AgentVersion
                {
                    type = (int)a.Attribute("Type"),
                    fileName = (string)a.Element("FileName"),
                    version = (string)a.Element("Version"),
                    checksum = (string)a.Element("Checksum")
                }).ToList();
        }

        public List<AgentVersion> GetAgentsVersions()
        {
            // The live list is returned, not a copy: callers see later SetAgentVersion changes but
            // keep the old list after a Reload.
            return versions;
        }

        public void SetAgentVersion(AgentVersion agentVersion)
        {
            // Any entry of the same type is replaced, so the type appears at most once after this
            // call.
            versions.RemoveAll(v => v.type == agentVersion.type);
            versions.Add(agentVersion);
        }

        public void Save()
        {
            new XDocument(new XElement("Configuration", versions.Select(v => new XElement("Agent",
                new XAttribute("Type", v.type),
                new XElement("FileName", v.fileName),
                new XElement("Version", v.version),
                new XElement("Checksum", v.checksum))))).Save(fileName);
        }
    }
}

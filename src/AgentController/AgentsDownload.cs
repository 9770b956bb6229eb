/*
 * Keeps a local folder of agent installer files in step with a remote server. DownloadAgents
 * fetches the server's agentsVersions.xml and compares, per requested type, the server version
 * with the one in the local agentsVersions record. When an update is needed it downloads the newer
 * file, verifies its checksum, moves it into place, and records and saves the new entry. Download
 * failures that are WebExceptions are remembered per URL in persistedErrors, and
 * DownloadFromServer refuses such a URL for about a minute. The other methods parse version XML
 * into a type-keyed dictionary and pick the local versions that connected agents need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ControllerServiceInterop;
using AgentFramework;
using System.Net;
using System.Linq;

namespace AgentController
{
    /// <summary>
    /// error is 0 after a download, the exception's HResult on failure, and stays null when the
    /// server entry needed no download.
    /// </summary>
    class AgentVersionResult : AgentVersion
    {
        public int? error;
    }

    public class ServerError
    {
        public Int32 HTTPCode { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The URL counts as down until this moment, which the constructor sets one minute after
        /// creation.
        /// </summary>
        public DateTime LifeTime { get; set; }

        public ServerError()
        {
            LifeTime = DateTime.Now + TimeSpan.FromMinutes(1);
        }
    }

    static class AgentsDownloadUtility
    {
        /// <summary>
        /// Throws without any network access while an unexpired entry exists for exactly this
        /// address. A successful download removes the entry. A failed download throws and leaves
        /// the dictionary unchanged; callers record failures.
        /// </summary>
        public static void DownloadFromServer(this WebClient webClient, string address, string fileName, Dictionary<string, ServerError> persistedErrors)
        {

            if (persistedErrors.ContainsKey(address) && (DateTime.Now < persistedErrors[address].LifeTime))
            {
                throw new Exception("CDN Server is down: " + persistedErrors[address].Message);
            }

            webClient.DownloadFile(address, fileName);

            if (persistedErrors.ContainsKey(address))
            {
                persistedErrors.Remove(address);
            }
        }
    }

    class AgentsDownload
    {
        ControllerServiceInterop.CrmiIni crmiIni;
        ControllerServiceInterop.Branding branding;
        ControllerServiceInterop.AgentsRepository agentsRepository;
        /// <summary>
        /// The local record of installed agent versions; it is reloaded before comparing and saved
        /// after each successful download.
        /// </summary>
        ControllerServiceInterop.AgentsVersions agentsVersions;

        private Log log = new Log("AgentsDownload");
        /// <summary>
        /// Keyed by full download URL and shared by all DownloadAgents calls on this instance.
        /// </summary>
        private Dictionary<string, ServerError> persistedErrors = new Dictionary<string, ServerError>();

        public string agentsVersionsFileName = "agentsVersions.xml";

        public AgentsDownload(ControllerServiceInterop.CrmiIni crmiIni, ControllerServiceInterop.Branding branding, ControllerServiceInterop.AgentsRepository agentsRepository, ControllerServiceInterop.AgentsVersions agentsVersions)
        {
            this.crmiIni = crmiIni;
            this.branding = branding;
            this.agentsRepository = agentsRepository;
            this.agentsVersions = agentsVersions;
        }

        /// <summary>
        /// A missing file or a length mismatch returns false without reading anything; otherwise
        /// both MD5 digests are compared byte by byte.
        /// </summary>
        static bool EqualFiles_Hash(FileInfo first, FileInfo second)
        {
            if (!first.Exists || !second.Exists || (first.Length != second.Length))
                return false;
            using (FileStream firstFile = first.OpenRead())
            using (FileStream secondFile = second.OpenRead())
            {
                byte[] firstHash = System.Security.Cryptography.MD5.Create().ComputeHash(firstFile);
                byte[] secondHash = System.Security.Cryptography.MD5.Create().ComputeHash(secondFile);

                for (int i = 0; i < firstHash.Length; i++)
                {
                    if (firstHash[i] != secondHash[i])
                        return false;
                }

                return true;
            }
        }

        public List<AgentVersionResult> DownloadAgents(WebClient webClient, List<AgentVersion> requestedAgents)
        {
            // Tracks the last URL attempted, so a WebException is recorded against the URL that
            // actually failed.
            string downloadURL = "";
            List<AgentVersionResult> result = new List<AgentVersionResult>();
            // A null or empty request yields an empty list, not an error entry per agent.
            if (requestedAgents == null || requestedAgents.Count == 0)
            {
                log.Info("DownloadAgents: invalid parameter.");
                return result;
            }
            try
            {
                log.Info("Download requested agents: " + string.Join(",", requestedAgents.Select(a => a.type.ToString()).ToList()));

                string serverURL = agentsRepository.GetServerURL();
                string localFolder = Path.Combine(crmiIni.Path(), agentsRepository.GetLocalPath());

                // Path.Combine joins with a backslash, and Uri turns it into a forward slash for
                // http URLs before AbsoluteUri is taken.
                string downloadVersionsURL = new Uri(Path.Combine(serverURL, agentsVersionsFileName)).AbsoluteUri;
                string localVersionsTemp = Path.Combine(localFolder, agentsVersionsFileName);
                // Any copy from an earlier run is removed before downloading.
                if (File.Exists(localVersionsTemp))
                {
                    File.Delete(localVersionsTemp);
                }
                log.Info("Download File from {0} to {1}.", downloadVersionsURL, localVersionsTemp);
                downloadURL = downloadVersionsURL;
                webClient.DownloadFromServer(downloadVersionsURL, localVersionsTemp, persistedErrors);

                // These cache settings are set after the versions file is fetched, so they apply
                // to the installer downloads that follow and stay on the WebClient.
                webClient.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                webClient.Headers.Add("Cache-Control", "no-cache");

                // Yields an empty dictionary if the file is missing, in which case every requested
                // type takes the not-on-server branch.
                Dictionary<int, ControllerServiceInterop.AgentVersion> tempAgentVersions = GetAgentsVersionsFromFile(localVersionsTemp);

                // Reloaded so the comparison uses the currently saved local state.
                agentsVersions.Reload();
                List<ControllerServiceInterop.AgentVersion> localVersions = agentsVersions.GetAgentsVersions();

                foreach (AgentVersion requestedAgent in requestedAgents)
                {
                    AgentVersionResult agent = new AgentVersionResult();
                    // A failure for one agent is caught here, so the remaining agents are still
                    // processed and each still gets a result.
                    try
                    {
                        if (tempAgentVersions.ContainsKey(requestedAgent.type))
                        {
                            agent.type = tempAgentVersions[requestedAgent.type].type;
                            agent.fileName = tempAgentVersions[requestedAgent.type].fileName;
                            agent.version = tempAgentVersions[requestedAgent.type].version;
                            agent.checksum = tempAgentVersions[requestedAgent.type].checksum;

                            // requestedVersion is only logged; it plays no part in the decision.
                            Version requestedVersion = null;
                            Version.TryParse(requestedAgent.version, out requestedVersion);

                            Version serverVersion = null;
                            if (tempAgentVersions.ContainsKey(requestedAgent.type))
                                Version.TryParse(tempAgentVersions[requestedAgent.type].version, out serverVersion);

                            Version localVersion = null;
                            int localIndex = localVersions.FindIndex(av => av.type.Equals(requestedAgent.type));
                            if (localIndex != -1)
                                Version.TryParse(localVersions[localIndex].version, out localVersion);

                            log.Info("Requested agent version={0}, local agent version={1}, server agent version={2}", requestedVersion, localVersion, serverVersion);

                            // An update is downloaded when there is no parsable local version or
                            // when the server version is strictly newer. Example: local 1.2.0 and
                            // server 1.3.0 downloads; local 1.3.0 and server 1.3.0 skips with
                            // error left null; an unparsable server version with a local one
                            // present also skips.
                            if (localVersion == null || (serverVersion != null && serverVersion > localVersion))
                            {
                                string downloadFileURL = new Uri(Path.Combine(serverURL, tempAgentVersions[requestedAgent.type].fileName)).AbsoluteUri;

                                // The download goes to a "_CDN"-suffixed temp file in the same
                                // folder, so the live file is touched only after the checksum
                                // passes.
                                string tempFileName = tempAgentVersions[requestedAgent.type].fileName + "_CDN";
                                string fileTempPath = Path.Combine(localFolder, tempFileName);
                                log.Info("Download file from {0} to {1}.", downloadFileURL, fileTempPath);
                                downloadURL = downloadFileURL;
                                webClient.DownloadFromServer(downloadFileURL, fileTempPath, persistedErrors);

                                // The server's checksum is compared case-insensitively with the
                                // hex SHA-1 from Checksum. On a mismatch the exception leaves the
                                // temp file in place and the agent's error gets its HResult.
                                string checksum = Checksum.GetFileChecksum(crmiIni.Path(), fileTempPath);
                                log.Info("Checksum expected={0}, actual={1}", tempAgentVersions[requestedAgent.type].checksum, checksum);
                                if (!tempAgentVersions[requestedAgent.type].checksum.Equals(checksum, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    throw new Exception(string.Format("Checksum failed.", requestedAgent.type));
                                }

                                string version = tempAgentVersions[requestedAgent.type].version;
                                // The server's file name is the default target; when a local entry
                                // exists, that entry's file name is the one that gets overwritten.
                                string destLocalFilePath = Path.Combine(localFolder, tempAgentVersions[requestedAgent.type].fileName);
                                if (localVersion != null)
                                {
                                    destLocalFilePath = Path.Combine(localFolder, localVersions[localIndex].fileName);
                                    // If the contents are identical, the local version string is
                                    // kept in the record instead of the server's.
                                    if (EqualFiles_Hash(new FileInfo(destLocalFilePath), new FileInfo(fileTempPath)))
                                    {
                                        log.Info("Downloaded file {0} is the same with local file {1}.", fileTempPath, destLocalFilePath);
                                        if (localVersion != null)
                                            version = localVersion.ToString();
                                        else if (requestedAgent.version != null)
                                            version = requestedAgent.version;
                                    }
                                }

                                // File.Move throws when the target exists, so the old file is
                                // deleted first.
                                if (File.Exists(destLocalFilePath))
                                {
                                    File.Delete(destLocalFilePath);
                                }
                                File.Move(fileTempPath, destLocalFilePath);

                                // The saved entry takes the target's file name, the server's type
                                // and checksum, and the version chosen above; it is saved per
                                // agent.
                                AgentVersion av = new AgentVersion
                                {
                                    fileName = Path.GetFileName(destLocalFilePath),
                                    type = tempAgentVersions[requestedAgent.type].type,
                                    version = version,
                                    checksum = tempAgentVersions[requestedAgent.type].checksum
                                };
                                agentsVersions.SetAgentVersion(av);
                                agentsVersions.Save();

                                agent.error = 0;
                            }
                        }
                        else
                        {
                            log.Info("Agent {0} doesn't exists in file {1}.", requestedAgent.type, downloadVersionsURL);
                            agent.error = -2147024809;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Get requested agent {0} failed: {1}", requestedAgent.type, ex.Message);
                        // Only WebExceptions block the URL; a checksum or file error does not.
                        if (ex is WebException)
                            persistedErrors[downloadURL] = new ServerError() { Message = ex.Message };
                        agent.error = ex.HResult;
                    }

                    result.Add(agent);
                }
            }
            catch (Exception ex)
            {
                // Reached by failures before the per-agent loop, such as the versions-file
                // download or parse. Every requested agent is then reported with its requested
                // fields and the same HResult.
                if (ex is WebException)
                {
                    WebException webException = (WebException)ex;
                    persistedErrors[downloadURL] = new ServerError()
                    {
                        Message = webException.Message
                    };
                }
                log.Error(ex.ToString());

                foreach (AgentVersion requestedAgent in requestedAgents)
                {
                    AgentVersionResult agentResult = new AgentVersionResult();
                    agentResult.type = requestedAgent.type;
                    agentResult.fileName = requestedAgent.fileName;
                    agentResult.version = requestedAgent.version;
                    agentResult.checksum = requestedAgent.checksum;
                    agentResult.error = ex.HResult;

                    result.Add(agentResult);
                }
            }
            return result;
        }

        /// <summary>
        /// Always returns an object with type set; version, fileName and checksum stay null when
        /// the type has no local entry.
        /// </summary>
        public AgentVersion GetLocalAgentVersion(int agentType, Dictionary<int, AgentVersion> localAgentsVersions)
        {
            AgentVersion av = new AgentVersion();
            av.type = agentType;
            if (localAgentsVersions.ContainsKey(agentType))
            {
                av.version = localAgentsVersions[agentType].version;
                av.fileName = localAgentsVersions[agentType].fileName;
                av.checksum = localAgentsVersions[agentType].checksum;
            }
            return av;
        }

        public Dictionary<int, AgentVersion> GetLocalAgentsVersions()
        {
            // Reads the copy in DataDir, not the repository folder that DownloadAgents updates.
            string file = Path.Combine(crmiIni.DataDir(), agentsVersionsFileName);
            return GetAgentsVersionsFromFile(file);
        }

        /// <summary>
        /// Type -1 is always included; other types only when some connected agent lists that type
        /// in its SubagentsVersions. The local file is read again for each included type.
        /// </summary>
        public List<AgentVersion> GetRequiredAgentsVersions(List<int> requestedAgentsTypes, Dictionary<Guid, ConnectedAgentInfo> connectedAgents)
        {
            List<AgentVersion> requiredVersions = new List<AgentVersion>();
            foreach (int agentType in requestedAgentsTypes)
            {
                bool notSubagent = false;
                bool subagent = false;

                notSubagent = agentType == -1;
                if (!notSubagent)
                    subagent = connectedAgents.Where(entry => entry.Value.SubagentsVersions.Where(s => s.Key == agentType).Count() > 0).Count() > 0 ;

                if (notSubagent || subagent)
                {
                    requiredVersions.Add(GetLocalAgentVersion(agentType, GetLocalAgentsVersions()));
                }
            }

            return requiredVersions;
        }

        /// <summary>
        /// Each /Configuration/Agent node needs a Type attribute and FileName, Version and Checksum
        /// children. A node that lacks one, or that repeats a Type (Dictionary.Add throws), is
        /// logged and skipped, so the first occurrence wins.
        /// </summary>
        public Dictionary<int, AgentVersion> GetAgentsVersionsFromFile(string file)
        {
            Dictionary<int, AgentVersion> returnAgentsVersions = new Dictionary<int, AgentVersion>();
            if (!File.Exists(file))
            {
                return returnAgentsVersions;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external references in the document are not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);
            XmlNodeList nodeList = xmlDoc.DocumentElement.SelectNodes("/Configuration/Agent");

            foreach (XmlNode node in nodeList)
            {
                try
                {
                    AgentVersion av = new AgentVersion();
                    av.type = Convert.ToInt32(node.Attributes["Type"].Value);
                    av.fileName = node.SelectSingleNode("FileName").InnerText;
                    av.version = node.SelectSingleNode("Version").InnerText;
                    av.checksum = node.SelectSingleNode("Checksum").InnerText;

                    returnAgentsVersions.Add(av.type, av);
                }
                catch (Exception ex)
                {
                    log.Error("Get AgentsVersions from file {0} failed for node {1}; reason={2}", file, node, ex.Message);
                }
            }
            return returnAgentsVersions;
        }
    }
}

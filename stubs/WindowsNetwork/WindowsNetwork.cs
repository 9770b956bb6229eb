// Stand-in for the Windows network the controller works on (remote agent deployment over the admin
// share, the computer browser's discovery, and Active Directory's user search), none of which
// exists on this host. It works over one plain data file of computers and users (network.txt):
// the credentials given must be a user's of that file, deployment keeps its agents in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ControllerServiceInterop;

namespace WindowsNetwork
{
    public class Network
    {
        private class Agent
        {
            public string id;
            public string version;
        }

        private readonly List<ComputerInfo> computers = new List<ComputerInfo>();
        private readonly List<UserSearcher.UserInfo> users = new List<UserSearcher.UserInfo>();
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Agent> agents = new Dictionary<string, Agent>(StringComparer.OrdinalIgnoreCase);
        private readonly Func<string> installerVersion;

        /// <param name="installerVersion">the version of the installer package that Install puts on a computer</param>
        public Network(string dataFile, Func<string> installerVersion)
        {
            this.installerVersion = installerVersion;
            foreach (string[] f in File.ReadAllLines(dataFile).Where(l => !l.StartsWith("#") && l.Trim() != "").Select(l => l.Split('|')))
            {
                if (f[0] == "computer")
                    computers.Add(new ComputerInfo
                    {
                        name = f[1], type = int.Parse(f[2]), operatingSystem = int.Parse(f[3]), osVersion = f[4], servicePack = f[5],
                        lastLogon = DateTime.ParseExact(f[6], "yyyy-MM-dd", CultureInfo.InvariantCulture).ToOADate()
                    });
                else
                {
                    users.Add(new UserSearcher.UserInfo
                    {
                        Name = f[1], DisplayName = f[2], FirstName = f[3], LastName = f[4], Description = f[5], Domain = f[6],
                        IsGroup = bool.Parse(f[7]), SID = f[8], Guid = f[9]
                    });
                    if (!bool.Parse(f[7]))
                        passwords[f[1]] = f[10];
                }
            }
        }

        public void Install(string computer, string user, string password, out string agentID)
        {
            lock (agents)
            {
                Agent agent = AgentOf(computer, user, password, false) ?? new Agent { id = Guid.NewGuid().ToString() };
                agent.version = installerVersion();
                agents[computer] = agent;
                agentID = agent.id;
            }
        }

        public void Uninstall(string computer, string user, string password, out string agentID)
        {
            lock (agents)
            {
                Agent agent = AgentOf(computer, user, password, true);
                agents.Remove(computer);
                agentID = agent.id;
            }
        }

        /// <summary>
        /// The installed agent's version packed as major, minor, build, revision (16 bits each); 0
        /// when none is installed.
        /// </summary>
        public long GetAgentInfo(string computer, string user, string password)
        {
            lock (agents)
            {
                Agent agent = AgentOf(computer, user, password, false);
                Version version;
                if (agent == null || !Version.TryParse(agent.version, out version))
                    return 0;
                return ((long)version.Major << 48) | ((long)Math.Max(version.Minor, 0) << 32)
                    | ((long)Math.Max(version.Build, 0) << 16) | (long)Math.Max(version.Revision, 0);
            }
        }

        /// <summary>
        /// Releases the computer: its agent is no longer the controller's.
        /// </summary>
        public void SetAsNotControlled(string computer)
        {
            lock (agents)
            {
                Find(computer);
                agents.Remove(computer);
            }
        }

        /// <summary>
        /// The computers that have logged on since lastLogon.
        /// </summary>
        public Tuple<List<ComputerInfo>, DiscoveryResultDetail> StartDiscovery(string user, string password, DateTime lastLogon)
        {
            Authenticate(user, password);
            return Tuple.Create(computers.Where(c => c.lastLogon >= lastLogon.ToOADate()).ToList(), DiscoveryResultDetail.None);
        }

        /// <summary>
        /// Discovery here ends within StartDiscovery, so there is nothing left to stop.
        /// </summary>
        public void StopDiscovery()
        {
        }

        /// <summary>
        /// Users and groups whose name or display name matches the pattern ('*' for any text),
        /// at most maxResults of them.
        /// </summary>
        public List<UserSearcher.UserInfo> SearchForUser(string searchPattern, int maxResults)
        {
            Regex pattern = new Regex("^" + Regex.Escape(searchPattern).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
            return users.Where(u => pattern.IsMatch(u.Name) || pattern.IsMatch(u.DisplayName)).Take(maxResults).ToList();
        }

        private Agent AgentOf(string computer, string user, string password, bool required)
        {
            Authenticate(user, password);
            Find(computer);
            Agent agent;
            if (!agents.TryGetValue(computer, out agent) && required)
                throw new InvalidOperationException("No agent is installed on " + computer);
            return agent;
        }

        private ComputerInfo Find(string computer)
        {
            ComputerInfo found = computers.FirstOrDefault(c => string.Equals(c.name, computer, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                throw new IOException("The network path was not found: " + computer);
            return found;
        }

        /// <summary>
        /// user is NAME or DOMAIN\NAME of a user (not a group) of the data file, with its password.
        /// </summary>
        private void Authenticate(string user, string password)
        {
            string name = (user ?? "").Split('\\').Last();
            string expected;
            if (!passwords.TryGetValue(name, out expected) || expected != password)
                throw new UnauthorizedAccessException("Logon failure: unknown user name or bad password");
        }
    }
}

using System.Collections.Generic;

namespace AgentController
{
    /// <summary>
    /// A connected agent with the versions of its subagents, keyed by agent type.
    /// </summary>
    class ConnectedAgentInfo : ConnectedAgent
    {
        public Dictionary<int, string> SubagentsVersions = new Dictionary<int, string>();
    }
}

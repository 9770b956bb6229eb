/*
 * Holds an agent's id and name as plain public fields.
 */
using System;

namespace AgentController
{
    class ConnectedAgent
    {
        public Guid id;
        public String name;
    }
}

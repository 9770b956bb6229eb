/*
 * Holds a single shared constant, agentCommId, with value 255.
 */
namespace AgentController
{
    class Common
    {
        public const byte agentCommId = 255;
    }
}

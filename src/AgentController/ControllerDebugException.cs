/*
 * Exception for controller debug failures; it carries a ControllerErrorCode and an HResult and
 * passes both straight to the generic base exception.
 */
namespace AgentController
{
    public class ControllerDebugException : AgentFramework.DerivedAgentException<AgentFramework.ControllerErrorCode>
    {
        public ControllerDebugException(AgentFramework.ControllerErrorCode errorCode, int hresult) :
            base(errorCode, hresult)
        {

        }
    }
}

using System;

namespace AgentFramework
{
    /// <summary>
    /// An error that travels back to the caller as ErrorInformation: ErrorCode is the product's own
    /// code and HResult the system error beside it.
    /// </summary>
    public class AgentException : Exception
    {
        public int ErrorCode { get; private set; }

        public AgentException(int errorCode, int hresult) :
            base(string.Format("Error {0} (HRESULT 0x{1:X8})", errorCode, hresult))
        {
            ErrorCode = errorCode;
            HResult = hresult;
        }
    }

    /// <summary>
    /// An AgentException whose code comes from the enum T.
    /// </summary>
    public class DerivedAgentException<T> : AgentException where T : struct, IConvertible
    {
        public DerivedAgentException(T errorCode, int hresult) :
            base(errorCode.ToInt32(null), hresult)
        {
        }
    }

    public enum AgentError
    {
        InternalError = 1
    }

    public enum ControllerErrorCode
    {
        connectionError = 2,
        WebExNameResolutionFailure = 3,
        SendingRequestFailed = 4,
        DebugError = 5
    }

    public enum HResult
    {
        S_OK = 0,
        E_FAIL = unchecked((int)0x80004005)
    }
}

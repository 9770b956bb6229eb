/*
 * Turns the service and method codes packed into a Message's type into readable names, falling
 * back to the raw number when a code is not a member of the matching enum.
 */
using System;
using HttpComm;

namespace AgentController
{
    /// <summary>
    /// Class for a utility Extension function
    /// </summary>
    public static class ControllerServicesHelper
    {
        public static string ServiceText(this Message request)
        {
            string service = "";
            short sCode = IntegratorClient.GetServiceId(request.type);
            // The short is widened to int because Enum.IsDefined throws when the value's type
            // differs from the enum's underlying type; a code with no named member, say 57, comes
            // back as "57".
            if (Enum.IsDefined(typeof(ControllerService), (int)sCode))
            {
                service = ((ControllerService)sCode).ToString();
            }
            else
            {
                service = sCode.ToString();
            }
            return service;
        }
        public static string MethodText(this Message request)
        {
            string method = "";
            short sCode = IntegratorClient.GetMethodId(request.type);
            // Same lookup as ServiceText, but using the method part of the type and
            // ControllerMethods.
            if (Enum.IsDefined(typeof(ControllerMethods), (int)sCode))
            {
                method = ((ControllerMethods)sCode).ToString();
            }
            else
            {
                method = sCode.ToString();
            }
            return method;
        }
    }
}

/*
 * Static helpers over the Windows Firewall COM API. They report whether the current profile's
 * firewall is on, add an allow rule for a TCP port, and remove rules by name. Each public method
 * catches every exception and logs a warning through the shared static log, so callers get false
 * or nothing instead of an exception. COM objects are created from a ProgID or CLSID through
 * Activator.
 */
using System;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Security;
using System.Net.Sockets;

using AgentFramework;
using NetFwTypeLib;

namespace AgentController
{
    public class FirewallRule
    {
        /// <summary>
        /// Returns false on any error, which callers cannot tell apart from a disabled firewall.
        /// </summary>
        public static bool IsFirewallEnabled()
        {
            INetFwProfile profile = null;
            try
            {
                profile = GetNetFwProfile();
                return profile.FirewallEnabled;
            }
            catch (Exception e)
            {
                log.Warning("FirewallRule::IsFirewallEnabled() exception: {0}", e.ToString());
                return false;
            }
            finally
            {
                // Release references
                if (profile != null)
                    profile = null;
            }
            
        }

        /// <summary>
        /// The rule allows TCP on the given port in all profiles. An existing rule counts as a
        /// duplicate only when name, port and protocol all match, so the same name with a different
        /// port is added alongside.
        /// </summary>
        public static void AddPortRule(string fwRuleName, int port)
        {
            try
            {
                // Retrieve an instance of INetFwRule using Reflection/Activator API.
                INetFwRule rule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                // set the INetFwRule property val
                rule.Enabled = true;
                rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                rule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                rule.LocalPorts = port.ToString();
                rule.Name = fwRuleName;
                rule.Profiles = (int)NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_ALL;

                bool portExists = false;
                INetFwPolicy2 firewallRules = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                foreach (INetFwRule tempRule in firewallRules.Rules)
                {
                    if ((tempRule.Name == rule.Name) && (tempRule.LocalPorts == rule.LocalPorts) && (tempRule.Protocol == rule.Protocol))
                    {
                        portExists = true;
                        break;
                    }
                }

                if (!portExists)
                    firewallRules.Rules.Add(rule);
            }
            catch (Exception e)
            {
                log.Warning("FirewallRule::AddPortRule() fwRuleName: {0}, port: {1}, exception: {2}",
                    (fwRuleName==null)?"null":fwRuleName,
                    port,
                    e.ToString());
            }
        }

        /// <summary>
        /// Removal is by name only; any failure is logged and swallowed.
        /// </summary>
        public static void RemoveRule(string fwRuleName)
        {
            try
            {
                // Retrieve an instance of INetFwPolicy2 using Reflection/Activator API.
                INetFwPolicy2 firewallRules = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                //remove the rule
                firewallRules.Rules.Remove(fwRuleName);
            }
            catch (Exception e)
            {
                log.Warning("FirewallRule::RemoveRule() fwRuleName: {0}, exception: {1}",
                    (fwRuleName==null)?"null":fwRuleName,
                    e.ToString());
            }
        }

        /// <summary>
        /// Only the three listed names map to a COM class; any other name returns null.
        /// </summary>
        protected internal static object GetInstance(string typeName)
        {
            object returnType = null;

            switch (typeName)
            {
                case "INetFwMgr":
                    returnType = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
                    break;
                case "INetAuthApp":
                    returnType = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{EC9846B3-2762-4A6B-A214-6ACB603462D2}")));
                    break;
                case "INetOpenPort":
                    returnType = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{0CA545C6-37AD-4A6C-BF92-9F7610067EF5}")));
                    break;
            }

            return returnType;
        }

        /// <summary>
        /// Walks manager, then LocalPolicy, then CurrentProfile. Exceptions are rethrown to the
        /// caller, where IsFirewallEnabled catches them.
        /// </summary>
        protected internal static INetFwProfile GetNetFwProfile()
        {
            INetFwMgr netFwMgr = null;
            INetFwPolicy netFwPolicy = null;

            try
            {
                netFwMgr = GetInstance("INetFwMgr") as INetFwMgr;
                netFwPolicy = netFwMgr.LocalPolicy;
                return netFwPolicy.CurrentProfile;

            }
            catch
            {
                throw;
            }
            finally
            {
                // Release references
                if (netFwMgr != null)
                    netFwMgr = null;
                if (netFwPolicy != null)
                    netFwPolicy = null;
            }
        }

        /// <summary>
        /// Shared by all the static methods above.
        /// </summary>
        static Log log = new Log("Service");
    }
}

// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, from hnetcfg.dll / FirewallAPI.dll),
// which exists on Windows only: the interfaces and enums FirewallRule calls, with Windows' values.
// Nothing implements them here; the COM classes FirewallRule asks for are not on this host, so its
// calls log a warning.
using System.Collections;

namespace NetFwTypeLib
{
    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_BLOCK = 0,
        NET_FW_ACTION_ALLOW = 1,
        NET_FW_ACTION_MAX = 2
    }

    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17,
        NET_FW_IP_PROTOCOL_ANY = 256
    }

    public enum NET_FW_PROFILE_TYPE2_
    {
        NET_FW_PROFILE2_DOMAIN = 1,
        NET_FW_PROFILE2_PRIVATE = 2,
        NET_FW_PROFILE2_PUBLIC = 4,
        NET_FW_PROFILE2_ALL = 0x7FFFFFFF
    }

    public interface INetFwRule
    {
        string Name { get; set; }
        int Protocol { get; set; }
        string LocalPorts { get; set; }
        bool Enabled { get; set; }
        NET_FW_ACTION_ Action { get; set; }
        int Profiles { get; set; }
    }

    public interface INetFwRules : IEnumerable
    {
        void Add(INetFwRule rule);
        void Remove(string name);
    }

    public interface INetFwPolicy2
    {
        INetFwRules Rules { get; }
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; set; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }
}

/*
 * Plain data holders for network discovery and user search results, with no behavior of their own.
 */
namespace ControllerServiceInterop
{
    /// <summary>
    /// A computer found by discovery; lastLogon is an OLE Automation date.
    /// </summary>
    public class ComputerInfo
    {
        public int type;
        public int operatingSystem;
        public string name;
        public string servicePack;
        /// <summary>
        /// The value counts days since 30 December 1899, and DateTime.FromOADate turns it back into
        /// a DateTime.
        /// </summary>
        public double lastLogon;
        public string osVersion;
    }

    public enum DiscoveryResultDetail
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None,
        BrowserServiceStarted,
        BrowserServiceStartFailed
    }

    public static class UserSearcher
    {
        public class UserInfo
        {
            public string Name;
            public string DisplayName;
            public string Description;
            public string FirstName;
            public string LastName;
            public string Guid;
            public string SID;
            public string Domain;
            public bool IsGroup;
        }
    }
}

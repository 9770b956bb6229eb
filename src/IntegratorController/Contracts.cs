#pragma warning disable 1591, 0612, 3021

using scg = global::System.Collections.Generic;

namespace IntegratorController {
  #region Enumerations

  /// <summary>
  /// The integrator's services on the controller, the high 16 bits of Message.type. 8 is the forward service.
  /// </summary>
  public enum ServiceId {
    /// <summary>
    /// These numbers travel on the wire; a value may be added, but renumbering one needs the same
    /// change on the controller side.
    /// </summary>
    ConfigChange = 1,
    Deployment = 2,
    ComputersDiscovery = 3,
    NewController = 4,
    ControllerDebug = 5,
    Controller = 6,
    SearchForUser = 7
  }

  /// <summary>
  /// Each method enum numbers its own service's methods from 1, so the same number means a
  /// different call under a different service.
  /// </summary>
  public enum ConfigChangeMethod {
    /// <summary>
    /// Only the number 1 reaches peers; the member name is for code alone.
    /// </summary>
    NotifyConfigChaged = 1
  }

  public enum DeploymentMethod {
    Install = 1,
    Uninstall = 2,
    GetAgentInfo = 3,
    SetAsNotControlled = 4
  }

  public enum ComputerDiscoveryMethod {
    StartDiscovery = 1,
    StopDiscovery = 2
  }

  public enum NewControllerMethod {
    GetOldControllerInfo = 1
  }

  public enum DebugServiceMethod {
    GetDebugSeverityLevel = 1,
    SetDebugSeverityLevel = 2,
    CollectLogs = 3
  }

  public enum SearchForUserMethod {
    SearchForUser = 1
  }

  /// <summary>
  /// The ProtoEnum names and values form the schema; the wire carries only the number.
  /// </summary>
  [ProtoBuf.ProtoContract(Name=@"DiscoveryResultDetail")]
  public enum DiscoveryResultDetail {
    /// <summary>
    /// None is the default, so a detail of None is never written, and an absent field reads back as
    /// None.
    /// </summary>
    [ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
    None = 0,

    [ProtoBuf.ProtoEnum(Name=@"BrowserServiceStarted", Value=1)]
    BrowserServiceStarted = 1,

    [ProtoBuf.ProtoEnum(Name=@"BrowserServiceStartFailed", Value=2)]
    BrowserServiceStartFailed = 2
  }

  /// <summary>
  /// The license a LicenseParameters asks for; Main, like agent type -1, is the agent itself.
  /// </summary>
  [ProtoBuf.ProtoContract(Name=@"LicenseType")]
  public enum LicenseType {
    /// <summary>
    /// A negative enum value is written as a 10-byte varint. It must stay -1 for the peer to read
    /// it the same way.
    /// </summary>
    [ProtoBuf.ProtoEnum(Name=@"Main", Value=-1)]
    Main = -1
  }

  #endregion

  #region Messages

  /// <summary>
  /// A request for agents that the integrator wraps: service 8, method 1.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"ForwardMessage")]
  [global::System.SerializableAttribute()]
  public class ForwardMessage : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Agent ids; null, when none is sent, stands for every connected agent.
    /// </summary>
    private scg::List<string> _destinations = null;
    /// <summary>
    /// Starts null with no DefaultValue. An empty list writes nothing, so it arrives as null, just
    /// as if it were never set.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"destinations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<string> destinations
    {
      get { return _destinations; }
      set { _destinations = value; }
    }

    /// <summary>
    /// False is the default and is not written, so an absent field and false read the same.
    /// </summary>
    private bool _aggregateResult = false;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"aggregateResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool aggregateResult
    {
      get { return _aggregateResult; }
      set { _aggregateResult = value; }
    }
    /// <summary>
    /// The whole Message is nested as field 3; null is not written.
    /// </summary>
    private HttpComm.Message _wrappedMessage = null;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"wrappedMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public HttpComm.Message wrappedMessage
    {
      get { return _wrappedMessage; }
      set { _wrappedMessage = value; }
    }
    /// <summary>
    /// Holds fields read from the wire that this class has no member for, so they are written back
    /// out when the object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface member, reachable only through IExtensible; with createIfMissing false it
    /// returns null when no unknown field was read.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The data of an exception reply: the product's error code and the system error beside it.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"ErrorInformation")]
  [global::System.SerializableAttribute()]
  public class ErrorInformation : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Zero is the default and is not written, so errorCode 0 and an absent field read the same.
    /// </summary>
    private int _errorCode = default(int);
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative code costs 10 bytes; switching to ZigZag
    /// would change the encoding and peers would misread every value.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int errorCode
    {
      get { return _errorCode; }
      set { _errorCode = value; }
    }
    private int _systemErrorCode = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"systemErrorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int systemErrorCode
    {
      get { return _systemErrorCode; }
      set { _systemErrorCode = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"ConfigChangeMessage")]
  [global::System.SerializableAttribute()]
  public class ConfigChangeMessage : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Empty strings are the default and are left off the wire, so an empty value and an unset one
    /// read the same.
    /// </summary>
    private string _locationPath = "";
    /// <summary>
    /// Tags 1 to 3, not property names, identify the fields: renaming a property leaves the wire
    /// alone, renumbering a tag breaks every peer.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"locationPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string locationPath
    {
      get { return _locationPath; }
      set { _locationPath = value; }
    }
    private string _user = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string user
    {
      get { return _user; }
      set { _user = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"DeploymentParameters")]
  [global::System.SerializableAttribute()]
  public class DeploymentParameters : global::ProtoBuf.IExtensible {
    private string _computerName = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"computerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string computerName
    {
      get { return _computerName; }
      set { _computerName = value; }
    }
    private string _user = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string user
    {
      get { return _user; }
      set { _user = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// AgentID and ControllerId both hold one string as field 1, so their bytes are interchangeable
  /// on the wire; only the type chosen on reading tells them apart.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"AgentID")]
  [global::System.SerializableAttribute()]
  public class AgentID : global::ProtoBuf.IExtensible {
    private string _id = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// One subagent an agent has installed, with its version.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"SubagentVersion")]
  [global::System.SerializableAttribute()]
  public class SubagentVersion : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Written as TwosComplement, a negative agent type such as -1 takes 10 bytes on the wire.
    /// </summary>
    private int _agentType = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"agentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int agentType
    {
      get { return _agentType; }
      set { _agentType = value; }
    }
    private string _version = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string version
    {
      get { return _version; }
      set { _version = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// version is an installed agent's version packed as major, minor, build and revision, 16 bits each.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"AgentInfo")]
  [global::System.SerializableAttribute()]
  public class AgentInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Two's-complement varint: a value with its top bit set is negative and takes 10 bytes.
    /// </summary>
    private long _version = default(long);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// Getter-only and created empty, so it is never null; reading adds to it, and reading into an
    /// existing instance appends to what is already there.
    /// </summary>
    private readonly scg::List<string> _IpAddresses = new scg::List<string>();
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"IpAddresses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<string> IpAddresses
    {
      get { return _IpAddresses; }
    }

    /// <summary>
    /// Like IpAddresses, never null and appended to on reading.
    /// </summary>
    private readonly scg::List<SubagentVersion> _subagents = new scg::List<SubagentVersion>();
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"subagents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<SubagentVersion> subagents
    {
      get { return _subagents; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"SearchForUserParameters")]
  [global::System.SerializableAttribute()]
  public class SearchForUserParameters : global::ProtoBuf.IExtensible {
    private string _searchPattern = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"searchPattern", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string searchPattern
    {
      get { return _searchPattern; }
      set { _searchPattern = value; }
    }
    /// <summary>
    /// A maxResults of 0 is not written, so the receiver sees the same as when it is absent.
    /// </summary>
    private int _maxResults = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"maxResults", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxResults
    {
      get { return _maxResults; }
      set { _maxResults = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"User")]
  [global::System.SerializableAttribute()]
  public class User : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Tags run 1 to 9 in property order; a new field takes 10 or above.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _displayName = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"displayName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string displayName
    {
      get { return _displayName; }
      set { _displayName = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    private string _firstName = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"firstName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string firstName
    {
      get { return _firstName; }
      set { _firstName = value; }
    }
    private string _lastName = "";
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"lastName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string lastName
    {
      get { return _lastName; }
      set { _lastName = value; }
    }
    /// <summary>
    /// guid and sid are carried as text; nothing here checks their format.
    /// </summary>
    private string _guid = "";
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string guid
    {
      get { return _guid; }
      set { _guid = value; }
    }
    private string _sid = "";
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sid
    {
      get { return _sid; }
      set { _sid = value; }
    }
    private string _domain = "";
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"domain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string domain
    {
      get { return _domain; }
      set { _domain = value; }
    }
    /// <summary>
    /// False is the default and is not written.
    /// </summary>
    private bool _isGroup = false;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"isGroup", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool isGroup
    {
      get { return _isGroup; }
      set { _isGroup = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"Users")]
  [global::System.SerializableAttribute()]
  public class Users : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Never null; a Users with no entries serializes to no bytes at all.
    /// </summary>
    private readonly scg::List<User> _users = new scg::List<User>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"users", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<User> users
    {
      get { return _users; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// lastLogon is an OLE Automation date.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"DiscoveryParameters")]
  [global::System.SerializableAttribute()]
  public class DiscoveryParameters : global::ProtoBuf.IExtensible {
    private string _user = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string user
    {
      get { return _user; }
      set { _user = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    /// <summary>
    /// A double is written as a fixed 8-byte field, and 0 is not written. The fraction is the time
    /// of day, so 0.25 is six in the morning and 0.5 is noon; DateTime.FromOADate converts it.
    /// </summary>
    private double _lastLogon = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"lastLogon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double lastLogon
    {
      get { return _lastLogon; }
      set { _lastLogon = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// lastLogon is an OLE Automation date.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Computer")]
  [global::System.SerializableAttribute()]
  public class Computer : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The short goes on the wire as a varint like an int, so a negative type costs 10 bytes.
    /// </summary>
    private short _type = default(short);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(short))]
    public short type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private int _operatingSystem = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"operatingSystem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int operatingSystem
    {
      get { return _operatingSystem; }
      set { _operatingSystem = value; }
    }
    private string _servicePack = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"servicePack", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string servicePack
    {
      get { return _servicePack; }
      set { _servicePack = value; }
    }
    /// <summary>
    /// Same encoding and same zero rule as DiscoveryParameters.lastLogon.
    /// </summary>
    private double _lastLogon = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"lastLogon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double lastLogon
    {
      get { return _lastLogon; }
      set { _lastLogon = value; }
    }
    private string _osVersion = "";
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"osVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string osVersion
    {
      get { return _osVersion; }
      set { _osVersion = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"Computers")]
  [global::System.SerializableAttribute()]
  public class Computers : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 repeats once per Computer; a discovery with no computers writes nothing for it.
    /// </summary>
    private readonly scg::List<Computer> _computer = new scg::List<Computer>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"computer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<Computer> computer
    {
      get { return _computer; }
    }

    /// <summary>
    /// The enum goes out as its number, and None is not written.
    /// </summary>
    private DiscoveryResultDetail _detail = DiscoveryResultDetail.None;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"detail", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(DiscoveryResultDetail.None)]
    public DiscoveryResultDetail detail
    {
      get { return _detail; }
      set { _detail = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wire-identical to AgentID; see there.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"ControllerId")]
  [global::System.SerializableAttribute()]
  public class ControllerId : global::ProtoBuf.IExtensible {
    private string _id = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"ControllerInfo")]
  [global::System.SerializableAttribute()]
  public class ControllerInfo : global::ProtoBuf.IExtensible {
    private string _hostName = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"hostName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string hostName
    {
      get { return _hostName; }
      set { _hostName = value; }
    }
    private string _tenantID = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"tenantID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string tenantID
    {
      get { return _tenantID; }
      set { _tenantID = value; }
    }
    private string _ID = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private string _address = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string address
    {
      get { return _address; }
      set { _address = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// level: 1 errors, 2 warnings too, 3 information too.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"DebugSeverityLevel")]
  [global::System.SerializableAttribute()]
  public class DebugSeverityLevel : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Zero is not written, so an unset level reads as 0, outside the 1 to 3 listed above.
    /// </summary>
    private int _level = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// One entry an agent, or one for the controller's own result (CollectLogs).
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"ResultsList")]
  [global::System.SerializableAttribute()]
  public class ResultsList : global::ProtoBuf.IExtensible {
    /// <summary>
    /// This nested type keeps the schema name AgentResult, and its tags are numbered apart from
    /// ResultsList's own.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"AgentResult")]
    [global::System.SerializableAttribute()]
    public class AgentResult : global::ProtoBuf.IExtensible {
      private string _name = "";
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      private int _errorCode = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int errorCode
      {
        get { return _errorCode; }
        set { _errorCode = value; }
      }
      private int _systemErrorCode = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"systemErrorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int systemErrorCode
      {
        get { return _systemErrorCode; }
        set { _systemErrorCode = value; }
      }
      private bool _archived = false;
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(false)]
      public bool archived
      {
        get { return _archived; }
        set { _archived = value; }
      }
      /// <summary>
      /// With no empty default, absent content reads back as null; check for null before taking its
      /// length.
      /// </summary>
      private byte[] _content = null;
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(byte[]))]
      public byte[] content
      {
        get { return _content; }
        set { _content = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Never null; one entry per result, kept in the order added.
    /// </summary>
    private readonly scg::List<ResultsList.AgentResult> _results = new scg::List<ResultsList.AgentResult>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"results", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<ResultsList.AgentResult> results
    {
      get { return _results; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"GetAgentMSIVersionParameters")]
  [global::System.SerializableAttribute()]
  public class GetAgentMSIVersionParameters : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Same tag and encoding as SubagentVersion.agentType.
    /// </summary>
    private int _agentType = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"agentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int agentType
    {
      get { return _agentType; }
      set { _agentType = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"AgentVersion")]
  [global::System.SerializableAttribute()]
  public class AgentVersion : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Unlike AgentInfo, this version is text, not a packed long.
    /// </summary>
    private string _version = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string version
    {
      get { return _version; }
      set { _version = value; }
    }
    private string _checksum = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"checksum", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string checksum
    {
      get { return _checksum; }
      set { _checksum = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  #endregion
}

#pragma warning restore 1591, 0612

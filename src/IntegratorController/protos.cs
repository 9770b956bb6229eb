/*
 * Declares the protobuf-net message contracts for IntegratorController. They cover agent identity,
 * Windows inventory records grouped under Win32_SystemInfo, and parameter messages for system
 * info, shutdown, messaging, MSI, enrollment and settings requests. Each class is a property bag;
 * protobuf-net reads and writes it through its attributes, and only the ProtoMember tag numbers
 * and data formats decide the wire layout, not the member names. Optional members pair a
 * DefaultValue attribute with a matching field initializer, so an omitted field and a default
 * value read back the same. Repeated members are getter-only lists that the serializer fills in
 * place. Every class implements IExtensible so fields with undeclared tags survive a read followed
 * by a write.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using scg = global::System.Collections.Generic;
using System;
using System.ComponentModel;

namespace IntegratorController {
  #region Messages

  /// <summary>
  /// Identity record for an agent. Tags 1 to 3 are required strings, tag 4 is a repeated string and
  /// tag 7 is optional. Tags 5 and 6 are not declared here, so any data arriving under them is kept
  /// only in the extension object. The Name values on the contract and its members are used for
  /// schema naming; the encoded bytes carry only tag numbers.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"AgentDetails")]
  [global::System.SerializableAttribute()]
  public class AgentDetails : global::ProtoBuf.IExtensible {
    private string _id;
    /// <summary>
    /// IsRequired = true makes protobuf-net write this field on every serialization, even when it
    /// holds an empty string, so a reader always sees tag 1. Renumbering the tag changes the
    /// encoding, while renaming the property does not.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string id {
      get { return _id; }
      set { _id = value; }
    }
    private string _name;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name {
      get { return _name; }
      set { _name = value; }
    }
    private string _fullyQualifiedDomainName;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"fullyQualifiedDomainName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fullyQualifiedDomainName {
      get { return _fullyQualifiedDomainName; }
      set { _fullyQualifiedDomainName = value; }
    }
    /// <summary>
    /// Read-only list with no setter: protobuf-net adds each decoded tag-4 string to this existing
    /// instance. Each address is written as its own tag-4 field in list order, and an empty list
    /// writes nothing. Deserializing into an object that already has entries appends to them rather
    /// than replacing them.
    /// </summary>
    private readonly System.Collections.Generic.List<string> _ips = new System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"ips", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<string> ips
    {
      get { return _ips; }
    }
  
    /// <summary>
    /// The initializer "" matches the DefaultValue below. A value of "" is therefore skipped on
    /// write, and a message without tag 7 still reads back as "" rather than null.
    /// </summary>
    private string _controllerGuid = "";
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"controllerGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string controllerGuid
    {
      get { return _controllerGuid; }
      set { _controllerGuid = value; }
    }
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not declare. It stays null until
    /// protobuf-net asks for it with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation that keeps the hook off the public surface.
    /// Extensible.GetExtensionObject creates the backing store on demand through the ref parameter,
    /// and only when createIfMissing is true. On write, protobuf-net re-emits the stored unknown
    /// fields, so data from a newer sender passes through unchanged.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Single required integer selector. The class gives no meaning to its values and does not check
  /// their range. With TwosComplement a non-negative value takes 1 to 5 varint bytes, while a
  /// negative value is sign-extended and always takes 10 bytes.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"SystemInfoParameters")]
  [global::System.SerializableAttribute()]
  public class SystemInfoParameters : global::ProtoBuf.IExtensible {
    private int _type;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type {
      get { return _type; }
      set { _type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Operating system inventory record. All seven fields are optional and default to "" or 0, so a
  /// fully empty instance encodes to zero bytes. Version and drive data stay as text and are not
  /// parsed anywhere in these contracts.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_OperatingSystem")]
  [global::System.SerializableAttribute()]
  public class Win32_OperatingSystem : global::ProtoBuf.IExtensible {
    private string _buildNumber = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"buildNumber", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string buildNumber
    {
      get { return _buildNumber; }
      set { _buildNumber = value; }
    }
    private string _caption = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"caption", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string caption
    {
      get { return _caption; }
      set { _caption = value; }
    }
    private string _csName = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"csName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string csName
    {
      get { return _csName; }
      set { _csName = value; }
    }
    private string _osArchitecture = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"osArchitecture", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string osArchitecture
    {
      get { return _osArchitecture; }
      set { _osArchitecture = value; }
    }
    /// <summary>
    /// A service pack number of 0 equals the DefaultValue and is not written. A reader then gets 0
    /// from the initializer, so "absent" and "zero" cannot be told apart. For example, major 2 is
    /// written as tag 5 with the one-byte varint 2.
    /// </summary>
    private uint _servicePackMajorVersion = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"servicePackMajorVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint servicePackMajorVersion
    {
      get { return _servicePackMajorVersion; }
      set { _servicePackMajorVersion = value; }
    }
    private uint _servicePackMinorVersion = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"servicePackMinorVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint servicePackMinorVersion
    {
      get { return _servicePackMinorVersion; }
      set { _servicePackMinorVersion = value; }
    }
    private string _systemDrive = "";
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"systemDrive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string systemDrive
    {
      get { return _systemDrive; }
      set { _systemDrive = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BIOS inventory record made of five optional strings, each skipped on write when it equals "".
  /// Every string defaults to "", so a missing field reads back as an empty string, never null.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_BIOS")]
  [global::System.SerializableAttribute()]
  public class Win32_BIOS : global::ProtoBuf.IExtensible {
    private string _caption = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"caption", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string caption
    {
      get { return _caption; }
      set { _caption = value; }
    }
    private string _manufacturer = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string manufacturer
    {
      get { return _manufacturer; }
      set { _manufacturer = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// The release date is carried as an opaque string; nothing here parses or validates its
    /// format.
    /// </summary>
    private string _releaseDate = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"releaseDate", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string releaseDate
    {
      get { return _releaseDate; }
      set { _releaseDate = value; }
    }
    private string _serialNumber = "";
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"serialNumber", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string serialNumber
    {
      get { return _serialNumber; }
      set { _serialNumber = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One installed memory module. Summing capacities across modules is left to the code that reads
  /// Win32_SystemInfo.physicalMemory.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_PhysicalMemory")]
  [global::System.SerializableAttribute()]
  public class Win32_PhysicalMemory : global::ProtoBuf.IExtensible {
    /// <summary>
    /// A ulong written as a varint. A capacity of 0 is omitted as the default, and values near the
    /// ulong maximum take up to 10 bytes. There is no unit conversion; the number travels exactly
    /// as assigned.
    /// </summary>
    private ulong _capacity = default(ulong);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong capacity
    {
      get { return _capacity; }
      set { _capacity = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One network adapter configuration with a description, any number of IP addresses and a MAC
  /// address, all optional.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_NetworkAdapterConfiguration")]
  [global::System.SerializableAttribute()]
  public class Win32_NetworkAdapterConfiguration : global::ProtoBuf.IExtensible {
    private string _description = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// Getter-only list that protobuf-net fills in place. Two addresses are written as two separate
    /// tag-2 string fields, and a reader rebuilds them in the same order. An adapter with no
    /// addresses writes no tag 2 at all.
    /// </summary>
    private readonly System.Collections.Generic.List<string> _ipAddress = new System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"ipAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<string> ipAddress
    {
      get { return _ipAddress; }
    }
  
    private string _macAddress = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"macAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string macAddress
    {
      get { return _macAddress; }
      set { _macAddress = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Processor inventory record. The four unsigned counters default to 0 and are omitted from the
  /// output when they are 0. Nothing here checks that numberOfLogicalProcessors is at least
  /// numberOfCores.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_Processor")]
  [global::System.SerializableAttribute()]
  public class Win32_Processor : global::ProtoBuf.IExtensible {
    private uint _addressWidth = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"addressWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint addressWidth
    {
      get { return _addressWidth; }
      set { _addressWidth = value; }
    }
    private uint _maxClockSpeed = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"maxClockSpeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint maxClockSpeed
    {
      get { return _maxClockSpeed; }
      set { _maxClockSpeed = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private uint _numberOfCores = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"numberOfCores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint numberOfCores
    {
      get { return _numberOfCores; }
      set { _numberOfCores = value; }
    }
    private uint _numberOfLogicalProcessors = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"numberOfLogicalProcessors", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint numberOfLogicalProcessors
    {
      get { return _numberOfLogicalProcessors; }
      set { _numberOfLogicalProcessors = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Logical disk inventory record. freeSpace and size are independent ulong fields; nothing
  /// enforces freeSpace &lt;= size.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_LogicalDisk")]
  [global::System.SerializableAttribute()]
  public class Win32_LogicalDisk : global::ProtoBuf.IExtensible {
    private uint _driveType = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"driveType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint driveType
    {
      get { return _driveType; }
      set { _driveType = value; }
    }
    private string _fileSystem = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"fileSystem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string fileSystem
    {
      get { return _fileSystem; }
      set { _fileSystem = value; }
    }
    /// <summary>
    /// Zero free space equals the DefaultValue and is not written, so a full disk and a disk with
    /// no reported value both read back as 0.
    /// </summary>
    private ulong _freeSpace = default(ulong);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"freeSpace", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong freeSpace
    {
      get { return _freeSpace; }
      set { _freeSpace = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private ulong _size = default(ulong);
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong size
    {
      get { return _size; }
      set { _size = value; }
    }
    private string _volumeName = "";
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"volumeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string volumeName
    {
      get { return _volumeName; }
      set { _volumeName = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// User profile entry holding a last-use time and an identifier, both as unparsed strings
  /// defaulting to "".
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_UserProfile")]
  [global::System.SerializableAttribute()]
  public class Win32_UserProfile : global::ProtoBuf.IExtensible {
    private string _lastUseTime = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"lastUseTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string lastUseTime
    {
      get { return _lastUseTime; }
      set { _lastUseTime = value; }
    }
    private string _sID = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"sID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sID
    {
      get { return _sID; }
      set { _sID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Aggregate inventory message. It holds two optional sub-messages, five repeated lists of
  /// records from the classes above, and a device type. Tags 1 to 8 are all declared.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"Win32_SystemInfo")]
  [global::System.SerializableAttribute()]
  public class Win32_SystemInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Enum values are what goes on the wire, so renaming a member keeps compatibility but changing
    /// a Value does not. DC is 0, which is also the field default.
    /// </summary>
    [ProtoBuf.ProtoContract(Name=@"DeviceType")]
    public enum DeviceType {
      
      [ProtoBuf.ProtoEnum(Name=@"DC", Value=0)]
      DC = 0,
            
      [ProtoBuf.ProtoEnum(Name=@"Server", Value=1)]
      Server = 1,
            
      [ProtoBuf.ProtoEnum(Name=@"Workstation", Value=2)]
      Workstation = 2
    }
    
    /// <summary>
    /// Defaults to null, and a null sub-message is not written. After deserialization this stays
    /// null whenever the sender left tag 1 out, so callers must check it before reading
    /// operatingSystem fields.
    /// </summary>
    private Win32_OperatingSystem _operatingSystem = null;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"operatingSystem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Win32_OperatingSystem operatingSystem
    {
      get { return _operatingSystem; }
      set { _operatingSystem = value; }
    }
    private Win32_BIOS _bios = null;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"bios", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Win32_BIOS bios
    {
      get { return _bios; }
      set { _bios = value; }
    }
    /// <summary>
    /// Repeated sub-message list: each Win32_PhysicalMemory is written as its own length-prefixed
    /// tag-3 field. Decoded entries are appended to this readonly list.
    /// </summary>
    private readonly System.Collections.Generic.List<Win32_PhysicalMemory> _physicalMemory = new System.Collections.Generic.List<Win32_PhysicalMemory>();
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"physicalMemory", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<Win32_PhysicalMemory> physicalMemory
    {
      get { return _physicalMemory; }
    }
  
    /// <summary>
    /// Each adapter becomes a separate tag-4 sub-message; its nested ipAddress list is encoded
    /// inside that sub-message.
    /// </summary>
    private readonly System.Collections.Generic.List<Win32_NetworkAdapterConfiguration> _networkAdapterConfiguration = new System.Collections.Generic.List<Win32_NetworkAdapterConfiguration>();
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"networkAdapterConfiguration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<Win32_NetworkAdapterConfiguration> networkAdapterConfiguration
    {
      get { return _networkAdapterConfiguration; }
    }
  
    /// <summary>
    /// Repeated processor records, one tag-5 sub-message per entry; multi-socket data arrives as
    /// several entries.
    /// </summary>
    private readonly System.Collections.Generic.List<Win32_Processor> _processor = new System.Collections.Generic.List<Win32_Processor>();
    [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"processor", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<Win32_Processor> processor
    {
      get { return _processor; }
    }
  
    /// <summary>
    /// Repeated disk records under tag 6, appended in wire order.
    /// </summary>
    private readonly System.Collections.Generic.List<Win32_LogicalDisk> _logicalDisk = new System.Collections.Generic.List<Win32_LogicalDisk>();
    [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"logicalDisk", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<Win32_LogicalDisk> logicalDisk
    {
      get { return _logicalDisk; }
    }
  
    /// <summary>
    /// Repeated profile records under tag 7.
    /// </summary>
    private readonly System.Collections.Generic.List<Win32_UserProfile> _userProfile = new System.Collections.Generic.List<Win32_UserProfile>();
    [global::ProtoBuf.ProtoMemberAttribute(7, Name=@"userProfile", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public System.Collections.Generic.List<Win32_UserProfile> userProfile
    {
      get { return _userProfile; }
    }
  
    /// <summary>
    /// Defaults to DC (0). Setting deviceType to DC writes nothing, because it equals the
    /// DefaultValue, and a reader missing tag 8 also yields DC. A DC and a message that never set
    /// the field therefore look identical. Workstation (2) is written as tag 8 with varint 2.
    /// </summary>
    private Win32_SystemInfo.DeviceType _deviceType = Win32_SystemInfo.DeviceType.DC;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"deviceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Win32_SystemInfo.DeviceType.DC)]
    public Win32_SystemInfo.DeviceType deviceType
    {
      get { return _deviceType; }
      set { _deviceType = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Shutdown request in which all four fields are required and always written. minutes and the two
  /// texts are passed through unchecked by this class.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"ShutdownParameters")]
  [global::System.SerializableAttribute()]
  public class ShutdownParameters : global::ProtoBuf.IExtensible {
    private bool _forced;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"forced", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool forced {
      get { return _forced; }
      set { _forced = value; }
    }
    /// <summary>
    /// A signed int with TwosComplement. No range check exists here, and a negative minutes value
    /// would be encoded as a 10-byte varint.
    /// </summary>
    private int _minutes;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"minutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int minutes {
      get { return _minutes; }
      set { _minutes = value; }
    }
    private string _headerText;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"headerText", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string headerText {
      get { return _headerText; }
      set { _headerText = value; }
    }
    private string _messageText;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name=@"messageText", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string messageText {
      get { return _messageText; }
      set { _messageText = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A single required text field, written even when empty.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"SendMessageParameters")]
  [global::System.SerializableAttribute()]
  public class SendMessageParameters : global::ProtoBuf.IExtensible {
    private string _messageText;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"messageText", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string messageText {
      get { return _messageText; }
      set { _messageText = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Request with three required fields: a numeric agent type, a version string and an agent id.
  /// Each is written on every serialization, including zero or empty values.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"GetMSIParameters")]
  [global::System.SerializableAttribute()]
  public class GetMSIParameters : global::ProtoBuf.IExtensible {
    private int _agentType;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"agentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int agentType {
      get { return _agentType; }
      set { _agentType = value; }
    }
    private string _version;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string version {
      get { return _version; }
      set { _version = value; }
    }
    private string _agentId;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"agentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string agentId {
      get { return _agentId; }
      set { _agentId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Enrollment credentials message. The controller id, user and password are all required and each
  /// is written as a length-prefixed UTF-8 string.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"EnrollmentRequest")]
  [global::System.SerializableAttribute()]
  public class EnrollmentRequest : global::ProtoBuf.IExtensible {
    private string _controllerID;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"controllerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string controllerID {
      get { return _controllerID; }
      set { _controllerID = value; }
    }
    private string _user;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user {
      get { return _user; }
      set { _user = value; }
    }
    private string _password;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string password {
      get { return _password; }
      set { _password = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Response carrying any number of Tenant entries under tag 1. An empty list serializes to zero
  /// bytes.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"EnrollmentResponse")]
  [global::System.SerializableAttribute()]
  public class EnrollmentResponse : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Nested tenant record with optional strings under tags 2 to 4. Tag 1 is not declared inside
    /// Tenant, so any tag-1 data within a tenant goes to its extension object.
    /// </summary>
    [ProtoBuf.ProtoContract(Name=@"Tenant")]
    [global::System.SerializableAttribute()]
    public class Tenant : global::ProtoBuf.IExtensible {
      private string _name = "";
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      private string _displayName = "";
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"displayName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string displayName
      {
        get { return _displayName; }
        set { _displayName = value; }
      }
      /// <summary>
      /// Defaults to "" and is skipped on write when empty, so a tenant without a key reads back as
      /// "" rather than null.
      /// </summary>
      private string _handshakeKey = "";
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"handshakeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string handshakeKey
      {
        get { return _handshakeKey; }
        set { _handshakeKey = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    private readonly System.Collections.Generic.List<Tenant> _tenant = new System.Collections.Generic.List<Tenant>();
    /// <summary>
    /// DataFormat.Group encodes each tenant between start-group and end-group markers instead of a
    /// length prefix. Any peer reading this field must decode it as a group, and switching to
    /// Default would change the bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"tenant", DataFormat = global::ProtoBuf.DataFormat.Group)]
    public System.Collections.Generic.List<Tenant> tenant
    {
      get { return _tenant; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Settings request that identifies an agent or policy and a setting category. All five fields
  /// are optional, and each is omitted when it equals its default.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"GetSettingsParameters")]
  [global::System.SerializableAttribute()]
  public class GetSettingsParameters : global::ProtoBuf.IExtensible {
    /// <summary>
    /// SettingType mixes negative and non-negative values. All (0) is the field default and
    /// therefore never appears on the wire.
    /// </summary>
    [ProtoBuf.ProtoContract(Name=@"SettingType")]
    public enum SettingType {
      
      /// <summary>
      /// Negative enum values under TwosComplement are sign-extended, so Controller (-2) and Main
      /// (-1) each cost a 10-byte varint, while 1 to 3 cost one byte.
      /// </summary>
      [ProtoBuf.ProtoEnum(Name=@"Controller", Value=-2)]
      Controller = -2,
            
      [ProtoBuf.ProtoEnum(Name=@"Main", Value=-1)]
      Main = -1,
            
      [ProtoBuf.ProtoEnum(Name=@"All", Value=0)]
      All = 0,
            
      [ProtoBuf.ProtoEnum(Name=@"Languard", Value=1)]
      Languard = 1,
            
      [ProtoBuf.ProtoEnum(Name=@"Antivirus", Value=2)]
      Antivirus = 2,
            
      [ProtoBuf.ProtoEnum(Name=@"EndPointSecurity", Value=3)]
      EndPointSecurity = 3
    }
    
    private string _agentId = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"agentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string agentId
    {
      get { return _agentId; }
      set { _agentId = value; }
    }
    private string _policyId = "";
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"policyId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string policyId
    {
      get { return _policyId; }
      set { _policyId = value; }
    }
    /// <summary>
    /// When type is All it is not written, and a reader missing tag 3 gets All. Requesting All and
    /// sending no type are indistinguishable.
    /// </summary>
    private GetSettingsParameters.SettingType _type = GetSettingsParameters.SettingType.All;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(GetSettingsParameters.SettingType.All)]
    public GetSettingsParameters.SettingType type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// A long that defaults to 0 and is skipped when 0. A caller sending timestamp 0 is therefore
    /// seen as having sent none. The unit and epoch are not defined here.
    /// </summary>
    private long _currentTimestamp = default(long);
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"currentTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long currentTimestamp
    {
      get { return _currentTimestamp; }
      set { _currentTimestamp = value; }
    }
    /// <summary>
    /// Optional display name for the agent, defaulting to "" and omitted when empty.
    /// </summary>
    private string _agentKnownName = "";
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"agentKnownName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string agentKnownName
    {
      get { return _agentKnownName; }
      set { _agentKnownName = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  #endregion
  
}

#pragma warning restore 1591, 0612
#endregion

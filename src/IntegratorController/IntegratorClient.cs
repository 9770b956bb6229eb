/*
 * Defines protobuf-net message contracts for settings payloads, agent status and license records,
 * update schedules, communication and proxy settings, credentials and an installer download. Each
 * class is a plain property bag whose ProtoMember tag fixes its field number on the wire, so tags,
 * not property names or order, must stay stable on both ends. Optional members mostly carry a
 * DefaultValue equal to their field initializer; protobuf-net skips writing a value equal to that
 * default, and on read the initializer supplies it, so the two must agree. All classes implement
 * IExtensible, so fields they do not know survive a read and re-write.
 */
using System;
using System.Collections.Generic;
using HttpComm;
using System.Xml.Serialization;
using ProtoBuf;

namespace IntegratorController
{
	/// <summary>
	/// Pairs a timestamp with an opaque settings blob; a timestamp of 0 and a null settings array
	/// are both left off the wire.
	/// </summary>
	[Serializable, ProtoContract( Name = "GetSettingsResult" )]
	public class GetSettingsResult : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The parameterless constructor lets protobuf-net create instances, and field initializers
		/// run through it, which is how omitted defaults come back on read.
		/// </summary>
		public  GetSettingsResult() {}

		private long _timestamp = default(long);
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative timestamp takes ten bytes; switching
		/// to ZigZag would change the encoding and existing readers would misread the value.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		/// <summary>
		/// The bytes are not interpreted here; whatever the sender packed is handed on unchanged to
		/// the caller.
		/// </summary>
		private byte[] _settings;
		[ProtoMember(2, IsRequired = false, Name="settings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(byte[]))]
		public byte[] settings
		{
			get { return _settings; }
			set { _settings = value; }
		}
		/// <summary>
		/// Holds fields read from the wire that have no member in this class; GetExtensionObject
		/// creates it lazily only when createIfMissing is true, so messages without unknown fields
		/// allocate nothing.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Both members are required, so they are written even at their zero value: a settingsId of 0
	/// still appears on the wire, unlike the optional fields elsewhere.
	/// </summary>
	[Serializable, ProtoContract( Name = "NewSettingsParameters" )]
	public class NewSettingsParameters : global::ProtoBuf.IExtensible
	{
		public  NewSettingsParameters() {}

		/// <summary>
		/// No initializer, so policyId starts null until a caller or the deserializer sets it.
		/// </summary>
		private string _policyId;
		[ProtoMember(1, IsRequired = true, Name="policyId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string policyId
		{
			get { return _policyId; }
			set { _policyId = value; }
		}
		private int _settingsId;
		[ProtoMember(2, IsRequired = true, Name="settingsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int settingsId
		{
			get { return _settingsId; }
			set { _settingsId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Reports an agent's id, name and status; an instance left at its defaults, with empty strings
	/// and Installed, serializes to no bytes.
	/// </summary>
	[Serializable, ProtoContract( Name = "AgentStatusChanged" )]
	public class AgentStatusChanged : global::ProtoBuf.IExtensible
	{
		public  AgentStatusChanged() {}

		/// <summary>
		/// The initializer and DefaultValue are both "", so an empty id is omitted on write and
		/// read back as "" rather than null.
		/// </summary>
		private string _agentId = "";
		[ProtoMember(1, IsRequired = false, Name="agentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string agentId
		{
			get { return _agentId; }
			set { _agentId = value; }
		}
		private string _agentName = "";
		[ProtoMember(2, IsRequired = false, Name="agentName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string agentName
		{
			get { return _agentName; }
			set { _agentName = value; }
		}
		/// <summary>
		/// The initializer is Installed rather than the enum's default of 0, because AgentStatus
		/// has no member for 0; since Installed is also the DefaultValue, an Installed status is
		/// omitted on write and restored by this initializer on read.
		/// </summary>
		private AgentStatus _status = AgentStatus.Installed;
		[ProtoMember(3, IsRequired = false, Name="status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(AgentStatus.Installed)]
		public AgentStatus status
		{
			get { return _status; }
			set { _status = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// ProtoEnum pins each member to wire values 1 through 4; renumbering a member changes what
		/// an existing peer reads for it.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name = @"AgentStatus")]
		public enum AgentStatus
		{
			
			[global::ProtoBuf.ProtoEnum(Name = @"Installed", Value = 1)]
			Installed = 1,
			
			[global::ProtoBuf.ProtoEnum(Name = @"Started", Value = 2)]
			Started = 2,
			
			[global::ProtoBuf.ProtoEnum(Name = @"Stopping", Value = 3)]
			Stopping = 3,
			
			[global::ProtoBuf.ProtoEnum(Name = @"Uninstalling", Value = 4)]
			Uninstalling = 4
		}
	
	}

	/// <summary>
	/// updateMode is a required uint written as a plain varint, so any value from 0 to
	/// uint.MaxValue fits in at most five bytes and 0 is still written.
	/// </summary>
	[Serializable, ProtoContract( Name = "UpdateModeParameters" )]
	public class UpdateModeParameters : global::ProtoBuf.IExtensible
	{
		public  UpdateModeParameters() {}

		private uint _updateMode;
		[ProtoMember(1, IsRequired = true, Name="updateMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint updateMode
		{
			get { return _updateMode; }
			set { _updateMode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

    /// <summary>
    /// Carries an agent id, a license type and an agent known name; because type defaults to
    /// LicenseType.Main, Main is never written and is what a reader sees when the field is absent.
    /// </summary>
    [Serializable, ProtoContract(Name = "LicenseParameters")]
    public class LicenseParameters : global::ProtoBuf.IExtensible
    {
        public LicenseParameters() { }

        private string _agentId = "";
        [ProtoMember(1, IsRequired = false, Name = "agentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string agentId
        {
            get { return _agentId; }
            set { _agentId = value; }
        }
        private LicenseType _type = LicenseType.Main;
        [ProtoMember(2, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(LicenseType.Main)]
        public LicenseType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _agentKnownName = "";
        [ProtoMember(3, IsRequired = false, Name = "agentKnownName", DataFormat = global::ProtoBuf.DataFormat.Default)]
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

    /// <summary>
    /// Holds a license blob for one LicenseType; the blob is opaque here, and a null license is
    /// simply absent from the message.
    /// </summary>
    [Serializable, ProtoContract(Name = "AgentLicense")]
    public class AgentLicense : global::ProtoBuf.IExtensible
    {
        public AgentLicense() { }

        /// <summary>
        /// Main is both the initializer and the DefaultValue; changing only one of them would make
        /// a Main license read back as a different type.
        /// </summary>
        private LicenseType _type = LicenseType.Main;
        [ProtoMember(1, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(LicenseType.Main)]
        public LicenseType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private byte[] _license;
        [ProtoMember(2, IsRequired = false, Name = "license", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] license
        {
            get { return _license; }
            set { _license = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// valid is optional with default false, so a false result goes out as an empty message and is
    /// read back as false from the initializer; CheckProxyServerResponse differs because its valid
    /// is required.
    /// </summary>
    [Serializable, ProtoContract(Name = "AntivirusLicense")]
    public class AntivirusLicense : global::ProtoBuf.IExtensible
    {
        public AntivirusLicense() { }

        private bool _valid = false;
        [ProtoMember(1, IsRequired = false, Name = "valid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool valid
        {
            get { return _valid; }
            set { _valid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

	/// <summary>
	/// Tags jump from 1 to 4: fields 2 and 3 arriving from a peer have no member here and are kept
	/// in the extension object, and reusing those numbers for new members would make them read that
	/// data.
	/// </summary>
	[Serializable, ProtoContract( Name = "SubagentStatus" )]
	public class SubagentStatus : global::ProtoBuf.IExtensible
	{
		public  SubagentStatus() {}

		/// <summary>
		/// agentType is required and has no DefaultValue, so 0 is still written.
		/// </summary>
		private int _agentType;
		[ProtoMember(1, IsRequired = true, Name="agentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int agentType
		{
			get { return _agentType; }
			set { _agentType = value; }
		}
		/// <summary>
		/// A lastAVUpdateTime of 0 is not written, so a reader cannot tell 0 apart from a missing
		/// value.
		/// </summary>
		private long _lastAVUpdateTime = default(long);
        [ProtoMember(4, IsRequired = false, Name = "lastAVUpdateTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long lastAVUpdateTime
		{
			get { return _lastAVUpdateTime; }
			set { _lastAVUpdateTime = value; }
		}
		/// <summary>
		/// StatusChange is free text; an empty string is omitted and read back as "".
		/// </summary>
		private string _StatusChange = "";
		[ProtoMember(5, IsRequired = false, Name="StatusChange", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string StatusChange
		{
			get { return _StatusChange; }
			set { _StatusChange = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Describes an update schedule as an enable flag, a start value, an interval and up to four
	/// string parameters; no format is imposed on the strings here, so their meaning is set by
	/// whoever builds and reads them.
	/// </summary>
	[Serializable, ProtoContract( Name = "UpdateScheduleSettings" )]
	public class UpdateScheduleSettings : global::ProtoBuf.IExtensible
	{
		public  UpdateScheduleSettings() {}

		/// <summary>
		/// autoUpdate defaults to false, so turning it off sends nothing for this field.
		/// </summary>
		private bool _autoUpdate = false;
		[ProtoMember(1, IsRequired = false, Name="autoUpdate", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(false)]
		public bool autoUpdate
		{
			get { return _autoUpdate; }
			set { _autoUpdate = value; }
		}
		private long _updateStart = default(long);
		[ProtoMember(2, IsRequired = false, Name="updateStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long updateStart
		{
			get { return _updateStart; }
			set { _updateStart = value; }
		}
		private string _scheduleInterval = "";
		[ProtoMember(3, IsRequired = false, Name="scheduleInterval", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string scheduleInterval
		{
			get { return _scheduleInterval; }
			set { _scheduleInterval = value; }
		}
		private string _scheduleParam1 = "";
		[ProtoMember(4, IsRequired = false, Name="scheduleParam1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string scheduleParam1
		{
			get { return _scheduleParam1; }
			set { _scheduleParam1 = value; }
		}
		private string _scheduleParam2 = "";
		[ProtoMember(5, IsRequired = false, Name="scheduleParam2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string scheduleParam2
		{
			get { return _scheduleParam2; }
			set { _scheduleParam2 = value; }
		}
		private string _scheduleParam3 = "";
		[ProtoMember(6, IsRequired = false, Name="scheduleParam3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string scheduleParam3
		{
			get { return _scheduleParam3; }
			set { _scheduleParam3 = value; }
		}		
		private string _scheduleParam4 = "";
		[ProtoMember(7, IsRequired = false, Name="scheduleParam4", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string scheduleParam4
		{
			get { return _scheduleParam4; }
			set { _scheduleParam4 = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One entry of AgentSettings.subagents; a record with communicationId 0 and installed false
	/// has an empty body yet still occupies its own slot in the list.
	/// </summary>
	[Serializable, ProtoContract( Name = "SubagentInstalled" )]
	public class SubagentInstalled : global::ProtoBuf.IExtensible
	{
		public  SubagentInstalled() {}

		private int _communicationId = default(int);
		[ProtoMember(1, IsRequired = false, Name="communicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int communicationId
		{
			get { return _communicationId; }
			set { _communicationId = value; }
		}
		private bool _installed = false;
		[ProtoMember(2, IsRequired = false, Name="installed", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(false)]
		public bool installed
		{
			get { return _installed; }
			set { _installed = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Groups update schedule settings, a client id and the installed subagents; a null
	/// updateScheduleSettings is left out rather than written as an empty message.
	/// </summary>
	[Serializable, ProtoContract( Name = "AgentSettings" )]
	public class AgentSettings : global::ProtoBuf.IExtensible
	{
		public  AgentSettings() {}

		private UpdateScheduleSettings _updateScheduleSettings = null;
		[ProtoMember(1, IsRequired = false, Name="updateScheduleSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public UpdateScheduleSettings updateScheduleSettings
		{
			get { return _updateScheduleSettings; }
			set { _updateScheduleSettings = value; }
		}
		/// <summary>
		/// unicornClientId follows the usual string rule: an empty value is omitted and read back
		/// as "".
		/// </summary>
		private string _unicornClientId = "";
		[ProtoMember(2, IsRequired = false, Name="unicornClientId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string unicornClientId
		{
			get { return _unicornClientId; }
			set { _unicornClientId = value; }
		}
		/// <summary>
		/// The list is created here and has no setter; protobuf-net adds each deserialized item to
		/// this existing instance, so callers fill it with Add rather than replacing it. Entries
		/// keep wire order and duplicates are kept.
		/// </summary>
		private readonly global::System.Collections.Generic.List<SubagentInstalled> _subagents = new global::System.Collections.Generic.List<SubagentInstalled>();
		[ProtoMember(3, Name="subagents", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<SubagentInstalled> subagents
		{
			get { return _subagents; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// User and password are plain strings serialized as given; empty values match the default and
	/// are omitted.
	/// </summary>
	[Serializable, ProtoContract( Name = "LoginCredentials" )]
	public class LoginCredentials : global::ProtoBuf.IExtensible
	{
		public  LoginCredentials() {}

		private string _user = "";
		[ProtoMember(1, IsRequired = false, Name="user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string user
		{
			get { return _user; }
			set { _user = value; }
		}
		private string _password = "";
		[ProtoMember(2, IsRequired = false, Name="password", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
	/// Both nested messages default to null and are skipped when null; a reader that receives
	/// neither keeps them null, so consumers must check before use.
	/// </summary>
	[Serializable, ProtoContract( Name = "ControllerSettings" )]
	public class ControllerSettings : global::ProtoBuf.IExtensible
	{
		public  ControllerSettings() {}

		private UpdateScheduleSettings _updateScheduleSettings = null;
		[ProtoMember(1, IsRequired = false, Name="updateScheduleSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public UpdateScheduleSettings updateScheduleSettings
		{
			get { return _updateScheduleSettings; }
			set { _updateScheduleSettings = value; }
		}

		/// <summary>
		/// agentUpgradeCredentials reuses LoginCredentials, so its user and password follow that
		/// class's empty-string defaults once the object exists.
		/// </summary>
		private LoginCredentials _agentUpgradeCredentials = null;
		[ProtoMember(2, IsRequired = false, Name="agentUpgradeCredentials", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public LoginCredentials agentUpgradeCredentials
		{
			get { return _agentUpgradeCredentials; }
			set { _agentUpgradeCredentials = value; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// valid is required and has no DefaultValue, so false is written explicitly instead of being
	/// left out.
	/// </summary>
	[Serializable, ProtoContract( Name = "CheckProxyServerResponse" )]
	public class CheckProxyServerResponse : global::ProtoBuf.IExtensible
	{
		public  CheckProxyServerResponse() {}

		private bool _valid;
		[ProtoMember(1, IsRequired = true, Name="valid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool valid
		{
			get { return _valid; }
			set { _valid = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
	}

	/// <summary>
	/// Gathers server, proxy and update-proxy endpoints with their credentials as eleven strings
	/// and one flag, tagged 1 to 12; every member is optional and an empty string or false is
	/// omitted.
	/// </summary>
	[Serializable, ProtoContract( Name = "AgentCommunicationSettings" )]
	public class AgentCommunicationSettings : global::ProtoBuf.IExtensible
	{
		public  AgentCommunicationSettings() {}

		
		private string _serverAddress = "";
		[ProtoMember(1, IsRequired = false, Name="serverAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string serverAddress
		{
			get { return _serverAddress; }
			set { _serverAddress = value; }
		}
		private string _serverUser = "";
		[ProtoMember(2, IsRequired = false, Name="serverUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string serverUser
		{
			get { return _serverUser; }
			set { _serverUser = value; }
		}
		/// <summary>
		/// Passwords are stored and sent as ordinary strings; nothing in this class transforms
		/// them.
		/// </summary>
		private string _serverPassword = "";
		[ProtoMember(3, IsRequired = false, Name="serverPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string serverPassword
		{
			get { return _serverPassword; }
			set { _serverPassword = value; }
		}
		private string _proxyAddress = "";
		[ProtoMember(4, IsRequired = false, Name="proxyAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string proxyAddress
		{
			get { return _proxyAddress; }
			set { _proxyAddress = value; }
		}
		private string _proxyUser = "";
		[ProtoMember(5, IsRequired = false, Name="proxyUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string proxyUser
		{
			get { return _proxyUser; }
			set { _proxyUser = value; }
		}
		private string _proxyPassword = "";
		[ProtoMember(6, IsRequired = false, Name="proxyPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string proxyPassword
		{
			get { return _proxyPassword; }
			set { _proxyPassword = value; }
		}		
		/// <summary>
		/// Defaults to false and false is not written, so a peer that never sets it reads false.
		/// </summary>
		private bool _validateCertificate = false;
		[ProtoMember(7, IsRequired = false, Name="validateCertificate", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(false)]
		public bool validateCertificate
		{
			get { return _validateCertificate; }
			set { _validateCertificate = value; }
		}

        /// <summary>
        /// The update proxy fields, tags 8 to 10, are separate from the proxy fields at 4 to 6, so
        /// each proxy can be set on its own.
        /// </summary>
        private string _updateProxyAddress = "";
        [ProtoMember(8, IsRequired = false, Name = "updateProxyAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string updateProxyAddress
        {
            get { return _updateProxyAddress; }
            set { _updateProxyAddress = value; }
        }
        private string _updateProxyUser = "";
        [ProtoMember(9, IsRequired = false, Name = "updateProxyUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string updateProxyUser
        {
            get { return _updateProxyUser; }
            set { _updateProxyUser = value; }
        }
        private string _updateProxyPassword = "";
        [ProtoMember(10, IsRequired = false, Name = "updateProxyPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string updateProxyPassword
        {
            get { return _updateProxyPassword; }
            set { _updateProxyPassword = value; }
        }		
		
		/// <summary>
		/// Tag 11 follows the update proxy fields; the addresses travel as one string, and this
		/// class does no splitting or parsing of it.
		/// </summary>
		private string _serverAddressesList = "";
		[ProtoMember(11, IsRequired = false, Name="serverAddressesList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string serverAddressesList
		{
			get { return _serverAddressesList; }
			set { _serverAddressesList = value; }
		}

        private string _updateProxyAddressesList = "";
        [ProtoMember(12, IsRequired = false, Name = "updateProxyAddressesList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string updateProxyAddressesList
        {
            get { return _updateProxyAddressesList; }
            set { _updateProxyAddressesList = value; }
        }
		
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	/// <summary>
	/// Carries an installer image with its version, size and checksum; only InstallerVersion is
	/// optional, while size, checksum and data are required members with no initializer, so the
	/// strings and the array start null.
	/// </summary>
	[Serializable, ProtoContract( Name = "AgentInstallerResponse" )]
    public class AgentInstallerResponse : global::ProtoBuf.IExtensible
    {
        public AgentInstallerResponse() { }

        private string _InstallerVersion = "";
        [ProtoMember(1, IsRequired = false, Name = "InstallerVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InstallerVersion
        {
            get { return _InstallerVersion; }
            set { _InstallerVersion = value; }
        }
        /// <summary>
        /// Size and checksum are separate values set by the sender; this class holds them without
        /// comparing them to InstallerData.
        /// </summary>
        private long _InstallerSize;
        [ProtoMember(2, IsRequired = true, Name = "InstallerSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long InstallerSize
        {
            get { return _InstallerSize; }
            set { _InstallerSize = value; }
        }
        private string _InstallerCheckSum;
        [ProtoMember(3, IsRequired = true, Name = "InstallerCheckSum", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string InstallerCheckSum
        {
            get { return _InstallerCheckSum; }
            set { _InstallerCheckSum = value; }
        }
        private byte[] _InstallerData;
        [ProtoMember(4, IsRequired = true, Name = "InstallerData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] InstallerData
        {
            get { return _InstallerData; }
            set { _InstallerData = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }
}

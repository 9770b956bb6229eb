/*
 * Defines the status values agents report and the protobuf messages the controller sends to
 * agents. Each message class keeps its fields behind properties that have protobuf field numbers
 * and defaults. Each also carries an extension object, so fields it does not know survive a round
 * trip.
 */
#pragma warning disable 1591, 0612, 3021

namespace ControllerAgent {
  /// <summary>
  /// An agent's state, as it reports it in AgentStatusChanged.
  /// </summary>
  public enum AgentStatus {
    Installed = 1,
    Started = 2,
    Stopping = 3,
    /// <summary>
    /// The controller acts only on Uninstalling (4), by removing the agent from the agent server.
    /// Other values are only logged.
    /// </summary>
    Uninstalling = 4
  }

  [ProtoBuf.ProtoContractAttribute(Name=@"SetAgentKnownNameParameters")]
  [global::System.SerializableAttribute()]
  public class SetAgentKnownNameParameters : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The default is the empty string, matching DefaultValue, so an unset name is left off the
    /// wire and reads back as empty, never null.
    /// </summary>
    private string _agentKnownName = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"agentKnownName", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
  /// The integrator's NewSettings, passed on to an agent: it fetches that policy's settings.
  /// </summary>
  [ProtoBuf.ProtoContractAttribute(Name=@"UpdateSettings")]
  [global::System.SerializableAttribute()]
  public class UpdateSettings : global::ProtoBuf.IExtensible {
    /// <summary>
    /// An empty policyId matches the default and is not serialized.
    /// </summary>
    private string _policyId = "";
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"policyId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string policyId
    {
      get { return _policyId; }
      set { _policyId = value; }
    }
    /// <summary>
    /// TwosComplement writes settingsId as a plain varint, and 0 matches the default and is left
    /// off the wire.
    /// </summary>
    private int _settingsId = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"settingsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int settingsId
    {
      get { return _settingsId; }
      set { _settingsId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}

#pragma warning restore 1591, 0612

namespace AgentController
{
    /// <summary>
    /// The agents' services on the controller, the high 16 bits of Message.type.
    /// </summary>
    public enum ControllerService
    {
        AgentOperations = 1,
        NewAgentService = 6
    }

    /// <summary>
    /// The methods of AgentOperations, the low 16 bits of Message.type.
    /// </summary>
    public enum ControllerMethods
    {
        GetAgentMSI = 10,
        GetAgentMSIVersion = 11
    }

    public enum NewAgentServiceMethod
    {
        AgentStatusChanged = 1
    }

    /// <summary>
    /// The agent types the controller keeps packages of (the modules of GetSettingsParameters'
    /// SettingType); -1, the installer, stands beside them.
    /// </summary>
    public enum Subagents
    {
        Scanner = 1,
        Antivirus = 2,
        DeviceControl = 3
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

/// <summary>
/// Status code constants related to the agent spawned by Provisioning app and its status
/// </summary>
public static class AgentStatusConstants
{
    /// <summary>
    /// The high nibble marks the stage: 0x1_ is agent start, 0x2_ is DPS registration and 0x3_ is
    /// IoT connection. Every value must fit in a byte.
    /// </summary>
    public const byte AgentStarted = 0x10;
    public const byte AGENT_CONFIG_ERROR = 0x11;
    public const byte GATEWAY_ACCESS_UNAUTHORIZED = 0x12;
    public const byte DpsRegistering = 0x20;
    public const byte DpsRegistered = 0x21;
    public const byte DPS_ERROR = 0x22;
    public const byte IotConnected = 0x30;
    public const byte IotConnecting = 0x31;
    public const byte IOT_ERROR = 0x33;
}

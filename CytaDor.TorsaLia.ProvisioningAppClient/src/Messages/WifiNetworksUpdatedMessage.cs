/*
 * Carries no data; receiving it is the notice itself.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class WifiNetworksUpdatedMessage;

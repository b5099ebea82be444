/*
 * An empty message; its type alone is the signal.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class UsbMassStorageDisabledMessage;

/*
 * Describes a host computer by name, OS, user, IP and MAC address, all optional unvalidated
 * strings.
 */
namespace CytaDor.TorsaLia.DeviceModels.Contracts.ExtendedDeviceProperties;

public class Computer
{
    public string? ComputerName { get; set; }
    public string? OperatingSystem { get; set; }
    public string? UserName { get; set; }
    public string? IpAddress { get; set; }
    public string? MacAddress { get; set; }
}

[assembly: CytaDor.TorsaLia.ProvisioningAppClient.Library.Properties.RegisterAssemblyInIoC]

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Properties;

/// <summary>
/// Causes the assembly this attribute is applied to to get registered in IoC.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
}

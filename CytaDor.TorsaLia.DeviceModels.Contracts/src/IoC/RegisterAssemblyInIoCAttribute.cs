/*
 * Declares an empty marker attribute limited to assemblies and applies it to this assembly itself.
 */
[assembly: CytaDor.TorsaLia.DeviceModels.Contracts.IoC.RegisterAssemblyInIoC]

namespace CytaDor.TorsaLia.DeviceModels.Contracts.IoC;

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
}

using System;

[assembly: alroZa.Core.Configuration.IoC.RegisterAssemblyInIoC]

namespace alroZa.Core.Configuration.IoC;

/// <summary>
/// This attribute registers the assembly to the IoC container (using default lifetime; i.e. this should only be used for services).
/// 
/// Services are registered as their interfaces.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
}

using System;

[assembly: CytaDor.TorsaLia.RestClient.IoC.RegisterAssemblyInIoC]

namespace CytaDor.TorsaLia.RestClient.IoC;

/// <summary>
/// Marks an assembly for container registration and can appear at most once per assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RegisterAssemblyInIoCAttribute"/> class.
    /// </summary>
    public RegisterAssemblyInIoCAttribute()
    {
    }
}

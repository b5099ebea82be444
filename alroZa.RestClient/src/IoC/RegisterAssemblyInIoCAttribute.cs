/*
 * Marker attribute with no members, applied here to this assembly itself.
 */
using System;

[assembly: alroZa.RestClient.IoC.RegisterAssemblyInIoC]

namespace alroZa.RestClient.IoC;

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
}

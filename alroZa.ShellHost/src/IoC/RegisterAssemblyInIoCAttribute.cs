/*
 * Applies this assembly's own marker attribute to the assembly, and restricts that attribute to
 * assembly targets.
 */
using System;

[assembly: alroZa.ShellHost.IoC.RegisterAssemblyInIoC]

namespace alroZa.ShellHost.IoC;

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
}

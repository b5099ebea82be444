/*
 * Defines an empty marker attribute that can only target assemblies, and applies it to this same
 * assembly.
 */
using System;

[assembly: CytaDor.TorsaLia.Logging.Seq.IoC.RegisterAssemblyInIoC]

namespace CytaDor.TorsaLia.Logging.Seq.IoC;

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute;

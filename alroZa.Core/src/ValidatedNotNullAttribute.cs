/*
 * Parameter-only marker attribute; Arg's guards apply it to checked values.
 */
using System;

namespace alroZa.Core
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}

#pragma warning disable IDE0161 //file scoped namespaces suggestion

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the type is used to embed a type from a 3rd party library
    /// into a source generator assembly.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)]
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

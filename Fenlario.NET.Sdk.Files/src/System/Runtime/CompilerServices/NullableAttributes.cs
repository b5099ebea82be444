namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// Holds the nullability annotations the compiler emits for a member, parameter or type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal
    sealed class NullableAttribute : Attribute
    {
        // This property is an internal implementation detail of the C# compiler, exposed via reflection.
        // Initialized in the C# compiler by calling the byte[]-based constructor.
        // Read by the C# compiler from the byte[]-based constructor's arguments.
        public readonly byte[] NullableFlags;

        // Single-byte constructor used when all annotations share the same value.
        // `NullableFlags` is set to an array of one value representing the byte arg.
        public NullableAttribute(byte b)
        {
            // One flag stands for every nullability slot of the annotated item.
            NullableFlags = new byte[] { b };
        }

        // Constructed by a compiler generating tool chain (Roslyn), that knows the specific encoding for this attribute.
        // `NullableFlags` is set to the byte array param passed to the constructor.
        public NullableAttribute(byte[] b)
        {
            // One flag per type position, in the order the compiler assigns.
            NullableFlags = b;
        }
    }

    /// <summary>
    /// Holds the default nullability the compiler applies within a type or method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal
    sealed class NullableContextAttribute : Attribute
    {
        // This property is an internal implementation detail of the C# compiler, exposed via reflection.
        // Initialized in the C# compiler by calling the byte-based constructor.
        // Read by the C# compiler from the byte-based constructor's argument.
        public readonly byte Flag;

        // Constructed by a compiler generating tool chain (Roslyn), that knows the specific encoding for this attribute.
        public NullableContextAttribute(byte b)
        {
            // Sets the default nullability for members that carry no NullableAttribute of their
            // own.
            Flag = b;
        }
    }
}

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Defines extension methods for working with <see cref="NetworkAuthenticationMethod" />
    /// </summary>
    public static class NetworkAuthenticationMethodExtensions
    {
        /// <summary>
        /// Return the authentication method as a nullable value which is a null value when
        /// the authentication method is <see cref="NetworkAuthenticationMethod.None" />
        /// </summary>
        /// <param name="authenticationMethod">The authentication method.</param>
        /// <returns>The authentication method as a nullable</returns>
        public static NetworkAuthenticationMethod? AsNullable(this NetworkAuthenticationMethod authenticationMethod)
        {
            // Only None is mapped to null; every other method, including values outside the
            // declared members, passes through unchanged.
            return authenticationMethod == NetworkAuthenticationMethod.None
                ? (NetworkAuthenticationMethod?) null
                : authenticationMethod;
        }
    }
}

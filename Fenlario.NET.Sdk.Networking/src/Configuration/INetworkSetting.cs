using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Delete restores the device default. Read may give null where the setting has no value, as
    /// with NTP slots.
    /// </summary>
    public interface INetworkSetting<T>
    {
        /// <summary>
        /// Reads the current value of this network setting
        /// </summary>
        /// <returns>Current value of this network setting</returns>
        Task<T> Read();

        /// <summary>
        /// Update this network setting with a new value
        /// </summary>
        /// <param name="value">New value for this network setting</param>
        Task Update(T value);

        /// <summary>
        /// Removes this network setting, restoring it to default
        /// </summary>
        Task Delete();
    }
}

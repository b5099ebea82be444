/*
 * Internal read-only logging settings; level, environment and location are all raw strings.
 */
namespace alroZa.Core.Logging
{
    internal interface ILogSettings
    {
        string LogSourceNamePostfix { get; }
        string LogLevel { get; }
        string Environment { get; }
        string EnvironmentType { get; }
        string Location { get; }
    }
}

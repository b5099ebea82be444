/*
 * Answers runtime environment questions from settings: development mode and build agent detection,
 * with managed identity availability being the inverse of development mode.
 */
using alroZa.Core.IoC;
using alroZa.Core.Settings;
using JetBrains.Annotations;

namespace alroZa.Core.RuntimeContext;

[RegisterAsGlobalSingleton]
internal class RuntimeContext : IRuntimeContext
{
    private readonly ISettings _settings;

    public RuntimeContext(ISettings settings)
    {
        _settings = settings;
    }

    [PublicAPI]
    public bool IsDevelopment => _settings.GetOptionalBoolSetting("alroZa.Core.IsDevelopment", defaultValue: false);

    [PublicAPI]
    public bool IsManagedIdentityAvailable => !IsDevelopment;

    [PublicAPI]
    public bool IsRunningOnBuildAgent => _settings.GetOptionalBoolSetting("TF_BUILD", defaultValue: false);
}

using alroZa.Core.Settings;
using Xunit;

namespace ProvisioningApp.Tests.Configuration;

public class SettingsTests
{
    [Fact]
    public void Settings_come_from_appsettings_and_environment_variables_win()
    {
        using var host = TestHost.Build(("Tests_Overridden", "env"));
        try
        {
            var settings = host.Get<ISettings>();
            Assert.Equal("json", settings.GetSetting("Tests.FromJson"));
            Assert.Equal("env", settings.GetSetting("Tests.Overridden"));
            Assert.Equal(7, settings.GetIntSetting("Tests.Number"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("Tests_Overridden", null);
        }
    }

    [Fact]
    public void Missing_settings_throw_when_required_and_take_defaults_when_optional()
    {
        using var host = TestHost.Build();
        var settings = host.Get<ISettings>();
        Assert.Throws<ArgumentException>(() => settings.GetSetting("Tests.Missing"));
        Assert.Null(settings.GetOptionalBoolSetting("Tests.Missing"));
        Assert.Equal(5, settings.GetOptionalIntSetting("Tests.Missing", 5));
        Assert.Equal("fallback", settings.GetOptionalSetting("Tests.Missing", "fallback"));
    }
}

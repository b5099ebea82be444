using alroZa.Core.Settings;
using Xunit;

namespace ProvisioningApp.Tests.Configuration;

public class SettingsTests
{
    [Fact]
    public void SettingsComeFromAppSettingsAndEnvironmentVariablesWin()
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
    public void MissingSettingsThrowWhenRequiredAndTakeDefaultsWhenOptional()
    {
        using var host = TestHost.Build();
        var settings = host.Get<ISettings>();
        Assert.Throws<ArgumentException>(() => settings.GetSetting("Tests.Missing"));
        Assert.Null(settings.GetOptionalBoolSetting("Tests.Missing"));
        Assert.Equal(5, settings.GetOptionalIntSetting("Tests.Missing", 5));
        Assert.Equal("fallback", settings.GetOptionalSetting("Tests.Missing", "fallback"));
    }
}

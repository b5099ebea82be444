using alroZa.Core.RuntimeContext;

namespace alroZa.Core.Versioning;

internal class VersionValidator : IVersionValidator
{
    private readonly IRuntimeContext _runtimeContext;
    /// <summary>
    /// The version left out of the distinct list when not running on a build agent.
    /// </summary>
    private readonly Version versionIgnoredLocally = new Version(1, 0, 0, 0);

    public VersionValidator(IRuntimeContext runtimeContext)
    {
        _runtimeContext = runtimeContext;
    }

    public void AssertAllNugetReferenceVersions()
    {
        var versions = GetAssemblies();

        // The prefix checks are ordinal-free string calls on the assembly name; a name like
        // "alroZa.Dashboard.Api" is excluded by the second filter.
        var versionsDistinct = versions
            .Where(x => x.Key.StartsWith("alroZa."))
            .Where(x => !x.Key.StartsWith("alroZa.Dashboard"))
            .Where(x => !x.Key.EndsWith(".Test"))
            .Select(x => x.Value)
            .Distinct()
            .ToList();

        // ignore version 1.0.0.0 in local development scenario
        if (!_runtimeContext.IsRunningOnBuildAgent)
            versionsDistinct.Remove(versionIgnoredLocally);

        if (versionsDistinct.Count > 1)
        {
            var assemblyList = new List<string>();
            foreach (var version in versionsDistinct.OrderBy(x => x))
            {
                var versionList = versions.Where(x => version == x.Value).OrderBy(x => x.Key).ToList();
                if (versionList.Count == 1)
                    assemblyList.Add($"{version} {versionList.Single().Key}");
                else
                    assemblyList.Add($"{version} {versionList.First().Key} (+{versionList.Count - 1})");
            }

            var allAssemblies = string.Join(", ", assemblyList);
            throw new VersionValidationException("Multiple alroZa platform versions found: " + allAssemblies);
        }
    }

    /// <summary>
    /// Virtual so subclasses can supply the name-to-version map; assemblies lacking a name or
    /// version are skipped.
    /// </summary>
    internal virtual Dictionary<string, Version> GetAssemblies()
    {
        return IoC.AssemblyDiscovery.GetIoCAssemblies()
            .Select(x => x.GetName())
            .Where(x => x.Name is not null && x.Version is not null)
            .ToDictionary(x => x.Name!, x => x.Version!);
    }
}

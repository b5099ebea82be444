/*
 * Single assertion over NuGet reference versions, declared with no return value.
 */
namespace alroZa.Core.Versioning
{
    public interface IVersionValidator
    {
        void AssertAllNugetReferenceVersions();
    }
}

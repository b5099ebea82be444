/*
 * Hook that adds sources or values to a Microsoft.Extensions.Configuration builder before it is
 * built.
 */
using alroZa.Core.IoC;
using Microsoft.Extensions.Configuration;

namespace alroZa.Core.Settings.Configuration
{
    [RegisterMultipleImplementationsInIoc]
    public interface IConfigurationExtender
    {
        void ExtendConfiguration(IConfigurationBuilder builder);
    }
}

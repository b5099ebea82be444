[assembly: alroZa.Core.IoC.RegisterAssemblyInIoC]

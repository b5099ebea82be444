using Xunit;

// The test assembly stands where the program does: its classes are scanned like the program's.
[assembly: alroZa.Core.IoC.RegisterAssemblyInIoC]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

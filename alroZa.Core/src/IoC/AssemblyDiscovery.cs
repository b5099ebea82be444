using System.Reflection;

namespace alroZa.Core.IoC;

/// <summary>
/// Helper to make sure all Types is found as expected when you register Types
/// </summary>
public static class AssemblyDiscovery
{
    /// <summary>
    /// Returns all Types in assemblies that are regitered as using <see cref="AssemblyDiscovery"/> combined with all Types from all dependant assemblies <br/>
    /// that has <see cref="RegisterAssemblyInIoCAttribute"/> on the assembly. <br/>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static IEnumerable<Type> GetAllTypesAssignableFrom<T>() 
    {
        // Types from every discovered assembly are yielded lazily, so discovery runs on each
        // enumeration.
        var assemblies = GetIoCAssemblies();

        foreach (var assembly in assemblies)
        {
            // GetTypes throws if any type in the assembly cannot be loaded.
            foreach (var t in assembly.GetTypes())
            {
                if (typeof(T).IsAssignableFrom(t))
                    yield return t;
            }
        }
    }

    internal static Assembly[] GetIoCAssemblies()
    {
        LoadMarkedAssembliesBesideProgram();

        var avaliableAssemblies = AppDomain.CurrentDomain.GetAssemblies();

        var trackedAssemblies = avaliableAssemblies
            .Where(HasRegisterAssemblyInIoCAttribute)
            .ToArray();

        // Full names of assemblies already in the domain; referenced assemblies whose names are in
        // this set are never loaded again or checked.
        var loadedAssemblies = new HashSet<string>(avaliableAssemblies
            .Where(x => x.FullName != null)
            .Select(x => x.FullName!));

        var assemblyToReturn = new List<Assembly>(trackedAssemblies);

        var assembliesToCheck = new List<Assembly>(trackedAssemblies);

        // Added for loop to get dependencies from dependencies
        while (assembliesToCheck.Count != 0)
        {
            // Breadth-first walk over references of marked assemblies; only marked references are
            // loaded and followed further.
            var assemblyToCheck = assembliesToCheck.First();
            assembliesToCheck.Remove(assemblyToCheck);

            foreach (var reference in assemblyToCheck.GetReferencedAssemblies())
            {
                if (!loadedAssemblies.Contains(reference.FullName))
                {
                    if (HasRegisterAssemblyInIoCAttribute(reference))
                    {
                        var asmCached = AppDomain.CurrentDomain.Load(reference);
                        assemblyToReturn.Add(asmCached);

                        // Recorded before further checks so a reference reached along several
                        // paths is added once.
                        loadedAssemblies.Add(reference.FullName);
                        assembliesToCheck.Add(asmCached);
                    }
                }
            }
        }

        // may return different versions of the same assembly. Filtering so only the newest version of the Assembly is returned
        return assemblyToReturn
            .GroupBy(x => x.GetName().Name!)
            .Select(grp => grp.OrderByDescending(x => x.GetName().Version).First())
            .ToArray();
    }

    /// <summary>
    /// Parts whose types no other part names have no reference leading to them, so the assemblies
    /// beside the program are loaded and the marked ones among them are found as roots.
    /// </summary>
    private static void LoadMarkedAssembliesBesideProgram()
    {
        foreach (var file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll"))
        {
            try
            {
                Assembly.Load(AssemblyName.GetAssemblyName(file));
            }
            catch (BadImageFormatException)
            {
                // native library
            }
        }
    }

    private static bool HasRegisterAssemblyInIoCAttribute(AssemblyName asmName)
    {
        // Loads the referenced assembly to read its attributes, even when it turns out not to be
        // marked.
        var asm = Assembly.Load(AppDomain.CurrentDomain.ApplyPolicy(asmName.FullName));
        // Matches the attribute by simple type name, so an attribute with the same name from
        // another namespace also counts.
        return asm.GetCustomAttributesData().Any(x => x.AttributeType.Name == typeof(RegisterAssemblyInIoCAttribute).Name);
    }

    private static bool HasRegisterAssemblyInIoCAttribute(Assembly asm)
    {
        try
        {
            return asm.GetCustomAttributesData().Any(x => x.AttributeType.Name == typeof(RegisterAssemblyInIoCAttribute).Name);
        }
        catch (Exception ex)
        {
            // Attribute read failures surface as TypeLoadException naming the assembly, with the
            // original exception message added.
            throw new TypeLoadException($"Could not read custom attributes of '{asm}' {ex.Message}");
        }
    }
}

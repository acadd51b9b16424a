using System;
using Agilent.TMToolkit.AssemblyLoaderUtils;

// Prints the namespace and class name that the plug-in at args[0] names, read in a second domain.
class Program
{
    static void Main(string[] args)
    {
        AppDomain domain = AppDomain.CreateDomain("Plugin");
        try {
            AssemblyLoader loader = (AssemblyLoader)domain.CreateInstanceFromAndUnwrap(typeof(AssemblyLoader).Assembly.Location, typeof(AssemblyLoader).FullName, false, 0, null, new object[] { args[0] }, null, null);
            string nameSpace = null, className = null;
            loader.GetNameSpaceClassName(ref nameSpace, ref className);
            Console.WriteLine(nameSpace + " " + className);
        } finally {
            AppDomain.Unload(domain);
        }
    }
}

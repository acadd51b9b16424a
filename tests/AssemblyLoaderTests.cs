/*
 * Tests AssemblyLoader against plug-in assemblies emitted at run time. Plugin writes a DLL whose
 * AssemblyConfiguration holds the text under test, and Read hands that file to a loader in a
 * second application domain, which it then unloads. The tests expect the configuration's first
 * word as the class name and its second as the namespace. When either part is missing they expect
 * empty strings, and a missing file must raise FileNotFoundException carrying its path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Agilent.TMToolkit.AssemblyLoaderUtils;
using Xunit;

public class AssemblyLoaderTests
{
    // Writes Plugin.dll in a new temporary folder; null gives no AssemblyConfiguration.
    static string Plugin(string configuration)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Plugin"), AssemblyBuilderAccess.Save, dir);
        if (configuration != null) {
            builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyConfigurationAttribute).GetConstructor(new[] { typeof(string) }), new object[] { configuration }));
        }
        builder.DefineDynamicModule("Plugin", "Plugin.dll");
        Directory.CreateDirectory(dir);
        builder.Save("Plugin.dll");
        return Path.Combine(dir, "Plugin.dll");
    }

    // The caller's part: the loader in a second domain, the call, the domain unloaded.
    static string[] Read(string path)
    {
        AppDomain domain = AppDomain.CreateDomain("Plugin");
        try {
            AssemblyLoader loader = (AssemblyLoader)domain.CreateInstanceFromAndUnwrap(typeof(AssemblyLoader).Assembly.Location, typeof(AssemblyLoader).FullName, false, 0, null, new object[] { path }, null, null);
            string nameSpace = null, className = null;
            loader.GetNameSpaceClassName(ref nameSpace, ref className);
            return new[] { nameSpace, className };
        } finally {
            // Unloading in finally also frees the domain when the loader throws, as it does in
            // MissingFileThrowsWithItsPath.
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void ReadsNameSpaceAndClassNameInSecondDomain()
    {
        // The expected order shows the first word, Probe, becoming the class and the second
        // becoming the namespace.
        Assert.Equal(new[] { "Sample.Plugins", "Probe" }, Read(Plugin("Probe Sample.Plugins")));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(" Probe")]
    [InlineData("Probe ")]
    public void ConfigurationWithoutTwoPartsGivesEmptyValues(string configuration)
    {
        Assert.Equal(new[] { "", "" }, Read(Plugin(configuration)));
    }

    [Fact]
    public void MissingFileThrowsWithItsPath()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
        Assert.Equal(path, Assert.Throws<FileNotFoundException>(() => Read(path)).FileName);
    }
}

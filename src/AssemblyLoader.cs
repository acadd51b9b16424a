/*
 * Reads a class name and namespace from an assembly file's configuration attribute:
 * GetNameSpaceClassName loads the file at the path given to the constructor and splits the
 * attribute's text into its two ref outputs.
 */
using System;
using System.Security.Policy;
using System.Reflection;
using System.IO;

namespace Agilent.TMToolkit.AssemblyLoaderUtils
{
    /// <summary>
    /// As a MarshalByRefObject, an instance can be used from another application domain through a
    /// proxy.
    /// </summary>
    public class AssemblyLoader : MarshalByRefObject
    {
        private string m_assemblyPath;

        public AssemblyLoader(string assemblyPath)
        {
            this.m_assemblyPath = assemblyPath;
        }

        public void GetNameSpaceClassName(ref string nameSpace, ref string className)
        {
            if (!File.Exists(m_assemblyPath)) {
                throw new FileNotFoundException("File Not Found", m_assemblyPath);
            }
            Assembly assm = null;
            try {
                assm = Assembly.LoadFrom(m_assemblyPath);
            } catch (Exception) {
                throw;
            }            
            // The first configuration attribute found supplies the text.
            object[] configAttributes = assm.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true);
            string info = String.Empty;
            foreach (object attribute in configAttributes) {
                AssemblyConfigurationAttribute configAttribute = attribute as AssemblyConfigurationAttribute;
                if (configAttribute != null) {
                    info = configAttribute.Configuration;
                    break;
                }
            }

            if (info == String.Empty) {
                className = String.Empty;
                nameSpace = String.Empty;
                return;
            }
            int spaceIndex = info.IndexOf(" ");
            // No space (-1), a leading space (0) or a trailing space leaves a part empty, so both
            // outputs are cleared.
            if (spaceIndex < 1 || spaceIndex == info.Length - 1) {
                className = String.Empty;
                nameSpace = String.Empty;
                return;
            }

            // Splits at the first space: "Foo My.Ns" gives className "Foo" and nameSpace "My.Ns".
            className = info.Substring(0, spaceIndex);
            nameSpace = info.Substring(spaceIndex + 1);
        }

    }
}

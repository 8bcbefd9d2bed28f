/*
 * Creates a configuration form or a configuration object from a section read out of the file at
 * Utility.ConfigFilePath. The code argument names the section. One element's Value names the
 * assembly and another names the type. The type is instantiated with code as its single
 * constructor argument. CreateForm shows an exception's message in a message box and returns null.
 * CreateConfig returns null silently.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using BrasaLor;
using MTAutoImportConfiguration;

namespace MTImportConfig
{
    public class ImportConfigFactory
    {
        public static Form CreateForm(string code)
        {
            try
            {
                ConfigCollection<GeneralConfigElement> section = ConfigManager<GeneralConfigElement>.ReadSection(Utility.ConfigFilePath, code);
                // Assembly.Load resolves an assembly name, not a file path, so the
                // ConfigFormAssembly value must be a loadable assembly name.
                Assembly assembly = Assembly.Load(section["ConfigFormAssembly"].Value);
                // Matching is case-sensitive (ignoreCase false), and the constructor must accept
                // the single code string. If the type name is not found, CreateInstance returns
                // null, and the method returns null without an exception.
                return (Form)assembly.CreateInstance(
                    section["ConfigForm"].Value,
                    false,
                    BindingFlags.CreateInstance,
                    null,
                    new object[] { code },
                    null,
                    null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        public static IImportConfig CreateConfig(string code)
        {
            try
            {
                ConfigCollection<GeneralConfigElement> section = ConfigManager<GeneralConfigElement>.ReadSection(Utility.ConfigFilePath, code);
                // Uses the ConfigAssembly and ConfigClassName elements rather than the form
                // elements. The created object must implement IImportConfig, or the cast throws
                // and null is returned.
                return (IImportConfig)Assembly.Load(section["ConfigAssembly"].Value).CreateInstance(
                    section["ConfigClassName"].Value,
                    false,
                    BindingFlags.CreateInstance,
                    null,
                    new object[] {code },
                    null,
                    null);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

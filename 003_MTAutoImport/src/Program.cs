using System;
using System.Reflection;
using System.Windows.Forms;
using BrasaLor;
using MTAutoImportConfiguration;
using MTAutoImportManager;
using MTImportConfig;

namespace MTAutoImport
{
    public static class Program
    {
        /// <summary>
        /// No argument: the version dialog. An import code (a section of MTAutoImport.config, e.g.
        /// Std): runs that import with the manager the section names, printing its progress, and
        /// exits with 0 when it succeeded. An import code and "config": that import's config form.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length == 0)
            {
                Application.Run(new FrmConfig());
                return 0;
            }

            string code = args[0];
            if (args.Length > 1 && args[1] == "config")
            {
                Form configForm = ImportConfigFactory.CreateForm(code);
                if (configForm == null)
                {
                    return 1;
                }
                Application.Run(configForm);
                return 0;
            }

            IImportManager manager = CreateImportManager(code);
            manager.OnNotify += delegate(object sender, ImportManagerEventArgs e)
            {
                if (!string.IsNullOrEmpty(e.ProcessInfo))
                    Console.WriteLine("{0,3}% {1}", e.Percent, e.ProcessInfo);
                if (!string.IsNullOrEmpty(e.ErrorInfo))
                    Console.Error.WriteLine("{0,3}% {1}", e.Percent, e.ErrorInfo);
            };
            return manager.Execute(null) ? 0 : 1;
        }

        /// <summary>
        /// The import manager that the code's section names (ImportManagerAssembly,
        /// ImportManagerClassName), made with the code.
        /// </summary>
        public static IImportManager CreateImportManager(string code)
        {
            ConfigCollection<GeneralConfigElement> section = ConfigManager<GeneralConfigElement>.ReadSection(Utility.ConfigFilePath, code);
            return (IImportManager)Assembly.Load(section["ImportManagerAssembly"].Value).CreateInstance(
                section["ImportManagerClassName"].Value, false, BindingFlags.CreateInstance, null, new object[] { code }, null, null);
        }
    }
}

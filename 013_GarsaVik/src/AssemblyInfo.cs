using System.Runtime.InteropServices;

// The log goes where GarsaVik.log4net.config (beside the host's start folder) sends it.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "GarsaVik.log4net.config")]
[assembly: ComVisible(false)]
[assembly: Guid("3C9A6E21-5B7F-4D0E-8A14-9F2B6C3D7E50")]

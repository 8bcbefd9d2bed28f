/*
 * Starts the TraceManager window only when launched with the expected argument and no other
 * instance already holds the named mutex.
 */
using System;
using System.Windows.Forms;

namespace TraceManager
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] strArgs)
        {
            // Without BW as the first argument the program shows a message and exits.
            if (!MTUtils.AllowRun(strArgs))
            {
                MessageBox.Show("TraceManager.exe执行失败，请确保有执行权限！");
                return;
            }

            bool createNew;
            // Requests initial ownership of a named mutex; createNew comes back false when another
            // process already created it, which is how a second instance is detected.
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, "Welnevo & TraceManager", out createNew);
            if (createNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormTraceManager());
                // Released only after the form's message loop ends, so the name stays held for as
                // long as the window is open.
                mutex.ReleaseMutex(); 
            }
            else
                MessageBox.Show("已经有个TraceManager.exe在运行！");
        }
    }
}

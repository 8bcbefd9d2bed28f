using System.ComponentModel;
using System.Windows.Forms;

namespace GarsaVik
{
    /// <summary>
    /// The progress window's list (a plain ListView for now).
    /// </summary>
    internal class CustomListView : ListView
    {
        public CustomListView(IContainer container)
        {
            container.Add(this);
        }
    }
}

using System.ComponentModel;
using System.Windows.Forms;

namespace GarsaVik
{
    /// <summary>
    /// The progress window's list: a ListView that the form's component container disposes.
    /// </summary>
    internal class CustomListView : ListView
    {
        public CustomListView(IContainer container)
        {
            container.Add(this);
        }
    }
}

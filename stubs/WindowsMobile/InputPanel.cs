// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Windows Mobile soft keyboard (SIP).
// This host has no soft keyboard: the panel only keeps whether it was asked to show.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled { get; set; }
    }
}

using System.Windows.Forms;

namespace CFDi_a_PDF
{
    /// <summary>
    /// The main window.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            Text = "CFDi a PDF";
        }
    }
}

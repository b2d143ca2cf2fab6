/*
 * Builds a small dialog from the assembly's metadata: the product name becomes the title, and a
 * label shows that name with the assembly version above an OK button.
 */
using System.Reflection;
using System.Windows.Forms;

namespace ExcelAddIn2013Tenji
{
    /// <summary>バージョン情報: the product name and version of the add-in's assembly.</summary>
    internal class AboutBox : Form
    {
        public AboutBox()
        {
            var assembly = typeof(AboutBox).Assembly;
            Text = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // The label is added first, so it is Controls[0], which the version test reads.
            Controls.Add(new Label { Text = Text + " " + assembly.GetName().Version, Dock = DockStyle.Fill });
            Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
            ClientSize = new System.Drawing.Size(300, 80);
        }
    }
}

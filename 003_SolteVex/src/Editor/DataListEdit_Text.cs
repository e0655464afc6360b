using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Shows the markup of the data list element the user picked (HTMLText, set before the
    /// dialog opens) and lets it be edited; OK keeps the edited markup in HTMLText.
    /// </summary>
    public class DataListEdit_Text : Form
    {
        public static string HTMLText = "";

        private TextBox tbHtml;

        public DataListEdit_Text()
        {
            Text = "编辑";
            Width = 520;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            tbHtml = new TextBox();
            tbHtml.Multiline = true;
            tbHtml.ScrollBars = ScrollBars.Both;
            tbHtml.Dock = DockStyle.Fill;
            tbHtml.Text = HTMLText;
            Button ok = new Button();
            ok.Text = "确定";
            ok.Dock = DockStyle.Bottom;
            ok.Click += delegate
            {
                HTMLText = tbHtml.Text;
                DialogResult = DialogResult.OK;
                Close();
            };
            Controls.Add(tbHtml);
            Controls.Add(ok);
        }
    }
}

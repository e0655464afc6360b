using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.ExplodeData
{
    /// <summary>
    /// The progress window of splitting a site into blocks: one row per page and area done.
    /// </summary>
    public class ShowExplodeInfo : Form
    {
        private ListView listView1;

        public ShowExplodeInfo()
        {
            Text = "拆分网站";
            Width = 520;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;
            listView1 = new ListView();
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("页面", 150);
            listView1.Columns.Add("信息", 340);
            Controls.Add(listView1);
        }

        /// <summary>
        /// Adds a row; a row that tells of a failure is shown in red. Safe from any thread.
        /// </summary>
        public void CreateItem(string pageName, string info, bool ok)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { CreateItem(pageName, info, ok); }));
                return;
            }
            ListViewItem item = new ListViewItem(pageName ?? "");
            item.SubItems.Add(info ?? "");
            item.ForeColor = ok ? Color.Black : Color.Red;
            listView1.Items.Add(item);
            item.EnsureVisible();
        }

        public void ClearItems()
        {
            listView1.Items.Clear();
        }
    }
}

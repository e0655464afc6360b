/*
 * Lists the user components defined for the site that the designer has open, and lets a
 * double-click insert one into the page being edited. On Load, the component folder is derived
 * from FrmDesigner.mInitialize's site path and Component.xml in that folder is read. Each
 * ToolBox/Items child that has a Name becomes one row. A double-click passes the row's name to the
 * designer's ReadText and inserts the returned markup with InsertTextAndHTML.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SolteVex
{
    /// <summary>
    /// The site's user components (Components\Component.xml); double-clicking one puts its
    /// markup into the open page.
    /// </summary>
    public class frmUsercontrols : Form
    {
        private ListView listView1;

        public frmUsercontrols()
        {
            Name = "frmUsercontrols";
            Text = "用户控件";
            Width = 420;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            listView1 = new ListView();
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("名称", 160);
            listView1.Columns.Add("说明", 220);
            listView1.DoubleClick += listView1_DoubleClick;
            Controls.Add(listView1);
            Load += delegate { LoadComponents(); };
        }

        /// <summary>
        /// The folder sits beside the site file: a _sitePath of "D:\Sites\demo.site" is cut at the
        /// last backslash, giving "D:\Sites\Components". The result is null when no designer exists
        /// or the path has no backslash.
        /// </summary>
        private string ComponentFolder
        {
            get
            {
                FrmDesigner designer = FrmDesigner.mInitialize;
                if (designer == null || designer._sitePath.LastIndexOf("\\") < 0)
                {
                    return null;
                }
                return designer._sitePath.Substring(0, designer._sitePath.LastIndexOf("\\")) + "\\Components";
            }
        }

        private void LoadComponents()
        {
            // The list is cleared first, so a missing file or a missing ToolBox/Items node leaves
            // it empty rather than showing stale rows.
            listView1.Items.Clear();
            string folder = ComponentFolder;
            if (folder == null || !File.Exists(folder + "\\Component.xml"))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(folder + "\\Component.xml");
            XmlNode items = doc.SelectSingleNode("ToolBox/Items");
            if (items == null)
            {
                return;
            }
            foreach (XmlNode node in items.ChildNodes)
            {
                XmlElement xe = node as XmlElement;
                // Entries without a Name element are skipped, while Description is optional and
                // shows as an empty column. GetElementsByTagName searches all descendants, so the
                // first match at any depth is used.
                if (xe == null || xe.GetElementsByTagName("Name").Count == 0)
                {
                    continue;
                }
                ListViewItem item = new ListViewItem(xe.GetElementsByTagName("Name")[0].InnerText);
                XmlNodeList des = xe.GetElementsByTagName("Description");
                item.SubItems.Add(des.Count > 0 ? des[0].InnerText : "");
                listView1.Items.Add(item);
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Nothing is inserted unless a row is selected, a designer exists and IsPageCanEdit
            // reports the page as editable.
            if (listView1.SelectedItems.Count == 0 || FrmDesigner.mInitialize == null || !FrmDesigner.mInitialize.IsPageCanEdit())
            {
                return;
            }
            string html = FrmDesigner.mInitialize.ReadText(listView1.SelectedItems[0].Text);
            FrmDesigner.mInitialize.InsertTextAndHTML(html);
        }
    }
}

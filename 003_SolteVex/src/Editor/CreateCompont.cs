/*
 * Dialog that saves page markup as a reusable component: a name, a type from 1 to 8, small and big
 * image text, and a description. On confirm, the entry is written under ToolBox/Items in
 * Component.xml, in a Components folder beside the site folder. The markup goes to HTML\<name>.txt
 * in that same folder. To rewrite an existing entry instead of adding one, the caller sets isEdit
 * and tb_name_temp before showing the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SolteVex
{
    /// <summary>
    /// Saves a piece of page markup as a user component of the site: its html goes to
    /// Components\HTML\&lt;name&gt;.txt, its entry (name, type, description, images) to
    /// Components\Component.xml. With isEdit the entry named tb_name_temp is replaced.
    /// </summary>
    public class CreateCompont : Form
    {
        public TextBox tbName;
        public TextBox tbDes;
        public TextBox tbSmall;
        public TextBox tbBig;
        public ComboBox cb1;
        public PictureBox pictureBox1;
        /// <summary>
        /// When true, Accept finds the entry by tb_name_temp and writes no markup file if the
        /// markup is empty.
        /// </summary>
        public bool isEdit = false;
        public string tb_name_temp = "";
        public string img_title_temp = "";
        public string img_effect_temp = "";
        public int cb_type_temp = 0;

        private string _html;
        private FrmDesigner _designer;

        public CreateCompont(string html, FrmDesigner designer)
        {
            // Null markup becomes empty, which Accept reads as nothing to write when editing.
            _html = html ?? "";
            _designer = designer;
            Text = "组合控件";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(460, 300);

            tbName = AddField("名称:", 12);
            cb1 = new ComboBox();
            cb1.DropDownStyle = ComboBoxStyle.DropDownList;
            cb1.Location = new Point(90, 42);
            cb1.Width = 200;
            // The items are the texts 1 to 8. Accept stores the selected index plus one, so the
            // first item is type 1.
            for (int i = 1; i <= 8; i++)
            {
                cb1.Items.Add(i.ToString());
            }
            cb1.SelectedIndex = 0;
            Controls.Add(MakeLabel("类型:", 45));
            Controls.Add(cb1);
            tbSmall = AddField("小图:", 72);
            tbBig = AddField("大图:", 102);
            tbDes = AddField("说明:", 132);
            tbDes.Multiline = true;
            tbDes.Height = 60;
            pictureBox1 = new PictureBox();
            pictureBox1.Location = new Point(310, 12);
            pictureBox1.Size = new Size(136, 110);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(pictureBox1);

            Button ok = new Button();
            ok.Text = "确定";
            ok.Location = new Point(270, 260);
            // OK goes through Accept, so a bad name keeps the dialog open. Cancel closes through
            // its DialogResult.
            ok.Click += delegate { Accept(); };
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Location = new Point(360, 260);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private Label MakeLabel(string text, int y)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.AutoSize = true;
            lbl.Location = new Point(12, y);
            return lbl;
        }

        private TextBox AddField(string label, int y)
        {
            TextBox tb = new TextBox();
            tb.Location = new Point(90, y - 3);
            tb.Width = 200;
            Controls.Add(MakeLabel(label, y));
            Controls.Add(tb);
            return tb;
        }

        private void Accept()
        {
            string name = tbName.Text.Trim();
            // The name becomes a file name, so characters a file name cannot hold are refused.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("请输入有效的控件名称", "系统提示");
                return;
            }
            // Components sits next to the site folder: a site path of D:\a\b gives
            // D:\a\Components.
            string folder = _designer._sitePath.Substring(0, _designer._sitePath.LastIndexOf("\\")) + "\\Components";
            Directory.CreateDirectory(folder + "\\HTML");
            string xmlFile = folder + "\\Component.xml";
            XmlDocument doc = new XmlDocument();
            if (File.Exists(xmlFile))
            {
                doc.Load(xmlFile);
            }
            else
            {
                // The first save starts from an empty ToolBox/Items document.
                doc.LoadXml("<ToolBox><Items></Items></ToolBox>");
            }
            XmlNode items = doc.SelectSingleNode("ToolBox/Items");
            // Edits match the old name, so a renamed entry is replaced. New entries match their
            // own name, so saving an existing name again overwrites it rather than adding a
            // duplicate.
            string oldName = isEdit ? tb_name_temp : name;
            XmlElement item = null;
            foreach (XmlNode node in items.ChildNodes)
            {
                XmlElement xe = node as XmlElement;
                if (xe != null && xe.GetElementsByTagName("Name").Count > 0 && xe.GetElementsByTagName("Name")[0].InnerText == oldName)
                {
                    item = xe;
                    break;
                }
            }
            if (item == null)
            {
                item = doc.CreateElement("Item");
                items.AppendChild(item);
            }
            // Clearing the found entry before refilling it keeps each child present exactly once.
            item.RemoveAll();
            AddChild(doc, item, "Name", name);
            AddChild(doc, item, "Type", (cb1.SelectedIndex + 1).ToString());
            AddChild(doc, item, "Description", tbDes.Text);
            AddChild(doc, item, "SmallImage", tbSmall.Text);
            AddChild(doc, item, "BigImage", tbBig.Text);
            doc.Save(xmlFile);
            // Editing with no markup leaves the existing html file untouched.
            if (!isEdit || _html.Length > 0)
            {
                File.WriteAllText(folder + "\\HTML\\" + name + ".txt", _html, Encoding.Default);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private static void AddChild(XmlDocument doc, XmlElement parent, string name, string value)
        {
            XmlElement child = doc.CreateElement(name);
            child.InnerText = value ?? "";
            parent.AppendChild(child);
        }
    }
}

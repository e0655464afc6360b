/*
 * A Windows Forms dialog that edits the header, footer and item templates of an element in the
 * designer. The constructor borrows the designer's tab page and places it in this form's tab
 * control; on load it adopts that page's web browser as the editing surface, attaches a context
 * menu and fills the body from a resource. Two combo boxes choose the template, and each change
 * first saves the browser body into strDetail, then writes the newly chosen template back into the
 * browser. OK saves once more, writes the joined templates into the designer's current element and
 * refreshes the designer. A static flag reports whether an instance is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Data.SqlClient;
using WeifenLuo.WinFormsUI.Docking;
using mshtml;

namespace SolteVex
{
    public class DataListEdit : System.Windows.Forms.Form
    {
        /// <summary>
        /// Slots 0, 1 and 2 hold the header, footer and item HTML, written by SaveEdit and read by
        /// InsertSelectedHtml. They start empty, so an unvisited template adds nothing on OK and is
        /// shown as an empty tag pair.
        /// </summary>
        public string[] strDetail = new string[] {"","","","" };
        /// <summary>
        /// Static, so other code can see whether an instance is showing; it is set here and cleared
        /// in DataListEdit_FormClosing.
        /// </summary>
        public static bool IsOpen = false;
        public static string strMsg = "";
        public DataListEdit()
        {
            InitializeComponent();
            IsOpen = true;
            this.st = FrmDesigner.mInitialize.getSytazaTabControl();

            tn = st.TNode;
            // Keeps the text before the first dot, e.g. "Page1.aspx" becomes "Page1.Edit". Name is
            // then derived from that new Text and also gives "Page1.Edit".
            st.Text = st.Text.Split('.')[0] + ".Edit";
            st.Name = st.Text.Split('.')[0] + ".Edit";

            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DataListEdit_FormClosing);
            this.cb_item.SelectedIndexChanged += new System.EventHandler(this.cb_item_SelectedIndexChanged);
            this.cb_detail.SelectedIndexChanged += new System.EventHandler(this.cb_detail_SelectedIndexChanged);
            this.cb_detail.Click += new System.EventHandler(this.cb_detail_Click);
            this.cb_detail.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cb_detail_MouseDown);
            // The designer's page is moved under this form's tab control, so it is shown inside
            // the dialog.
            this.tabControl1.TabPages.Add(st);
        }


        private void cb_detail_MouseDown(object sender, MouseEventArgs e)
        {
            Point ptAtScreen = Control.MousePosition; 
            Point ptAtForm   = new Point(ptAtScreen.X, Control.MousePosition.Y); 
            Point CURSOR     = this.webBrowser1.PointToClient(ptAtForm);
            HtmlElement el   = this.webBrowser1.Document.GetElementById("dt1");
        }
        private void DataListEdit_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            IsOpen = false;
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            webBrowser1.Document.Write("");
        }

        private void cb_item_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 of cb_item is the item template entry and index 1 is the header-and-footer
            // entry. SaveCurrent must run before InitItem_Detail because cb_detail.Text still
            // names the template being left; repopulating would replace the browser body.
            int SelectedIndex = cb_item.SelectedIndex;
            SaveCurrent();
            switch (SelectedIndex)
            {
                //项目模板
                case 0: InitItem_Detail(new string[] {  "ItemTemplate" }); break;
                case 1: InitItem_Detail(new string[] { "HeaderTemplate", "FooterTemplate"}); break;
                default: break;
            }
        }

        private void cms_Opened(object sender, EventArgs e)
        {
            
        }
        private void cb_detail_Click(object sender, EventArgs e)
        {
            // Click comes before a new entry is picked, so the body is saved under the old name
            // before SelectedIndexChanged loads the next one.
            SaveCurrent();
        }
        private void SaveCurrent()
        {
            // Matching is by displayed text. The designer's initial Chinese entries fall to
            // default, so nothing is saved until cb_item has repopulated the list.
            switch (cb_detail.Text)
            {
                case "HeaderTemplate": this.SaveEdit(0); break;
                case "FooterTemplate": this.SaveEdit(1); break;
                case "ItemTemplate": this.SaveEdit(2); break;
                default: break;
            }
        }
        private void SaveEdit(int index)
        {
            strDetail[index] = webBrowser1.Document.Body.InnerHtml.Replace("&nbsp;", "");
        }
        private void cb_detail_SelectedIndexChanged(object sender, EventArgs e)
        {
            webBrowser1.Focus();
            switch (cb_detail.Text)
            {
                case "HeaderTemplate": InsertSelectedHtml(0); break;
                case "FooterTemplate": InsertSelectedHtml(1); break;
                case "ItemTemplate": InsertSelectedHtml(2); break;
                default: break;
            }
        }
        private void InitItem_Detail(string[] array)
        {
            cb_detail.Items.Clear();
            foreach (string s in array)
                cb_detail.Items.Add(s);
            // Clear leaves the index at -1, so setting 0 always raises
            // cb_detail_SelectedIndexChanged and loads the first template.
            cb_detail.SelectedIndex = 0;
        }
        /// <summary>
        /// Unlike InitItem_Detail, no entry is selected, so no template is loaded into the browser.
        /// </summary>
        private void AddDetail(List<string> lstr)
        {
            cb_detail.Items.Clear();
            foreach (string item in lstr)
                cb_detail.Items.Add(item);
        }


        private void DataListEdit_Load(object sender, EventArgs e)
        {
            // The node's file is opened before its browser is taken over below.
            FrmDesigner.mInitialize.OpenFile(st.TNode);

            ObviVia st2 = st;
            // Called directly with null arguments to build cms, which must exist before the next
            // line assigns it.
            webBrowser1_DocumentCompleted(this, null);
            st2.MyWebBrowser.ContextMenuStrip = cms;
            // Removes the page at index 1 of the borrowed designer's tab set, so that set needs at
            // least two pages.
            st2.TabDesign.TabPages.RemoveAt(1);
            // From here on every handler edits the designer page's own browser.
            webBrowser1 = st2.MyWebBrowser;
            webBrowser1.Document.Body.InnerHtml = SolteVex.Properties.Resources.DataListEditHTML;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            string Str = webBrowser1.DocumentText;
            MessageBox.Show(Str);
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
                // A fresh strip is built on each call; because Load passes null, this handler must
                // not read e.
                cms = new ContextMenuStrip();


                cms.Items.Clear();
                // Copy, paste and cut items, then a separator and the Edit Tag item.
                cms.Items.Add("复制", SolteVex.Properties.Resources.复制, new EventHandler(OnCopy));
                cms.Items.Add("粘贴", SolteVex.Properties.Resources.粘贴, new EventHandler(OnPaste));
                cms.Items.Add("剪切", SolteVex.Properties.Resources.剪切, new EventHandler(OnCut));
                cms.Items.Add("-");
                cms.Items.Add("Edit Tag", SolteVex.Properties.Resources.页面属性, new EventHandler(EditTag));
        }
        private void GetString()
        {
            Point ptAtScreen = Control.MousePosition; 
            Point ptAtForm = new Point(ptAtScreen.X, Control.MousePosition.Y); 
            Point CURSOR = this.webBrowser1.PointToClient(ptAtForm);
            HtmlElement el = this.webBrowser1.Document.GetElementById("dt1");
            MessageBox.Show(strMsg);
        }
        private void OnCopy(object sender, EventArgs e)
        {
           
        }
        private void OnPaste(object sender, EventArgs e)
        {
            
        }
        private void OnCut(object sender, EventArgs e)
        {
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        private void EditTag(object sender, EventArgs e)
        {
            // The screen position of the mouse is converted to browser client coordinates for
            // GetElementFromPoint.
            Point ptAtScreen = Control.MousePosition; 
            Point ptAtForm = new Point(ptAtScreen.X, Control.MousePosition.Y); 
            Point CURSOR = this.webBrowser1.PointToClient(ptAtForm);
            HtmlElement el = this.webBrowser1.Document.GetElementFromPoint(CURSOR);
            // The element under the cursor is looked up again by its Id when it carries one. Its
            // inner HTML goes to the text dialog through a static property set before ShowDialog.
            DataListEdit_Text.HTMLText = string.IsNullOrEmpty(el.Id) ? el.InnerHtml : webBrowser1.Document.GetElementById(el.Id).InnerHtml;
            DataListEdit_Text d1 = new DataListEdit_Text();
            d1.ShowDialog();
        }
        private string GetCurrentHtml()
        {
            // Goes through the MSHTML COM interfaces: a text range over the current selection,
            // whose htmlText includes the markup tags.
            mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)webBrowser1.Document.DomDocument;
            mshtml.IHTMLTxtRange range = doc.selection.createRange() as mshtml.IHTMLTxtRange;
            return range.htmlText;
        }
        private void ResetNamespace()
        {
            string Document = webBrowser1.DocumentText;
            // For <%@ Register TagPrefix="uc1" TagName="Menu" Src="Menu.ascx" %> the groups are
            // "uc1", "Menu" and "Menu.ascx"; the prefix must begin with "uc".
            Regex regx = new Regex("<%@ Register TagPrefix=\"(uc\\w*)\" TagName=\"(.*)\" Src=\"(.*)\" %>");
            MatchCollection mc = regx.Matches(Document);
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {

                }
            }
            XmlDocument xmldom = new XmlDocument();
            // The ToolBox resource is parsed as XML, and the children of its ToolBox/NameSpace
            // node are visited.
            xmldom.LoadXml(Properties.Resources.ToolBox);
            XmlNodeList nslist = xmldom.SelectSingleNode("ToolBox/NameSpace").ChildNodes;
            for (int i = 0; i < nslist.Count; i++)
            {
                XmlElement element = (XmlElement)nslist[i];
            }
        }
        //鼠标当前对象
        private string GetMouseCurrentObject()
        {
            return "html";
        }


        private void InsertSelectedHtml(int index)
        {
            webBrowser1.Document.Body.Focus();
            string Str = strDetail[index].ToString();

            // Whitespace counts as empty, so a header never saved becomes
            // "<HeaderTemplate></HeaderTemplate>".
            if (Str.Trim() == "")
            {
                switch (index)
                {
                    case 0: Str = "<HeaderTemplate></HeaderTemplate>"; break;
                    case 1: Str = "<FooterTemplate></FooterTemplate>"; break;
                    case 2: Str = "<ItemTemplate></ItemTemplate>"; break;
                    default:
                        break;
                }
            }
            // The leading "&nbsp;" sits in front of the template tags. SaveEdit strips every
            // "&nbsp;" on save, so it never reaches strDetail, and neither does any "&nbsp;" the
            // user typed.
            webBrowser1.Document.Body.InnerHtml = "&nbsp;"+Str;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SaveCurrent();
            // Joined in header, footer, item order; if only the item template was edited the
            // result is "" + "" + "<ItemTemplate>…</ItemTemplate>".
            FrmDesigner.mInitialize.htmlElement.InnerHtml = strDetail[0] + strDetail[1] + strDetail[2];
            FrmDesigner.mInitialize.UpDateWebBrowser();
            this.Close();
        }

        private IContainer components;
        private Label label1;
        private ComboBox cb_item;
        private ComboBox cb_detail;
        private Label label2;
        private Button button1;
        private Button button2;
        private TabControl tabControl1;
        private PropertyGrid propertyGrid1;
        /// <summary>
        /// Created in webBrowser1_DocumentCompleted, not in InitializeComponent.
        /// </summary>
        private ContextMenuStrip cms;
        private TreeNode tn;
        /// <summary>
        /// Not created in InitializeComponent but assigned in DataListEdit_Load, so handlers using
        /// it depend on Load having run.
        /// </summary>
        private MyWebBrower webBrowser1;
        public ObviVia st;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cb_detail starts with the same two entries as cb_item until a cb_item selection replaces
        /// them with template names.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cb_item = new System.Windows.Forms.ComboBox();
            this.cb_detail = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Template to edit:";
            // 
            // cb_item
            // 
            this.cb_item.FormattingEnabled = true;
            this.cb_item.Items.AddRange(new object[] {
            "项目模板",
            "页眉和页脚模板"});
            this.cb_item.Location = new System.Drawing.Point(14, 23);
            this.cb_item.Name = "cb_item";
            this.cb_item.Size = new System.Drawing.Size(195, 20);
            this.cb_item.TabIndex = 1;
            // 
            // cb_detail
            // 
            this.cb_detail.FormattingEnabled = true;
            this.cb_detail.Items.AddRange(new object[] {
            "项目模板",
            "页眉和页脚模板"});
            this.cb_detail.Location = new System.Drawing.Point(237, 23);
            this.cb_detail.Name = "cb_detail";
            this.cb_detail.Size = new System.Drawing.Size(146, 20);
            this.cb_detail.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(471, 41);
            this.label2.TabIndex = 3;
            this.label2.Text = "Template Design";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(580, 571);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(49, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(635, 571);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(49, 23);
            this.button2.TabIndex = 6;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(14, 61);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(471, 504);
            this.tabControl1.TabIndex = 8;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Location = new System.Drawing.Point(508, 23);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(279, 542);
            this.propertyGrid1.TabIndex = 10;
            // 
            // DataListEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 629);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cb_detail);
            this.Controls.Add(this.cb_item);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DataListEdit";
            this.Text = "Edit DataList Templates";
            this.Load += new System.EventHandler(this.DataListEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}

using System;
using System.IO;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Opens the site's files as tabs of the designer: a web page gets a design view (browser),
    /// a code view and a preview; any other file a code view only.
    /// </summary>
    public class DocumentWindow
    {
        private CommandManage _manage;
        private FrmDesigner _designer;

        public DocumentWindow(CommandManage manage, FrmDesigner designer)
        {
            _manage = manage;
            _designer = designer;
        }

        /// <summary>
        /// Opens the file of the tree node (its Name is the path from the site folder, ".\...")
        /// as a new tab and selects it.
        /// </summary>
        public void CreateDesign(ShoveTabControl tabContain, TreeNode node, PropertyGrid propertyGrid)
        {
            ObviVia page = new ObviVia(node.Name);
            page.Name = node.Name;
            page.Text = node.Text;
            page.TNode = node;
            page.SaveToStoraty();
            if (page.TextStoraty == null)
            {
                page.TextStoraty = "";
            }
            string ext = Path.GetExtension(node.Text).ToLower();
            page.Type = (ext == ".aspx" || ext == ".htm" || ext == ".html" || ext == ".ascx") ? "WebForm" : "Code";

            TabControl views = new TabControl();
            views.Dock = DockStyle.Fill;
            views.Alignment = TabAlignment.Bottom;
            page.TabDesign = views;
            page.WebFormHost = new WebFormsDesignerHost(page);

            page.SourceView = new SourceView(page);
            page.SourceView.Dock = DockStyle.Fill;
            TabPage code = new TabPage("代码");
            code.Name = "代码";

            // Every file has its browser, which saving goes through (FrmDesigner.SaveFile); only a
            // web page shows it, as its design view.
            page.MyWebBrowser = new MyWebBrower(page);
            page.MyWebBrowser.Dock = DockStyle.Fill;
            if (page.Type == "WebForm")
            {
                TabPage design = new TabPage("设计");
                design.Name = "设计";
                design.Controls.Add(page.MyWebBrowser);
                views.TabPages.Add(design);
            }
            code.Controls.Add(page.SourceView);
            views.TabPages.Add(code);
            // Switching views carries the edits over: the source into the design view and back.
            views.Selecting += delegate(object sender, TabControlCancelEventArgs e)
            {
                if (page.Type != "WebForm" || e.TabPage == null)
                {
                    return;
                }
                if (e.TabPage.Name == "设计")
                {
                    page.TextStoraty = page.SourceView.Text;
                    page.MyWebBrowser.Refresh();
                }
                else if (page.MyWebBrowser.Document != null && page.MyWebBrowser.DocumentText != null)
                {
                    page.TextStoraty = page.MyWebBrowser.DocumentText;
                    page.SourceView.Reload();
                }
            };
            page.Controls.Add(views);

            tabContain.TabPages.Add(page);
            tabContain.SelectedTab = page;
            // The page area sits in the dock panel beside its panes: it comes to the front.
            if (tabContain.Parent != null)
            {
                tabContain.Parent.BringToFront();
            }
            propertyGrid.SelectedObject = page;
            // Saving and viewing in the browser are possible once a file is open.
            _manage.SetEnabled(1050, true);
            _manage.SetEnabled(1051, true);
            _manage.SetEnabled(1052, true);
            _designer.stv_windowAdd(this, new WindowAddEventArgs(node));
        }
    }
}

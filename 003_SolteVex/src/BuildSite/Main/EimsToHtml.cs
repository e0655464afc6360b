/*
 * Loads the visible navigation rows from an SQLite database into a drop-down list and a tree, then
 * reads a navigate ID and a forced page name from the form tag of one fixed page file and shows
 * them in the top label. The constructor's order matters: InitializeComponent creates the
 * controls, GetNavigates fills them, and GetNavigateId parses the page. Regex.Replace runs only
 * for its side effect, because regNavigate writes navigateId and defaultHtmlRootPath. Choosing a
 * list entry or clicking confirm copies the selected entry's value and text into lbNavigate.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TelviRen;
using TelviRen.Controls;

namespace SolteVex.BuildSite.Main
{
    public partial class EimsToHtml : FrmPopupWindowBase
    {
        /// <summary>
        /// Declared in this class, so this.Text inside it refers to this field and not to the
        /// inherited Text property.
        /// </summary>
        public string Text = "";
        private string m_DataBaseFullPath = "";

        public EimsToHtml(object text,string dataBaseFullPath)
        {
            InitializeComponent();
            // Calls ToString on text, so a null argument throws here.
            this.Text = text.ToString();
            m_DataBaseFullPath = dataBaseFullPath;
            GetNavigates();
            GetNavigateId();
        }

        /// <summary>
        /// 初始化当前栏目ID和强制页面名称
        /// </summary>
        void GetNavigateId()
        {
            ReSetNavigateId(@"D:\TEMP\静态页面\AspxToHtmlDemoURL\AspxToHtmlDemo\HtmlWebapplication\Index.aspx");
            this.lbNabigateName.Text = string.Format("栏目ID：{0} 强制页面名称:{1}",
                NavigateId.ToString(), DefaultHtmlRootPath);

        }

        void GetNavigates()
        {
            // Only rows with isShow = 1 are read, sorted by the Order column.
            DataTable tbNavs = Shove.Database.SQLite.Select("Data Source =" + m_DataBaseFullPath, "select * from t_Navigates where isShow = 1 order by [Order]");
            for (int i = 0; i < tbNavs.Rows.Count; i++)
            {
                // The combo box shows the item's Text, which is the row's Name; Value keeps the
                // row's Id for ReSetNavigateId.
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(tbNavs.Rows[i]["Name"].ToString(),
                        tbNavs.Rows[i]["Id"].ToString());
                cbNavigate.Items.Add(li);
            }
            // Inserted after the loop so it sits at index 0. It is a plain string, so selecting it
            // gives a null cast in ReSetNavigateId and the label is left as it was.
            cbNavigate.Items.Insert(0, "首 页");
            if (tbNavs != null)
            {
                this.tvNavigates.Nodes.Clear();
                TreeNode root = new TreeNode();
                {
                    root = new TreeNode();
                    root.Text = "栏目导航";
                    root.Tag = string.Empty;
                }
                this.tvNavigates.Nodes.Add(root);
                this.tvNavigates.Nodes[0].ExpandAll(); //展开全部子节点
                foreach (DataRow row in tbNavs.Rows)
                {
                    TreeNode childnode = new TreeNode();
                    // Child nodes keep the row Id in Name and leave Tag unset, while the root uses
                    // an empty-string Tag.
                    childnode.Name = row["Id"].ToString();
                    childnode.Text = row["Name"].ToString();
                    this.tvNavigates.Nodes[0].Nodes.Add(childnode);
                    // Selection moves on each pass, so the last row's node ends up selected.
                    this.tvNavigates.SelectedNode = childnode;
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Text = textBox1.Text;
        }

        string navigateName = "";

        public string NavigateName
        {
            get { return navigateName; }
            set { navigateName = value; }
        }
        /// <summary>
        /// -2 is also the fallback given to StrToLong, so a missing ID and an unparsable ID both
        /// read as -2.
        /// </summary>
        long navigateId = -2;

        public long NavigateId
        {
            get { return navigateId; }
            set { navigateId = value; }
        }
        string defaultHtmlRootPath = "";

        public string DefaultHtmlRootPath
        {
            get { return defaultHtmlRootPath; }
            set { defaultHtmlRootPath = value; }
        }

        void ReSetNavigateId(string pageFullPath)
        {
            SolteVex.Ajax.EimsToHtmlHelper helper = new SolteVex.Ajax.EimsToHtmlHelper();
            // The lazy match stops at the first '>', and Singleline lets a tag that spans lines
            // still match.
            string bodyPattern = "<form .*?>";
            //获取模板首页内容
            string StrDefaultHTML = helper.GetInnerHtml(pageFullPath, Encoding.GetEncoding("UTF-8"));
            System.Text.RegularExpressions.Regex.Replace(StrDefaultHTML, bodyPattern,
                        new System.Text.RegularExpressions.MatchEvaluator(regNavigate),
                          System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                          System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        string regNavigate(System.Text.RegularExpressions.Match m)
        {
            string result = m.Value;
            // Attributes are split on spaces, so a NavigateId value that contains a space is cut
            // apart.
            string[] lstItems = result.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (lstItems != null && lstItems.Length > 0)
            {
                // Items that do not start with NavigateId leave result as it was, so the trimming
                // and splitting below also run on the whole tag or on the last matched value.
                // Example: NavigateId="12,index.html"> becomes 12,index.html" after the prefix,
                // then 12,index.html after the trims, giving ID 12 and page name index.html.
                foreach (string item in lstItems)
                {
                    if (item.StartsWith("NavigateId=\"", StringComparison.OrdinalIgnoreCase))
                    {
                        result = item.TrimEnd('\"');
                        result = result.Substring("NavigateId=\"".Length);
                    }
                    else if (item.StartsWith("NavigateId='", StringComparison.OrdinalIgnoreCase))
                    {
                        result = item.TrimEnd('\'');
                        result = result.Substring("NavigateId='".Length);
                    }
                    else if (item.StartsWith("NavigateId=", StringComparison.OrdinalIgnoreCase))
                    {
                        result = item;
                        result = result.Substring("NavigateId=".Length);
                    }
                    result = result.Trim();
                    string tmp1 = result.TrimEnd('>');
                    result = tmp1.TrimEnd('\"');
                    result = result.Trim('\'');
                    if (result.Trim() != string.Empty)
                    {
                        // The first comma part becomes navigateId and the second becomes
                        // defaultHtmlRootPath; an empty part keeps the earlier value.
                        string[] words = result.Split(',');
                        if (words != null)
                        {
                            if ((words.Length >= 1) && (words[0] != null) && (words[0].ToString().Trim() != ""))
                            {
                                navigateId = Shove._Convert.StrToLong(words[0], -2L);
                            }
                            if ((words.Length >= 2) && (words[1] != null) && (words[1].ToString().Trim() != ""))
                            {
                                defaultHtmlRootPath = words[1];
                            }
                        }
                    }
                }
            }
            // The replacement string is discarded by ReSetNavigateId, so only the stored fields
            // matter.
            return "";
        }


        /// <summary>
        /// This overload only refreshes lbNavigate and leaves navigateId and defaultHtmlRootPath
        /// unchanged.
        /// </summary>
        void ReSetNavigateId()
        {
            if (this.cbNavigate.SelectedIndex != -1)
            {
                System.Web.UI.WebControls.ListItem li = this.cbNavigate.SelectedItem as System.Web.UI.WebControls.ListItem;
                if (li != null)
                {
                    this.lbNavigate.Text = string.Format("Value:{0}  Test:{1}", li.Value, li.Text);
                }
            }
        }
        private void cbNavigate_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReSetNavigateId();
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            ReSetNavigateId();
        }
    }
}

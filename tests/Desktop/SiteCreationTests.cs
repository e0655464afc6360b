using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using Shove.Database;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// A new site as the designer's 自定义建站 makes it: Sites.CreateSite registers it with the cloud
    /// stand-in and copies the program's empty site template (Data/Templates/Sites/System/Empty, which
    /// the build makes from web/) into the chosen folder; the designer's database manager then opens
    /// that site's database.
    /// </summary>
    public class SiteCreationTests : IDisposable
    {
        private const long LocalUser = 990003;
        private readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", LocalUser.ToString());
        private readonly string root = Path.Combine(Path.GetTempPath(), "sitecreate-" + Guid.NewGuid().ToString("N"));

        public SiteCreationTests()
        {
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            Directory.CreateDirectory(userDir);
            Directory.CreateDirectory(root);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            LogIn(LocalUser);
        }

        // Apart from the constructor: PublicValue's static setup reads System.config from the folder prepared above.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LogIn(long user)
        {
            PublicValue.currentLoginedUser.ID = user;
        }

        public void Dispose()
        {
            Directory.Delete(userDir, true);
            Directory.Delete(root, true);
        }

        private Sites Create(string name)
        {
            Sites site = new Sites();
            site.Name = name;
            site.Alias = name;
            site.Url = name + ".example";
            site.m_Domain = "m." + name + ".example";
            site.Guid = Guid.NewGuid().ToString();
            site.DirectoryPath = root;
            // An account of the stand-in's data file whose own sites no other test counts.
            site.CreaterId = site.OwnerId = 10002;
            string error = "";
            // The path as FrmDesigner.CreateSite gives it.
            Assert.True(site.CreateSite(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Sites\\System\\Empty\\", "Empty", ref error), error);
            return site;
        }

        [Fact]
        public void NewSiteGetsTheTemplateAProjectFileADatabaseAndItsRow()
        {
            Sites site = Create("shop");

            string folder = Path.Combine(root, "shop");
            XmlDocument project = new XmlDocument();
            project.Load(Path.Combine(folder, "shop.eims"));
            Assert.Equal(site.UnifyId.ToString(), project.DocumentElement.GetAttribute("unifyId"));
            Assert.Equal("m.shop.example", project.DocumentElement.GetAttribute("m_Domain"));
            Assert.True(File.Exists(Path.Combine(folder, "Admin", "Login.aspx")));
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(folder, "web.config"));
            Assert.Equal("#sd.asmx", config.SelectSingleNode("//appSettings/add[@key='ConnectionString']/@value").Value);
            DataTable options = SQLite.Select(SQLite.BuildConnectString(Path.Combine(folder, "App_Data", "#sd.asmx")), "select count(*) from F8_Options");
            Assert.True(Convert.ToInt32(options.Rows[0][0]) > 0);

            Sites stored = Sites.GetSiteInformationByUnifyId(site.UnifyId, LocalUser);
            Assert.Equal("m.shop.example", stored.m_Domain);
            Assert.Equal(site.Guid, stored.Guid);
            Assert.Equal(folder, stored.DirectoryPath);
        }

        [Fact]
        public void ModelSiteGetsItsOwnGuidAliasMobileDomainAndVersion()
        {
            // 使用模型 creates the site for the logged-in account, here one of the stand-in's, in its own database.
            string modelUserDir = Path.Combine(Path.GetDirectoryName(userDir), "10002");
            Directory.CreateDirectory(modelUserDir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(modelUserDir, "eims3.s3db"), true);
            LogIn(10002);
            try
            {
                using (CreateSiteForm shop = new CreateSiteForm(null))
                {
                    // A user model is a site folder with its project file, as 另存为模型 keeps it; the empty template is one.
                    SiteModel model = new SiteModel();
                    model.SitePath = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Sites\\System\\Empty\\";
                    model.SiteName = "Empty";
                    shop.Controls.Add(model);
                    shop.Show();
                    Application.Idle += FillNewSiteForm;
                    try
                    {
                        model.btnUse.PerformClick();
                    }
                    finally
                    {
                        Application.Idle -= FillNewSiteForm;
                    }
                }

                XmlDocument project = new XmlDocument();
                project.Load(Path.Combine(root, "modelsite", "modelsite.eims"));
                Sites stored = Sites.GetSiteInformationByUnifyId(long.Parse(project.DocumentElement.GetAttribute("unifyId")), 10002);
                Assert.Equal("Model Site", stored.Alias);
                Assert.Equal("m.modelsite.example", stored.m_Domain);
                Assert.Equal(PublicValue.systemConfig.version_num, stored.SiteBuilderVersion);
                Assert.NotEqual(Guid.Empty, new Guid(stored.Guid));
                Assert.Equal(Path.Combine(root, "modelsite"), stored.DirectoryPath);
            }
            finally
            {
                LogIn(LocalUser);
                Directory.Delete(modelUserDir, true);
            }
        }

        // Fills the 新建站点 dialog as a user would (the folder typed without a separator) and presses 确定.
        private void FillNewSiteForm(object sender, EventArgs e)
        {
            Form dialog = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f is FrmPopupWebsiteInformation && f.Visible) dialog = f;
            }
            if (dialog == null) return;
            Application.Idle -= FillNewSiteForm;
            Button ok = null;
            // Each box comes right after its label.
            for (int i = 0; i < dialog.Controls.Count; i++)
            {
                Control c = dialog.Controls[i];
                if (c is Button && c.Text == "确定") ok = (Button)c;
                if (!(c is Label) || i + 1 == dialog.Controls.Count || !(dialog.Controls[i + 1] is TextBox)) continue;
                if (c.Text == "站点名称：") dialog.Controls[i + 1].Text = "modelsite";
                if (c.Text == "站点别名：") dialog.Controls[i + 1].Text = "Model Site";
                if (c.Text == "本机目录：") dialog.Controls[i + 1].Text = root;
                if (c.Text == "手机域名：") dialog.Controls[i + 1].Text = "m.modelsite.example";
            }
            ok.PerformClick();
        }

        [Fact]
        public void DatabaseManagerOpensTheSitesDatabaseAndWritesAnEditedCell()
        {
            Sites site = Create("shop2");
            string database = Path.Combine(site.DirectoryPath, "App_Data", "#sd.asmx");

            // The designer's menu passes the site folder as the project path, which DatabaseManage cuts at its last "\".
            using (DatabaseManage form = new DatabaseManage(site.DirectoryPath + "\\"))
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal(database, Path.GetFullPath(form.DatabasePath.Replace('\\', '/')));

                TreeView tv = null;
                TabControl tabs = null;
                foreach (Control c in form.Controls)
                {
                    if (c is TreeView) tv = (TreeView)c;
                    if (c is TabControl) tabs = (TabControl)c;
                }
                foreach (TreeNode table in tv.Nodes[0].Nodes[0].Nodes)
                {
                    if (table.Text == "F8_Options") tv.SelectedNode = table;
                }
                typeof(DatabaseManage).GetMethod("ShowData_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Application.DoEvents();
                DataGridView gv = ((ShoveSQLiteTabPage)tabs.SelectedTab).GvShowTable;

                // An edit, then another row: the edited row is written.
                gv.CurrentCell = gv.Rows[0].Cells["Group"];
                gv.Rows[0].Cells["Group"].Value = "edited";
                gv.CurrentCell = gv.Rows[1].Cells["Group"];
                Application.DoEvents();
            }

            DataTable row = SQLite.Select(SQLite.BuildConnectString(database), "select [Group] from F8_Options order by Id limit 1");
            Assert.Equal("edited", row.Rows[0][0]);
        }
    }
}

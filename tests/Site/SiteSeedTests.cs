using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ElbeMex.DatabaseFactory.Convert;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The site database that build/web.sh makes (build/site-schema.sql and build/site-seed.sql) as
    /// the site's test file, with the code's own jobs run on it: the pay-way form's save read back by
    /// the gateway, and a news column (a top column) with one article added the way AddNavigate
    /// and ContentEdit do it, and an article's 编辑 saved on the seed switched to MariaDB (where its title's field stays required, the column's edit field list lists it, an application's JobId stays text, and a comment on it and one on a product are counted by their 评论 lists, and a form's store choice lists the top store areas). The file is removed afterwards, so the
    /// other tests lay out their own tables again.
    /// </summary>
    public class SiteSeedTests : SiteDatabaseTests
    {

        /// <summary>The site's test file made anew from build/site-schema.sql and build/site-seed.sql.</summary>
        internal static void CreateSiteDatabase()
        {
            NavigateDatabase.Create();
            File.Delete(NavigateDatabase.File);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "build", "site-schema.sql")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + NavigateDatabase.File))
            {
                conn.Open();
                foreach (string script in new[] { "site-schema.sql", "site-seed.sql" })
                {
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(Path.Combine(dir, "build", script));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public void PayWayTheFormSavesIsWhatTheGatewayReads()
        {
            string erMsg;
            Assert.True(new SiteBackGroundLogic.PayWay().SetPayWayByLineId((long)SitePublicEnum.PayWay.Alipay, "pay@example.com", "2088000000000001", "alikey", out erMsg), erMsg);

            // PayWaySet shows the saved values from its option ids, the Alipay pages read them by key
            Assert.Equal("2088000000000001", Option.GetString((long)OptionEnum.AlipayPartner));
            SiteBackGroundLogic.EBOption gateway = new SiteBackGroundLogic.EBOption();
            Assert.Equal("pay@example.com", gateway.GetEBOptionValueByKey("OnlinePay_Alipay_UserName", out erMsg));
            Assert.Equal("alikey", gateway.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out erMsg));
        }

        [Fact]
        public void ProductTypesComeBackAsDataTypes()
        {
            // The product list control (EIMS_C_40018) reads the product types (table 18) as data types
            NavigateDatabase.Execute("insert into T_ProductTypes (NavigateId) values (1)");
            long id = (long)NavigateDatabase.Scalar("select max(Id) from T_ProductTypes");

            Assert.Equal(id, Assert.Single(DataFactory.CreateByTable(18).CreateType(new[] { id })).ID);
        }

        [Fact]
        public void AnArticleIsAddedToANewsColumn()
        {
            string erMsg;
            SolteVex.Site.Business.Navigate.Public.Navigate column = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
            column.SetProperty("Name", "新闻动态");
            column.DataTypeId = (int)SitePublicEnum.NavigateDataType.新闻;
            column.TypeTable = "T_NewsTypes";
            column.TypeTableId = 12;
            column.ContentTable = "T_News";
            column.ContentTableId = 10;
            column.HtmlFileName = "xinwen";
            column.ParentId = -1;
            column = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().Add(column, out erMsg);
            Assert.True(column != null && column.ID > 0, erMsg);
            // a top column (AddNavigate's -1), as 数据库管理's column list and 权限明细 read it
            Assert.Equal(-1L, NavigateDatabase.Scalar("select ParentId from T_Navigates where Id=@p0", column.ID));

            IDataType category = column.CreateType(-1);
            ((DataType)category).SetProperty(SitePublicEnum.DeviceDataType.PC数据, "NavigateId", column.ID);
            ((DataType)category).SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Name", "公司新闻");
            category = column.TypeCollection.Add(category, out erMsg);
            Assert.True(category != null && category.ID > 0, erMsg);

            // ContentEdit's form: the column's default edit fields, then each value set by field
            Field[] fields = FieldFactory.Create(SitePublicEnum.Model.content, column.ID).GetColumns(2, -1, SitePublicEnum.DeviceDataType.PC数据);
            Assert.Contains(fields, f => f.PCFieldsName == "Title");
            IDataContent article = column.CreateContent(-1);
            string[] values = { "公司成立十周年", "<p>内容</p>", category.ID.ToString() };
            foreach (Field field in fields.Where(f => f.PCFieldsName == "Title" || f.PCFieldsName == "Content" || f.PCFieldsName == "TypeId"))
            {
                string value = values[Array.IndexOf(new[] { "Title", "Content", "TypeId" }, field.PCFieldsName)];
                ((DataContent)article).SetProperty(SitePublicEnum.DeviceDataType.PC数据, field.PCFieldsName, field.ConvertData(value));
            }
            article = column.ContentCollection.Add(article, out erMsg);
            Assert.True(article != null && article.ID > 0, erMsg);

            Assert.Equal("公司成立十周年", NavigateDatabase.Scalar("select Title from T_News where Id=@p0", article.ID));
            Assert.Equal("<p>内容</p>", NavigateDatabase.Scalar("select Content from T_NewExtends where DeviceType=1 and MasterId=@p0", article.ID));
        }

        [Fact]
        public void AJobsEditKeepsItsNameAndNumber()
        {
            // 招聘's 编辑: ContentEdit sets the form's fields on the job, then saves it through IDataContent.Update(out)
            NavigateDatabase.Execute("insert into T_Jobs (Id, Name, Number, DeviceP) values (5, '前端工程师', 3, 1); insert into T_JobExtends (DeviceType, MasterId, TypeId) values (1, 5, 1)");
            IDataContent job = SolteVex.Site.Business.Navigate.Public.Job.Create(5);
            ((DataContent)job).SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Name", "后端工程师");
            ((DataContent)job).SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Number", 5);
            string erMsg;
            Assert.True(job.Update(out erMsg), erMsg);

            Assert.Equal("后端工程师|5", Convert.ToString(NavigateDatabase.Scalar("select Name || '|' || Number from T_Jobs where Id = 5")));
        }

        private class StoreChoice : Admin_Controls_EIMS_Department
        {
            public StoreChoice()
            {
                area = new System.Web.UI.WebControls.DropDownList();
                areaList = new System.Web.UI.HtmlControls.HtmlGenericControl();
                hdDepartment = new System.Web.UI.WebControls.HiddenField();
            }

            public System.Web.UI.WebControls.DropDownList Areas { get { return area; } }
        }

        [Fact]
        public void AnArticleIsSavedOnMySql()
        {
            const string Target = "server=127.0.0.1;uid=root;pwd=;database=soltevex_conv;charset=utf8";
            using (Process server = MariaDb.Start())
            {
                try
                {
                    // The seed converted as 切换数据库 does, and the request's factory opened on it as the site opens it after the switch.
                    string description = null;
                    Assert.True(new Converter().SQLiteToMySQL(NavigateDatabase.File, Target, true, ref description), description);
                    FakeRequest.Create("Admin/Edit/ContentEdit.aspx", "", "");
                    Factory converted = new Factory("mysql", Target);
                    CacheRequest.Set("DBFactory.DbFactory", converted);
                    CacheRequest.Set("DBFactory.OpenedFactory", true);

                    // 编辑's save of a seed article: its ToUserId is '' (News.cs), the column INTEGER.
                    SolteVex.Site.Business.Navigate.Public.News news = SolteVex.Site.Business.Navigate.Public.News.Create(3);
                    // Longer than any seed text: a column sized from the seed's data would cut them.
                    string title = new string('题', 40), body = "<p>" + new string('文', 3000) + "</p>";
                    news.Title = title;
                    news.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Content", body);
                    string erMsg;
                    Assert.True(news.Update(out erMsg), erMsg);
                    Assert.Equal(title, converted.ExecuteScalar("select Title from T_News where Id=3"));
                    Assert.Equal(body, converted.ExecuteScalar("select Content from T_NewExtends where MasterId=3 and DeviceType=1"));
                    // The form's field of the news title, as the column-config cache reads it: still required.
                    converted.ExecuteNonQuery("insert into T_ColumnsConfig (ColumnId) select Id from T_TableColumns where TableId=10 and ColumnName='Title'");
                    Assert.True(Field.CreateByConfigID(Convert.ToInt64(converted.ExecuteScalar("select max(Id) from T_ColumnsConfig"))).IsMust);
                    // The news column's (1) edit field list, as 编辑表显示字段 (ChangeColDisplay) reads it: it lists the title.
                    System.Data.DataTable editFields = FieldFactory.Create(SitePublicEnum.Model.content, 1).GetEditFieldList(out erMsg);
                    Assert.True(editFields != null, erMsg);
                    Assert.Contains(editFields.Rows.Cast<System.Data.DataRow>(), r => r["ColumnName"].ToString() == "Title");
                    // An application's position: EIMS_C_27_Submit writes the job's name into T_Resumes.JobId, a text column.
                    Assert.Equal("varchar", converted.ExecuteScalar("select data_type from information_schema.columns where table_schema=database() and table_name='t_resumes' and column_name='JobId'"));
                    // A visitor's comment on the article, counted as the news column's 评论 dialog (CommentList.aspx: DataList option comment, the article's Id) counts it.
                    Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 3, "写得好", true, ref erMsg), erMsg);
                    SolteVex.Ajax.Admin.DataListData comments = new SolteVex.Ajax.Admin.DataListData { Option = SitePublicEnum.Model.comment, NavigateId = 1 };
                    comments.Condition = SolteVex.Ajax.Admin.DataListCondition.Create(SitePublicEnum.Model.comment, "<Condition><Span Name=\"Id\" Value=\"3\"/></Condition>", 1).Execute();
                    Assert.Equal(1, comments.commentRowCount());
                    // A visitor's comment on a seed product, counted as 产品中心's (10) 评论 dialog counts it: DataListBuild.comment keeps the PC comments (DataType=1).
                    Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.ProductComment(DateTime.Now.ToString("s"), "Ann", -1, 11, "好用", true, ref erMsg), erMsg);
                    comments = new SolteVex.Ajax.Admin.DataListData { Option = SitePublicEnum.Model.comment, NavigateId = 10 };
                    comments.Condition = SolteVex.Ajax.Admin.DataListCondition.Create(SitePublicEnum.Model.comment, "<Condition><Span Name=\"Id\" Value=\"11\"/></Condition>", 10).Execute() + " and DataType=1";
                    Assert.Equal(1, comments.commentRowCount());
                    // A form's store choice (门店选择, EIMS_Department.ascx): its first list holds the top store areas.
                    converted.ExecuteNonQuery("insert into F8_DepartmentsTypes (Id, ParentId, Name) values (1, -1, '华东'), (2, 1, '上海')");
                    StoreChoice stores = new StoreChoice();
                    typeof(Admin_Controls_EIMS_Department).GetMethod("BindData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(stores, null);
                    Assert.Equal("请选择,华东", string.Join(",", stores.Areas.Items.Cast<System.Web.UI.WebControls.ListItem>().Select(i => i.Text)));
                }
                finally
                {
                    DBFactory.Create(false).CloseFactory(true);
                    server.Kill();
                }
            }
        }
    }

    /// <summary>
    /// A test class on the site database that build/web.sh makes (SiteSeedTests.CreateSiteDatabase);
    /// the file is removed afterwards, so the other tests lay out their own tables again.
    /// </summary>
    public abstract class SiteDatabaseTests : IDisposable
    {
        /// <summary>The site's Private folder (beside the test assembly), where pages write their files; removed afterwards.</summary>
        protected readonly string _Private = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private");

        protected SiteDatabaseTests()
        {
            SiteSeedTests.CreateSiteDatabase();
        }

        public virtual void Dispose()
        {
            // The thread's shared factory (a request's, outside the web) is closed before the file goes.
            DBFactory.Create(false).CloseFactory(true);
            // Its rows cached by Id would stand for other databases' rows of the same Id.
            SolteVex.Site.Cache.CacheData.Clear();
            SQLiteConnection.ClearAllPools();
            File.Delete(NavigateDatabase.File);
            if (Directory.Exists(_Private)) Directory.Delete(_Private, true);
        }
    }
}

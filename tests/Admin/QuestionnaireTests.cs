using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// A 问卷调查 column on the seeded site: a sheet imported by 格式化导入数据
    /// (Others/QuestionaireInput.aspx) is listed through the type list's view, and 统计
    /// (SiteBackGroundLogic.Questionnaire) names a question and its answers added by the back office's save.
    /// </summary>
    public class QuestionnaireTests : SiteDatabaseTests
    {
        /// <summary>The dialog's POST: its file box upfile carries the sheet.</summary>
        private class Upload : SolteVex.Tests.Ajax.FakeRequest
        {
            private readonly byte[] _Body;

            public Upload(byte[] sheet) : base("Admin/Others/QuestionaireInput.aspx", "nId=11", "", null, new StringWriter())
            {
                _Body = Encoding.ASCII.GetBytes("--b\r\nContent-Disposition: form-data; name=\"upfile\"; filename=\"q.xls\"\r\nContent-Type: application/vnd.ms-excel\r\n\r\n")
                    .Concat(sheet).Concat(Encoding.ASCII.GetBytes("\r\n--b--\r\n")).ToArray();
            }

            public override byte[] GetPreloadedEntityBody() { return _Body; }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType) return "multipart/form-data; boundary=b";
                return index == HeaderContentLength ? _Body.Length.ToString() : base.GetKnownRequestHeader(index);
            }
        }

        private class ImportPage : Admin_QuestionaireInput
        {
            public ImportPage()
            {
                typeList = new DropDownList { Items = { "1" } };
                upfile = new FileUpload { ID = "upfile" };
                Controls.Add(upfile);
            }

            public void Import() { btn_ok_Click(this, EventArgs.Empty); }
        }

        /// <summary>A sheet of one question (A filled, B the question, D its answer, E its score) and its two answers.</summary>
        private static DataTable Sheet(string answer)
        {
            DataTable sheet = new DataTable();
            foreach (string c in new[] { "A", "B", "C", "D", "E" }) sheet.Columns.Add(c);
            sheet.Rows.Add("1", "价格是否合理", "", answer, "10");
            sheet.Rows.Add("", "A", "合理", "", "");
            sheet.Rows.Add("", "B", "偏高", "", "");
            return sheet;
        }

        /// <summary>格式化导入数据's 导入 of the sheet: the page opened on a POST that carries it.</summary>
        private void Import(DataTable sheet)
        {
            Directory.CreateDirectory(Path.Combine(_Private, "Files"));
            string file = Path.Combine(_Private, "q.xls");
            Shove._Excel.NPOIExcelHelper.RenderToExcel(sheet, file);
            ImportPage page = new ImportPage();
            AddUserGroupTests.Open(page, SolteVex.Tests.Ajax.FakeRequest.Create(new Upload(System.IO.File.ReadAllBytes(file))));
            typeof(Page).GetField("isPostBack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, true);
            page.Import();
        }

        [Fact]
        public void AnImportedQuestionIsListed()
        {
            Import(Sheet("A"));

            Assert.Equal("价格是否合理", NavigateDatabase.Scalar("select Name from VT_QuestionnaireTypes_1 where NavigateId=11 and ParentId=1"));
            Assert.Equal(2L, NavigateDatabase.Scalar("select count(*) from VT_Questionnaires_1 where TypeId in (select Id from VT_QuestionnaireTypes_1 where ParentId=1)"));
        }

        [Fact]
        public void AnImportRefusedForAWrongAnswerClosesItsConnection()
        {
            // the answer C names neither of the question's two answers, so the import is rolled back
            List<SQLiteConnection> opened = new List<SQLiteConnection>();
            SQLiteConnectionEventHandler track = (sender, e) => { if (e.EventType == SQLiteConnectionEventType.Opened) opened.Add((SQLiteConnection)sender); };
            SQLiteConnection.Changed += track;
            try { Import(Sheet("C")); }
            finally { SQLiteConnection.Changed -= track; }

            Assert.All(opened, connection => Assert.Equal(ConnectionState.Closed, connection.State));
            Assert.Equal(0L, NavigateDatabase.Scalar("select count(*) from T_QuestionnaireTypes where Name='价格是否合理'"));
        }

        private static QuestionnaireType AddType(long parentId, string name)
        {
            string erMsg;
            QuestionnaireType type = QuestionnaireType.Create();
            type.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "NavigateId", 11L);
            type.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "ParentId", parentId);
            type.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Name", name);
            type.IsPc = true;
            Assert.NotNull(QuestionnaireTypeCollection.Create().Add(type, out erMsg));
            return type;
        }

        [Fact]
        public void StatisticsNameAQuestionAddedInTheBackOffice()
        {
            // 类别管理's 增加 and 添加子类, 内容管理's 增加 of an answer, as ContentEdit saves them; one vote
            string erMsg;
            QuestionnaireType survey = AddType(-1, "满意度调查"), question = AddType(survey.ID, "服务态度如何");
            Questionnaire answer = Questionnaire.Create();
            answer.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "TypeId", question.ID);
            answer.Name = "很满意";
            answer.IsPc = true;
            Assert.NotNull(QuestionnaireCollection.Create().Add(answer, out erMsg));
            NavigateDatabase.Execute("insert into T_QuestionnaireDetail (NavigateId, TypeId, Name, RelatedId, AnswerId) values (11, @p0, '张三', @p1, @p2)", question.ID, survey.ID, answer.ID);

            SiteBackGroundLogic.Questionnaire statistics = new SiteBackGroundLogic.Questionnaire();
            bool hasTypes;
            DataRow row = statistics.GetQuestionnaireQuestions("", (int)survey.ID, out hasTypes, out erMsg).Rows[0];
            Assert.Equal("服务态度如何", row["Name"]);
            DataRow answered = statistics.GetQuestionnaireQuestionPercent("TypeId=" + row["Id"], 1, out erMsg).Rows[0];
            Assert.Equal(new object[] { "很满意", "1", "100%" }, new[] { answered["Name"], answered["AnswerPerson"], answered["AnswerPercent"] });

            // 类别管理's 编辑 renames the question (ContentEdit calls DataType.Update(out))
            question.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Name", "服务态度");
            Assert.True(((SolteVex.Site.Business.Navigate.Base.DataType)question).Update(out erMsg), erMsg);
            Assert.Equal("服务态度", statistics.GetQuestionnaireQuestions("", (int)survey.ID, out hasTypes, out erMsg).Rows[0]["Name"]);

            // 内容管理's 编辑 of the answer: its 排序 kept on its extension row and its own
            answer.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "Order", 2);
            Assert.True(answer.Update(out erMsg), erMsg);
            Assert.Equal("2|2", Convert.ToString(NavigateDatabase.Scalar("select a.[Order] || '|' || b.[Order] from T_Questionnaires a, T_QuestionnaireExtends b where b.MasterId = a.Id and a.Id = @p0", answer.ID)));
        }
    }
}

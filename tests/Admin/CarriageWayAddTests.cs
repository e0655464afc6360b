/*
 * Checks how the carriage way dialog's submit handler depends on op in the query. WayPage puts the
 * context into Page's private fields by reflection and replaces the name, description and OK
 * controls with fresh ones. It then calls submit directly, because no real request builds the
 * page. Prepare recreates an empty F8_CarriageWay before each test, and Post builds the fake
 * request with its query and an application instance. One test adds a way with op=2 and then edits
 * it with op=1 and its Id; the other sends no op and expects an empty table.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The carriage way dialog of the shop's back office: op=2 adds a way (F8_CarriageWay) with the
    /// name and description typed in, op=1 saves the way of row Id; without op nothing is written.
    /// </summary>
    public class CarriageWayAddTests
    {
        private class WayPage : Admin_BusinessManger_CarriageWayAdd
        {
            public void Submit(HttpContext context, string name, string description)
            {
                // Every non-public instance field of Page whose type is HttpContext, HttpRequest
                // or HttpResponse is filled, so the handler can read the op and Id of the query
                // through Request.
                foreach (FieldInfo f in typeof(System.Web.UI.Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(HttpContext)) f.SetValue(this, context);
                    else if (f.FieldType == typeof(HttpRequest)) f.SetValue(this, context.Request);
                    else if (f.FieldType == typeof(HttpResponse)) f.SetValue(this, context.Response);
                }
                context.Handler = this;
                // The page's controls are not built outside a real request, so each field the
                // dialog uses, btnOk included, gets a new control.
                wayName = new TextBox { Text = name };
                wayDescription = new TextBox { Text = description };
                btnOk = new Button();
                submit(this, EventArgs.Empty);
            }
        }

        private static void Prepare()
        {
            NavigateDatabase.Create();
            // The table is dropped and recreated so each test starts from zero rows, whatever an
            // earlier test left behind.
            NavigateDatabase.Execute("drop table if exists F8_CarriageWay;"
                + "create table F8_CarriageWay (Id integer primary key autoincrement, Name nvarchar(50), ParentId integer, CooperationNo nvarchar(50),"
                + " Description nvarchar(200), IsUsed boolean, IsDefault boolean, Sort integer);");
        }

        private static HttpContext Post(string query)
        {
            HttpContext context = FakeRequest.Create("Admin/BusinessManger/CarriageWayAdd.aspx", query, "");
            // The context is given an application instance, which a real request always has.
            context.ApplicationInstance = new HttpApplication();
            return context;
        }

        [Fact]
        public void AddThenSaveAWay()
        {
            Prepare();
            // op=2 adds a row from the two text boxes, checked below as "name|description".
            new WayPage().Submit(Post("op=2"), "顺丰", "次日达");
            Assert.Equal("顺丰|次日达", Convert.ToString(NavigateDatabase.Scalar("select Name || '|' || Description from F8_CarriageWay")));

            long id = Convert.ToInt64(NavigateDatabase.Scalar("select Id from F8_CarriageWay"));
            // op=1 with the Id just read saves the new text into that same row.
            new WayPage().Submit(Post("op=1&Id=" + id), "顺丰速运", "隔日达");
            Assert.Equal("顺丰速运|隔日达", Convert.ToString(NavigateDatabase.Scalar("select Name || '|' || Description from F8_CarriageWay where Id=@p0", id)));
            // A count still at 1 shows that op=1 updated the row instead of inserting a second
            // one.
            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from F8_CarriageWay")));
        }

        [Fact]
        public void WithoutAnOperationNothingIsWritten()
        {
            Prepare();
            // With an empty query there is no op, so even a typed name must leave the table empty.
            new WayPage().Submit(Post(""), "圆通", "");
            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from F8_CarriageWay")));
        }
    }
}

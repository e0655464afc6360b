using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The member group dialog (/Admin/Edit/AddUserGroup.aspx): its controls are made as the
    /// page's markup declares them and take the posted form, then the page's own click saves the
    /// group into T_UserGroup.
    /// </summary>
    public class AddUserGroupTests
    {
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));

        /// <summary>Recreates the named tables of the test database as build/site-schema.sql makes them.</summary>
        public static void SchemaTables(params string[] tables)
        {
            NavigateDatabase.Create();
            string schema = File.ReadAllText(Path.Combine(Repo, "build", "site-schema.sql"));
            foreach (string table in tables)
            {
                NavigateDatabase.Execute("drop table if exists [" + table + "];"
                    + Regex.Match(schema, @"CREATE TABLE IF NOT EXISTS \[" + table + @"\] \(.*?\);", RegexOptions.Singleline).Value);
            }
        }

        /// <summary>
        /// Sets the page's fields to controls of the types its markup declares (asp: tags), each
        /// loaded with the posted value of its id, then runs the named handler on this request.
        /// </summary>
        public static void Post(Page page, string markup, string query, NameValueCollection form, string handler)
        {
            Open(page, markup, query);
            page.EnableEventValidation = false;
            foreach (Match m in Regex.Matches(File.ReadAllText(Path.Combine(Repo, "web", markup)), "<asp:(\\w+) ID=\"(\\w+)\""))
            {
                FieldInfo field = page.GetType().BaseType.GetField(m.Groups[2].Value, BindingFlags.NonPublic | BindingFlags.Instance);
                Control control = (Control)Activator.CreateInstance(typeof(System.Web.UI.WebControls.TextBox).Assembly.GetType("System.Web.UI.WebControls." + m.Groups[1].Value));
                control.ID = m.Groups[2].Value;
                page.Controls.Add(control);
                if (control is IPostBackDataHandler)
                {
                    ((IPostBackDataHandler)control).LoadPostData(control.ID, form);
                }
                field.SetValue(page, control);
            }
            page.GetType().BaseType.GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });
        }

        /// <summary>Hands the page a POST of the markup's address as the web host does.</summary>
        public static void Open(Page page, string markup, string query)
        {
            Open(page, SolteVex.Tests.Ajax.FakeRequest.Create(markup, query, ""));
        }

        /// <summary>Hands the page the request of the context as the web host does.</summary>
        public static void Open(Page page, HttpContext context)
        {
            context.ApplicationInstance = new HttpApplication();
            context.Handler = page;
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
            }
        }

        /// <summary>Gives the page or control a new instance of each control that its markup declares (type's control fields).</summary>
        public static void Markup(Control control, Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (typeof(Control).IsAssignableFrom(f.FieldType)) f.SetValue(control, Activator.CreateInstance(f.FieldType));
            }
        }

        private class GroupPage : Edit_AddUserGroup
        {
        }

        [Fact]
        public void TheTypedNameIsSaved()
        {
            SchemaTables("T_UserGroup");
            Post(new GroupPage(), "Admin/Edit/AddUserGroup.aspx", "op=add&Id=-1",
                new NameValueCollection { { "groupName", "金牌会员" }, { "groupdesc", "常客" } }, "addBtn_Click");
            Assert.Equal("金牌会员|常客", Convert.ToString(NavigateDatabase.Scalar("select Name || '|' || Description from T_UserGroup")));
        }
    }
}

using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The rich-text editor of ContentEdit (EIMS_Kindeditor, loaded into the form as
    /// EIMS3_UniversalPage.RegisterUserControl loads it): the hidden field that the page sends
    /// holds the typed text under a name that the post's page finds again, and the control's Save
    /// reads it back, though that page numbers its unnamed controls otherwise.
    /// </summary>
    public class EditorPostTests
    {
        private static EIMS_Kindeditor Load(Page page)
        {
            EIMS_Kindeditor editor = new EIMS_Kindeditor();
            foreach (FieldInfo f in typeof(EIMS_Kindeditor).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (!typeof(Control).IsAssignableFrom(f.FieldType)) continue;
                Control c = (Control)Activator.CreateInstance(f.FieldType);
                c.ID = f.Name;
                editor.Controls.Add(c);
                f.SetValue(editor, c);
            }
            editor.ID = "EIMS_Kindeditor5";
            page.Controls.Add(editor);
            return editor;
        }

        [Fact]
        public void TheTypedTextIsReadBackOnThePost()
        {
            FakeRequest.Create("Admin/Edit/ContentEdit.aspx", "option=18&nId=1&dataType=1&op=2", null);
            Page shown = new Page() { EnableEventValidation = false };
            Load(shown);
            StringWriter html = new StringWriter();
            shown.RenderControl(new HtmlTextWriter(html));
            string name = Regex.Match(Regex.Match(html.ToString(), "<input[^>]*dfEditorValue[^>]*>").Value, "name=\"([^\"]+)\"").Groups[1].Value;

            Page post = new Page() { EnableEventValidation = false };
            Control other = new System.Web.UI.HtmlControls.HtmlInputHidden();
            post.Controls.Add(other);
            _ = other.UniqueID; // numbers the unnamed control before the editor, as the post's page does
            EIMS_Kindeditor editor = Load(post);
            IPostBackDataHandler field = post.FindControl(name) as IPostBackDataHandler;
            Assert.NotNull(field);
            field.LoadPostData(name, new NameValueCollection { { name, "<p>新品上市</p>" } });

            Assert.True(editor.Save());
            Assert.Equal("<p>新品上市</p>", editor.BindValue[0]);
        }
    }
}

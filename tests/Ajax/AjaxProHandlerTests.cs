/*
 * Checks AjaxPro's handler on the local Sample class. A method marked AjaxMethod runs with its
 * arguments bound by name from JSON, and its DataTable comes back as JSON rows. An unmarked method
 * yields an error and a null value.
 */
using System.Web.Script.Serialization;
using System.Collections.Generic;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    public class AjaxProHandlerTests
    {
        /// <summary>
        /// Table adds rows name+i for i from 0 to count-1, so ("a", 2) gives "a0" and "a1".
        /// </summary>
        public class Sample
        {
            [AjaxPro.AjaxMethod]
            public System.Data.DataTable Table(string name, int count)
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Columns.Add("Name");
                for (int i = 0; i < count; i++) dt.Rows.Add(name + i);
                return dt;
            }

            public string Hidden() { return "x"; }
        }

        [Fact]
        public void MarkedMethodRunsWithJsonArgumentsAndAnswersTableAsJson()
        {
            string json = AjaxPro.AjaxHandler.Invoke(typeof(Sample).AssemblyQualifiedName, "Table", "{\"name\":\"a\",\"count\":2}", null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Null(answer["error"]);
            // The table is serialised as an object whose Rows array holds one dictionary per row,
            // keyed by column name.
            var rows = (object[])((Dictionary<string, object>)answer["value"])["Rows"];
            Assert.Equal("a1", ((Dictionary<string, object>)rows[1])["Name"]);
        }

        [Fact]
        public void UnmarkedMethodIsRefused()
        {
            // Hidden is public but lacks the AjaxMethod attribute.
            string json = AjaxPro.AjaxHandler.Invoke(typeof(Sample).AssemblyQualifiedName, "Hidden", "{}", null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Null(answer["value"]);
            Assert.NotNull(answer["error"]);
        }
    }
}

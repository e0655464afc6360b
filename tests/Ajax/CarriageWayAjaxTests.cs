/*
 * Recreates both carriage tables with one way and one company each, then calls GetCarriageWay
 * directly on an Ajax instance rather than through AjaxPro. The test checks that the data set's
 * first table holds the ways and its second holds the companies.
 */
using System.Data;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The shop's AjaxPro method GetCarriageWay (SolteVex.Ajax.Ajax): the carriage ways and the
    /// companies in use, as two tables of one data set.
    /// </summary>
    public class CarriageWayAjaxTests
    {
        [Fact]
        public void GetCarriageWayAnswersTheWaysAndTheCompanies()
        {
            NavigateDatabase.Create();
            // Dropping the tables first leaves exactly one row each on reruns. Autoincrement gives
            // the way Id 1, which the company's CarriageWayId 1 refers to.
            NavigateDatabase.Execute("drop table if exists F8_CarriageWay; drop table if exists F8_CarriageCompany;"
                + "create table F8_CarriageWay (Id integer primary key autoincrement, Name nvarchar(50), IsUsed boolean, Sort integer);"
                + "create table F8_CarriageCompany (Id integer primary key autoincrement, CarriageWayId integer, Name nvarchar(50), IsUsed boolean, Sort integer);"
                + "insert into F8_CarriageWay (Name, IsUsed, Sort) values ('快递', 1, 1);"
                + "insert into F8_CarriageCompany (CarriageWayId, Name, IsUsed, Sort) values (1, '示例快递', 1, 1);");

            DataSet ways = new SolteVex.Ajax.Ajax().GetCarriageWay();

            Assert.Equal("快递", ways.Tables[0].Rows[0]["Name"]);
            Assert.Equal("示例快递", ways.Tables[1].Rows[0]["Name"]);
        }
    }
}

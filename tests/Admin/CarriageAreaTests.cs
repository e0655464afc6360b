/*
 * Checks that saving the delivery area dialog replaces a company's cost rows. AreaPage subclasses
 * the page so it can reach its protected controls and save handler. It puts the context, request
 * and response into Page's private fields by reflection, because ProcessRequest is never called,
 * and replaces the controls with fresh ones holding the choice. The test seeds one company with a
 * China row for province 5, then saves "all of China" plus foreign country 2.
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
    /// The delivery area dialog of a carriage company (CarriageArea.aspx): 保存 stores one
    /// F8_CarriageCost row per area ticked (all of China, or each province, and each foreign
    /// country) and deletes the company's China rows that are no longer chosen.
    /// </summary>
    public class CarriageAreaTests
    {
        private class AreaPage : Admin_BusinessManger_CarriageArea
        {
            public void Save(HttpContext context, bool allChina, string provinces, string countries)
            {
                // Every non-public instance field of Page whose type is HttpContext, HttpRequest
                // or HttpResponse is filled, so Page.Request and Page.Response work without
                // ProcessRequest.
                foreach (FieldInfo f in typeof(System.Web.UI.Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(HttpContext)) f.SetValue(this, context);
                    else if (f.FieldType == typeof(HttpRequest)) f.SetValue(this, context.Request);
                    else if (f.FieldType == typeof(HttpResponse)) f.SetValue(this, context.Response);
                }
                // The context's handler becomes this page, as it would be during a real request.
                context.Handler = this;
                // The page's controls are not built when no real request runs through it, so each
                // field it reads is replaced; the two radio buttons are set opposite so exactly
                // one is checked.
                chinaEverwhere = new RadioButton { Checked = allChina };
                chinaArea = new RadioButton { Checked = !allChina };
                // An empty province list together with country "2" is the input of this test.
                chinaselect = new HiddenField { Value = provinces };
                otherselect = new HiddenField { Value = countries };
                btnSave_Click(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void AllOfChinaWithAForeignCountryStoresBoth()
        {
            NavigateDatabase.Create();
            // Company 1 starts with one cost row, CountryId 1 and ProvinceId 5 (CityId and AreaId
            // -1), which must not survive a save of all of China.
            NavigateDatabase.Execute("drop table if exists F8_CarriageCompany; drop table if exists F8_CarriageCost;"
                + "create table F8_CarriageCompany (Id integer primary key autoincrement, CarriageWayId integer, Name nvarchar(100), Telephone nvarchar(30),"
                + " Contacter nvarchar(30), Address nvarchar(200), Mobile nvarchar(20), Email nvarchar(30), CompanyUrl nvarchar(500), FoundUrl nvarchar(500),"
                + " IsLogisticsInsured boolean, isUsed boolean, IsDefault boolean, Sort integer, CostType integer, Description nvarchar(100));"
                + "create table F8_CarriageCost (Id integer primary key autoincrement, CarriageCompanyId integer, CountryId integer, ProvinceId integer,"
                + " CityId integer, AreaId integer, Money float default 0);"
                + "insert into F8_CarriageCompany (CarriageWayId, Name, isUsed, Sort, CostType) values (1, '示例快递', 1, 1, 2);"
                + "insert into F8_CarriageCost (CarriageCompanyId, CountryId, ProvinceId, CityId, AreaId) values (1, 1, 5, -1, -1);");

            // Id=1 in the query names the company whose areas are saved.
            HttpContext context = FakeRequest.Create("Admin/BusinessManger/CarriageArea.aspx", "Id=1", "");
            // The context is given an application instance, which a real request always has.
            context.ApplicationInstance = new HttpApplication();
            new AreaPage().Save(context, true, "", "2");

            // "1|-1,2|-1" means one row with ProvinceId -1 for CountryId 1 and one for the foreign
            // CountryId 2. A leftover province 5 row would give "1|-1,1|5,2|-1" instead.
            Assert.Equal("1|-1,2|-1", Convert.ToString(NavigateDatabase.Scalar(
                "select group_concat(CountryId || '|' || ProvinceId) from (select * from F8_CarriageCost where CarriageCompanyId=1 order by CountryId, ProvinceId)")));
        }
    }
}

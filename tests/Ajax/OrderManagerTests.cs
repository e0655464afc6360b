using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using SolteVex.Ajax.Admin;
using SolteVex.Ajax.Admin.PageAjax;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The back office's orders on the site database that build/web.sh makes (build/site-schema.sql and
    /// build/site-seed.sql), with two orders of the seeded member: 待付款订单 (OrderManger.aspx with its
    /// option, notpayorder: DataList's data for it) and 发货 (OrderSend.aspx's
    /// button: OrderAjax.SendOrder through the page Ajax handler), and an order's 详细 in a 订购 column (ContentOrder.aspx).
    /// The file is removed afterwards.
    /// </summary>
    public class OrderManagerTests : SiteDatabaseTests
    {
        public OrderManagerTests()
        {
            NavigateDatabase.Execute("insert into F8_Orders (Id, UserId, OrderNo, Status, PayType, CarriageWayId, CarriageCompanyId, TotalMoney, ActualTotalMoney, Mobile, [DateTime], OrderType)"
                + " values (@p0, 1, @p1, 1, 4, 1, 1, 90, 100, '13800000001', '2024-05-01 10:00:00', 1), (@p2, 1, @p3, 3, 4, 1, 1, 180, 190, '13800000001', '2024-05-02 10:00:00', 1)",
                901, "ORDER-UNPAID-901", 902, "ORDER-PAID-902");
        }

        public override void Dispose()
        {
            SitePublicValue.SiteInfo.IsEBusiness = 1;
            base.Dispose();
        }

        private static string Output(HttpContext context)
        {
            context.Response.Flush();
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void TheUnpaidOrderListListsTheUnpaidOrderOnly()
        {
            // 待付款订单's option named here: Left.aspx and Top.ascx write it into links that they show
            // only with a shop or member service open, which the cloud stand-in refuses. Its list is
            // found by the option's name as the grid (EIMS_DataGrid1) finds it
            SitePublicEnum.Model option = SitePublicEnum.Model.notpayorder;
            DataListData data = new DataListData() { Option = option, NavigateId = 1, DataType = SitePublicEnum.DeviceDataType.PC数据, EnabledPageing = true, PageSize = 20 };
            data.Condition = DataListCondition.Create(option, string.Empty, 1).Execute();
            MethodInfo list = typeof(DataListData).GetMethod(option + "Data", BindingFlags.Instance | BindingFlags.Public);
            Assert.NotNull(list);

            List<IService> orders = (List<IService>)list.Invoke(data, null);
            Assert.Equal(901L, Assert.Single(orders).ID);
        }

        [Fact]
        public void AnOrderWaitingForShipmentIsShippedAndItsShortMessageQueued()
        {
            NavigateDatabase.Execute("update F8_Options set [Value] = @p0 where Id = 11090", "订单【订单编号】【订单状态】");
            // A site not made as a shop (the cloud's sites here): the back office's order logic moves the state
            SitePublicValue.SiteInfo.IsEBusiness = 0;

            // The owner logged in to the back office (10001): the operator of the order's log
            string login = "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));
            HttpContext context = FakeRequest.Create("Admin/PageAjax.ashx", "type=orderajax&method=SendOrder", "id=902&carriageId=1&companyId=2&carriageNo=SF1001", login);
            new PageAjaxHandler().ProcessRequest(context);

            Assert.Equal("true", Output(context));
            Assert.Equal("4,2,SF1001", NavigateDatabase.Scalar("select Status || ',' || CarriageCompanyId || ',' || CarriageNo from F8_Orders where Id = 902"));
            // 待确认 goes to the order's mobile as number###text, for the site's message thread to send
            Assert.Equal("13800000001###订单ORDER-PAID-902待确认", NavigateDatabase.Scalar("select Parameters from F8_Thread"));
        }

        private class OrderPage : ContentOrder
        {
            public OrderPage()
            {
                SolteVex.Tests.Admin.AddUserGroupTests.Markup(this, typeof(ContentOrder));
            }
        }

        /// <summary>
        /// 详细 of an order in a 订购 column's 内容管理 (ContentOrder.aspx with the order's Id) shows a field of the
        /// column's own, one without a fixed place on the page, with the order's value.
        /// </summary>
        [Fact]
        public void AnOrdersOwnFieldIsShownWithItsValue()
        {
            NavigateDatabase.Execute("insert into T_Navigates (Id, TypeId, RelatedContent, RelatedType, ParentId, DeviceP) values (20, 7, '15', '30', -1, 1);"
                + "insert into T_TableColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnEditType, isSystem, IsShow) values (900, 15, 'ClientIp', '下单IP:', '单行输入', 0, 1);"
                + "insert into T_ColumnsConfig ([Option], NavigateId, TypeId, DataType, ColumnId, Enabled) values (18, 20, -1, 1, 900, 1);"
                + "insert into T_Orders (Id, OrderNumber, ClientIp) values (1, 'NO-1001', '10.0.0.7')");
            OrderPage page = new OrderPage();
            SolteVex.Tests.Admin.AddUserGroupTests.Open(page, "Admin/Edit/ContentOrder.aspx", "option=18&nId=20&dataType=1&typeId=-1&Id=1");
            typeof(ContentOrder).GetMethod("CreatePage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { SitePublicEnum.Model.content, 20, -1 });

            // the row's editor: the table, its row, its right cell, the box
            var table = (System.Web.UI.HtmlControls.HtmlTable)((System.Web.UI.Control)typeof(ContentOrder).GetField("E_PlaceHolder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).Controls[0];
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("10.0.0.7", Assert.IsAssignableFrom<System.Web.UI.WebControls.TextBox>(table.Rows[0].Cells[1].Controls[0]).Text);
        }
    }
}

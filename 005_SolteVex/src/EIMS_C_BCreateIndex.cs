/*
 * Issues one BackLogic.CreateIndex call for each table and column list in a fixed sequence. The
 * calls cover the T_ content tables, their type tables, T_Navigates, the F8_ order, coupon, user
 * and CPS tables, T_EimsToHtml, and the WeChat tables. Before the first call, the method asks
 * SitePublicFunction which data provider is configured and derives the identifier quote characters
 * from the answer. Each call gives a table name, an index name, false, and one column-list string,
 * sometimes with a desc sort. Nothing is returned and no exception is caught, so the caller gets
 * no report of which indexes were made.
 */
using System;
using System.Web.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using Shove;
using static SolteVex.Site.Business.SiteBackGroundLogic;
/// <summary>
/// Summary description for EIMS_C_BCreateIndex
/// </summary>
public class EIMS_C_BCreateIndex
{
    public void CreateIndex()
    {
        string result = string.Empty;
        string strDataProvider = SitePublicFunction.GetDataProvider(out result);
        // Only the exact lowercase string "mysql" selects backticks; any other provider value,
        // including "MySQL", gets square brackets. strQ opens an identifier and strH closes it, so
        // under MySQL the column text DateTime becomes `DateTime`, and under any other provider it
        // becomes [DateTime].
        string strQ = (strDataProvider == "mysql" ? "`" : "[");
        string strH = (strDataProvider == "mysql" ? "`" : "]");
        // One BackLogic instance serves every call below, and the calls run strictly one after
        // another. Because nothing here catches exceptions, an exception thrown by one CreateIndex
        // call would stop every later call in the list.
        BackLogic backLogic = new BackLogic();
        //DateTime
        backLogic.CreateIndex("T_Products", "XI_T_Products_DateTime", false, strQ + "DateTime" + strH + " desc");
        // The DateTime indexes add a descending sort to the column text, for example `DateTime`
        // desc under MySQL or [DateTime] desc otherwise, so the index keys run from the newest
        // rows to the oldest.
        backLogic.CreateIndex("T_Files", "XI_T_Files_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Advisorys", "XI_T_Advisorys_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Links", "XI_T_Links_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_News", "XI_T_News_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Orders", "XI_T_Orders_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Resumes", "XI_T_Resumes_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Virtuals", "XI_T_Virtuals_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("T_Jobs", "XI_T_Jobs_DateTime", false, strQ + "DateTime" + strH + " desc");
        //Order
        backLogic.CreateIndex("T_Advisorys", "XI_T_Advisorys_Order", false, strQ + "Order" + strH);
        // Order is an SQL keyword, as in ORDER BY, so it must be quoted or the statement would not
        // parse. Every Order index in this method is therefore wrapped in strQ and strH.
        backLogic.CreateIndex("T_Files", "XI_T_Files_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Links", "XI_T_Links_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_News", "XI_T_News_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Orders", "XI_T_Orders_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Products", "XI_T_Products_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Resumes", "XI_T_Resumes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Jobs", "XI_T_Jobs_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_Virtuals", "XI_T_Virtuals_Order", false, strQ + "Order" + strH);
        //TypeId
        backLogic.CreateIndex("T_Products", "XI_T_Products_TypeId", false, "TypeId");
        // TypeId is not a keyword and is passed bare, so its text is the same for both providers.
        backLogic.CreateIndex("T_Files", "XI_T_Files_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Advisorys", "XI_T_Advisorys_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Links", "XI_T_Links_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_News", "XI_T_News_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Orders", "XI_T_Orders_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Resumes", "XI_T_Resumes_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Virtuals", "XI_T_Virtuals_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_Jobs", "XI_T_Jobs_TypeId", false, "TypeId");

        // ParentId is indexed here on nine type tables; T_VirtualTypes is left out of this group
        // and gets its ParentId index later, under the virtual feedback heading.
        backLogic.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_FileTypes", "XI_T_FileTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_JobTypes", "XI_T_JobTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_ParentId", false, "ParentId");
        backLogic.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_ParentId", false, "ParentId");

        // The same quoted Order index is created for ten type tables, this time including
        // T_VirtualTypes.
        backLogic.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_FileTypes", "XI_T_FileTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_JobTypes", "XI_T_JobTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_Order", false, strQ + "Order" + strH);
        backLogic.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_Order", false, strQ + "Order" + strH);

        // isShow and M_IsShow get separate single-column indexes rather than one composite index,
        // so a query can use either one alone. Name, on the last line of this group, is quoted
        // like Order.
        backLogic.CreateIndex("T_Navigates", "XI_T_Navigates_isShow", false, "isShow");
        backLogic.CreateIndex("T_Navigates", "XI_T_Navigates_M_IsShow", false, "M_IsShow");
        backLogic.CreateIndex("T_Navigates", "XI_T_Navigates_Name", false, strQ + "Name" + strH);

        // isShow is indexed on seven content tables and ten type tables; T_Orders, T_Resumes and
        // T_Jobs are not in this list.
        backLogic.CreateIndex("T_Advisorys", "XI_T_Advisorys_isShow", false, "isShow");
        backLogic.CreateIndex("T_Files", "XI_T_Files_isShow", false, "isShow");
        backLogic.CreateIndex("T_Links", "XI_T_Links_isShow", false, "isShow");
        backLogic.CreateIndex("T_News", "XI_T_News_isShow", false, "isShow");
        backLogic.CreateIndex("T_Products", "XI_T_Products_isShow", false, "isShow");
        backLogic.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_isShow", false, "isShow");
        backLogic.CreateIndex("T_Virtuals", "XI_T_Virtuals_isShow", false, "isShow");
        backLogic.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_FileTypes", "XI_T_FileTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_JobTypes", "XI_T_JobTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_isShow", false, "isShow");
        backLogic.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_isShow", false, "isShow");

        //虚拟反馈分类 
        backLogic.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_ParentId", false, "ParentId");
        // NavigateId is indexed on ten type tables, the same set that received the Order index
        // above.
        backLogic.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_FileTypes", "XI_T_FileTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_JobTypes", "XI_T_JobTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_NavigateId", false, "NavigateId");


        //订单明细索引2012-5-31 
        backLogic.CreateIndex("F8_OrderDetails", "XI_F8_OrderDetails_OrderId", false, "OrderId");
        // F8_OrderDetails gets two independent indexes, on OrderId and on ProductId, so a lookup
        // by either key alone can use one of them.
        backLogic.CreateIndex("F8_OrderDetails", "XI_F8_OrderDetails_ProductId", false, "ProductId");
        backLogic.CreateIndex("F8_Orders", "XI_F8_Orders_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("F8_UserDetails", "XI_F8_UserDetails_UserId", false, "UserId");
        backLogic.CreateIndex("F8_UserBank", "XI_F8_UserBank_UserId", false, "UserId");
        backLogic.CreateIndex("F8_CarriageCompany", "XI_F8_CarriageCompany_CarriageWayId", false, "CarriageWayId");
        backLogic.CreateIndex("F8_CarriageCost", "XI_F8_CarriageCost_CarriageCompanyId", false, "CarriageCompanyId");
        backLogic.CreateIndex("F8_CarriageWay", "XI_F8_CarriageWay_Sort", false, "Sort");
        backLogic.CreateIndex("F8_CouponDiscount", "XI_F8_CouponDiscount_TypeId", false, "TypeId");
        backLogic.CreateIndex("F8_CouponMoney", "XI_F8_CouponMoney_CouponType", false, "CouponType");
        // F8_Coupons gets three single-column indexes, on CouponNo, TypeId and OrderId, plus a
        // composite index on ReleaseUserId and Status further down.
        backLogic.CreateIndex("F8_Coupons", "XI_F8_Coupons_CouponNo", false, "CouponNo");
        backLogic.CreateIndex("F8_Coupons", "XI_F8_Coupons_TypeId", false, "TypeId");
        backLogic.CreateIndex("F8_Coupons", "XI_F8_Coupons_OrderId", false, "OrderId");
        backLogic.CreateIndex("F8_CouponTypes", "XI_F8_CouponTypes_CouponType", false, "CouponType");
        backLogic.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_UserId", false, "UserId");
        backLogic.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_CpsUserId", false, "CpsUserId");
        backLogic.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_CpsUrlId", false, "CpsUrlId");
        backLogic.CreateIndex("F8_CPSUrl", "XI_F8_CPSUrl_DateTime", false, strQ + "DateTime" + strH + " desc");
        backLogic.CreateIndex("F8_CPSUrl", "XI_F8_CPSUrl_UserId", false, "UserId");
        backLogic.CreateIndex("F8_DeliveryAddress", "XI_F8_DeliveryAddress_UserId", false, "UserId");
        backLogic.CreateIndex("F8_Departments", "XI_F8_Departments_UserId", false, "TypeId");
        backLogic.CreateIndex("F8_DrawMoney", "XI_F8_DrawMoney_UserId", false, "UserId");
        backLogic.CreateIndex("F8_ExChangeDetail", "XI_F8_ExChangeDetail_ExchangeId", false, "ExchangeId");
        backLogic.CreateIndex("F8_ExChangeOrder", "XI_F8_ExChangeOrder_ExchangeId", false, "OrderId");
        backLogic.CreateIndex("F8_ExChangeOrder", "XI_F8_ExChangeOrder_UserId", false, "UserId");
        backLogic.CreateIndex("F8_ExChangeDetail", "XI_F8_ExChangeDetail_ProductId", false, "ProductId");
        backLogic.CreateIndex("F8_InnerLetter", "XI_F8_InnerLetter_Sender", false, "Sender");
        backLogic.CreateIndex("F8_InnerReplyLetter", "XI_F8_InnerReplyLetter_TitleId", false, "TitleId");
        backLogic.CreateIndex("F8_InnerReplyLetter", "XI_F8_InnerReplyLetter_UserName", false, "UserName");
        backLogic.CreateIndex("F8_Instalment", "XI_F8_Instalment_OrderId", false, "OrderId");
        // Key is a reserved word in both MySQL and SQL Server, so it is quoted; Identify on
        // F8_OrderStatus a little further down is quoted the same way.
        backLogic.CreateIndex("F8_Options", "XI_F8_Options_Key", false, strQ + "Key" + strH);
        backLogic.CreateIndex("F8_OrdersLog", "XI_F8_OrdersLog_ReleationId", false, "ReleationId");
        backLogic.CreateIndex("F8_OrderStatus", "XI_F8_OrderStatus_Identify", false, strQ + "Identify" + strH);
        backLogic.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_ProductId", false, "ProductId");
        backLogic.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_TypeId", false, "TypeId");
        backLogic.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_UserGroupId", false, "UserGroupId");
        backLogic.CreateIndex("F8_ReturnOrder", "XI_F8_ReturnOrder_OrderId", false, "OrderId");
        backLogic.CreateIndex("F8_ReturnOrder", "XI_F8_ReturnOrder_UserId", false, "UserId");
        backLogic.CreateIndex("F8_UserIntegral", "XI_F8_UserIntegral_UserId", false, "UserId");
        backLogic.CreateIndex("F8_UserIntegral", "XI_F8_UserIntegral_OrderId", false, "OrderId");
        backLogic.CreateIndex("F8_UserPayDetails", "XI_F8_UserPayDetails_UserId", false, "UserId");
        backLogic.CreateIndex("F8_UserPayDetails", "XI_F8_UserPayDetails_OrderId", false, "OrderId");
        backLogic.CreateIndex("T_TableColumns", "XI_T_TableColumns_TableId", false, "TableId");
        backLogic.CreateIndex("T_TableColumns", "XI_T_TableColumns_Order", false, strQ + "Order" + strH);
        // This column list is composite, and only Option is wrapped, giving for example
        // [Option],NavigateId,TypeId. The whole list goes in as one string, so each column in it
        // has to be escaped before the call.
        backLogic.CreateIndex("T_ColumnsConfig", "XI_T_ColumnsConfig_Option", false, strQ + "Option" + strH + ",NavigateId,TypeId");
        backLogic.CreateIndex("T_Tables", "XI_T_Tables_Name", false, strQ + "Name" + strH);
        backLogic.CreateIndex("T_ColumnsConfig", "XI_T_ColumnsConfig_ColumnId", false, "ColumnId");

        //订单状态字段加上索引
        backLogic.CreateIndex("F8_Orders", "XI_F8_Orders_Status", false, "Status");
        //优惠卷领用人
        backLogic.CreateIndex("F8_Coupons", "XI_F8_Coupons_ReleaseUserId", false, "ReleaseUserId,Status");

        // T_EimsToHtml gets indexes on each of its id columns and flag columns.
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_NavigateId", false, "NavigateId");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_TypeId", false, "TypeId");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_ContentId", false, "ContentId");
        // Column order matters in a multi-column index: IsReCreateEimsHtml leads and can be
        // searched alone, while IsError and IsAutoCreateHtml cannot be used alone through this
        // index. Both of them also get their own single-column indexes on the next two lines.
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsReCreateEimsHtml", false, "IsReCreateEimsHtml,IsError,IsAutoCreateHtml");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsError", false, "IsError");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsAutoCreateHtml", false, "IsAutoCreateHtml");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsUserCreateHtml", false, "IsUserCreateHtml");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_SleepMillisecond", false, "SleepMillisecond");
        backLogic.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsCreateEimsHtml", false, "IsCreateEimsHtml");

        //html生成获取数据
        backLogic.CreateIndex("T_Products", "XI_T_Products_HtmlFileName", false, "HtmlFileName");
        // HtmlFileName is indexed on eight content tables, eight type tables and T_Navigates;
        // T_Questionnaires, T_Virtuals and their type tables are not included.
        backLogic.CreateIndex("T_Files", "XI_T_Files_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Advisorys", "XI_T_Advisorys_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Links", "XI_T_Links_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_News", "XI_T_News_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Orders", "XI_T_Orders_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Resumes", "XI_T_Resumes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Jobs", "XI_T_Jobs_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_FileTypes", "XI_T_FileTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_JobTypes", "XI_T_JobTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_HtmlFileName", false, "HtmlFileName");
        backLogic.CreateIndex("T_Navigates", "XI_T_Navigates_HtmlFileName", false, "HtmlFileName");

        // MasterId links T_Propertys and T_Products to T_ProductMaster, which is itself indexed on
        // SPId.
        backLogic.CreateIndex("T_Propertys", "XI_T_Property_MasterId", false, "MasterId");
        backLogic.CreateIndex("T_ProductMaster", "XI_T_ProductMaster_SPId", false, "SPId");
        backLogic.CreateIndex("T_Products", "XI_T_Products_MasterId", false, "MasterId");

        //微信
        backLogic.CreateIndex("T_WXUsers", "XI_T_WXUsers_OpenId", false, "OpenId");
        // Each WeChat table gets one index, on T_WXUsers.OpenId and on T_WXMessage.WXUserId; both
        // column names are passed unquoted.
        backLogic.CreateIndex("T_WXMessage", "XI_T_WXMessage_WXUserId", false, "WXUserId");
    }
}

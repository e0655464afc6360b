/*
 * Exposes order-related web methods that an external system calls with its account id, password
 * and a signature. Every method follows the same path. It rejects bad arguments, checks the
 * signature over the id, password and arguments in the order they are listed, and runs
 * APIMethod.NormallCheck on the account. Only then does it open a database factory. Failures come
 * back as a DataTable built by APIMethod.BuildMsg with a negative code: -1000 for a bad argument,
 * -1001 for a bad signature, -1004 when nothing is found and -1100 for a database exception.
 * Callers always receive a table, and each successful result gets a fixed TableName.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Security;

using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.API;
using System.Text.RegularExpressions;
using System.Data;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;


namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// Order 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Order : System.Web.Services.WebService
    {
        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="condition">eims系统订单列表可查询字段</param>
        [WebMethod]
        public DataTable OrderGet(int eimsId, string password, string condition,
            string sign)
        {
            // An empty condition is refused before any signature or account work, because the
            // condition becomes the query's filter text.
            if (string.IsNullOrEmpty(condition))
            {
                return APIMethod.BuildMsg(-1000, "查询条件为空");
            }
            // The signature covers the id, password and raw condition in that order. The Status
            // default below is added only after this check, so the caller signs exactly the text
            // it sent.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password,
                condition))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            DataTable dt = null;
            // When NormallCheck fails it fills dt with its own error table, and that table is
            // returned unchanged.
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }
            // Unless the caller filters on Status with = or in, orders with Status 0 are left out.
            // For example, "[Status] in (1,2)" or "status=3" stay as they are, while
            // "OrderNo='A1'" becomes "(OrderNo='A1') and [Status] != 0". A test such as "Status !=
            // 1" does not match the pattern, so the default is still added. The parentheses stop
            // an OR inside the caller's condition from binding to the added clause.
            if (!Regex.IsMatch(condition, @"\[{0,1}Status\]{0,1}\s*(=|in)+", RegexOptions.IgnoreCase))
            {
                condition = "(" + condition + ") and [Status] != 0";
            }
            Factory factory = new FactoryManager().factory;
            try
            {
                // The derived table x joins each order to its log rows with Status 3 to get
                // SendTime. Because it is a left join, an order with no such row still appears
                // with a null SendTime, and an order with several such rows appears once per row.
                // The condition filters x, so it may test SendTime or any VF8_Orders column, but
                // only the listed fields are returned.
                dt=factory.Open(@"
                    (select 
                        a.*,
                        b.[DateTime] as SendTime
                    from VF8_Orders as a
                    left join F8_OrdersLog as b on a.Id = b.ReleationId and  b.Status=3) as x",
                    new FieldCollect(new[] { 
                        "[Id] as Id", 
                        "[OrderNo] as OrderNo",
                        "[ProductNames] as ProductNames",
                        "[ActualTotalMoney] as ActualTotalMoney", 
                        "[DateTime] as DateTime",
                        "[Receiver] as Receiver",
                        "[Telephone] as Telephone",
                        "[Mobile] as Mobile",
                        "[PostCode] as PostCode",
                        "[CountryName] as CountryName",
                        "[CarriageCompanyId] as CarriageCompanyId",
                        "[ProvincesName] as ProvincesName",
                        "[CityName] as CityName",
                        "[AreaName] as AreaName"
                    }),
                    condition, "", 0, 0);
            }
            catch (Exception ex)
            {
                // The factory is closed here as well as after the try, because this early return
                // would otherwise skip the Close below.
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(-1100, ex.Message );
            }
            factory.Close();
            // An empty result is reported as -1004 rather than as an empty table.
            if (dt == null || dt.Rows.Count == 0)
            {
                return APIMethod.BuildMsg(-1004, "无订单数据");
            }
            // A DataTable needs a TableName to be serialized as XML by the web service.
            dt.TableName = "Order";
            return dt;
        }

        /// <summary>
        /// 登记快递物流单号
        /// </summary>
        /// <param name="orderId">eims订单id</param>
        /// <param name="expressNumber">物流单号</param>
        [WebMethod]
        public DataTable OrderExpressNumberAdd(int eimsId, string password, int orderId, string expressNumber,
            string sign)
        {
            // Order ids below 1 and an empty tracking number are refused.
            if (orderId <= 0 || string.IsNullOrEmpty(expressNumber))
            {
                return APIMethod.BuildMsg(-1000, "参数错误");
            }
            // The signature runs over the id, password, the order id as decimal text and the
            // tracking number, in that order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password,
                orderId.ToString(), expressNumber))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            DataTable dt = null;
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }
            Factory factory = new FactoryManager().factory;
            long ok = -1;
            try
            {
                // Only CarriageNo is written. Calling again for the same order replaces the
                // earlier number instead of adding a second one.
                ok=factory.Update("F8_Orders", new FieldCollect(new[] { "CarriageNo" }), 
                    new FieldValueCollect(new[] { expressNumber}), "Id=" + orderId);
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(-1100, ex.Message);
            }
            factory.Close();
            // ok holds the number of rows updated. An order id that matches no row gives 0 and the
            // -1004 result.
            if (ok > 0)
            {
                return APIMethod.BuildMsg(1, "成功");
            }
            else
            {
                return APIMethod.BuildMsg(-1004, "无效的订单");
            }
        }

        /// <summary>
        /// 发货人信息
        /// </summary>
        [WebMethod]
        public DataTable OrderConsignerInfoGet(int eimsId, string password, int orderId,
            string sign)
        {
            // The query below reads only site-wide option values, so every positive orderId gets
            // the same result.
            if (orderId <= 0)
            {
                return APIMethod.BuildMsg(-1000, "参数错误");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password,
                orderId.ToString()))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            DataTable dt = null;
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }
            Factory factory = new FactoryManager().factory;
            try
            {
                // Each sub-select reads one F8_Options row by a fixed Id into a named column,
                // which gives a single-row table. If an option row is missing, its column is null.
                dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select 
                        (select Value from F8_Options where Id=11054) as [Name],
                        (select Value from F8_Options where Id=11055) as [Address],
                        (select Value from F8_Options where Id=11056) as [PostCode],
                        (select Value from F8_Options where Id=11057) as [TelePhone],
                        (select Value from F8_Options where Id=11058) as [Mobile]
                "));
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(-1100, ex.Message);
            }
            factory.Close();

            // There is no empty check here, because the select has no FROM clause and returns
            // exactly one row.
            dt.TableName = "ConsignerInfo";
            return dt;
        }

        /// <summary>
        /// 订单收货人地址和联系信息
        /// </summary>
        [WebMethod]
        public DataTable OrderConsigneeInfoGet(int eimsId, string password, int orderId,
            string sign)
        {
            if (orderId <= 0)
            {
                return APIMethod.BuildMsg(-1000, "参数错误");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password,
                orderId.ToString()))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            DataTable dt = null;
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }
            // Each field is aliased to its own name, so the returned columns keep plain names.
            FieldCollect fc = new FieldCollect(new[]
            {
                "[Contacter] as Contacter",
                "[Telephone] as Telephone",
                "[Mobile] as Mobile",
                "[PostCode] as PostCode",
                "[Address] as Address",
                "[CompanyName] as CompanyName",
                "[LastName] as LastName",
                "[CallTitle] as CallTitle",
                "[Email] as Email",
                "[CountryName] as CountryName",
                "[ProvinceName] as ProvinceName",
                "[CityName] as CityName",
                "[AreaName] as AreaName"
            });

            // For each level, a non-null foreign name on the address is returned in place of the
            // English name. The English name is used only when the foreign name is null; an empty
            // string is not null, so it still wins.
            fc.Add("case when ForeignCountryName is null then CountryName_en else ForeignCountryName end as CountryName_en");
            fc.Add("case when ForeignProvinceName is null then ProvinceName_en else ForeignProvinceName end as ProvinceName_en");
            fc.Add("case when ForeignCityName is null then CityName_en else ForeignCityName end as CityName_en");
            fc.Add("case when ForeignAreaName is null then AreaName_en else ForeignAreaName end as AreaName_en");

            Factory factory = new FactoryManager().factory;
            try
            {
                // The address is reached through the order's DeliveryAddressId. If the order does
                // not exist or has no address, nothing matches and -1004 follows.
                dt=factory.Open("VF8_DeliveryAddress", 
                    fc,
                    "Id in (select DeliveryAddressId from F8_Orders where Id="+orderId+")", "", 0, 0);
            }
            catch(Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(-1100, ex.Message);
            }
            factory.Close();
            if (dt == null || dt.Rows.Count == 0)
            {
                return APIMethod.BuildMsg(-1004, "无数据");
            }
            dt.TableName = "DeliveryAddress";
            return dt;
        }

        /// <summary>
        ///查看可用的快递公司
        /// </summary>
        [WebMethod]
        public DataTable ExpressCompanyGet(int eimsId, string password,
            string sign)
        {
            // Only the id and password are signed, since this method takes no other input.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, eimsId.ToString(), password))
            {
                return APIMethod.BuildMsg(-1001, "签名错误");
            }
            DataTable dt = null;
            if (!APIMethod.NormallCheck(eimsId, password, ref dt))
            {
                return dt;
            }
            Factory factory = new FactoryManager().factory;
            try
            {
                // Only companies with isUsed=1 are listed.
                dt = factory.Open("F8_CarriageCompany", 
                    new FieldCollect(new[] { "Id", "Name", "Telephone", "Contacter", "Address", 
                        "Mobile", "Email", "CompanyUrl", "FoundUrl", "Description" }),
                    "isUsed=1");
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return APIMethod.BuildMsg(-1100, ex.Message);
            }
            factory.Close();
            if (dt == null || dt.Rows.Count == 0)
            {
                return APIMethod.BuildMsg(-1004, "无数据");
            }
            dt.TableName = "CarriageCompany";
            return dt;
        }
    }
}

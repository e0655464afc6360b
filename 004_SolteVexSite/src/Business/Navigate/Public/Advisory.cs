/*
 * Represents one record of the table with id 2 as a DataContent object. It can be loaded by id or
 * from a DataRow and is written back through Update. Both constructors set base.TableID and then
 * call Init, which copies this table's own columns into properties after base.Init. The static
 * Create overloads build single instances or lists through ServiceFactoryCreator, and Current
 * takes the id from the request query string. Update opens a write factory, updates the row by Id
 * and saves device data, and only then closes and optionally clears the cache.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Public
{
     /// <summary>
     /// 留言
     /// </summary>
     public class Advisory : DataContent, IDisposable
     {
          #region 静态变量
          /// <summary>
          /// Public and not readonly; every constructor copies its current value into base.TableID,
          /// so it decides which table new instances use.
          /// </summary>
          public static long TableID = 2;
          /// <summary>
          /// Columns selected when loading by id and by the list Create overloads. Init reads the
          /// Advisory-specific ones among them after base.Init.
          /// </summary>
          public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "UserId", "ProductId", "ProductName", "AuthorName", "Sex", "Telephone", "Mobile", "Fax", "Email", "PostCode", "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title", "IsReply", "ReplyTime", "IsShowIp", "ClientIp", "DeviceP", "DeviceM", "DeviceW", "DeviceApp" };
          #endregion

          /// <summary>
          /// The only state _Dispose touches; disposing releases nothing else.
          /// </summary>
          private bool isDispose;

          #region 构造函数
          /// <summary>
          /// 初始化数据实例
          /// </summary>
          /// <param name="id">数据实例的ID值</param>
          protected Advisory(long id)
          {
               base.TableID = TableID;

               // A non-positive id, or a factory that fails to open, marks the instance invalid
               // with ID -1 and skips the query. Create() relies on this by passing -1.
               if ((id <= 0) || (!OpenFactory(false)))
               {
                    ID = -1;
                    return;
               }

               DataTable dt = null;
               try
               {
                    // id is a long, so concatenating it into the filter yields a plain number,
                    // such as Id=42.
                    dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
               }
               catch (Exception ex)
               {
                    // On a query exception the factory is closed with true and the error is
                    // logged; this path does not set ID to -1.
                    CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return;
               }
               CloseFactory(false);
               // When no row matches, Init is never called and the properties keep their defaults.
               if ((dt == null) || (dt.Rows.Count == 0)) return;
               Init(dt.Rows[0]);
               dt.Dispose();
          }

          /// <summary>
          /// 以DataRow中的数据初始化当前实例
          /// </summary>
          /// <param name="rowInfo">包含有数据表记录的数据行</param>
          protected Advisory(DataRow rowInfo)
          {
               base.TableID = TableID;
               Init(rowInfo);
          }

          /// <summary>
          /// 以数据行中的字段值填充当前实例的属性
          /// </summary>
          /// <param name="rowInfo">包含有数据表记录的数据行</param>
          protected override void Init(DataRow rowInfo)
          {
               // A null row marks the instance invalid with ID -1, just as the id constructor does
               // for a bad id.
               if (rowInfo == null)
               {
                    ID = -1;
                    return;
               }

               base.Init(rowInfo);
               // An empty or unparsable number falls back to 0; the same holds for ProductId.
               UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
               ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
               ProductName = rowInfo["ProductName"].ToString();
               AuthorName = rowInfo["AuthorName"].ToString();
               Sex = rowInfo["Sex"].ToString();
               Telephone = rowInfo["Telephone"].ToString();
               Mobile = rowInfo["Mobile"].ToString();
               Fax = rowInfo["Fax"].ToString();
               Email = rowInfo["Email"].ToString();
               Company = rowInfo["Company"].ToString();
               CompanyUrl = rowInfo["CompanyUrl"].ToString();
               Address = rowInfo["Address"].ToString();
               PostCode = rowInfo["PostCode"].ToString();
               MSN = rowInfo["MSN"].ToString();
               QQ = rowInfo["QQ"].ToString();
               Title = rowInfo["Title"].ToString();
               // The column is looked up as isReply. DataRow falls back to a case-insensitive
               // match, so the IsReply column selected in QueryFields is found.
               IsReply = _Convert.StrToBool(rowInfo["isReply"].ToString(), false);
               // If ReplyTime does not parse, the fallback is the current time passed through
               // FormatDateTimeToString.
               ReplyTime = _Convert.StrToDateTime(rowInfo["ReplyTime"].ToString(), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now));
               IsShowIp = _Convert.StrToBool(rowInfo["IsShowIp"].ToString(), false);
               ClientIp = rowInfo["ClientIp"].ToString();
          }
          #endregion

          #region 析构函数
          /// <summary>
          /// The finalizer only calls _Dispose, which sets the flag.
          /// </summary>
          ~Advisory()
          {
               _Dispose();
          }

          /// <summary>
          /// 清理对象资源
          /// </summary>
          public void Dispose()
          {
               _Dispose();
               GC.SuppressFinalize(this);
          }

          private void _Dispose()
          {
               // Guarded so that repeated Dispose calls or finalization do nothing after the
               // first.
               if (isDispose) return;
               isDispose = true;
          }
          #endregion

          #region 公共属性
          public long UserId
          { get; set; }

          public long ProductId
          { get; set; }

          public string ProductName
          { get; set; }

          public string Title
          { get; set; }

          public string AuthorName
          { get; set; }

          public string Sex
          { get; set; }

          public string Telephone
          { get; set; }

          public string Mobile
          { get; set; }

          public string Fax
          { get; set; }

          public string Company
          { get; set; }

          public string CompanyUrl
          { get; set; }

          public string Address
          { get; set; }

          public string PostCode
          { get; set; }

          public string Email
          { get; set; }

          public string MSN
          { get; set; }

          public string QQ
          { get; set; }

          public bool IsReply
          { get; set; }

          /// <summary>
          /// Starts at the construction time, so an instance that never runs Init reports the time
          /// it was created.
          /// </summary>
          private DateTime _ReplyTime = System.DateTime.Now;
          public DateTime ReplyTime
          {
               get { return _ReplyTime; }
               set { _ReplyTime = value; }
          }

          public bool IsShowIp
          { get; set; }

          public string ClientIp
          { get; set; }

          private SolteVex.Site.Service.User _User = null;
          public SolteVex.Site.Service.User User
          {
               get
               {
                    // Loaded from UserId on the first read and then cached; changing UserId
                    // afterwards does not reload it.
                    if (_User != null) return _User;
                    _User = SolteVex.Site.Service.User.Create(UserId);
                    return _User;
               }
          }
          #endregion

          #region 公共方法
          /// <summary>
          /// 保存数据实例中对数据对象的更改，并可根据="true"参数来决定在更新保存中断或完成时是否清除缓存中的数据实例
          /// </summary>
          /// <param name="isClearCache">保存数据实例中对数据对象被中断或更新保存完成后是否清除缓存中的数据实例</param>
          /// <param name="erMsg">若上一次保存或更新操作无错误为空值，否则则为未能正常保存或更新的原因</param>
          /// <returns>布尔值，成功返回true，失败返回false</returns>
          public override bool Update(bool isClearCache, out string erMsg)
          {
               erMsg = string.Empty;
               // Validation runs before the factory is opened, so a rejected update never touches
               // the database.
               if (!VerifyUpdate(out erMsg)) return false;

               // fieldList and valueList are matched by position and must stay in the same order.
               // DeviceP, DeviceM, DeviceW and DeviceApp take IsPc, IsMobile, IsWeixin and IsApp,
               // and DateTime and ReplyTime are written as strings from FormatDateTimeToString. Id
               // is not in the list; it appears only in the where clause.
               Shove.DatabaseFactory.Factory.FieldCollect fieldList = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "UserId", "ProductId", "ProductName", "AuthorName", "Sex", "Telephone", "Mobile", "Fax", "Email", "PostCode", "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title", "IsReply", "ReplyTime", "IsShowIp", "ClientIp" });
               Shove.DatabaseFactory.Factory.FieldValueCollect valueList = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType, HtmlFileName, UpdateHTML, HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp, UserId, ProductId, ProductName, AuthorName, Sex, Telephone, Mobile, Fax, Email, PostCode, MSN, QQ, Company, CompanyUrl, Address, Title, IsReply, SitePublicFunction.FormatDateTimeToString(ReplyTime), IsShowIp, ClientIp });

               // Opened with true for writing; if it fails to open, the message is
               // BuildReturnMsg(1).
               if (!OpenFactory(true))
               {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
               }
               try
               {
                    // Fewer than one affected row counts as failure, with the same message as a
                    // failed open; e.g. an instance with ID -1 matches no row.
                    if (Factory.Update(TableName, fieldList, valueList, "Id=" + ID) < 1)
                    {
                         erMsg = SitePublicFunction.BuildReturnMsg(1);
                         CloseFactory(true);
                         return false;
                    }
               }
               catch (Exception ex)
               {
                    CloseFactory(true);
                    // On an exception the cache entry keyed "Advisory." plus ID is removed, and
                    // erMsg carries the exception message.
                    CacheData.Remove("Advisory." + ID);
                    erMsg = ex.Message;
                    SitePublicFunction.BuildReturnMsg(ex.Message);
                    return false;
               }

               // Device data is saved while the factory is still open, before the final close. If
               // it fails, the factory is closed with true and erMsg keeps the text from
               // SaveDeviceData.
               if (!SaveDeviceData(out erMsg))
               {
                    CloseFactory(true);
                    return false;
               }

               CloseFactory(false);

               // The cache is cleared only after a successful close.
               if (isClearCache) ClearCache();
               return true;
          }
          #endregion

          #region 静态方法
          public static Advisory Create()
          {
               // Skips ServiceFactoryCreator and the database: id -1 makes the constructor set ID
               // to -1 at once.
               return new Advisory(-1);
          }

          public static Advisory Create(long id)
          {
               return ServiceFactoryCreator.Create<Advisory>(id, 120);
          }

          public static Advisory Create(DataRow rowInfo)
          {
               return ServiceFactoryCreator.Create<Advisory>(rowInfo, 120);
          }

          public static List<IDataContent> Create(Int64[] ids)
          {
               // Loads many rows at once with this table's id and QueryFields. CreateGeneral does
               // the same but returns the list typed as IService.
               return ServiceFactoryCreator.Create<Advisory, IDataContent>(Advisory.TableID, ids, Advisory.QueryFields);
          }

          public static List<IService> CreateGeneral(Int64[] ids)
          {
               return ServiceFactoryCreator.Create<Advisory, IService>(Advisory.TableID, ids, Advisory.QueryFields);
          }
          #endregion

          #region 交互方法
          /// <summary>
          /// 用ID参数指示的Advisory ID值，创建一个Advisory交互实例
          /// </summary>
          public static Advisory Current()
          {
               return Advisory.Current("Id");
          }

          /// <summary>
          /// 用于交互的URL参数名，创建一个Advisory实例
          /// </summary>
          /// <param name="urlAdvisoryParam">交互所需指定数据ID的URL参数名</param>
          public static Advisory Current(string urlAdvisoryParam)
          {
               // A missing or non-numeric parameter, e.g. ?Id=abc, converts to -1 and takes the
               // error path below.
               long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlAdvisoryParam], -1);
               if (id <= 0)
               {
                    SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlAdvisoryParam));
                    // Reports through SysError and still returns an instance, built by
                    // Create(long) with -1 rather than by Create().
                    return Advisory.Create(-1);
               }

               Advisory advisory = Advisory.Create(id);
               // A well-formed id that loads no valid record is reported, but the instance is
               // still returned, so callers must check ID.
               if (advisory.ID < 1) SitePublicFunction.SysError(new Exception("无效的留言栏目:" + urlAdvisoryParam));
               return advisory;
          }
          #endregion
     }
}

/*
 * Maps rows of T_WXTwoDimension to QR code objects and handles creating, updating, deleting,
 * counting and listing them. Instance methods use the base Service's Factory connection. The
 * static helpers create their own DBFactory instead. Add inserts the row first so the new database
 * Id can be sent to the Weixin gateway as the scene value. It then stores the returned scene
 * identifier in WXIdentify and calls DownLoad, which fetches the image, records its file name,
 * applies a logo and deletes the previous file. If any step in that chain fails, Add deletes the
 * inserted row again.
 */
using System;
using System.Data;
using System.Web;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using Shove;
using Shove.Gateways.Weixin;
using Shove.Gateways.Weixin.Gongzhong;
using Shove.DatabaseFactory;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Log;

using SolteVex.Site.Business.Navigate.Others;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 二维码对象类
    /// </summary>
    public class WXTwoDimension : SolteVex.Site.Service.Base.Service
    {
        #region 变量
        /// <summary>
        /// Passed to ServiceFactoryCreator in the bulk Create(long[]) together with QueryFields, to
        /// identify this table when objects are built from an id array.
        /// </summary>
        public static long TableID = 97;			// 二维码表ID
        public static string TableName = "T_WXTwoDimension";				// 二维码表名
        /// <summary>
        /// Set once by _Dispose, so a second Dispose call, or the finalizer running after Dispose,
        /// does nothing further; this flag is the only state _Dispose touches.
        /// </summary>
        private bool isDispose;
        /// <summary>
        /// Column list read by the id constructor, GetDefaultTwoDimension and the bulk Create. Init
        /// reads each of these columns by name through the DataRow indexer, so removing one here
        /// makes Init throw on rows loaded with this list.
        /// </summary>
        public static string[] QueryFields = new string[]{
													"Id",
													"WXIdentify",
													"DateTime",
													"Name",
													"CountryId",
													"ProvinceId",
													"CityId",
													"AreaId",
													"Type",
                                                    "IsSystemData",
                                                    "FileName"
        													};				// 二维码用于查询的字段集

        #endregion
        #region 属性
        /// <summary>
        /// 创建时间
        /// </summary>
		public DateTime DateTime
        {
            get;
            set;
        }

        /// <summary>
        /// 临时二维码Id
        /// </summary>
        public string WXIdentify
        {
            get;
            set;
        }

        /// <summary>
        /// 二维码名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 国家Id
        /// </summary>
        public long CountryId
        {
            get;
            set;
        }

        /// <summary>
        /// 省Id
        /// </summary>
        public long ProvinceId
        {
            get;
            set;
        }

        /// <summary>
        /// 市Id
        /// </summary>
        public long CityId
        {
            get;
            set;
        }

        /// <summary>
        /// 区Id
        /// </summary>
        public long AreaId
        {
            get;
            set;
        }

        /// <summary>
        /// 国家
        /// </summary>
        public Country Country
        {
            // Built anew by Country.Create on every read from the stored id, so nothing is held on
            // this object, and the 0 that Init falls back to is passed on unchanged; Province,
            // City and Area below work the same way.
            get { return Country.Create(CountryId); }
        }

        /// <summary>
        /// 省
        /// </summary>
        public Province Province
        {
            get { return Province.Create(ProvinceId); }
        }

        /// <summary>
        /// 市
        /// </summary>
        public City City
        {
            get { return City.Create(CityId); }
        }

        /// <summary>
        /// 区
        /// </summary>
        public Area Area
        {
            get { return Area.Create(AreaId); }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            // Add treats 1 as a temporary code and 2 as a permanent one and rejects any other
            // value, then deletes its inserted row. Update only calls the gateway for 2.
            get { return _Type; }
            set
            {
                _Type = value;
            }
        }

        /// <summary>
        /// New objects start as 1, but Init replaces this with the parsed Type column, falling back
        /// to 0 when the value cannot be parsed.
        /// </summary>
        private int _Type = 1;

        /// <summary>
        /// 是否系统数据
        /// </summary>
        public bool IsSystemData
        {
            get;
            set;
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get;
            set;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        protected WXTwoDimension()
            : base()
        {
            base.TableName = WXTwoDimension.TableName; // 二维码表名
        }

        protected WXTwoDimension(long id)
            : base()
        {
            base.TableName = WXTwoDimension.TableName; // 二维码表名

            // A non-positive id or a failed connection sets ID to -1, which both VerifyAdd and
            // VerifyUpdate reject, so such an object cannot be added or updated.
            if (id <= 0 || OpenFactory(false) == false)
            {
                ID = -1;

                return;
            }

            DataTable temp = null;

            try
            {
                // Reads the row by its Id using QueryFields; the two zeros are the begin index and
                // page size, the same pair ChildrensByObject takes, where a page size of 0 means
                // all rows.
                temp = Factory.Open(
                                TableName,
                                new FieldCollect(QueryFields),
                                "Id=" + id,
                                string.Empty,
                                0,
                                0
                                );
            }
            catch (Exception e)
            {
                // On a query error the connection is closed with true and Init is never reached,
                // so the properties keep their initial values.
                CloseFactory(true);

                SitePublicFunction.RecordError(e);
                return;
            }

            CloseFactory(false);

            // No matching row also returns before Init, but unlike the failure branch above it
            // does not set ID to -1.
            if (temp == null || temp.Rows.Count == 0)
            {
                return;
            }

            Init(temp.Rows[0]);

            temp.Dispose();
        }

        /// <summary>
        /// Builds the object from a row that is already loaded, with no database access;
        /// GetDefaultTwoDimension uses this through Create(DataRow).
        /// </summary>
        protected WXTwoDimension(DataRow rowInfo)
            : base()
        {
            base.TableName = WXTwoDimension.TableName; // 二维码表名

            Init(rowInfo);
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static WXTwoDimension Create()
        {
            return new WXTwoDimension();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public static WXTwoDimension Create(long id)
        {
            return new WXTwoDimension(id);
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<WXTwoDimension> Create(long[] ids)
        {
            // ChildrensByObject passes the ids from its Id-only query here, so full objects are
            // loaded in one bulk call instead of one query per id.
            return ServiceFactoryCreator.Create<WXTwoDimension, WXTwoDimension>(TableID, ids, QueryFields);
        }

        public static WXTwoDimension Create(DataRow rowInfo)
        {
            return new WXTwoDimension(rowInfo);
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~WXTwoDimension()
        {
            // Only marks the object as disposed through _Dispose; no other field is released here.
            _Dispose();
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            _Dispose();

            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose == true)
            {
                return;
            }

            isDispose = true;
        }

        /// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="rowInfo"></param>
		public void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1, which makes VerifyAdd and VerifyUpdate reject the object.
            if (rowInfo == null)
            {
                ID = -1;

                return;
            }

            // Each numeric, date and bool column goes through _Convert, whose second argument is
            // the value used when conversion fails. An empty or unparsable cell therefore gives 0,
            // false or, for DateTime, the current time formatted as yyyy-MM-dd HH:mm:ss.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            WXIdentify = rowInfo["WXIdentify"].ToString();
            Name = rowInfo["Name"].ToString();
            CountryId = _Convert.StrToLong(rowInfo["CountryId"].ToString(), 0);
            ProvinceId = _Convert.StrToLong(rowInfo["ProvinceId"].ToString(), 0);
            CityId = _Convert.StrToLong(rowInfo["CityId"].ToString(), 0);
            AreaId = _Convert.StrToLong(rowInfo["AreaId"].ToString(), 0);
            Type = _Convert.StrToInt(rowInfo["Type"].ToString(), 0);
            IsSystemData = _Convert.StrToBool(rowInfo["IsSystemData"].ToString(), false);
            FileName = rowInfo["FileName"].ToString();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            string scencid = string.Empty;

            // VerifyUpdate requires an ID of at least 1, so an object from Create() or from a
            // failed load stops here with erMsg set.
            if (VerifyUpdate(out erMsg) == false)
            {
                return false;
            }
            
            // 调用微信接口
            try
            {
                // 永久二维码 (type 2, as Add makes it)
                if (Type == 2)
                {
                    // For a permanent code the gateway is called again with the record Id as the
                    // scene value. The returned scencid is only used to download the new image;
                    // WXIdentify keeps its current value and is written back unchanged below.
                    if (!Information.CreatePerpetual_Two_Dimension_Code(ID.ToString(), ref scencid, ref erMsg))
                    {
                        RuntimeLog.Write.Error("更新临时二维码图片失败,原因:" + erMsg);
                        return false;
                    }

                    // DownLoad opens and closes the Factory on its own and sets this.FileName to
                    // the new image name, before the values array below reads FileName.
                    if (!DownLoad(scencid, "/Private/WeiXin/TDimen/"))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                erMsg = "调用微信接口创建二维码失败";
                RuntimeLog.Write.Error(erMsg, e);
                return false;
            }
            
            FieldCollect keys = new FieldCollect(new string[] {
                    "WXIdentify",
                    "DateTime",
                    "Name",
                    "CountryId",
                    "ProvinceId",
                    "CityId",
                    "AreaId",
                    "Type",
                    "IsSystemData",
                    "FileName"
                    });
            
            // The values must stay in the same order as the keys above, since the two collections
            // are matched by position.
            FieldValueCollect values = new FieldValueCollect(new object[] {
                    WXIdentify,
                    SitePublicFunction.FormatDateTimeToString(DateTime),
                    Name,
                    CountryId,
                    ProvinceId,
                    CityId,
                    AreaId,
                    Type,
                    IsSystemData,
                    FileName
                    });

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            try
            {
                // 后台上传的二维码
                if (IsSystemData)
                {
                    // For an uploaded system code, the stored file is copied over the fixed
                    // qrCode_WeiXin.jpg in the same folder, overwriting it. If the source file is
                    // missing, the copy is skipped but FileName is still set to the fixed name.
                    string filePath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/TDimen/" + FileName;
                    if (File.Exists(filePath))
                    {
                        // 复制
                        File.Copy(filePath, AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/TDimen/qrCode_WeiXin.jpg", true);
                    }

                    FileName = "qrCode_WeiXin.jpg";
                }

                // 执行修改
                if (Factory.Update(
                                TableName,
                                keys,
                                values,
                                "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                    CloseFactory(true);

                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            // VerifyAdd only rejects an ID below 0, so an object whose ID is -1 after a failed
            // load cannot be added.
            erMsg = string.Empty;
            string scencid = string.Empty;
            long result = -1;
            
            if (VerifyAdd(out erMsg) == false)
            {
                return false;
            }

            // 创建对象
            if (OpenFactory(false) == false)
            {
                // Returns false without setting erMsg when the connection cannot be opened.
                return false;
            }

            // 添加
            try
            {
                // WXIdentify is left out of the insert because it only exists after the gateway
                // call; the second update below writes it.
                ID = Factory.Insert(TableName,
                                new FieldCollect(new string[] {
                            "DateTime",
                            "Name",
                            "CountryId",
                            "ProvinceId",
                            "CityId",
                            "AreaId",
                            "Type",
                            "IsSystemData",
                            "FileName"
                            }),
                                new FieldValueCollect(new object[] {
                            SitePublicFunction.FormatDateTimeToString(DateTime),
                            Name,
                            CountryId,
                            ProvinceId,
                            CityId,
                            AreaId,
                            Type,
                            IsSystemData,
                            FileName
                            }));
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return false;
            }

            // If Insert yields an ID of 0 or less, the gateway is not called and control falls
            // through to the delete at the end.
            if (ID > 0)
            {
                bool created = false;

                /* 调用微信接口 */
                try
                {
                    // 临时二维码
                    if (Type == 1)
                    {
                        // The new database Id, as a string, is the scene value sent; the gateway
                        // identifier and any error text come back through the ref arguments.
                        created = Information.CreateTemporary_Two_Dimension_Code(ID.ToString(), ref scencid, ref erMsg);
                    }
                    else if (Type == 2) // 永久二维码
                    {
                        created = Information.CreatePerpetual_Two_Dimension_Code(ID.ToString(), ref scencid, ref erMsg);
                    }
                    else
                    {
                        erMsg = "不支持的功能";
                    }
                }
                catch (Exception e)
                {
                    // A gateway exception is logged and leaves created false, so control continues
                    // to the cleanup delete instead of returning here.
                    erMsg = "调用微信接口创建二维码失败";
                    RuntimeLog.Write.Error(erMsg, e);
                }

                if (created)
                {
                    this.WXIdentify = scencid;

                    // 更新
                    try
                    {
                        // Only WXIdentify is written; result holds the number of affected rows,
                        // and the image is only fetched when it is above 0.
                        result = Factory.Update(
                                TableName,
                                new FieldCollect(new string[] {
                                    "WXIdentify"
                                    }),
                                new FieldValueCollect(new object[] {
                                    scencid
                                    }),
                                "Id=" + ID);
                    }
                    catch (Exception e)
                    {
                        CloseFactory(true);

                        erMsg = e.Message;

                        SitePublicFunction.RecordError(e);

                        return false;
                    }

                    if (result > 0)
                    {
                        // 获取二维码
                        if (DownLoad(scencid, "/Private/WeiXin/TDimen/"))
                        {
                            CloseFactory(false);

                            return true;
                        }
                    }
                }
            }

            // 删除二维码记录

            try
            {
                // Every failure path above ends here. The just-inserted row is deleted and false
                // is returned with whatever erMsg the failing step set, which stays empty when
                // only the WXIdentify update affected no row.
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                SitePublicFunction.RecordError(e);

                return false;
            }

            CloseFactory(false);

            return false;
        }

        /// <summary>
        /// 下载二维码文件
        /// </summary>
        /// <param name="sceneId">二维ID</param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool DownLoad(string sceneId, string filePath)
        {
            // filePath goes in as the target folder and comes back through ref as the saved file's
            // path. Only the segment after its last '/' is kept, so a returned
            // "/Private/WeiXin/TDimen/a1.jpg" gives "a1.jpg".
            string erMsg = string.Empty;

            // 下载
            if (!Utility.DownloadTwo_Dimension_Code(sceneId, ref filePath, ref erMsg))
            {
                RuntimeLog.Write.Info("下载二维码失败,原因:" + erMsg);

                return false;
            }

            string[] names = filePath.Split('/');
            string fileName = names[names.Length - 1];
            // The previous name is kept so the old image can be deleted once the new name is
            // stored and the logo step has finished without an exception.
            string oldFileName = this.FileName;
            this.FileName = fileName;

            // 更新FileName到数据库
            if (OpenFactory(false) == false)
            {
                return false;
            }
            try
            {
                Factory.Update(TableName,
                                new FieldCollect(new string[] {
                            "FileName"
                            }),
                                new FieldValueCollect(new object[] {
                            fileName
                            }),
                                "Id=" + ID);

                // 应用LOGO
                var qrHelper = new SiteQrCodeHelper();
                // System codes go through CompoundQrCodeAndLogo with no path. Other codes get the
                // logo applied to the newly downloaded file, mapped from the site root. Both calls
                // pass 3 as their last argument.
                if (IsSystemData)
                {
                    qrHelper.CompoundQrCodeAndLogo(false, string.Empty, 3);
                }
                else
                {
                    // Server.MapPath is reached through HttpContext.Current, so this branch needs
                    // to run inside a web request.
                    qrHelper.CompoundQrCodeAndLogoNormal(HttpContext.Current.Server.MapPath("/Private/WeiXin/TDimen/" + fileName), 3);
                }
            }
            catch (Exception ex)
            {
                // If the FileName update or the logo step throws, the error is logged and false is
                // returned; the new file stays in place and the old file is not deleted.
                CloseFactory(true);

                RuntimeLog.Write.Info("合成二维码LOG失败", ex);

                return false;
            }

            CloseFactory(false);

            // 删除旧文件
            if (!String.IsNullOrEmpty(oldFileName))
            {
                // Any exception from deleting the old file is swallowed, so a file that cannot be
                // removed does not make the download fail.
                var oldFilePath = HttpContext.Current.Server.MapPath("/Private/WeiXin/TDimen/" + oldFileName);
                if (File.Exists(oldFilePath))
                {
                    try
                    {
                        File.Delete(oldFilePath);
                    }
                    catch { }
                }
            }

            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="condition">提交的查询名</param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // Unlike the other instance methods this opens the connection with true, then deletes
            // every row matching the condition text exactly as given.
            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            try
            {
                Factory.Delete(TableName, condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;

            // Only the database row for this ID is deleted; the image file under
            // Private/WeiXin/TDimen is not touched.
            return Remove("Id=" + ID, out erMsg);
        }

        /// <summary>
        /// 修改时，验证数据
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID below 1 means the object was never stored or failed to load, so there is no
            // row to update.
            if (ID < 1)
            {
                erMsg = "无效的操作";

                return false;
            }

            return true;
        }

        /// <summary>
        /// 创建时，验证数据
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID of 0 is allowed here so that an object from Create() can be added; only the -1
            // set by a failed load or a null row is rejected.
            if (ID < 0)
            {
                erMsg = "无效的操作";

                return false;
            }

            return true;
        }

        /// <summary>
        ///获取默认的二维码
        /// </summary>
        /// <returns></returns>
        public static WXTwoDimension GetDefaultTwoDimension()
        {
            DataTable dt = null;
            DBFactory db = DBFactory.Create(false);

            try
            {
                // Reads at most one row (begin index 0, page size 1) with IsSystemData passed as
                // the whole condition. No order is given, so which matching row comes back is left
                // to the database.
                dt = db.Factory.Open(
                                TableName,
                                new FieldCollect(QueryFields),
                                "IsSystemData",
                                string.Empty,
                                0,
                                1);
            }
            catch (Exception e)
            {
                db.CloseFactory(true);

                SitePublicFunction.RecordError(e);

                return null;
            }

            db.CloseFactory(false);

            // Both an error and an empty result return null, so callers have to check for it; the
            // table is disposed on every path that produced one.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }

                return null;
            }

            WXTwoDimension qrcode = Create(dt.Rows[0]);

            dt.Dispose();

            return qrcode;
        }

        /// <summary>
        /// 计数
        /// </summary>
        /// <param name="condition">提交的查询条件</param>
        /// <returns></returns>
        public static long Count(string condition)
        {
            DBFactory factory = DBFactory.Create(false);
            object count = null;
            try
            {
                // For example, "Type=2" becomes " where Type=2" appended after the table name; an
                // empty condition counts every row. The final SQL goes through ConvertSqlForDbs
                // before it runs.
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = " where " + condition;
                }
                count = factory.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select count(1) as [RowCount] from " + TableName + condition));
            }
            catch (Exception error)
            {
                // A query error returns 0, the same value as an empty table, so callers cannot
                // tell the two apart from the result.
                factory.CloseFactory(true);

                SitePublicFunction.RecordError(error);

                return 0;
            }

            factory.CloseFactory(false);

            // A null or DBNull scalar gives 0; any other value is converted with Convert.ToInt64.
            if (count != null && count != DBNull.Value)
            {
                return Convert.ToInt64(count);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获得子对象集
        /// </summary>
        /// <param name="condition">提交的查询条件</param>
        /// <param name="order">返回的排序条件</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">每页获取的数量，0表示获取所有</param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public static List<WXTwoDimension> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Loads in two steps: first only the Id column with the given condition, order and
            // paging, then full objects in bulk through Create(ids). An exception and an empty
            // result both give an empty list, and erMsg is set only on an exception.
            erMsg = string.Empty;

            DataTable dt = null;

            DBFactory factory = DBFactory.Create(false);

            try
            {
                dt = factory.Factory.Open(
                                TableName,
                                new FieldCollect(new string[] { "Id" }),
                                condition,
                                order,
                                beginIndex,
                                pageSize
                                );
            }
            catch (Exception e)
            {
                factory.CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return new List<WXTwoDimension>();
            }

            factory.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<WXTwoDimension>();
            }

            int i = 0;
            long[] ids = new long[dt.Rows.Count];

            foreach (DataRow rowInfo in dt.Rows)
            {
                // An Id that cannot be parsed is stored as 0 in the array handed to Create.
                ids[i++] = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            }

            dt.Dispose();

            return WXTwoDimension.Create(ids);
        }

        #endregion

    }
}

/*
 * Maps rows of the T_WXThumbnail table to objects that hold a timestamp, an identifier returned by
 * a WeiXin upload, and a file name. The static Create overloads build an empty instance, load one
 * by id through a database read, wrap a DataRow, or build a list through ServiceFactoryCreator.
 * Add uploads the file first, stores the returned media id and then inserts the row, while Update
 * and Delete address the existing row by ID. Each database step opens the factory, runs inside a
 * try, and calls CloseFactory with true on error paths and false on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SolteVex.Site.Service.Base;
using Shove;

namespace SolteVex.Site.Business.WeiXin
{
    public class WXThumbnail : SolteVex.Site.Service.Base.Service
    {
        #region 变量与属性

        /// <summary>
        /// Table number passed to ServiceFactoryCreator when a list of instances is built from ids.
        /// </summary>
        public static long TableID = 157L;
        /// <summary>
        /// Columns read from the table; Init reads these same four columns by name, so the two must
        /// stay in step.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "ThumbnailIdentify", "FileName" };

        /// <summary>
        /// Hides the base field; each constructor copies it into base.TableName so code in the base
        /// class uses this table.
        /// </summary>
        public new string TableName = "T_WXThumbnail";

        /// <summary>
        /// 消息时间
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }


        public string ThumbnailIdentify
        {
            get;
            set;
        }


        public string FileName
        {
            get;
            set;
        }


        #endregion

        #region 构造与析构

        /// <summary>
        /// 构造方法
        /// </summary>
        protected WXThumbnail()
        {
            base.TableName = TableName;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="id">ID序号</param>
        protected WXThumbnail(long id)
        {
            base.TableName = TableName;
            // A non-positive id or a failed open marks the instance with ID -1 and skips the
            // query.
            if (id <= 0 || !OpenFactory(false)) { ID = -1; return; }
            DataTable dt = null;
            try { dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception e) { CloseFactory(true); SitePublicFunction.RecordError(e); return; }
            CloseFactory(false);
            // When no row matches, Init is skipped and the properties keep their default values.
            if (dt == null || dt.Rows.Count < 1) { return; }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="rowInfo">DataRow</param>
        protected WXThumbnail(DataRow rowInfo)
        {
            base.TableName = TableName;
            Init(rowInfo);
        }

        public static WXThumbnail Create()
        {
            return new WXThumbnail();
        }

        public static WXThumbnail Create(long id)
        {
            return new WXThumbnail(id);
        }

        public static List<WXThumbnail> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<WXThumbnail, WXThumbnail>(TableID, ids, QueryFields);
        }

        public static WXThumbnail Create(DataRow rowInfo)
        {
            return new WXThumbnail(rowInfo);
        }

        /// <summary>
        /// 析构方法
        /// </summary>
        ~WXThumbnail()
        {
            _Dispose();
        }

        /// <summary>
        /// 用户实现IDisposable接口
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 主体清理方法
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// Guards with a flag so that calls from both Dispose and the finalizer run the body only
        /// once.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose) return;
            isDispose = true;
        }

        #endregion

        #region 方法

        public void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // An Id that cannot be parsed becomes 0.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0L);
            // A value that cannot be parsed falls back to the current time.
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ThumbnailIdentify = rowInfo["ThumbnailIdentify"].ToString();
            FileName = rowInfo["FileName"].ToString();
        }

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Verification runs before the factory is opened, so an invalid ID costs no
            // connection.
            if (!VerifyUpdate(out erMsg)) return false;
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "ThumbnailIdentify", "FileName" });
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), ThumbnailIdentify, FileName });
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            long result = -1;
            try { result = Factory.Update(TableName, fields, values, "Id=" + ID); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            // A result below 1 means no row was updated, and it is reported with the same error
            // code as a connection failure.
            if (result < 1) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); CloseFactory(true); return false; }
            CloseFactory(false);
            return true;
        }

        public bool Add(int type, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg)) return false;
            string path = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Image/" + FileName;
            // Type 1 reads from the Thumb folder and any other value reads from Image; for
            // example, type 1 with FileName "a.jpg" gives BaseDirectory +
            // "Private/WeiXin/Thumb/a.jpg".
            if (type == 1) path = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Thumb/" + FileName;
            string thumb_media_id = string.Empty;
            // The upload comes before the insert, so a failed upload writes no row and erMsg holds
            // the upload's message.
            if (!WeiXinFactory.Create().UploadPermanenceFileMaterial(path, SitePublicEnum.WXMessageType.缩略图, out thumb_media_id, out erMsg)) return false;
            ThumbnailIdentify = thumb_media_id;
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            // ID is replaced with the value returned by Insert.
            try { ID = Factory.Insert(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "ThumbnailIdentify", "FileName"}), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), ThumbnailIdentify, FileName})); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            CloseFactory(false);
            return true;
        }

        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            // No verification runs here, and the count returned by Delete is not checked, so a
            // filter that matches nothing still returns true.
            try { Factory.Delete(TableName, "Id=" + ID); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            CloseFactory(false);
            return true;
        }

        #endregion

        #region 检验

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Update needs a stored row, which means ID must be at least 1.
            if (ID < 1) { erMsg = "无效的操作"; return false; }
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Rejects only negative IDs, so an instance marked -1 by a failed load cannot be
            // added, while an ID of 0 passes.
            if (ID < 0) { erMsg = "无效的操作"; return false; }
            return true;
        }

        #endregion
    }
}

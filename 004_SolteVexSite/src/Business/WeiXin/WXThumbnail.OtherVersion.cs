/*
 * Loads, uploads and stores thumbnail records in the T_WXThumbnail table, with one object per row.
 * The protected constructors fill an instance by reading a row by Id or by taking a given DataRow,
 * and both paths go through Init. Add first uploads the local file through WeiXinFactory and
 * stores the returned media id before it inserts the row. Update and Delete work on the current
 * ID. Every database call opens the inherited Factory first and closes it afterwards, passing true
 * on a failure path and false on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信缩略图
    /// </summary>
    public class WXThumbnail : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Passed together with QueryFields to ServiceFactoryCreator when several records are built
        /// at once from an array of ids.
        /// </summary>
        public static long TableID = 157;
        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[]
        {
            "Id",
            "DateTime",
            "ThumbnailIdentify",
            "FileName"
        };

        /// <summary>
        /// Starts at construction time, so a record added without setting DateTime is stored with
        /// the moment the object was created.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }
        /// <summary>
        /// 媒体标识
        /// </summary>
        public string ThumbnailIdentify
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
        /// <summary>
        /// 数据表名
        /// </summary>
        public string TableName = "T_WXThumbnail";

        #region protected WXThumbnail()

        /// <summary>
        /// Every constructor copies the TableName field into base.TableName so the inherited
        /// service code works against T_WXThumbnail.
        /// </summary>
        protected WXThumbnail()
        {
            base.TableName = TableName;
        }

        #endregion

        #region protected WXThumbnail(long id)

        protected WXThumbnail(long id)
        {
            base.TableName = TableName;
            //提取数据
            if (id <= 0 || !this.OpenFactory(false))
            {
                // A non-positive id or a factory that will not open marks the object invalid with
                // ID -1; VerifyAdd and VerifyUpdate both reject that value.
                this.ID = -1;
                return;
            }
            DataTable dtInfo = null;
            try
            {
                dtInfo = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a query exception the factory is closed on the failure path and the error is
                // logged; ID is not set here.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            // No matching row leaves the object unfilled instead of throwing.
            if (dtInfo == null || dtInfo.Rows.Count <= 0)
                return;
            //获得基本信息
            this.Init(dtInfo.Rows[0]);
            dtInfo.Dispose();
        }
        #endregion

        #region protected WXThumbnail(DataRow rowInfo)

        protected WXThumbnail(DataRow rowInfo)
        {
            base.TableName = TableName;
            //获得基本信息
            this.Init(rowInfo);
        }

        #endregion

        #region public static WXThumbnail Create()

        public static WXThumbnail Create()
        {
            return new WXThumbnail();
        }

        #endregion

        #region public static WXThumbnail Create(long id)

        public static WXThumbnail Create(long id)
        {
            return new WXThumbnail(id);
        }

        #endregion

        #region public static List<WXThumbnail> Create(long[] ids)

        /// <summary>
        /// Builds many records in one call through ServiceFactoryCreator, using TableID and
        /// QueryFields instead of one query per id.
        /// </summary>
        public static List<WXThumbnail> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<WXThumbnail, WXThumbnail>(WXThumbnail.TableID, ids, WXThumbnail.QueryFields);
        }

        #endregion

        #region public static WXThumbnail Create(DataRow rowInfo)

        public static WXThumbnail Create(DataRow rowInfo)
        {
            return new WXThumbnail(rowInfo);
        }

        #endregion

        #region ~WXThumbnail()

        /// <summary>
        /// The finalizer and Dispose both route into _Dispose, and the isDispose flag makes
        /// repeated calls do nothing.
        /// </summary>
        ~WXThumbnail()
        {
            this._Dispose();
        }
        #endregion

        #region Dispose()
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // 请求系统不要调用指定对象的终结器。
            System.GC.SuppressFinalize(this);
        }
        private bool isDispose;
        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose) return;
            this.isDispose = true;
        }
        #endregion

        #region public void Init(DataRow rowInfo)
        /// <summary>
        /// 数据行信息赋值
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1 instead of throwing.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            // An Id that cannot be parsed becomes 0, and VerifyUpdate then rejects it because it
            // requires ID of at least 1.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // A DateTime that cannot be parsed falls back to the current time, formatted as
            // yyyy-MM-dd HH:mm:ss.
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ThumbnailIdentify = rowInfo["ThumbnailIdentify"].ToString();
            FileName = rowInfo["FileName"].ToString();
        }

        #endregion

        #region 添加修改


        #region public bool Update(out string erMsg)
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg)) return false;
            // The names in this field list and the values in the next line are paired by position,
            // so both must keep the same order.
            Shove.DatabaseFactory.Factory.FieldCollect by = new Shove.DatabaseFactory.Factory.FieldCollect("DateTime", "ThumbnailIdentify", "FileName");
            Shove.DatabaseFactory.Factory.FieldValueCollect bv = new Shove.DatabaseFactory.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(this.DateTime), this.ThumbnailIdentify, this.FileName);
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Fewer than one affected row, such as an Id that no longer exists, counts as
                // failure and closes the factory on the failure path.
                if (this.Factory.Update(this.TableName, by, bv, "Id=" + this.ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    this.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        #endregion

        #region public bool Add(int type, out string erMsg)
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool Add(int type, out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyAdd(out erMsg)) return false;

            // For example, with FileName "a.jpg" the path is BaseDirectory +
            // "Private/WeiXin/Image/a.jpg", and when type is 1 it becomes
            // "Private/WeiXin/Thumb/a.jpg".
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Image/" + FileName;
            if (type == 1)
            {
                filePath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Thumb/" + FileName;
            }
            string thumb_media_id = string.Empty;
            // The upload happens before the insert; if it fails, Add returns the upload's error
            // and writes nothing to the database.
            if (!WeiXinFactory.Create().GetUploadFile(filePath, SitePublicEnum.WXMessageType.缩略图, out thumb_media_id, out erMsg)) return false;
            // The media id returned by the upload is saved as ThumbnailIdentify, so the inserted
            // row records it.
            ThumbnailIdentify = thumb_media_id;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The value returned by Insert becomes this object's ID, and later Update or
                // Delete calls use it.
                this.ID = this.Factory.Insert("T_WXThumbnail",
                    new Shove.DatabaseFactory.Factory.FieldCollect("DateTime", "ThumbnailIdentify", "FileName"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(this.DateTime), this.ThumbnailIdentify, FileName));
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        #endregion

        #region public bool Delete(out string erMsg)
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The row count returned by Delete is not checked, so removing an Id that does not
                // exist still returns true.
                this.Factory.Delete(this.TableName, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        #endregion

        #endregion

        #region 验证机制

        #region public override bool VerifyUpdate(out string erMsg)
        /// <summary>
        /// 验证修改
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Update requires an ID of at least 1, the value a loaded or inserted record has.
            if (this.ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }
#endregion

        #region public override bool VerifyAdd(out string erMsg)
        /// <summary>
        /// 验证新增
        /// </summary>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Add rejects only negative IDs, so an object made by Create() passes, while one whose
            // load failed with ID -1 does not.
            if (this.ID < 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }
        #endregion

        #endregion
    }
}

/*
 * Represents one row of T_ReceiveList, which holds the email, mobile and switch settings kept per
 * navigation entry and type, and moves it between the database and memory. Static
 * Create(navigateId, typeId) loads all rows for a pair and caches the list under a key built from
 * the pair. Add, Update, Delete and Remove clear that key, so the next lookup rereads the table.
 * The instance constructors either load one row by Id or take a given DataRow, and both end in
 * Init, which maps columns to properties; Add and Update run VerifyAdd or VerifyUpdate first.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Shove;

using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Device;

namespace SolteVex.Site.Business.Navigate.Others
{
    /// <summary>
    /// 提醒列表
    /// </summary>
    public class AdvisoryReceiveList : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// 栏目ID
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// 类型ID
        /// </summary>
        public long TypeId { get; set; }

        /// <summary>
        /// 邮箱集合
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 手机集合
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 状态（1为启用）
        /// </summary>
        public bool IsChk { get; set; }

        /// <summary>
        /// 时间上规定相差几条
        /// </summary>
        public int IPTime { get; set; }

        /// <summary>
        /// 时间上，规定相差小时
        /// </summary>
        public int UserTime { get; set; }

        /// <summary>
        /// 邮箱信息是否统一
        /// </summary>
        public bool IsUnifyEmail { get; set; }

        /// <summary>
        /// 是否开启短信发送
        /// </summary>
        public bool IsSMS { get; set; }


        /// <summary>
        /// _isSystem starts as true, so an instance from Create() counts as system-sent until
        /// changed; Init overwrites it from the row and passes false as the fallback.
        /// </summary>
        private bool _isSystem = true;
        /// <summary>
        /// 是否是系统发送（系统发送则是管理员发送，不是自动会员发送）
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return this._isSystem;
            }
            set
            {
                this._isSystem = value;
            }
        }

        /// <summary>
        /// 设置或获取类实例
        /// </summary>
        public IDataType Type
        {
            get
            {
                // Each read builds a Navigate for NavigateId and asks it for type TypeId. The
                // result is not kept, so repeated reads repeat that work and follow any change to
                // the two ids.
                return SolteVex.Site.Business.Navigate.Public.Navigate.Create(this.NavigateId).CreateType(this.TypeId);
            }
        }

        #region 构造函数相关

        /// <summary>
        /// 数据表ID
        /// </summary>
        public static long TableID = 143;
        /// <summary>
        /// 数据表名称
        /// </summary>
        public static string TableName = "T_ReceiveList";
        /// <summary>
        /// 默认查询字段
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id",
			"NavigateId",
			"TypeId",
			"Email",
			"Mobile",
			"isChk",
			"IPTime",
			"UserTime",
			"isUnifyEmail",
			"isSMS",
			"isSystem"
		};
        #endregion

        /// <summary>
        /// Returns every row for one navigation entry and type, from the cache when present. A
        /// navigateId of 0 or below, or a typeId below 0, gives an empty list without touching the
        /// database; a typeId of 0 is let through.
        /// </summary>
        public static List<AdvisoryReceiveList> Create(long navigateId, long typeId)
        {
            if (navigateId <= 0 || typeId < 0)
                return new List<AdvisoryReceiveList>();

            // The key must match the one built in Add, Update, Delete and Remove, or those methods
            // would leave stale lists behind. For navigateId 5 and typeId 3 it is
            // "AdvisoryReceiveList.5.3".
            string key = "AdvisoryReceiveList." + navigateId + "." + typeId;
            List<AdvisoryReceiveList> buffer;
            buffer = CacheData.Get<List<AdvisoryReceiveList>>(key);
            if (buffer != null)
                return buffer;

            buffer = new List<AdvisoryReceiveList>();

            DataTable dt = null;

            DBFactory db = DBFactory.Create(false);
            try
            {
                dt = db.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), ("NavigateId=" + navigateId + " and TypeId=" + typeId), string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On a failed query the factory is closed with true and the error is logged. The
                // empty list is then returned uncached, so the next call tries the database again.
                db.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return buffer;
            }
            db.CloseFactory(false);
            // An empty result returns before the Set below, so pairs with no rows are never cached
            // and every lookup for them queries the table.
            if (dt == null || dt.Rows.Count == 0)
                return buffer;

            foreach (DataRow rowInfo in dt.Rows)
            {
                buffer.Add(Create(rowInfo));
            }
            dt.Dispose();

            // The list is stored only after every row has been converted, so a partly filled list
            // never reaches the cache.
            CacheData.Set(key, buffer);

            return buffer;
        }

        #region 构造函数

        /// <summary>
        /// 生成一个实例
        /// </summary>
        /// <param name="id">表id</param>
        public static AdvisoryReceiveList Create(long id)
        {
            return new AdvisoryReceiveList(id);
        }


        /// <summary>
        /// 生成一个实例
        /// </summary>
        public static AdvisoryReceiveList Create()
        {
            return new AdvisoryReceiveList();
        }


        /// <summary>
        /// 生成一个实例
        /// </summary>
        /// <param name="rowInfo">表数据行</param>
        public static AdvisoryReceiveList Create(DataRow rowInfo)
        {
            return new AdvisoryReceiveList(rowInfo);
        }

        /// <summary>
        /// 初始化一个空实例
        /// </summary>
        protected AdvisoryReceiveList()
            : this(-1)
        {
        }


        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="id">表id</param>
        protected AdvisoryReceiveList(long id)
        {
            // The static table id 143 is copied to the base TableID before any load, so it is set
            // even when the constructor returns early.
            base.TableID = TableID;

            // An id below 1, or a factory that fails to open, yields an instance with ID -1.
            // VerifyUpdate rejects such an instance, and VerifyAdd accepts it.
            if (id < 1 || !OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                dt = Factory.Open(AdvisoryReceiveList.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), ("Id=" + id), string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // After an exception dt stays null, so the code below treats it like a missing
                // row; the CloseFactory(false) that follows still runs.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
            }
            CloseFactory(false);

            // When no row matches, Init is not called and the properties keep their defaults.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();
                return;
            }

            Init(dt.Rows[0]);
            dt.Dispose();
        }


        /// <summary>
        /// 初始化一个已知数据行的类实例
        /// </summary>
        /// <param name="rowInfo">表数据行</param>
        protected AdvisoryReceiveList(DataRow rowInfo)
        {
            base.TableID = TableID;

            Init(rowInfo);
        }

        /// <summary>
        /// The finalizer and Dispose share _Dispose, whose isDispose flag makes every call after
        /// the first do nothing. Dispose also calls GC.SuppressFinalize, so the finalizer is
        /// skipped once Dispose has run.
        /// </summary>
        ~AdvisoryReceiveList()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        private void _Dispose()
        {
            if (this.isDispose)
                return;
            this.isDispose = true;
        }

        /// <summary>
        /// 根据DataRow赋值
        /// </summary>
        /// <param name="rowInfo">表数据行</param>
        public void Init(DataRow rowInfo)
        {
            // A null row marks the instance as not loaded, with ID -1, and leaves the other
            // properties unchanged.
            if (rowInfo == null)//判断表的数据信息行是否为空
            {
                this.ID = -1;
                return;
            }

            // Numeric and flag columns are converted from their string form, passing 0 or false as
            // the fallback value. Email and Mobile are taken as plain text, where a DBNull cell
            // becomes an empty string.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.NavigateId = _Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            this.TypeId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            this.Email = rowInfo["Email"].ToString();
            this.Mobile = rowInfo["Mobile"].ToString();
            this.IsChk = _Convert.StrToBool(rowInfo["isChk"].ToString(), false);
            this.IPTime = _Convert.StrToInt(rowInfo["IPTime"].ToString(), 0);
            this.UserTime = _Convert.StrToInt(rowInfo["UserTime"].ToString(), 0);
            this.IsUnifyEmail = _Convert.StrToBool(rowInfo["isUnifyEmail"].ToString(), false);
            this.IsSMS = _Convert.StrToBool(rowInfo["isSMS"].ToString(), false);
            this.IsSystem = _Convert.StrToBool(rowInfo["isSystem"].ToString(), false);
        }

        /// <summary>
        /// 将现有数据更新到存储介质
        /// </summary>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>成功则返回true，否则返回false</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // The column names here and the values below are matched by position, so adding or
            // reordering a column means changing both arrays the same way. Id is left out because
            // it selects the row.
            Shove.DatabaseFactory.Factory.FieldCollect fieldKey = new Shove.DatabaseFactory.Factory.FieldCollect(
                                new string[] { 
						            "NavigateId",
						            "TypeId",
						            "Email",
						            "Mobile",
						            "isChk",
						            "IPTime",
						            "UserTime",
                                    "isUnifyEmail",
						            "isSMS",
                                    "isSystem"
					            });

            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValue = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                                new object[]{
                                    NavigateId,
                                    TypeId,
                                    Email,
                                    Mobile,
                                    IsChk,
                                    IPTime,
                                    UserTime,
                                    IsUnifyEmail,
                                    IsSMS,
                                    IsSystem});


            DBFactory db = DBFactory.Create(false);

            try
            {
                // Fewer than one affected row, as when the Id no longer exists, counts as failure,
                // with the message from BuildReturnMsg(1).
                if (db.Factory.Update(TableName, fieldKey, fieldValue, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    db.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception e)
            {
                db.CloseFactory(true);
                CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            finally
            {
                // The finally block clears the cache key on every outcome, including the early
                // returns above. The key is built from the current property values, so after
                // NavigateId or TypeId has been changed it is the new pair's key that is cleared.
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }

            db.CloseFactory(false);

            return true;
        }


        /// <summary>
        /// 添加到存储介质
        /// </summary>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>大于0则表示成功，否则就是失败</returns>
        public long Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return -1;
            }

            DBFactory db = DBFactory.Create(false);
            long id = -1;
            try
            {
                // The new row's id is returned but not stored in ID, so the instance still passes
                // VerifyAdd afterwards.
                id = db.Factory.Insert(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(
                                new string[]{
						            "NavigateId",
						            "TypeId",
						            "Email",
						            "Mobile",
						            "isChk",
						            "IPTime",
						            "UserTime",
                                    "isUnifyEmail",
						            "isSMS",
                                    "isSystem"
					}), new Shove.DatabaseFactory.Factory.FieldValueCollect(
                                new object[]{
                                    NavigateId,
                                    TypeId,
                                    Email,
                                    Mobile,
                                    IsChk,
                                    IPTime,
                                    UserTime,
                                    IsUnifyEmail,
                                    IsSMS,
                                    IsSystem}));

            }
            catch (Exception e)
            {
                db.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return -1;
            }
            finally
            {
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }
            db.CloseFactory(false);
            return id;
        }

        /// <summary>
        /// 从存储介质删除
        /// </summary>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>成功则返回true，否则返回false</returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory db = DBFactory.Create(false);
            try
            {
                // The number of deleted rows is not checked, so deleting an Id that does not exist
                // still returns true.
                db.Factory.Delete(TableName, "Id=" + ID);

            }
            catch (Exception e)
            {
                db.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);
                return false;
            }
            finally
            {
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + NavigateId + "." + TypeId);
            }
            db.CloseFactory(false);
            return true;
        }


        /// <summary>
        /// 从存储介质中删除指定条件的记录
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>成功则返回true，否则返回false</returns>
        public static bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            DBFactory db = DBFactory.Create(true);
            try
            {
                // NavigateId and TypeId of the matching rows are read before the delete, because
                // they could not be found afterwards, and are used to clear each affected cache
                // key. For example, a condition matching rows (5,3) and (5,4) clears
                // "AdvisoryReceiveList.5.3" and "AdvisoryReceiveList.5.4".
                dt = db.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                    "NavigateId",
					"TypeId"}), condition, string.Empty, 0, 0);
                db.Factory.Delete(TableName, condition);
            }
            catch (Exception e)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return false;
            }
            db.CloseFactory(false);

            // A null table returns true without clearing any cache key.
            if (dt == null)
                return true;

            foreach (DataRow rowInfo in dt.Rows)
            {
                SolteVex.Site.Cache.CacheData.Remove("AdvisoryReceiveList." + rowInfo["NavigateId"].ToString() + "." + rowInfo["TypeId"].ToString());
            }

            return true;
        }

        #endregion

        #region 逻辑性检验
        /// <summary>
        /// 检验更新实例逻辑性合法性，当Update方法被调用时由系统自动调用
        /// </summary>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>合法则返回true,否则返回false</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Only an instance bound to a stored row, with an ID of 1 or more, can be updated.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验插入实例逻辑性合法性，当Add方法被调用时由系统自动调用
        /// </summary>
        /// <param name="erMsg">返回出错信息的参数</param>
        /// <returns>合法则返回true,否则返回false</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // An instance already bound to a row is refused, while the ID -1 from Create() passes.
            // Both NavigateId and TypeId must be 1 or more.
            if (ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }

            if (NavigateId < 1)
            {
                erMsg = "栏目ID不能为空！";
                return false;
            }

            if (TypeId < 1)
            {
                erMsg = "类别ID不能为空！";
                return false;
            }

            return true;
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// Runs the given condition and order with paging against T_ReceiveList and wraps each row.
        /// Unlike Create(navigateId, typeId), nothing is cached, and a failed query gives an empty
        /// list after the error is logged.
        /// </summary>
        public static List<AdvisoryReceiveList> QueryByObject(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable dt = null;

            List<AdvisoryReceiveList> buffer = new List<AdvisoryReceiveList>();

            DBFactory db = DBFactory.Create(false);
            try
            {
                dt = db.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);


            }
            catch (Exception e)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return buffer;
            }
            db.CloseFactory(false);

            if (dt == null)
                return buffer;

            foreach (DataRow rowInfo in dt.Rows)
            {

                buffer.Add(Create(rowInfo));
            }
            dt.Dispose();

            return buffer;
        }

        #endregion
    }
}

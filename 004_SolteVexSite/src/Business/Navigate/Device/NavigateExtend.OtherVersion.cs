/*
 * Loads, validates and saves the per-device navigation column settings that hang off one master
 * record, picked by MasterId plus DeviceType. The (deviceType, masterId) constructor reads the
 * first matching row with the fixed and customer columns and hands it to Init. ID then carries the
 * outcome: -1 for not found or bad input, 0 for a read error, otherwise the row id. AddOrUpdate
 * uses that ID to choose between Add and Update, SaveTo inserts a copy under another device type,
 * and Delete removes the row. Each write opens the factory, runs one statement and closes it, with
 * CloseFactory(true) on failure paths and CloseFactory(false) on success.
 */
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 栏目
    /// </summary>
    public class NavigateExtend : DataExtend, INavigateExtend
    {
        public static long TableID = 121;
        /// <summary>
        /// Init reads each of these columns by name from the row, so it depends on a row that
        /// carries all of them.
        /// </summary>
        public static string[] QueryFields = new string[]{"Id", "DeviceType", "MasterId", "Name","ParentId","IsManage","Order",					//,状态
                                                                    "LinkUrl","IsInvokeLink","Target","IsShow","isShow1","Description","SEOTitle","SeoKeywords"	 ,				//,关键词
                                                                        };
        /// <summary>
        /// 999999 is the Order of a new instance, and Init passes the same number as the default
        /// when it reads Order from a row.
        /// </summary>
        private int _Order = 999999;


        #region 通用
        #region Attribute

        public string Name { get; set; }
        public long ParentId { get; set; }
        public bool IsManage { get; set; }

        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        public string LinkUrl { get; set; }
        public bool IsInvokeLink { get; set; }
        public string Target { get; set; }
        public bool IsShow { get; set; }
        public bool IsShow1 { get; set; }
        public string Description { get; set; }
        public string SeoTitle { get; set; }
        public string SeoKeywords { get; set; }

        private static string[] _CustomerFields = new string[0];
        public static string[] CustomerFields
        {
            get
            {
                // Same lazy pattern as elsewhere: an empty array triggers one fetch of the master
                // table's extra columns, guarded by a second check inside the lock.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = TableFactory.Create(TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            set { _CustomerFields = value; }
        }
        #endregion
        #region Create
        /// <summary>
        /// 创建INavigateExtend实例
        /// </summary>
        /// <returns></returns>
        public static NavigateExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            NavigateExtend navigateExtend = new NavigateExtend(deviceType, masterId);
            return navigateExtend;
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected NavigateExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            base.TableID = NavigateExtend.TableID;

            this.DeviceType = deviceType;
            this.MasterId = masterId;

            // A master id below 1, or a factory that cannot be opened, leaves the object as not
            // found (ID -1) without querying; masterId 0, for example, returns here at once.
            if (masterId < 1 || !this.OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                // The fixed columns are merged with the customer-defined ones so that Init can
                // read both from the same row.
                FieldCollect fields=new FieldCollect(QueryFields);
                fields.Add(CustomerFields);
                dt = Factory.Open(this.TableName,
                               fields,
                                "MasterId=" + masterId + " and DeviceType=" + (int)deviceType,
                               string.Empty, 0, 0);
            }
            catch (System.Exception e)
            {
                this.CloseFactory(true);
                // ID 0, unlike -1, marks a failed read; VerifyAdd, VerifyUpdate and VerifyCopy all
                // reject ID 0 with the load-failure message.
                this.ID = 0;
                SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, ID stays -1, which AddOrUpdate later treats as a new record to
            // insert.
            if (dt == null || dt.Rows.Count == 0)
            {
                this.ID = -1;
                return;
            }
            // Only the first matching row is used.
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo"></param>
        protected NavigateExtend(DataRow rowInfo)
        {
            base.TableID = NavigateExtend.TableID;
            this.Init(rowInfo);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected void Init(DataRow rowInfo)
        {
            // A null row marks the object as not found. Otherwise each standard column is
            // converted with a given default: -1 for Id, MasterId and DeviceType, 0 for ParentId,
            // false for the flags and 999999 for Order.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.MasterId = _Convert.StrToLong(rowInfo["MasterId"].ToString(), -1);
            this.DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToLong(rowInfo["DeviceType"].ToString(), -1);
            this.IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);

            this.Name = rowInfo["Name"].ToString();
            this.ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            this.IsManage = _Convert.StrToBool(rowInfo["IsManage"].ToString(), false);
            this.Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 999999);


            this.LinkUrl = rowInfo["LinkUrl"].ToString();
            this.IsInvokeLink = _Convert.StrToBool(rowInfo["IsInvokeLink"].ToString(), false);
            this.Target = rowInfo["Target"].ToString();
            this.IsShow1 = _Convert.StrToBool(rowInfo["IsShow1"].ToString(), false);
            this.Description = rowInfo["Description"].ToString();

            this.SeoKeywords = rowInfo["SeoKeywords"].ToString();
            this.SeoTitle = rowInfo["SEOTitle"].ToString();

            // The customer-defined columns are read last, from the same row, through the base
            // helper.
            InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion

        #region Method

        #region 更新数据

        #region 添加或更新信息
        /// <summary>
        /// 更新或添加记录
        /// </summary>
        public override bool AddOrUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // An unchanged object reports success without touching the database.
            if (!DataChanged)
            {
                return true;
            }
            // A missing master record fails before the insert-or-update choice is made.
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            // An ID below 1 (new or not found) inserts and a positive ID updates that row. ID 0
            // also goes to Add, where VerifyAdd rejects it.
            if (ID < 1)
            {
                return Add(out erMsg);
            }

            return this.Update(out erMsg);
        }
        private bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyAdd(out erMsg))
            {
                return false;
            }
            // ParentId is written into both ParentId and ParentId_Back on insert, here and in
            // SaveTo. Update writes only ParentId, so ParentId_Back keeps the value it had when
            // the row was inserted.
            FieldCollect fc = new FieldCollect(new string[]{"DeviceType","MasterId","Name","ParentId", "ParentId_Back","LinkUrl",
                                                "Target","IsShow","isShow1","IsInvokeLink","Order","IsManage",					//,状态
                                                "SEOTitle","SeoKeywords","Description"});					//,关键词
            // Each value pairs by position with the column name at the same index in fc, so the
            // two lists must change together.
            FieldValueCollect fvc = new FieldValueCollect(new object[]{(int) this.DeviceType, this.MasterId,this.Name, this.ParentId,this.ParentId,
                                                                    this.LinkUrl,this.Target,this.IsShow,this.IsShow1,this.IsInvokeLink,this.Order,this.IsManage,
                                                                    this.SeoTitle,this.SeoKeywords,this.Description});

            // The base helper gets both collections by ref, so it can append the customer-defined
            // columns and their values before the insert.
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                return false;
            }
            try
            {
                // The new row id is kept on the object, so a later AddOrUpdate on the same
                // instance takes the Update path; an id below 1 counts as failure.
                this.ID = Factory.Insert(this.TableName, fc, fvc);
                if (this.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        private bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }
            FieldCollect fc = new FieldCollect(new string[]{"DeviceType","MasterId","Name","ParentId","LinkUrl",
                                                "Target","IsShow","isShow1","IsInvokeLink","Order","IsManage",					//,状态
                                                "SEOTitle","SeoKeywords","Description"});					//,关键词
            FieldValueCollect fvc = new FieldValueCollect(new object[]{(int) this.DeviceType, this.MasterId,this.Name, this.ParentId,
                                                                    this.LinkUrl,this.Target,this.IsShow,this.IsShow1,this.IsInvokeLink,this.Order,this.IsManage,
                                                                    this.SeoTitle,this.SeoKeywords,this.Description});
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                return false;
            }
            try
            {
                // The row is matched by Id alone. Success depends on no exception being thrown,
                // not on the affected-row count.
                this.Factory.Update(this.TableName, fc, fvc, "Id=" + this.ID);
            }
            catch (System.Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory(false);
            this.ClearCache();
            return true;
        }
        #endregion

        #region 复制到其它设备类型
        /// <summary>
        /// Inserts a new row holding the current values with only DeviceType replaced by dataType.
        /// The new id is not stored, so this instance still refers to its own row.
        /// </summary>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyCopy does not require a stored row, so an unsaved instance (ID -1) that has a
            // name and a master id can also be copied.
            if (!VerifyCopy(out erMsg))
            {
                return false;
            }
            FieldCollect fc = new FieldCollect(new string[]{"DeviceType","MasterId","Name","ParentId", "ParentId_Back","LinkUrl",
                                                "Target","IsShow","isShow1","IsInvokeLink","Order","IsManage",					//,状态
                                                "SEOTitle","SeoKeywords","Description"});					//,关键词
            FieldValueCollect fvc = new FieldValueCollect(new object[]{(int) dataType, this.MasterId,this.Name, this.ParentId,this.ParentId,
                                                                    this.LinkUrl,this.Target,this.IsShow,this.IsShow1,this.IsInvokeLink,this.Order,this.IsManage,
                                                                    this.SeoTitle,this.SeoKeywords,this.Description});
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                return false;
            }
            try
            {
                if (Factory.Insert(this.TableName, fc, fvc) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public override bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // With nothing stored (ID below 1), the object already counts as deleted.
            if (this.ID < 1)
            {
                return true;
            }
            if (!this.OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }
            try
            {
                this.Factory.Delete(this.TableName, "Id=" + this.ID);
            }
            catch (System.Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);
            // After deletion ID is -1, so a later AddOrUpdate with changed data on this instance
            // would insert a new row.
            this.ID = -1;
            SolteVex.Site.Business.Query.QueryCacheProxy.DeleteUpdate(DeviceType, 8);
            return true;
        }
        #endregion
        #endregion
        #region 数据验证
        /// <summary>
        /// 数据验证(Add)
        /// </summary>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Add needs a not-found object: 0 means the earlier load failed and a positive id
            // means the row already exists. The name must also be non-empty.
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "栏目名称为空";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数据验证(Update)
        /// </summary>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // This is the reverse of VerifyAdd: a stored row (ID at least 1) is required.
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "栏目名称为空";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数据验证(Copy)
        /// </summary>
        /// <returns></returns>
        public override bool VerifyCopy(out string erMsg)
        {
            // Only ID 0 is rejected here, and the master id must be at least 1.
            erMsg = string.Empty;
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "栏目名称为空";
                return false;
            }
            return true;
        }
        #endregion

        #region 清除缓存
        public override void ClearCache()
        {
        }

        #endregion
        #endregion
    }
}

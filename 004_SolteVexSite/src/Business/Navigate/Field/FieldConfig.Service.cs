/*
 * Reads and writes per-field display settings stored in T_ColumnsConfig, one row for each
 * combination of module, navigate id, type id, column id and device type. Instances come from the
 * static Create overloads, either by id, from an existing row, or through a filtered query, and
 * Init maps a row onto the properties. Add, Update and Delete write the row and then refresh the
 * FieldFactory cache for the record's module and navigate id, scoped by its device type and type
 * id. For that reason, these properties must describe the row being changed.
 */
using System;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 字段配置类
    /// </summary>
    public class FieldConfig : SolteVex.Site.Service.Base.Service
    {
        #region 构造函数

        /// <summary>
        /// 根据唯一标识查询
        /// </summary>
        /// <param name="id">唯一标识</param>
        public static FieldConfig Create(long id)
        {
            // Calls the id constructor directly; no cache is consulted.
            FieldConfig info = new FieldConfig(id);

            return info;
        }

        /// <summary>
        /// 根据查询记录获取
        /// </summary>
        /// <param name="rowInfo">查询记录</param>
        public static FieldConfig Create(DataRow rowInfo)
        {
            FieldConfig info = new FieldConfig(rowInfo);

            return info;
        }


        /// <summary>
        /// 根据查询记录获取
        /// </summary>
        /// <param name="option">模块</param>
        /// <param name="navigateId">导航ID</param>
        /// <param name="typeId">类型ID</param>
        /// <param name="columnId">字段ID</param>
        /// <param name="dataType">设备类型</param>
        public static FieldConfig Create(SitePublicEnum.Model option, long navigateId, long typeId, long columnId, SitePublicEnum.DeviceDataType dataType)
        {
            DataTable dt = null;
            DBFactory db = DBFactory.Create(false);
            try
            {
                // Builds the filter from the enum values and ids, e.g. option 1, navigate 5, type
                // 0, column 9 and device 2 give "[Option]=1 and NavigateId=5 and TypeId=0 and
                // ColumnId=9 and DataType=2".
                dt = db.Factory.Open("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), string.Format("[Option]={0} and {1}", (int)option, string.Format("NavigateId={0} and TypeId={1} and ColumnId={2} and DataType={3}", navigateId, typeId, columnId, (int)dataType)), string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                // Errors and empty results both return an instance built with id -1, which sets ID
                // to -1 without touching the database.
                return new FieldConfig(-1);
            }
            db.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return new FieldConfig(-1);
            }

            // If several rows match, only the first is used.
            FieldConfig info = new FieldConfig(dt.Rows[0]);
            dt.Dispose();

            return info;
        }

        /// <summary>
        /// 根据查询记录获取
        /// </summary>
        /// <param name="option">模块</param>
        /// <param name="navigateId">栏目ID</param>
        /// <param name="typeId">类型ID</param>
        /// <param name="dataType">设备类型</param>
        public static List<FieldConfig> Create(SitePublicEnum.Model option, long navigateId, long typeId, SitePublicEnum.DeviceDataType dataType)
        {
            DataTable dt = null;
            DBFactory db = DBFactory.Create(false);
            try
            {
                // Same filter as the single-column overload but without ColumnId, so every column
                // configured for that module, navigate, type and device is returned.
                dt = db.Factory.Open("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), string.Format("[Option]={0} and {1}", (int)option, string.Format("NavigateId={0} and TypeId={1} and DataType={2}", navigateId, typeId, (int)dataType)), string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                // A failure and an empty match both give an empty list, so callers cannot tell
                // them apart.
                return new List<FieldConfig>();
            }
            db.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<FieldConfig>();
            }

            List<FieldConfig> infos = new List<FieldConfig>();
            foreach (DataRow dr in dt.Rows)
            {
                infos.Add(new FieldConfig(dr));
            }
            dt.Dispose();

            return infos;
        }

        /// <summary>
        /// 根据唯一标识实例化
        /// </summary>
        protected FieldConfig(long id)
        {
            // The table name is set first because the query below and Add, Update and Delete all
            // use it.
            this.TableName = "T_ColumnsConfig";

            //检查唯一标识
            if (id < 1 || !this.OpenFactory(false))
            {
                // Ids below 1, or a factory that will not open, give ID -1.
                this.ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                // On a query exception, or when no row comes back, ID is left as it was, unlike
                // the -1 path above.
                return;
            }
            CloseFactory(false);

            //检查结果集
            if (dt == null || dt.Rows.Count < 1)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }

                //无结果返回
                return;
            }

            Init(dt.Rows[0]);

            dt.Dispose();
        }

        /// <summary>
        /// 通过数据记录实例化
        /// </summary>
        /// <param name="rowInfo">数据记录信息</param>
        protected FieldConfig(DataRow rowInfo)
        {
            this.TableName = "T_ColumnsConfig";

            Init(rowInfo);
        }
        #endregion


        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1 and leaves the other properties at their defaults.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            // Each column is parsed with a fallback: ID to 0, Option and the id columns to -1, and
            // the booleans to false. The DataType column feeds DeviceType, with 0 as its fallback.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Option = (Business.SitePublicEnum.Model)_Convert.StrToInt(rowInfo["Option"].ToString(), -1);
            this.NavigateId = _Convert.StrToLong(rowInfo["NavigateId"].ToString(), -1);
            this.TypeId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);
            this.ColumnId = _Convert.StrToLong(rowInfo["ColumnId"].ToString(), -1);
            this.ColumnAliasName = rowInfo["ColumnAliasName"].ToString();
            this.Enabled = _Convert.StrToBool(rowInfo["Enabled"].ToString(), false);
            this.ShowInList = _Convert.StrToBool(rowInfo["ShowInList"].ToString(), false);
            this.DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DataType"].ToString(), 0);
            this.EnabledOriginal = _Convert.StrToBool(rowInfo["EnabledOriginal"].ToString(), false);
            this.ShowInListOriginal = _Convert.StrToBool(rowInfo["ShowInListOriginal"].ToString(), false);
        }

        #endregion


        /// <summary>
        /// Backs FieldInfo; it is filled on first read and is not reset when ColumnId changes.
        /// </summary>
        private Field _FieldInfo;

        #region 属性成员

        /// <summary>
        /// 模块
        /// </summary>
        public SitePublicEnum.Model Option { get; set; }

        /// <summary>
        /// 导航ID
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// 字段ID
        /// </summary>
        public long ColumnId { get; set; }

        /// <summary>
        /// 备注名称
        /// </summary>
        public string ColumnAliasName { get; set; }

        /// <summary>
        /// 是否公开
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 是否在列表显示
        /// </summary>
        public bool ShowInList { get; set; }

        /// <summary>
        /// 类型标识
        /// </summary>
        public long TypeId { get; set; }

        /// <summary>
        /// 配置作用域
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 是否公开(原始值)
        /// </summary>
        public bool EnabledOriginal { get; set; }

        /// <summary>
        /// 是否在列表显示(原始值)
        /// </summary>
        public bool ShowInListOriginal { get; set; }

        #endregion

        #region 虚拟属性
        /// <summary>
        /// 字段信息
        /// </summary>
        public Field FieldInfo
        {
            get
            {
                if (_FieldInfo == null)
                {
                    // Looks up the field by this config's ColumnId. A null result is not kept, so
                    // a later read tries again.
                    _FieldInfo = Field.CreateByConfigID(this.ColumnId);
                }
                return _FieldInfo;
            }
        }
        #endregion

        #region 方法/增、删、改
        /// <summary>
        /// 增
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // VerifyAdd in this class returns true with an empty message.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            // The original flags are overwritten with the current values just before the write, so
            // a saved row always holds matching current and original flags.
            EnabledOriginal = Enabled;
            ShowInListOriginal = ShowInList;

            if (!OpenFactory(false))
            {
                // If the factory fails to open, the method returns false with erMsg still empty.
                return false;
            }
            try
            {
                // The column list and the value list are matched by position and must stay in the
                // same order. Enums are stored as ints, and the id returned by the insert becomes
                // ID.
                this.ID = Factory.Insert(TableName, new Shove.DatabaseFactory.Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType", "EnabledOriginal", "ShowInListOriginal"), new Shove.DatabaseFactory.Factory.FieldValueCollect((int)Option, NavigateId, ColumnId, ColumnAliasName, Enabled, ShowInList, TypeId, (int)DeviceType, EnabledOriginal, ShowInListOriginal));

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                erMsg = ex.Message;
                return false;
            }

            CloseFactory(false);

            //刷新缓存
            FieldFactory.Create(this.Option, this.NavigateId).RefreshCache(this.DeviceType, this.TypeId);

            return true;
        }

        /// <summary>
        /// 改
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Same overwrite of the original flags as in Add, done before the row is saved.
            EnabledOriginal = Enabled;
            ShowInListOriginal = ShowInList;

            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                // Targets the row whose Id equals this.ID. The return value of Update is not
                // checked, so only an exception makes this method fail.
                Factory.Update(TableName, new Shove.DatabaseFactory.Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType", "EnabledOriginal", "ShowInListOriginal"), new Shove.DatabaseFactory.Factory.FieldValueCollect((int)Option, NavigateId, ColumnId, ColumnAliasName, Enabled, ShowInList, TypeId, (int)DeviceType, EnabledOriginal, ShowInListOriginal), "Id=" + this.ID);

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                erMsg = ex.Message;
                return false;
            }

            CloseFactory(false);

            //刷新缓存
            FieldFactory.Create(this.Option, this.NavigateId).RefreshCache(this.DeviceType, this.TypeId);

            return true;
        }

        /// <summary>
        /// 删
        /// </summary>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                // Deletes by Id alone; no verification step runs first.
                Factory.Delete(TableName, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                erMsg = ex.Message;
                return false;
            }

            // After the factory closes, the cache refresh uses the instance's properties, so they
            // must still describe the deleted row.
            CloseFactory(false);

            //刷新缓存
            FieldFactory.Create(this.Option,this.NavigateId).RefreshCache(this.DeviceType,this.TypeId);

            return true;
        }

        #region 添加、修改检查
        /// <summary>
        /// 检查提交的数据(添加)
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // Accepts any data and returns an empty message; VerifyUpdate below does the same.
            erMsg = string.Empty;


            return true;
        }

        /// <summary>
        /// 检查提交的数据(修改)
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;


            return true;
        }
        #endregion


        #endregion

        #region 方法/其他方法
        /// <summary>
        /// 查询字段集
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType", "EnabledOriginal", "ShowInListOriginal" };

        #endregion
    }
}

/*
 * Loads, checks and writes the device-specific extension row of one navigation column in table
 * 121, keyed by master column id plus device type. The constructor records the load outcome in ID:
 * the row id when found, -1 when there is no row or no usable master id, and 0 when the query
 * threw. AddOrUpdate then chooses Add or Update from that ID, and each of those runs its Verify
 * method first. SaveTo inserts a copy under another device type. Every call that opened the
 * factory closes it with true on a failure path and false after success.
 */
using System;
using System.Data;

using static Shove.DatabaseFactory.Factory;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Query;
using static Shove._Convert;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 导航栏目拓展
    /// </summary>
    public class NavigateExtend : DataExtend, INavigateExtend
     {
        public static long TableID = 121;

         public static string[] QueryFields = new string[] {
            "Id",
            "DeviceType",
            "MasterId",
            
            "Name",
            "IsManage",
            "Order",
            "LinkUrl",
            "IsInvokeLink",
            "Target",
            "IsShow",
            "isShow1",
            "Description"
        };

         /// <summary>
         /// Custom columns come from table 121 itself, and the constructor's query appends them to
         /// QueryFields.
         /// </summary>
         public static string[] CustomerFields = TableFactory.Create((int)TableID).ExtendCustomerColumns();

        /// <summary>
        /// The default of 999999 keeps a column with no stored or parseable order at the end of an
        /// ascending sort. Init falls back to the same value.
        /// </summary>
        private int _Order = 999999;

        /// <summary>
        /// 导航栏目名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否核心栏目，核心栏目不允许用户删除、修改
        /// </summary>
        public bool IsManage { get; set; }

        /// <summary>
        /// 栏目顺序显示，小的排前面
        /// </summary>
        public int Order
        {
            set { _Order = value; }
            get { return _Order; }
        }

        /// <summary>
        /// 特殊情况栏目指向第三方网址
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// 启用第三方链接，链接地址指向第三方链接
        /// </summary>
        public bool IsInvokeLink { get; set; }

        /// <summary>
        /// 打开链接窗口
        /// 0 当前窗口
        /// 1 新窗口
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// 栏目
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 页头栏目是否显示
        /// </summary>
        public bool IsShow1 { get; set; }

        /// <summary>
        /// 导航栏目描述
        /// </summary>
        public string Description { get; set; }


        public static NavigateExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new NavigateExtend(deviceType,masterId);
        }

        /// <summary>
        /// 根据主表ID返回栏目对象
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected NavigateExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // base.TableID refers to the inherited member, which the static field of the same name
            // hides, so the base instance is given 121 here.
            base.TableID = TableID;
            DeviceType = deviceType;
            MasterId = masterId;
            // ID -1 here means nothing was loaded and lets a later AddOrUpdate insert. The
            // exception path below sets 0 instead, which every Verify method rejects.
            if (masterId <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable d = null;
            try
            {
                FieldCollect fieldCol = new FieldCollect(QueryFields);
                fieldCol.Add(CustomerFields);
                // The query filters by master id and device type. If several rows match, only the
                // first is read below.
                d = Factory.Open(TableName, fieldCol, "MasterId=" + masterId + " and DeviceType=" + (int)deviceType, string.Empty, 0, 0);                
            }
            catch (Exception er)
            {
                CloseFactory(true);
                ID = 0;
                SitePublicFunction.RecordError(er);
                return;
            }
            CloseFactory(false);
            // An empty result leaves ID at -1, so the first AddOrUpdate on this object inserts a
            // new row. For example, masterId 15 with no row yet becomes an Add with MasterId 15.
            if (d == null || d.Rows.Count == 0)
            {
                ID = -1;
                return;
            }
            Init(d.Rows[0]);
            d.Dispose();
        }

        /// <summary>
        /// 根据DataRow返回栏目对象
        /// </summary>
        /// <param name="rowInfo"></param>
        protected NavigateExtend(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化栏目对象
        /// </summary>
        /// <param name="rowInfo"></param>
        protected void Init(DataRow rowInfo)
        {
            // A null row marks the object as not loaded (-1) and leaves every other property at
            // its current value.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Each conversion falls back to a default when the cell is empty or unparseable: -1
            // for ids and the device type, false for flags, 999999 for Order. Text columns take
            // the cell's ToString, which is an empty string for DBNull.
            ID = StrToLong(rowInfo["Id"].ToString(), -1);
            MasterId = StrToLong(rowInfo["MasterId"].ToString(), -1);
            DeviceType = (SitePublicEnum.DeviceDataType)(int)StrToLong(rowInfo["DeviceType"].ToString(), -1);
            IsShow = StrToBool(rowInfo["IsShow"].ToString(), false);
            Name = rowInfo["Name"].ToString();
            IsManage = StrToBool(rowInfo["IsManage"].ToString(), false);
            Order = StrToInt(rowInfo["Order"].ToString(), 999999);
            LinkUrl = rowInfo["LinkUrl"].ToString();
            IsInvokeLink = StrToBool(rowInfo["IsInvokeLink"].ToString(), false);
            Target = rowInfo["Target"].ToString();
            // The query selects isShow1 while this reads IsShow1. DataTable column lookup by name
            // falls back to a case-insensitive match, so both refer to the same column.
            IsShow1 = StrToBool(rowInfo["IsShow1"].ToString(), false);
            Description = rowInfo["Description"].ToString();
         
            InitCustomerField(CustomerFields, rowInfo);
        }


        public override bool AddOrUpdate( out string erMsg)
        {
            erMsg = string.Empty;

            // An unchanged object reports success without opening the database. DataChanged comes
            // from the base class.
            if (!DataChanged) return true;

            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            // ID below 1 covers both -1 (no row yet) and 0 (load failed). Add's VerifyAdd turns
            // away the 0 case with 获取扩展数据时失败, so only a clean miss is inserted.
            if (ID < 1)
            {
                return Add(out erMsg);
            }
            else
            {
                return Update(out erMsg);
            }
        }
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool Add( out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            // Names and values below are matched by position, eleven each, and the same pair of
            // lists is repeated in Update and SaveTo. A new column must go in at the same index in
            // the values and in those copies.
            FieldCollect fieldCol = new FieldCollect(
                "DeviceType",
                "MasterId",
                "Name",
                "LinkUrl",
                "Target",
                "IsShow",
                "isShow1",
                "IsInvokeLink",
                "Order",
                "IsManage",
                "Description"
                );
            FieldValueCollect fieldColV = new FieldValueCollect(
                (int)DeviceType,
                MasterId,
                Name,
                LinkUrl,
                Target,
                IsShow,
                IsShow1,
                IsInvokeLink,
                Order,
                IsManage,
                Description
                );
            // The base adds its extra name and value pairs to both collections, which are passed
            // by ref and may be replaced.
            AddExtendFieldCollect(ref fieldCol, ref fieldColV);
          
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Insert's return becomes this object's ID, so after a success later AddOrUpdate
                // calls go to Update. A return below 1 is handled as a failed insert.
                ID = Factory.Insert(TableName, fieldCol, fieldColV);
                if (ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool Update( out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            FieldCollect fieldCol = new FieldCollect(
                "DeviceType",
                "MasterId",
                "Name",
                "LinkUrl",
                "Target",
                "IsShow",
                "isShow1",
                "IsInvokeLink",
                "Order",
                "IsManage",
                "Description"
                );
            FieldValueCollect fieldColV = new FieldValueCollect(
                (int)DeviceType,
                MasterId,
                Name,
                LinkUrl,
                Target,
                IsShow,
                IsShow1,
                IsInvokeLink,
                Order,
                IsManage,
                Description
                );


            AddExtendFieldCollect(ref fieldCol, ref fieldColV);
           if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Rows are matched by Id only. MasterId and DeviceType are rewritten from the
                // object's current values.
                long n = Factory.Update(TableName, fieldCol, fieldColV, "Id=" + ID );
                
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            CloseFactory(false);
            // Runs only after a completed update; Add does not call it.
            ClearCache();
            return true;
        }


        /// <summary>
        /// Copies this extension to another device type by inserting a new row with dataType in
        /// place of DeviceType. This object's ID and DeviceType stay unchanged, and only the fixed
        /// columns listed below are written.
        /// </summary>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {

            erMsg = string.Empty;
            // VerifyCopy does not require a saved row. An object with ID -1 but a valid MasterId
            // and Name can be copied, while a failed load (ID 0) cannot.
            if (!VerifyCopy(out erMsg))
            {
                return false;
            }
          

            FieldCollect fieldCol = new FieldCollect(
                "DeviceType",
                "MasterId",
                "Name",
                "LinkUrl",
                "Target",
                "IsShow",
                "isShow1",
                "IsInvokeLink",
                "Order",
                "IsManage",
                "Description"
                );
            FieldValueCollect fieldColV = new FieldValueCollect(
                (int)dataType,
                MasterId,
                Name,
                LinkUrl,
                Target,
                IsShow,
                IsShow1,
                IsInvokeLink,
                Order,
                IsManage,
                Description
                );
          
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                long n = Factory.Insert(TableName, fieldCol, fieldColV);
                if (n < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            CloseFactory(false);
            return true;
        }
     

        public override bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // When nothing is stored there is nothing to delete, so this reports success.
            if (ID < 1)
                return true;
            if (!OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }
            try
            {
             
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            CloseFactory(false);
            // Resetting to -1 makes a later AddOrUpdate insert a fresh row for the same master id.
            ID = -1;

            // The cache is refreshed under the Navigate table's id rather than this extension
            // table's 121.
            QueryCacheProxy.DeleteUpdate(DeviceType, Public.Navigate.TableID);
            
            return true;
        }

        /// <summary>
        /// 添加验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd( out string erMsg)
        {
            erMsg = string.Empty;
            // Of the load outcomes, only -1 may be added. 0 (load failed) and any positive id (row
            // already exists) are refused.
            if (ID==0)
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
        /// 更新验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Update needs a real row id of 1 or more. 0 gets the load-failure message and -1 gets
            // 无效的操作.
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


        public override bool VerifyCopy( out string erMsg)
        {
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

        public override void ClearCache()
        {
        }
    }
}

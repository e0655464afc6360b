/*
 * Holds the extend data of an order for one device type in table 134, including a remark, and
 * writes it with its own column list instead of the base class's. Loading goes through the base
 * constructors and Init, which adds Remark and the extend columns. Add and Update check the
 * object, stamp DataVersion, open the factory, run one statement and close it. SaveTo inserts a
 * copy for another device type, first moving the category up its parent chain until it reaches one
 * enabled for that device.
 */
using System;
using System.Data;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using static SolteVex.Site.Log.RuntimeLog;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 订单扩展数据
    /// </summary>
    public class OrderExtend : DataContentExtend
    {
        #region 构造函数

        public static OrderExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new OrderExtend(deviceType, masterId);
        }

        protected OrderExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType,masterId, TableID, QueryFields, CustomerFields)
        {
        }

        protected OrderExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }
        #endregion

        #region 静态字段
        public static long TableID = 134;
        public static string[] QueryFields = new[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion","IsPush", "Remark", "SEOTitle", "Keywords", "SeoDescription" };
        private static string[] _CustomerFields = new string[0];
        public static string[] CustomerFields
        {
            get
            {
                if( _CustomerFields.Length == 0 )
                {
                    lock( _CustomerFields )
                    {
                        if( _CustomerFields.Length == 0 )
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set { _CustomerFields = value; }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 加载时初始化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row is handled here before base.Init runs, leaving ID at -1 and Remark unset.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            base.Init(rowInfo);
            Remark = rowInfo["Remark"].ToString();

            // The extend columns are read last from the same row, using the lazily loaded column
            // list.
            InitCustomerField(CustomerFields,rowInfo);
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        #endregion


        #region 抽象方法实现
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="erMsg">增加失败时返回失败原因</param>
        /// <returns>增加成功时返回ture</returns>
        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyAdd(out erMsg))
                return false;

            DataVersion = DateTime.Now.ToFileTime();
            // SEOTitle and Keywords are column names here, filled from the SeoTitle and Keywords
            // properties. The value list must keep the same order as these names, and Update and
            // SaveTo repeat the same pairing.
            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "Remark", "SEOTitle", "Keywords", "SeoDescription" });
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, Remark, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The new row's ID is kept on the object. An ID below 1 is then treated as failure
                // and returns false with an empty erMsg.
                ID = Factory.Insert(TableName, fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            if (ID < 1)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg">更新失败时返回失败原因</param>
        /// <returns>更新成功时返回ture</returns>
        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
                return false;

            DataVersion = DateTime.Now.ToFileTime();
            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "Remark", "SEOTitle", "Keywords", "SeoDescription" });
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, Remark, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 将数据复制到新记录集中
        /// </summary>
        /// <param name="dataType">数据匹配类型</param>
        /// <param name="erMsg">复制失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
                return false;

            // The device type's numeric value picks the flag column: 1 gives IsPc, 2 IsMobile, 3
            // IsWeixin, 4 IsApp, and 0 gives an empty name.
            string deviceField = new[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp", }[(int)dataType];

            DataVersion = DateTime.Now.ToFileTime();
            int i = 0;
            long typeId = TypeId;
            // The loop walks up from the order's category, at most nine steps, until it finds a
            // category with the target device's flag set or one with no parent; typeId follows
            // each step. Example: category 30 (parent 20) has IsMobile false and category 20
            // (parent 10) has it true. The first pass moves to 20, the second pass stops, and the
            // copy is filed under category 20.
            IDataType type = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            while (type != null && type.ParentId > 0 && i++ < 9)
            {
                if (type.GetPropertyToBool(deviceField))
                    break;
                type = type.Parent;
                typeId = type.ID;
            }

            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "Remark", "SEOTitle", "Keywords", "SeoDescription" });
            // The copy takes dataType and the typeId found above; every other value comes from
            // this object.
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)dataType, MasterId, typeId, Order, IsShow, DataVersion, IsPush, Remark, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                if (Factory.Insert(TableName, fields, values) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // This tests the object's own ID, which the insert does not change. With an ID below 1
            // the method returns false with an empty erMsg after the insert has already run.
            if (ID < 1)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        #endregion
    }
}

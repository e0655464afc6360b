/*
 * Represents a per-device extension row in table 129 for a master record, adding one column,
 * ImageUrl, to the DataContentExtend fields. Create or the DataRow constructor builds an instance,
 * and Init fills its properties from a row. Add, Update and SaveTo each build parallel column-name
 * and value lists, append the custom columns through AddExtendFieldCollect, and write inside an
 * OpenFactory/CloseFactory pair. Each write stamps DataVersion first. On failure the factory is
 * closed with true; on success it is closed with false.
 */
using System;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Query;
using System.Data.Common;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class LinkExtend : DataContentExtend, IDataContentExtend
    {

        #region 访问接口

        public string ImageUrl { set; get; }

        #endregion

        #region 供外部调用获取实体对象

        public static LinkExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new LinkExtend(deviceType, masterId);
        }

        #endregion

        #region 构造方法

        protected LinkExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, LinkExtend.TableID, LinkExtend.QueryFields, LinkExtend.CustomerFields)
        {
        }

        protected LinkExtend(DataRow rowInfo)
            : base(LinkExtend.TableID, rowInfo)
        {
        }

        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object as not found with ID -1 and leaves every other property
            // unset.
            if (rowInfo == null)
            {
                ID = -1;
                return; //退出
            }

            base.Init(rowInfo);
            // Read after base.Init and before the custom columns. The row must contain an ImageUrl
            // column, or the DataRow indexer throws ArgumentException.
            ImageUrl = rowInfo["ImageUrl"].ToString();
            InitCustomerField(LinkExtend.CustomerFields, rowInfo);
        }

        #endregion

        #region 对象操作
        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any database work, and its message is passed back unchanged
            // through erMsg.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            // ToFileTime gives 100-nanosecond ticks since 1601 UTC, so a later save stores a
            // larger DataVersion.
            DataVersion = DateTime.Now.ToFileTime();
            // Names and values pair by position: the eight names here match the eight values
            // below, so both lists must change together.
            FieldCollect fieldCollect = new FieldCollect(new string[]{"DeviceType","MasterId","TypeId",
                "Order","IsShow","DataVersion","IsPush","ImageUrl"});
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{(int)DeviceType,MasterId,TypeId,
                Order,IsShow,DataVersion,IsPush,ImageUrl});

            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Insert returns the new row id. Any value below 1 counts as failure, and the
                // factory is then closed with true.
                ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
                if (ID < 1)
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

            CloseFactory(false);

            return true;
        }

        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            DataVersion = DateTime.Now.ToFileTime();
            FieldCollect fieldCollect = new FieldCollect(new string[]{"DeviceType","MasterId","TypeId",
                "Order","IsShow","DataVersion","IsPush","ImageUrl"});
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{
                (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush,ImageUrl});

            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The count returned by Update is not read, so only an exception makes this method
                // return false. The row to change is chosen by the current ID.
                Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID);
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

        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
            {
                return false;
            }

            // Picks a device flag by the enum's integer value: 1 gives IsPc, 2 IsMobile, 3
            // IsWeixin, 4 IsApp, and 0 an empty name.
            string deviceProperty = new string[] { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" }[(int)dataType];
            DataVersion = DateTime.Now.ToFileTime();
            int ji = 0;
            long itemTypeId = TypeId;
            IDataType cType = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // Walks up from TypeId to the nearest type whose device flag is set, taking at most 9
            // steps. A type with ParentId 0 is never tested and is kept as the target. Example:
            // TypeId 15 under root 7 (ParentId 0), with 15 not flagged, moves to 7, sets
            // itemTypeId to 7, and stops because 7 has no parent.
            while (cType != null && cType.ParentId > 0 && ji++ < 9)
            {
                if (cType.GetPropertyToBool(deviceProperty))
                {
                    break;
                }
                cType = cType.Parent;
                itemTypeId = cType.ID;
            }

            FieldCollect fieldCollect = new FieldCollect(new string[]{"DeviceType","MasterId","TypeId",
                "Order","IsShow","DataVersion","IsPush","ImageUrl"});
            // Written with the target dataType and the resolved itemTypeId, so a new row is
            // inserted and this object's own ID is left as it was.
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{(int)dataType,MasterId,itemTypeId,
                Order,IsShow,DataVersion,IsPush,ImageUrl});

            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                if (Factory.Insert(TableName, fieldCollect, fieldValueCollect) < 1)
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

            CloseFactory(false);

            return true;
        }

        #endregion

        #region 类属性(自定义列) 列属性

        public static long TableID = 129;

        public static string[] QueryFields = new string[]{"Id","DeviceType","MasterId","TypeId",
                "Order","IsShow","DataVersion", "IsPush","ImageUrl", "SEOTitle", "Keywords", "SeoDescription"};

        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        #endregion

    }
}

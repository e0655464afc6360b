/*
 * Reads and writes field configuration for one navigation column. NaviagateId is fixed at
 * creation, and the lookup methods pass it with the model option to FieldFactory, which answers
 * them. Add inserts a row into T_ColumnsConfig and then has that factory refresh its cache for the
 * row's device type and type id.
 */
using System;
using System.Data;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Device;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Field
{
    public class FieldConfigCollection : DBFactory
    {
        public long NaviagateId { get; private set; }

        #region 构造
        /// <summary>
        /// 创建FieldConfigCollection实例
        /// </summary>
        /// <param name="navigateId"></param>
        /// <returns></returns>
        public static FieldConfigCollection Create(long navigateId)
        {
            FieldConfigCollection fieldConfig = new FieldConfigCollection();
            // A navigate id below 1 returns an instance whose NaviagateId stays at its default of
            // 0.
            if (navigateId < 1)
            {
                return fieldConfig;
            }
            fieldConfig.NaviagateId = navigateId;
            return fieldConfig;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        protected FieldConfigCollection()
        {
        }
        #endregion

        #region 操作
        public FieldConfig Add(FieldConfig t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                return null;
            }
            try
            {
                // The new id is written back into t. The option and device type enums are stored
                // as ints, and columns and values pair by position.
                t.ID = Factory.Insert(
                                    "T_ColumnsConfig",
                                    new FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType", "EnabledOriginal", "ShowInListOriginal"),
                                    new FieldValueCollect((int)t.Option, t.NavigateId, t.ColumnId, t.ColumnAliasName, t.Enabled, t.ShowInList, t.TypeId, (int)t.DeviceType, t.EnabledOriginal, t.ShowInListOriginal));
            }
            catch (System.Exception e)
            {
                // On an exception erMsg stays empty and null is returned, while an id below 1
                // returns null with the system-error message.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return null;
            }
            if (t.ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.REKey.SYSY_ERROR);
                return null;
            }
            CloseFactory(false);
            // The cache is refreshed only after the factory is closed, keyed by the config's own
            // option, navigate id, device type and type id rather than by this collection's
            // NaviagateId.
            FieldFactory.Create(t.Option, t.NavigateId).RefreshCache(t.DeviceType, t.TypeId);
            return t;
        }

        #region 获取列表
        public DataTable GetEditFieldList(Business.SitePublicEnum.Model option, int typeId, Business.SitePublicEnum.DeviceDataType deviceType, out string erMsg)
        {
            erMsg = string.Empty;
            // The int type id is widened to long for the factory call, and the factory sets erMsg.
            return FieldFactory.Create(option,NaviagateId).GetEditFieldList((long)typeId, deviceType, out erMsg);
        }
        #endregion
        #endregion

        #region 获取Field集实例
        public Field[] Fields(SitePublicEnum.Model option, int type, int typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            return FieldFactory.Create(option, NaviagateId).GetColumns(type, typeId, deviceType);
        }

        public bool IsExistConfig(int type, SitePublicEnum.Model option, int typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            return FieldFactory.Create(option,NaviagateId).IsExistConfig(type, typeId, deviceType);
           
        }
        #endregion
    }
}

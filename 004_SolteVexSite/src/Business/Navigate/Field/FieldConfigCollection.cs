/*
 * Manages the column configuration of one navigation entry. Add writes a row to T_ColumnsConfig
 * through the DBFactory connection this class inherits, and the read methods pass their work to a
 * FieldFactory built from a model option and the stored navigate id. Add closes the factory before
 * it refreshes that FieldFactory's cache for the new row's device and type, so later calls to
 * Fields, GetEditFieldList or IsExistConfig see the row. Instances come only from Create, because
 * the constructor is protected.
 */
using System;
using System.Data;
using SolteVex.Site.Service.Base;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 说明：非简易模式的数据集合
    /// 功能：
    ///     1、增加/修改/删除 数据列对象
    ///     2、对外提供访问的方法
    /// </summary>
    public class FieldConfigCollection : DBFactory
    {
        //栏目类别ID
        public long NaviagateId { get; private set; }

        /// <summary>
        /// A navigateId below 1 is not stored, so NaviagateId keeps its default 0. For example,
        /// Create(-5) returns a collection whose reads ask FieldFactory about navigate id 0.
        /// </summary>
        public static FieldConfigCollection Create(long navigateId)
        {
            FieldConfigCollection fcs = new FieldConfigCollection();
            if (navigateId < 1) return fcs;
            fcs.NaviagateId = navigateId;
            return fcs;
        }

        protected FieldConfigCollection()
        {
        }

        #region 数据表原子操作

        /// <summary>
        /// 添加数据列
        /// </summary>
        /// <param name="t">数据列对象</param>
        /// <param name="erMsg">服务器反馈信息</param>
        /// <returns>添加结果 成功（数据列对象）失败（null）</returns>
        public FieldConfig Add(FieldConfig t, out string erMsg)
        {
            erMsg = string.Empty;

            // When the factory cannot be opened, erMsg gets the message built for code 1 and null
            // is returned without touching the table.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            else
            {
                try
                {
                    // The column list and the value list are matched by position, as in FieldConfig.Add.
                    t.ID = Factory.Insert("T_ColumnsConfig", new Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType", "EnabledOriginal", "ShowInListOriginal"), new Factory.FieldValueCollect((int)t.Option, t.NavigateId, t.ColumnId, t.ColumnAliasName, t.Enabled, t.ShowInList, t.TypeId, (int)t.DeviceType, t.EnabledOriginal, t.ShowInListOriginal));
                    // Insert returns the new row id. Any value below 1 counts as failure: the
                    // factory is closed with true and the same code-1 message is returned.
                    if (t.ID < 1)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(1);
                        return null;
                    }
                }
                catch (Exception e)
                {
                    // An exception closes the factory with true and records the error, then
                    // returns null with erMsg still empty, so callers should test the result for
                    // null.
                    CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    return null;
                }
            }
            // This is reached only after a successful insert, and it is the one path that closes
            // with false.
            CloseFactory(false);

            // The cache refreshed belongs to the item's own Option and NavigateId, not this
            // collection's NaviagateId, and is keyed by the item's device type and type id.
            FieldFactory.Create(t.Option, t.NavigateId).RefreshCache(t.DeviceType, t.TypeId);

            return t;
        }

        #endregion

        #region Other

        public DataTable GetEditFieldList(Business.SitePublicEnum.Model option, int typeId, Business.SitePublicEnum.DeviceDataType deviceType, out string erMsg)
        {
            erMsg = string.Empty;
            // erMsg is overwritten by the FieldFactory call; the list comes from the factory for
            // the given option and this collection's navigate id.
            return FieldFactory.Create(option, this.NaviagateId).GetEditFieldList(typeId, deviceType, out erMsg);
        }

        #endregion

        #region 非简易模式

        /// <summary>
        /// 取得数据项数据数组
        /// </summary>
        /// <param name="option">数据模型</param>
        /// <param name="type">（0：类型 1：栏目）</param>
        /// <param name="typeId">栏目或类型对应的导航表ID</param>
        /// <returns></returns>
        public Field[] Fields(SitePublicEnum.Model option, int type, int typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // type, typeId and deviceType go through unchanged to the factory for this
            // collection's navigate id.
            return FieldFactory.Create(option, this.NaviagateId).GetColumns(type, typeId, deviceType);
        }
        #endregion


        #region 使用模式（true：简易模式，false：非简易模式）

        /// <summary>
        /// 判断是否已配置数据列集合（true：已配置，false：未配置）
        /// </summary>
        /// <param name="option">数据模型</param>
        /// <param name="typeId">类别或栏目ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns></returns>
        public bool IsExistConfig(SitePublicEnum.Model option, int typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Unlike in Fields, the first argument here is fixed at 2 instead of being chosen by
            // the caller.
            return FieldFactory.Create(option, this.NaviagateId).IsExistConfig(2, typeId, deviceType);
        }

        #endregion
    }
}

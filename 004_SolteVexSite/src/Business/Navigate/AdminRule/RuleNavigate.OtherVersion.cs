/*
 * Presents either a navigation column or one type under it through IRuleItem, holding the object
 * it reads from in _NaviData. Built from a column id alone, that object is the cached column from
 * Navigate.Create; built with a type id too, it is the type returned by that column's
 * CreateType(typeId). Name, Order and the four device flags are all read through that object,
 * while ParentId links a type item back to its column.
 */
using System;
using System.Web;

using Shove;
using DataHelper;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 栏目相关信息
    /// </summary>
    public class RuleNavigate : Navigate.Public.Navigate, IRuleItem
    {
        /// <summary>
        /// Set once by a constructor and never replaced; every property except NavigateId, TypeId,
        /// ParentId and Type reads through it.
        /// </summary>
        private IService _NaviData=null;
        public long NavigateId { set; get; }
        /// <summary>
        /// 类型ID
        /// </summary>
        public long TypeId { set; get; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _NaviData.GetPropertyToString("Name"); }
        }
        /// <summary>
        /// 顺序
        /// </summary>
        public int Order
        {
            get { return _NaviData.GetPropertyToInteger("Order"); }
        }
        /// <summary>
        /// 父ID
        /// </summary>
        public long ParentId
        {
            get
            {
                // A type item reports its column as parent, and a column item, whose TypeId stays
                // 0, reports -1 as a root. Example: Create(5, 12) gives ParentId 5, while
                // Create(5) gives -1.
                if (TypeId > 0) return NavigateId;
                return -1;
            }
        }
        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get { return 0; } }

        /// <summary>
        /// 是否关联APP数据
        /// </summary>
        public bool IsApp { get { return _NaviData.IsApp; } }
        /// <summary>
        /// 是否关联移动wap数据
        /// </summary>
        public bool IsMobile { get { return _NaviData.IsMobile; } }
        /// <summary>
        /// 是否关联PC数据
        /// </summary>
        public bool IsPc { get { return _NaviData.IsPc; } }
        /// <summary>
        /// 是否关联微信数据
        /// </summary>
        public bool IsWeixin { get { return _NaviData.IsWeixin; } }

        #region 构造函数
        /// <summary>
        /// 栏目
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="typeId"></param>
        protected RuleNavigate(long navigateId,long typeId)
        {
            NavigateId = navigateId;
            TypeId = typeId;
            // The column comes from Navigate's shared cache when present, so only the type lookup
            // by typeId is new work here.
            _NaviData = Navigate.Public.Navigate.Create(navigateId).CreateType(typeId);
        }
        /// <summary>
        /// 栏目
        /// </summary>
        /// <param name="navigateId"></param>
        protected RuleNavigate(long navigateId)
        {
            NavigateId = navigateId;
            _NaviData = Navigate.Public.Navigate.Create(navigateId);
        }
        #endregion
        /// <summary>
        /// 生成栏目下类型对象
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public static IRuleItem Create(long navigateId,long typeId)
        {
            // Ids below 1 give null rather than an item, so callers must check for null.
            if (navigateId < 1 || typeId < 1) return null;
            return new RuleNavigate(navigateId, typeId);
        }
        /// <summary>
        /// 栏目基本信息
        /// </summary>
        /// <param name="navigateId"></param>
        /// <returns></returns>
        public static IRuleItem Create(long navigateId)
        {
            // No range check here; Navigate.Create returns a column whose ID is -1 for ids below
            // 1.
            return new RuleNavigate(navigateId);
        }
    }
}

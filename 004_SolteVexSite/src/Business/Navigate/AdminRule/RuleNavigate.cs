/*
 * Wraps either a column or one of its types as a rule item. The two-argument path holds the type
 * object built for typeId under the cached column; the one-argument path holds the column itself.
 * Name and Order are read from the held object through IData, and the device flags through
 * IService. ParentId places type items under their column and makes column items roots.
 */
using System;

using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;

using DataHelper;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    public class RuleNavigate : Navigate.Public.Navigate, IRuleItem
    {
        //栏目多副本数据
        private IService _NaviData;

        /// <summary>
        /// 栏目ID
        /// </summary>
        public Int64 NavigateId
        {
            get;
            set;
        }

        /// <summary>
        /// 对象类型ID
        /// </summary>
        public Int64 TypeId
        {
            get;
            set;
        }


        #region IRuleItem 成员

        public string Name
        {
            get { return ((IData)_NaviData).GetPropertyToString("Name"); }
        }

        public int Order
        {
            get { return ((IData)_NaviData).GetPropertyToInteger("Order"); }
        }

        public Int64 ParentId
        {
            get
            {
                // A type item reports its column as parent: navigateId 12 with typeId 3 gives 12.
                // The one-argument constructor leaves TypeId at 0, so a column item gets -1 and
                // sits at the root.
                if (TypeId > 0)
                {
                    return NavigateId;
                }
                else
                {
                    return -1;
                }
            }
        }

        public int Type
        {
            get { return 0; }
        }

        public bool IsApp
        {
            get { return this._NaviData.IsApp; }
        }

        public bool IsMobile
        {
            get { return this._NaviData.IsMobile; }
        }

        public bool IsPc
        {
            get { return this._NaviData.IsPc; }
        }

        public bool IsWeixin
        {
            get { return this._NaviData.IsWeixin; }
        }

        #endregion

        #region 构造相关

        protected RuleNavigate(Int64 navigateId, Int64 typeId)
        {
            this.NavigateId = navigateId;
            this.TypeId = typeId;

            // Navigate.Create goes through the shared column cache, so a column that is already
            // loaded is not queried again before CreateType builds the type object.
            this._NaviData = Public.Navigate.Create(navigateId).CreateType(typeId);
        }


        protected RuleNavigate(Int64 navigateId) {
            this.NavigateId = navigateId;

            this._NaviData = Public.Navigate.Create(navigateId);
        }

        public static IRuleItem Create(Int64 navigateId, Int64 typeId)
        {
            // Either id below 1 returns null instead of an item.
            if (navigateId < 1 || typeId < 1)
            {
                return null;
            }

            return new RuleNavigate(navigateId, typeId);
        }

        public static IRuleItem Create(Int64 navigateId)
        {
            // There is no id check here. An id below 1 still yields an item, whose data is an
            // uncached column with ID -1.
            return new RuleNavigate(navigateId);
        }
        #endregion
    }
}

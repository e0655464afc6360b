/*
 * Holds one shared table that maps lowercase keys to the Ajax handler types UserAjax, OrderAjax,
 * WeixinAjax and EditAjax.
 */
using System;
using System.Collections.Generic;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Web.UI.WebControls;
using Shove.DatabaseFactory;
using Shove;
using SolteVex.Site.Service.Base;
using System.Web;

namespace SolteVex.Ajax.Admin.PageAjax
{
    public class PageAjaxClass
    {
        /// <summary>
        /// Keys match exactly under the default comparer, so lookups must use the lowercase form
        /// such as "userajax"; readonly stops reassignment, but entries can still change.
        /// </summary>
        public static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>{
            {"userajax",typeof(UserAjax)},{"orderajax",typeof(OrderAjax)},{"weixinajax",typeof(WeixinAjax)},{ "editajax", typeof(EditAjax) }
        };

        public PageAjaxClass()
        {
        }

    }
}

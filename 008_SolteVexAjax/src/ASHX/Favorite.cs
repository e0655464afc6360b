/*
 * Handles the storefront's ajax requests to add a product to the current user's favourites or to
 * remove it. Each method reads the product id from the posted form and rejects ids below 1. It
 * then requires a logged-in user, and only after both checks touches the favourites data. Every
 * outcome is written to the response through AjaxMethod.BuildReturnMsg, with status 1 on success
 * and 0 otherwise, and the method returns right after writing.
 */
using System.Collections.Generic;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 前台 产品收藏处理
    /// </summary>
    public class Favorite
    {
        /// <summary>
        /// Request context from the constructor; both methods read the posted form from it and
        /// write their single reply to it.
        /// </summary>
        private HttpContext _context = null;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="context"></param>
        public Favorite(HttpContext context)
        {
            _context = context;
        }


        /// <summary>
        /// 添加
        /// </summary>
        public void Add()
        {
            string errMsg = string.Empty;
            // A missing desc field leaves description null, and it is set on the favourite as it
            // is.
            string description = _context.Request.Form["desc"];
            // A missing or non-numeric Id becomes -1 through the fallback, so it gets the same
            // rejection as zero or negative ids.
            long proId = _Convert.StrToLong(_context.Request.Form["Id"], -1);
            if (proId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30001)));
                return;
            }


            // The id is checked before the login, so a bad id gets its own error even for an
            // anonymous visitor.
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
            if (!user.IsLogin)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }


            SolteVex.Site.Service.Favorite fav = SolteVex.Site.Service.Favorite.Create();
            fav.ProductId = proId;
            fav.Description = description;
            // This count is filtered by product and by this user, so a product the user has
            // favourited already is refused, whoever else has it.
            List<SolteVex.Site.Service.Favorite> temp = SolteVex.Site.Service.FavoriteCollection.Create(user).ChildrensByObject("ProductId=" + proId, string.Empty, 0, 0, out errMsg);
            if (temp.Count > 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30013)));
                return;
            }


            // A fresh collection for the same user performs the insert.
            FavoriteCollection favs = FavoriteCollection.Create(user);
            fav = favs.Add(fav, out errMsg);

            // A null result or an ID below 1 both count as a failed insert; the client then gets
            // Add's own error text instead of a site message code.
            if (fav == null || fav.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, errMsg));
                return;
            }


            _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(30014)));
        }


        /// <summary>
        /// 移除
        /// </summary>
        public void Remove()
        {
            string errMsg = string.Empty;

            // Remove reads ProductId, not Id as Add does, so clients post a different field name
            // for each call.
            long proId = _Convert.StrToLong(_context.Request.Form["ProductId"], -1);
            if (proId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30001)));
                return;
            }


            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
            if (!user.IsLogin)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // Removal goes to user.Favorite with a condition such as ProductId=42; when it returns
            // false, its errMsg is sent with status 0.
            if (user.Favorite.Remove("ProductId=" + proId, out errMsg))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(30015)));
                return;
            }

            _context.Response.Write(AjaxMethod.BuildReturnMsg(0, errMsg));
        }
    }
}

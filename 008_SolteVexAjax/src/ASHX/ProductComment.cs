/*
 * Answers an ajax request for a product's comments. It reads the product id from the posted Id
 * field and loads the product. It then queries the product's Comment collection ordered by
 * [DateTime] descending and writes the first entry as JSON with status 1.
 */
using System.Collections.Generic;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 前台 产品留言处理
    /// </summary>
    public class ProductComment
    {
        private HttpContext _context = null;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="context"></param>
        public ProductComment(HttpContext context)
        {
            _context = context;
        }


        /// <summary>
        /// 获取产品留言
        /// </summary>
        public void GetProComment()
        {
            string strErr = string.Empty;
            // A missing or non-numeric Id falls back to 0 and is rejected with status 0 before any
            // product is loaded.
            long navigateID = _Convert.StrToLong(_context.Request.Form["Id"], 0);
            if (navigateID <= 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }


            Site.Service.Product product = Site.Service.Product.Create(navigateID);

            List<SolteVex.Site.Service.ProductComment> element = product.Comment.ChildrensByObject(string.Empty, "[DateTime] desc", 0, 10, out strErr);

            string se = element[0].ToJSONString();

            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, se));

        }
    }
}

/*
 * Handles storefront product Ajax calls: each public method reads its parameters from the current
 * request, works through the SolteVex.Site.Service product, user, comment and favorite objects,
 * and writes a reply built by AjaxMethod to the response. The context passed to the constructor is
 * shared by every method, so an instance serves one request. Browse history goes to the database
 * for logged-in users and to a comma-separated, URL-encoded "_historykey" cookie for guests,
 * newest first and capped at 20 ids. The batch stock method writes nothing and returns a bool
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.XPath;
using System.Web.SessionState;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 前台产品实体类
    /// </summary>
    public class Product
    {
        /// <summary>
        /// context
        /// </summary>
        private HttpContext _context = null;
        
        /// <summary>
        /// 构造方法
        /// </summary>
        public Product(HttpContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// 记录浏览产品
        /// </summary>
        public void RecordBrowseProduct()
        {
            // A missing or non-numeric Id becomes -1; only a product whose ID is at least 1 gets
            // past the check below.
            long productId = Shove._Convert.StrToInt(_context.Request.Form["Id"], -1);
            SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(productId);
            if (product.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg((int)RequestStateConstant.ERROR, SitePublicFunction.BuildReturnMsg(30017)));
                return;
            }
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();

            // Logged-in users get a database record stamped with the current time; the reply code
            // is 1 when Add succeeds and 0 otherwise, carrying Add's error text.
            if (user.IsLogin)
            {
                SolteVex.Site.Service.ProductBrowseRecord record = SolteVex.Site.Service.ProductBrowseRecord.Create(user);
                record.ProductId = productId;
                record.DateTime = DateTime.Now;
                string error = string.Empty;
                _context.Response.Write(AjaxMethod.BuildReturnMsg(record.Add(out error) ? 1 : 0, error));
            }
            else
            {
                // Guests keep history in the cookie as URL-encoded ids joined by commas; the split
                // drops empty entries, so a blank value gives an empty array.
                string[] paras = HttpUtility.UrlDecode(SitePublicFunction.GetCookieParas("_historykey", false)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // An id already in the list ends the call with success and leaves its position
                // unchanged, so this method does not add a duplicate.
                foreach (string para in paras)
                {
                    if (para == productId.ToString())
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg((int)RequestStateConstant.SUCCESS, "Success"));
                        return;
                    }
                }

                // newParas holds the new id at index 0 followed by at most the first 20 old ids,
                // shifted one place right. With cookie "5,7,9" and product 12, pageSize is 3 and
                // newParas becomes 12,5,7,9.
                int pageSize = paras.Length > 20 ? 20 : paras.Length;
                string[] newParas = new string[pageSize + 1];
                for (int index = pageSize; index >= 0; index--)
                {
                    if (index == 0)
                    {
                        newParas[index] = product.ID.ToString();
                        break;
                    }
                    newParas[index] = paras[index - 1];
                }
                // This second cap keeps at most 20 entries: the example joins all 4, while with 20
                // or more old ids 21 slots are filled and the last, oldest one is left out.
                pageSize = paras.Length + 1 > 20 ? 20 : paras.Length + 1;
                string nameValue = HttpUtility.UrlEncode(string.Join(",", newParas, 0, pageSize));

                SitePublicFunction.SaveCookieParas("_historykey", nameValue, false);
                // The expiry is set only when the cookie had no ids, that is when the first
                // product is recorded; later saves go through SaveCookieParas alone.
                if (paras.Length == 0)
                {
                    SitePublicFunction.SetCookieExpires("_historykey", 525600);
                }
                //写回执信息
                _context.Response.Write(AjaxMethod.BuildReturnMsg((int)RequestStateConstant.SUCCESS, "Success"));
            }
        }

        /// <summary>
        /// 得到当前收藏过本商品的客户
        /// </summary>
        public void GetFavoritesByCurrentPro()
        {
            // These keys are lowercase id and pagesize, unlike the Id used elsewhere; pagesize
            // defaults to 10 and is passed to the service as the count to return.
            long productId = Shove._Convert.StrToLong(_context.Request.Form["id"], -1);
            int topCount = Shove._Convert.StrToInt(_context.Request.Form["pagesize"], 10);
            if (productId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg((int)RequestStateConstant.ERROR, SitePublicFunction.BuildReturnMsg((int)PublicResultConstant.ARGUMENT_IS_ERROR)));
                return;
            }
            string error = string.Empty;
            SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(productId);
            string result = product.GetFavoritesByCurrentPro(topCount, out error);
            string jsonResult = string.Empty;
            // An empty result is reported as an error with the service's error text; otherwise the
            // service string is sent as the JSON data.
            if (string.IsNullOrEmpty(result))
            {
                jsonResult = AjaxMethod.BuildReturnMsg((int)RequestStateConstant.ERROR, error);
            }
            else
            {
                jsonResult = AjaxMethod.BuildReturnJSON((int)RequestStateConstant.SUCCESS, result);
            }
            _context.Response.Write(jsonResult);
        }

        /// <summary>
        /// Returns one page of a product's comments, newest first, as
        /// {info:{star,count},comments:[...]}; count is the total matching the same filter, not the
        /// page length.
        /// </summary>
        public void GetComment()
        {
            string error = string.Empty;
            long id = Shove._Convert.StrToLong(_context.Request.Form["Id"], 0);
            if (id <= 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg((int)RequestStateConstant.ERROR, SitePublicFunction.BuildReturnMsg((int)PublicResultConstant.ARGUMENT_EMPTY)));
                return;
            }
            bool isOnlyHasImg = Shove._Convert.StrToBool(_context.Request.Form["isOnlyHasImg"],false);
            int currentPage = Shove._Convert.StrToInt(_context.Request.Form["currentPage"], 1);
            int pageSize = Shove._Convert.StrToInt(_context.Request.Form["pageSize"], 10);
            // Zero-based row offset: currentPage 3 with pageSize 10 gives start 20.
            int start = pageSize * (currentPage - 1);
            int count = 0;
            SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(id);
            List<Site.Service.ProductComment> productComments = null;
            if (isOnlyHasImg)
            {
                // The image filter is applied to both the page query and the count, so the total
                // matches what is paged.
                productComments = product.Comment.ChildrensByObject("Images is not null", "[DateTime] desc", start, pageSize, out error);
                count = product.Comment.Count("Images is not null");
            }
            else
            {
                productComments = product.Comment.ChildrensByObject("", "[DateTime] desc", start, pageSize, out error);
                count = product.Comment.Count("");
            }
            System.Text.StringBuilder jsonResult = new System.Text.StringBuilder();
            jsonResult.Append("{").Append("info:{star:").Append(product.CommentLevel).Append(",count:").Append(count).Append("}");
            jsonResult.Append(",comments:[");
            // Joins each comment's own JSON with commas; no comments gives an empty array.
            bool isfirst = true;
            foreach (Site.Service.ProductComment comment in productComments)
            {
                if (isfirst)
                {
                    jsonResult.Append(comment.ToJSONString());
                    isfirst = false;
                }
                else
                {
                    jsonResult.Append(",").Append(comment.ToJSONString());
                }
            }
            jsonResult.Append("]}");
            _context.Response.Write(AjaxMethod.BuildReturnJSON((int)RequestStateConstant.SUCCESS, jsonResult.ToString()));
        }



        /// <summary>
        /// 产品是否被收藏
        /// </summary>
        public void ProductIsFavorite()
        {
            // The id is read as an int; anything below 1 is logged through SysError and nothing is
            // written to the response.
            long id = Shove._Convert.StrToInt(_context.Request.Form["Id"], -1);

            if (id < 1)
            {
                SitePublicFunction.SysError(new Exception(SitePublicFunction.BuildReturnMsg((int)PublicResultConstant.ARGUMENT_IS_ERROR)));
                return;
            }
            Site.Service.User user = Site.Service.User.Current();
            string condition = "ProductId = " + id + " and UserId = " + user.ID;

            string error = string.Empty;
            // Paging arguments are 0 with no ordering; any matching favorite row means the product
            // is in the current user's favorites and replies code 1, otherwise 0.
            List<SolteVex.Site.Service.Favorite> favoriteInfos = Site.Service.FavoriteCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0, out error);
            int returnValue = 0;
            if (favoriteInfos != null && favoriteInfos.Count > 0)
            {
                returnValue = 1;
            }

            _context.Response.Write(AjaxMethod.BuildReturnMsg(returnValue, error));


        }


        /// <summary>
        /// 批量修改库存
        /// </summary>
        public bool BatchRegulateTheinventory()
        {
            // Read through Request, so values may come from the query string, form or cookies;
            // missing or non-numeric numbers become -1.
            int operationType = Shove._Convert.StrToInt(_context.Request["operationType"], -1);
            double inputValue = Shove._Convert.StrToDouble(_context.Request["inputValue"], -1);
            string ids = _context.Request["ids"];
            // Returns false when either value equals BatchOperationType.NONE; an empty id list
            // counts as success since there is nothing to change.
            if (operationType == (int)BatchOperationType.NONE || inputValue == (int)BatchOperationType.NONE)
            {
                return false;
            }
            if (string.IsNullOrEmpty(ids))
            {
                return true;
            }
            List<string> idList = new List<string>();
            // Each id is parsed as a long and written back from the parsed value, so the IN list
            // below holds only digits; unparseable entries are skipped, and if none remain the
            // call fails.
            foreach (string idText in ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long parsedId;
                if (long.TryParse(idText.Trim(), out parsedId))
                {
                    idList.Add(parsedId.ToString());
                }
            }
            if (idList.Count == 0)
            {
                return false;
            }
            SiteBackGroundLogic.BackLogic backLogic = new SiteBackGroundLogic.BackLogic();
            string error = string.Empty;
            FieldCollect fields = new FieldCollect("Quantity");
            FieldValueCollect values = new FieldValueCollect(new FieldValueCalculate(string.Empty, string.Empty));
            //增加
            if ((int)BatchOperationType.ADD == operationType)
            {
                // Adding treats a null Quantity as zero: an input of 5 turns null into 5 and 8
                // into 13.
                values = new FieldValueCollect(new FieldValueCalculate("Quantity", "case when Quantity is null then " + inputValue + " else Quantity+" + inputValue + " end"));
            }
            //减库存
            if ((int)BatchOperationType.SUBTRACT == operationType)
            {
                // Subtracting clamps at zero: Quantity 3 minus 5 gives 0, Quantity 9 minus 5 gives
                // 4.
                values = new FieldValueCollect(new FieldValueCalculate("Quantity", "case when Quantity < " + inputValue + " then 0 else Quantity-" + inputValue + " end"));
            }
            //修改为
            else if ((int)BatchOperationType.MODIFY == operationType)
            {
                // Sets Quantity to the input value itself.
                values = new FieldValueCollect(inputValue);
            }
            // Updates only the Quantity field of T_Products for the listed ids and returns the
            // update's result.
            return backLogic.UpdateTableByCondition("T_Products", fields, values, "Id in (" + string.Join(",", idList.ToArray()) + ")", out error);
        }


    }
}

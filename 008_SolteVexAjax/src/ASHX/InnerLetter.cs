/*
 * Handles AJAX form posts about the signed-in user's internal letters: deleting a batch, opening
 * one and sending a new one. Each method reads its inputs from the HttpContext given to the
 * constructor and validates them. It then checks that the current user is logged in, hands the
 * work to that user's InnerLetter collection, and writes one AjaxMethod result to the response.
 * Every exit path writes exactly one message, with 1 marking success and 0 failure.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.IO;

using System.Xml.Xsl;
using Shove;
using Shove._Web;
using Shove._IO;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using Service = SolteVex.Site.Service;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 站内信ajax操作类
    /// </summary>
    public class InnerLetter
    {
        /// <summary>
        /// Request and response for the current call; every method reads Form fields from it and
        /// writes its single result to it.
        /// </summary>
        private HttpContext _context;
        public InnerLetter(HttpContext context)
        {
            _context = context;
        }

        /// <summary>
        /// 站内信：删除
        /// </summary>
        public void Remove()
        {
            string strErr = string.Empty;
            // Ids is a comma-separated list; empty entries are dropped by the split, so
            // "12,15,,20" yields three ids.
            string ids = Utility.FilteSqlInfusion(_context.Request.Form["Ids"]);
            string[] idList = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // A missing value or one made only of commas is rejected before the login check.
            if (idList.Length < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30001)));
                return;
            }
            // Every entry must parse as a long, so one bad entry such as "12,abc" rejects the
            // whole batch before anything is removed.
            foreach (string idItem in idList)
            {
                long idValue;
                if (!long.TryParse(idItem.Trim(), out idValue))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(30001)));
                    return;
                }
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // Removal goes through the current user's collection with a condition such as "Id in
            // (12,15,20)"; on failure strErr carries the reason back to the client unchanged.
            if (user.InnerLetter.Remove("Id in (" + string.Join(",", idList) + ")", out strErr))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(30015)));
            }
            else
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, strErr));
            }
        }

        /// <summary>
        /// 站内信：查看
        /// </summary>
        public void Read()
        {
            string strErr = string.Empty;
            // Despite the field name, a single id is read here; a missing or non-numeric value
            // becomes -1 and fails the check below.
            long Id = Shove._Convert.StrToLong(_context.Request.Form["Ids"], -1);
            if (Id < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(120003)));
                return;
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // The letter is looked up through the user's own collection; an empty list gets the
            // same message code as an invalid id.
            List<Service.InnerLetter> lists = user.InnerLetter.ChildrensByObject("Id=" + Id, string.Empty, 0, 0, out strErr);
            if (lists.Count == 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(120003)));
                return;
            }
            // Read must succeed before the letter's JSON is returned; if it fails, strErr is sent
            // instead of the content.
            if (lists[0].Read(out strErr))
            {
                _context.Response.Write(AjaxMethod.BuildReturnJSON(1, lists[0].ToJSON()));
            }
            else
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, strErr));
            }
        }

        /// <summary>
        /// 发送站内信
        /// </summary>
        public void UserSendLetter()
        {
            string strErr = string.Empty;
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            // Title and content are taken as posted, with no checks in this method; a rejection
            // from Add reaches the client only through strErr.
            string title = _context.Request.Form["title"];
            string content = _context.Request.Form["content"];

            Service.InnerLetter IL = Service.InnerLetter.Create();
            IL.Content = content;
            IL.Title = title;

            // The collection is created for the current user, so the letter is added under that
            // user; success means Add returned a letter with a positive ID.
            InnerLetterCollection ILC = InnerLetterCollection.Create(user);
            IL = ILC.Add(IL, out strErr);
            if (IL == null || IL.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, strErr));
                return;
            }             
            _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(120004)));
        }
        

    }
}

/*
 * Handles an admin ajax request that saves two option values taken from the request fields
 * MsgContent and TitleAndEimalContent. Create wraps the current HttpContext. FoundbuttonSubmitUser
 * filters both fields through Utility.FilteSqlInfusion, writes them to options 11086 and 11087,
 * and answers "true" only when both writes succeed.
 */
using System.Web;

using Shove._Web;

using SolteVex.Site.Service;

namespace SolteVex.Ajax.Admin.PageAjax
{
    /// <summary>
    /// 会员注册及修改信息ajax
    /// </summary>
    public class UserAjax
    {
        /// <summary>
        /// Holds the request and response of the current call and is set once by the constructor.
        /// </summary>
        private HttpContext _context = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context">The context.</param>
        protected UserAjax(HttpContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// 创建用户Ajax对象
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static UserAjax Create(HttpContext context)
        {
            return new UserAjax(context);
        }

        /// <summary>
        /// 会员注册号码查找
        /// </summary>
        public void FoundbuttonSubmitUser()
        {
            string msgContent = Utility.FilteSqlInfusion(this._context.Request["MsgContent"]);
            string msgtitleContent = Utility.FilteSqlInfusion(this._context.Request["TitleAndEimalContent"]);

            // If either filtered field is null, nothing is written to the response.
            if (msgContent == null || msgtitleContent == null)
            {
                return;
            }
            string str = string.Empty;
            int num = 0;
            // num becomes 1 when a ChangeValue reports failure. The second write is still
            // attempted after the first fails.
            if (!Option.Create(11086L).ChangeValue(msgContent))
            {
                num = 1;
            }
            if (!Option.Create(11087L).ChangeValue(msgtitleContent))
            {
                num = 1;

            }
            if (num == 0)
            {
                this._context.Response.Write("true");
                return;
            }
            // On any failure str is still empty, so the client receives an empty body instead of
            // "true".
            this._context.Response.Write(str);

        }
    }
}

/*
 * Admin Ajax entry point. The lower-cased type value selects a class from PageAjaxClass.Types, and
 * that class's static Create(HttpContext) builds the instance. The public parameterless instance
 * method named by method then runs, and its result is written as plain text. An unknown type, a
 * missing Create or a missing method gives 404.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;

namespace SolteVex.Ajax.Admin.PageAjax
{
    /// <summary>
    /// 后台页面 Ajax 的请求分派：Url?type=userajax&amp;method=FoundbuttonSubmitUser，
    /// 由 PageAjaxClass.Types 取类，以其 Create(HttpContext) 创建后执行同名的无参公共方法。
    /// </summary>
    public class PageAjaxHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            // Because the value is lower-cased, only lower-case keys in Types can match. A missing
            // type becomes an empty key.
            string typeName = (context.Request.QueryString["type"] ?? string.Empty).ToLower();
            string methodName = context.Request.QueryString["method"];
            Type type;
            if (!PageAjaxClass.Types.TryGetValue(typeName, out type) || string.IsNullOrEmpty(methodName))
            {
                context.Response.StatusCode = 404;
                return;
            }

            MethodInfo create = type.GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(HttpContext) }, null);
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase, null, Type.EmptyTypes, null);
            if (create == null || method == null || method.IsSpecialName)
            {
                context.Response.StatusCode = 404;
                return;
            }

            try
            {
                object result = method.Invoke(create.Invoke(null, new object[] { context }), null);
                if (result != null)
                {
                    // Same output rule as ActionHandler.Run: lower-case true or false for
                    // booleans, ToString otherwise, nothing for null.
                    context.Response.Write(result is bool ? ((bool)result ? "true" : "false") : result.ToString());
                }
            }
            catch (TargetInvocationException ex)
            {
                throw new HttpException(500, ex.InnerException.Message, ex.InnerException);
            }
        }
    }
}

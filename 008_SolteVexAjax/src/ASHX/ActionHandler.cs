/*
 * Front-end Ajax entry point that maps a query-string class and method onto a public instance
 * method of a class in this namespace. A request without class gets the client script that defines
 * AjaxMethod, which posts form-encoded data back to Url with class and method in the query string.
 * A request with class goes through Run, which builds the object from the HttpContext and writes
 * the method's return value as plain text.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 前台 Ajax 动作的请求分派：Url?class=Common&amp;method=UpdateClickCount，
    /// 以 new 类(HttpContext) 创建本命名空间中的动作类，执行其同名的无参公共方法；
    /// 不带 class 时输出页面调用用的脚本函数 AjaxMethod(class, method, data, callback)。
    /// </summary>
    public class ActionHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// 分派地址（web.config 中映射到本类）
        /// </summary>
        public const string Url = "/Ajax/AjaxMethod.ashx";

        public bool IsReusable
        {
            // One instance may serve many requests; the handler has no fields, so requests share
            // nothing through it.
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string className = context.Request.QueryString["class"];
            string methodName = context.Request.QueryString["method"];

            if (string.IsNullOrEmpty(className))
            {
                context.Response.ContentType = "text/javascript";
                context.Response.Write(ClientScript);
                return;
            }

            context.Response.ContentType = "text/plain";
            if (!Run(context, className, methodName))
            {
                // An unknown class or method gives a 404 with an empty body.
                context.Response.StatusCode = 404;
            }
        }

        /// <summary>
        /// 创建动作类并执行动作，找不到类或动作时返回 false
        /// </summary>
        public static bool Run(HttpContext context, string className, string methodName)
        {
            // The lookup ignores case and stays within this assembly and namespace, so
            // class=common resolves SolteVex.Ajax.ASHX.Common. The handler itself is excluded.
            Type type = typeof(ActionHandler).Assembly.GetType(typeof(ActionHandler).Namespace + "." + className, false, true);
            if (type == null || type == typeof(ActionHandler) || string.IsNullOrEmpty(methodName))
            {
                return false;
            }

            ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(HttpContext) });
            // Only public, parameterless instance methods declared on the class itself match,
            // ignoring case. IsSpecialName below rules out property getters and other accessors.
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase, null, Type.EmptyTypes, null);
            if (constructor == null || method == null || method.IsSpecialName)
            {
                return false;
            }

            object result;
            try
            {
                result = method.Invoke(constructor.Invoke(new object[] { context }), null);
            }
            catch (TargetInvocationException ex)
            {
                // Exceptions thrown by the constructor or the action are unwrapped, so the 500
                // carries the action's own message.
                throw new HttpException(500, ex.InnerException.Message, ex.InnerException);
            }

            if (result != null)
            {
                // Booleans are written as lower-case true or false. A null result (including void)
                // writes nothing but still counts as found.
                context.Response.Write(result is bool ? ((bool)result ? "true" : "false") : result.ToString());
            }
            return true;
        }

        /// <summary>
        /// 页面脚本：AjaxMethod(类名, 方法名, 表单数据, 回调)，有回调时异步，否则同步并返回应答文本
        /// </summary>
        public const string ClientScript =
            "function AjaxMethod(cls,method,data,callback){" +
            "var body=[],k;if(data){for(k in data){if(data.hasOwnProperty(k)){body.push(encodeURIComponent(k)+'='+encodeURIComponent(data[k]));}}}" +
            "var x=window.XMLHttpRequest?new XMLHttpRequest():new ActiveXObject('Microsoft.XMLHTTP');" +
            "x.open('POST','" + Url + "?class='+encodeURIComponent(cls)+'&method='+encodeURIComponent(method),typeof callback=='function');" +
            "x.setRequestHeader('Content-Type','application/x-www-form-urlencoded; charset=utf-8');" +
            "if(typeof callback=='function'){x.onreadystatechange=function(){if(x.readyState==4){callback(x.status==200?x.responseText:null);}};x.send(body.join('&'));return null;}" +
            "x.send(body.join('&'));return x.status==200?x.responseText:null;}";
    }
}

// Stand-in for AjaxPro.Utility (outside library, not served): RegisterTypeForAjax writes into the
// current page the client script of a type: one JavaScript object named as the type, with one
// function per [AjaxMethod] that posts its arguments as JSON to AjaxHandler and hands back the answer.
using System;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;

namespace AjaxPro
{
    public static class Utility
    {
        /// <summary>The URL folder the handler answers under (web.config maps ajaxpro/*.ashx to AjaxHandler).</summary>
        public const string HandlerPath = "ajaxpro";

        public static void RegisterTypeForAjax(Type type)
        {
            RegisterTypeForAjax(type, HttpContext.Current == null ? null : HttpContext.Current.Handler as Page);
        }

        public static void RegisterTypeForAjax(Type type, Page page)
        {
            if (page == null)
            {
                throw new InvalidOperationException("RegisterTypeForAjax needs the current page.");
            }

            string appPath = page.Request.ApplicationPath ?? "/";
            page.ClientScript.RegisterClientScriptBlock(typeof(Utility), "AjaxPro.core", "<script type=\"text/javascript\">" + CoreScript + "</script>\n");
            page.ClientScript.RegisterClientScriptBlock(typeof(Utility), "AjaxPro." + type.FullName, "<script type=\"text/javascript\">" + GetTypeScript(type, appPath) + "</script>\n");
        }

        /// <summary>The URL that answers the calls of a type.</summary>
        public static string GetHandlerUrl(Type type, string appPath)
        {
            return appPath.TrimEnd('/') + "/" + HandlerPath + "/" + type.FullName + "," + type.Assembly.GetName().Name + ".ashx";
        }

        /// <summary>The script object of a type: Namespace.Type.Method(arg1, ..., [callback]).</summary>
        public static string GetTypeScript(Type type, string appPath)
        {
            StringBuilder sb = new StringBuilder();
            string[] parts = type.FullName.Replace('+', '.').Split('.');
            string name = "";
            for (int i = 0; i < parts.Length; i++)
            {
                name += (i == 0 ? "" : ".") + parts[i];
                sb.Append(i == 0 ? "if(typeof " + name + "=='undefined'){window." + name + "={};}" : "if(typeof " + name + "=='undefined'){" + name + "={};}");
            }
            sb.Append(name).Append(".url='").Append(GetHandlerUrl(type, appPath)).Append("';");

            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (!method.IsDefined(typeof(AjaxMethodAttribute), true))
                {
                    continue;
                }
                sb.Append(name).Append(".").Append(method.Name).Append("=function(){return AjaxPro.invoke(")
                    .Append(name).Append(".url,'").Append(method.Name).Append("',[");
                ParameterInfo[] ps = method.GetParameters();
                for (int i = 0; i < ps.Length; i++)
                {
                    sb.Append(i == 0 ? "'" : ",'").Append(ps[i].Name).Append("'");
                }
                sb.Append("],arguments);};");
            }
            return sb.ToString();
        }

        /// <summary>
        /// AjaxPro.invoke(url, method, names, args): the arguments after the named ones may be a
        /// callback (asynchronous call, gets {value, error}); without one the call is synchronous and
        /// returns {value, error}.
        /// </summary>
        public const string CoreScript =
            "if(typeof AjaxPro=='undefined'){window.AjaxPro={invoke:function(url,method,names,args){" +
            "var data={},i;for(i=0;i<names.length;i++){data[names[i]]=args[i];}" +
            "var cb=args.length>names.length&&typeof args[names.length]=='function'?args[names.length]:null;" +
            "var x=window.XMLHttpRequest?new XMLHttpRequest():new ActiveXObject('Microsoft.XMLHTTP');" +
            "x.open('POST',url,cb!=null);x.setRequestHeader('Content-Type','application/json; charset=utf-8');" +
            "x.setRequestHeader('X-AjaxPro-Method',method);" +
            "var done=function(){var r;try{r=eval('('+x.responseText+')');}catch(e){r={value:null,error:{Message:x.responseText}};}return r;};" +
            "if(cb!=null){x.onreadystatechange=function(){if(x.readyState==4){cb(done());}};x.send(JSON.stringify(data));return null;}" +
            "x.send(JSON.stringify(data));return done();}};}";
    }
}

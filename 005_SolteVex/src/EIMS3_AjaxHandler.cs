/*
 * Dispatches an admin Ajax request by reflection. The class query value picks a type from a fixed,
 * case-insensitive whitelist, and the method query value picks a public, parameterless instance
 * method declared on that type. A new instance bound to the current HttpContext then runs it. That
 * method reads its own inputs and writes its own reply; the handler only sets the content type,
 * answers 404 when either lookup fails, and rethrows the method's inner exception as a 500.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.SessionState;

using SolteVex.Ajax.Admin;

/// <summary>
/// 后台 Ajax 的请求分派：/Admin/AjaxMethod.ashx?class=EIMS3_AjaxMethod&amp;method=BackDBS，
/// 以 new 类(HttpContext) 创建 EIMS3_AjaxMethod、DataList 或 EIMS3_PageRule（DataListCommon 以其 Create(HttpContext) 创建），执行其同名的无参公共方法（方法自己读取请求字段并写出应答）。
/// </summary>
public class EIMS3_AjaxHandler : IHttpHandler, IRequiresSessionState
{
    /// <summary>
    /// 可分派的类
    /// </summary>
    static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
    {
        { "EIMS3_AjaxMethod", typeof(EIMS3_AjaxMethod) },
        { "DataList", typeof(DataList) },
        { "EIMS3_PageRule", typeof(EIMS3_PageRule) },
        { "DataListCommon", typeof(DataListCommon) }
    };

    /// <summary>
    /// One instance may serve many requests, which works because ProcessRequest keeps nothing per
    /// request in fields.
    /// </summary>
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "text/plain";
        Type type;
        string methodName = context.Request.QueryString["method"];
        if (!Classes.TryGetValue(context.Request.QueryString["class"] ?? string.Empty, out type) || string.IsNullOrEmpty(methodName))
        {
            context.Response.StatusCode = 404;
            return;
        }

        // DeclaredOnly keeps inherited methods such as ToString out of reach, Type.EmptyTypes
        // demands zero parameters, and the IsSpecialName check below rejects property accessors.
        MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase, null, Type.EmptyTypes, null);
        if (method == null || method.IsSpecialName)
        {
            context.Response.StatusCode = 404;
            return;
        }

        try
        {
            // Every whitelisted type except DataListCommon needs a public constructor taking
            // HttpContext.
            method.Invoke(type == typeof(DataListCommon) ? DataListCommon.Create(context) : Activator.CreateInstance(type, context), null);
        }
        catch (TargetInvocationException ex)
        {
            throw new HttpException(500, ex.InnerException.Message, ex.InnerException);
        }
    }
}

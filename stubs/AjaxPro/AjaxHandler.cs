// Stand-in for the AjaxPro request handler (outside library, not served): answers
// ajaxpro/<Type full name>,<Assembly>.ashx. The method is named by the header X-AjaxPro-Method (or
// the query "method"); its arguments come as one JSON object in the body (or as form/query values).
// Only methods marked [AjaxMethod] run; the answer is JSON {"value":...,"error":null|{...}}.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace AjaxPro
{
    /// <summary>
    /// Serves AjaxPro-style calls. ProcessRequest takes the type name from the request's file name,
    /// the method from the X-AjaxPro-Method header or the "method" query value, and reads the whole
    /// body. Invoke then finds a public [AjaxMethod] method of that type and binds each parameter
    /// by name: from the JSON body object first, then form, then query, else a default value. It
    /// calls the method and writes {"value","error"} JSON, reporting the inner exception of a
    /// failed invocation.
    /// </summary>
    public class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string file = Path.GetFileNameWithoutExtension(context.Request.FilePath);
            string methodName = context.Request.Headers["X-AjaxPro-Method"] ?? context.Request.QueryString["method"];
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
            {
                body = reader.ReadToEnd();
            }

            context.Response.ContentType = "application/json";
            context.Response.Charset = "utf-8";
            context.Response.Write(Invoke(file, methodName, body, context.Request.Form, context.Request.QueryString));
        }

        /// <summary>Runs the marked method of the named type and returns the JSON answer.</summary>
        public static string Invoke(string typeName, string methodName, string jsonArgs, NameValueCollection form, NameValueCollection query)
        {
            JavaScriptSerializer serializer = JsonConverters.CreateSerializer();
            Dictionary<string, object> answer = new Dictionary<string, object>();
            try
            {
                Type type = Type.GetType(typeName, false, true);
                if (type == null)
                {
                    throw new ArgumentException("Unknown type: " + typeName);
                }
                MethodInfo method = FindMethod(type, methodName);
                if (method == null)
                {
                    throw new MissingMethodException(type.FullName, methodName ?? "");
                }

                Dictionary<string, object> args = null;
                if (!string.IsNullOrEmpty(jsonArgs) && jsonArgs.TrimStart().StartsWith("{"))
                {
                    args = serializer.DeserializeObject(jsonArgs) as Dictionary<string, object>;
                }

                ParameterInfo[] ps = method.GetParameters();
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    object raw;
                    if (args != null && args.TryGetValue(ps[i].Name, out raw))
                    {
                        values[i] = raw == null ? null : serializer.ConvertToType(raw, ps[i].ParameterType);
                    }
                    else
                    {
                        string text = (form == null ? null : form[ps[i].Name]) ?? (query == null ? null : query[ps[i].Name]);
                        values[i] = text == null
                            ? (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null)
                            : serializer.ConvertToType(text, ps[i].ParameterType);
                    }
                }

                object target = method.IsStatic ? null : Activator.CreateInstance(type);
                answer["value"] = method.Invoke(target, values);
                answer["error"] = null;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                answer["value"] = null;
                answer["error"] = new Dictionary<string, object> { { "Message", inner.Message }, { "Type", inner.GetType().FullName } };
            }
            return serializer.Serialize(answer);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (method.Name == name && method.IsDefined(typeof(AjaxMethodAttribute), true))
                {
                    return method;
                }
            }
            return null;
        }
    }
}

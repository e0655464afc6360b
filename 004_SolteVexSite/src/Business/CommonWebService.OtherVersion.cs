/*
 * Builds a client for a SOAP service at run time. It downloads the service's WSDL, generates proxy
 * classes with ServiceDescriptionImporter and compiles them in memory with the C# CodeDOM
 * provider. It then creates proxy instances and calls their methods by name through reflection.
 * The synchronous factory downloads and compiles inside the constructor and throws on failure. The
 * asynchronous factory returns at once and reports through OpenCallBack after the download
 * completes. The compiled assembly, the class name and the cached instance are fields shared by
 * NewClassInstance and InVokeMethod, so methods can be invoked only after compilation has
 * finished.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Web.Services;
using System.Web.Services.Description;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Net;
using System.IO;
namespace SolteVex.Site.Business
{
    /// <summary>
    /// webService获取服务类
    /// </summary>
    public class CommonWebService
    {
        /// <summary>
        /// webService初始化完成回调
        /// </summary>
        /// <param name="isSuccess"></param>
        public delegate void OpenCallBack(bool isSuccess ,CommonWebService service);
        /// <summary>
        /// 创建一个webservice获取服务对象--同步
        /// </summary>
        /// <param name="url">服务器URL 例:http://127.0.0.1/service/?wsdl</param>
        /// <param name="nameSpace">代理类命名空间名称</param>
        /// <param name="className">代理类名称</param>
        public static CommonWebService CreateInstance(string url, string nameSpace, string className)
        {
          // Download and compile errors escape from here as exceptions, because the constructor
          // does all the work.
          return  new CommonWebService(url, nameSpace, className);
        }
        /// <summary>
        /// 创建一个webservice获取服务对象--异步
        /// </summary>
        /// <param name="url">服务器URL 例:http://127.0.0.1/service/?wsdl</param>
        /// <param name="nameSpace">代理类命名空间名称</param>
        /// <param name="className">代理类名称</param>
        /// <param name="callback">初始化完成的回调方法</param>
         public static void CreateInstance(string url, string nameSpace, string className,OpenCallBack callback)
        {
            // The new object is not returned. The caller receives it only through the callback,
            // together with the success flag.
            new CommonWebService(url, nameSpace, className,callback);
        }
        /// <summary>
        /// webservice的url
        /// </summary>
        public string URL
        {
            get { return url; }
        }
        /// <summary>
        /// fun or fun service nameSpace
        /// </summary>
        public string Namespace
        {
            // This gives the full type name looked up in the compiled assembly, for example
            // WebService.MyService.
            get { return _nameSpace + "." + _className; }
        }
        string _nameSpace = "WebService";
        string url;
        Assembly assembly = null;
        private CommonWebService(string url, string nameSpace, string className)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            _nameSpace = nameSpace;
            this.ClassName = className;
            CreateAssembly();
        }
        private CommonWebService(string url, string nameSpace, string className,OpenCallBack callback)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            _nameSpace = nameSpace;
            this.ClassName = className;
            AsyncOpenCall = callback;
            CreateAssemblyAsync();
        }
        /// <summary>
        /// 创建动态程序集
        /// </summary>
        private void CreateAssembly()
        {
           
            WebClient client = new WebClient();
            Stream stream = null;
            try
            {
                // ?wsdl is appended to the stored URL. Any failure to open the stream is replaced
                // by a generic "打开连接失败" exception.
                stream = client.OpenRead(url + "?wsdl");
            }
            catch  { throw new Exception("打开连接失败"); }
            Assembly(stream);
           
        }
        /// <summary>
        /// 创建动态程序集异步方式
        /// </summary>
        private void CreateAssemblyAsync()
        {
            WebClient client = new WebClient();
            try
            {
                // The URL is passed as the user token. Exceptions from starting the request are
                // swallowed, so the constructor itself never throws here.
                client.OpenReadAsync(new Uri(url + "?wsdl"), url);
                client.OpenReadCompleted += new OpenReadCompletedEventHandler(OpenReadCompletedComplete);
               
            }
            catch { }
        }
        private void OpenReadCompletedComplete(object obj, OpenReadCompletedEventArgs e) {

            // After cancellation or a failed download the callback gets false; a failed compile
            // inside the try below gives no callback.
            if (e.Cancelled || e.Error != null)
            {
                try
                { AsyncOpenCall.Invoke(false, this); }
                catch { }
                return;
            }
            try
            {
                // Exceptions from compiling, and from the callback itself, are swallowed.
                Assembly(e.Result);
                AsyncOpenCall.Invoke(true ,this);
            }catch{}
        }
        void Assembly(Stream stream)
        {
            ServiceDescription sd = null;
            try
            {
                // If parsing fails and the inner message mentions both XML and DTD, the error is
                // reported as "接口不存在". Any other parse error is rethrown unchanged.
                sd = ServiceDescription.Read(stream);
            }
            catch (Exception ex)
            {
                if (ex.InnerException.Message.Contains("XML") && ex.InnerException.Message.Contains("DTD"))
                {
                    throw new Exception("接口不存在");
                }
                else { throw; }
            }
            ServiceDescriptionImporter sdi = new ServiceDescriptionImporter();
            sdi.AddServiceDescription(sd, "", "");
            // The generated proxy types are placed in _nameSpace, which is the prefix later used
            // by NewClassInstance to find them.
            CodeNamespace cn = new CodeNamespace(_nameSpace);
            CodeCompileUnit ccu = new CodeCompileUnit();
            ccu.Namespaces.Add(cn);
            sdi.Import(cn, ccu);
            CSharpCodeProvider csc = new CSharpCodeProvider();
            System.CodeDom.Compiler.CompilerParameters cplist = new System.CodeDom.Compiler.CompilerParameters();
            cplist.GenerateExecutable = false;
            // The assembly is kept only in memory and references just the four framework libraries
            // that the generated proxy code needs.
            cplist.GenerateInMemory = true;
            cplist.ReferencedAssemblies.Add("System.dll");
            cplist.ReferencedAssemblies.Add("System.XML.dll");
            cplist.ReferencedAssemblies.Add("System.Web.Services.dll");
            cplist.ReferencedAssemblies.Add("System.Data.dll");
            System.CodeDom.Compiler.CompilerResults cr = csc.CompileAssemblyFromDom(cplist, new CodeCompileUnit[] { ccu });
            // All compiler errors are joined, one per line, into a single exception message, and
            // in that case assembly stays unset.
            if (cr.Errors.HasErrors)
            {
                StringBuilder error = new StringBuilder ();
                foreach (System.CodeDom.Compiler.CompilerError err in cr.Errors)
                {
                    error.Append(err.ToString ());
                    error.Append(Environment.NewLine);
                }
                throw new Exception(error.ToString());
               
            }
           assembly = cr.CompiledAssembly;
        }
        object assemblyInstance = null;
        Type type = null;
        /// <summary>
        /// 创建一个类型的实例
        /// </summary>
        public object NewClassInstance(string className)
        {
            ClassName = className;
            // The type lookup throws when the class is missing and ignores case. Each call creates
            // a fresh instance that replaces the cached one.
            type = assembly.GetType(_nameSpace + "." + className, true, true);
            assemblyInstance = Activator.CreateInstance(type);
            return assemblyInstance;
        }
        /// <summary>
        /// 调用服务方法
        /// </summary>
        /// <param name="methodname"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public object InVokeMethod(string methodname, params object[] args)
        {
            if (assemblyInstance == null || type == null)
            {
                // The instance is created lazily from ClassName on the first call and reused
                // afterwards.
                NewClassInstance(ClassName);
                 

            }
             // The method is looked up by name alone. An overloaded name makes GetMethod throw
             // AmbiguousMatchException, and the arguments must match the proxy method's
             // parameters.
             MethodInfo mi = type.GetMethod(methodname);
           return mi.Invoke(assemblyInstance, args);
        
        }
        /// <summary>
        /// 当前webservice服务名称
        /// </summary>
        public string ClassName
        {
            get { return _className; }
         
            set { _className = value; }
        }
        string _className = "";
        OpenCallBack AsyncOpenCall = null;
    }
    
}

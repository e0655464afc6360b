/*
 * Downloads a web service's WSDL description, generates a client proxy from it with
 * ServiceDescriptionImporter, compiles that proxy in memory with the C# CodeDom provider, and then
 * calls proxy methods by name through reflection. The static CreateInstance overloads choose
 * between two paths. In the blocking path the constructor returns only after the assembly is
 * compiled and throws on any failure. In the asynchronous path WebClient downloads the description
 * in the background and the outcome reaches the caller through OpenCallBack with a success flag.
 * Once the assembly exists, NewClassInstance picks a type inside the generated namespace and
 * InVokeMethod runs a method on that instance.
 */
using System;
using System.Net;
using System.Text;
using System.CodeDom;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Web.Services.Description;
using Microsoft.CSharp;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 公用接口
    /// </summary>
    public class CommonWebService
    {
        private string url;
        /// <summary>
        /// Compiled proxy assembly, assigned only by Assembly(Stream) after compilation succeeds;
        /// on the asynchronous path it stays null until the callback reports true.
        /// </summary>
        private Assembly assembly;
        /// <summary>
        /// CodeDom namespace that wraps every generated proxy type; type lookups use this prefix
        /// plus a class name.
        /// </summary>
        private string _nameSpace = "WebService";
        private string _className;
        /// <summary>
        /// type and assemblyInstance are cached by NewClassInstance and reused by each later
        /// InVokeMethod call.
        /// </summary>
        private Type type;
        private Object assemblyInstance;
        /// <summary>
        /// Callback given to the asynchronous constructor, invoked from OpenReadCompletedComplete
        /// with the outcome.
        /// </summary>
        private OpenCallBack AsyncOpenCall;

        #region /*****************公共方法(同步、异步)*****************/
        /// <summary>
        /// 创建一个实例
        /// </summary>
        /// <param name="url"></param>
        /// <param name="nameSpace"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        public static CommonWebService CreateInstance(string url, string nameSpace, string className)
        {
            // Blocking path: returns only after download, parse and compile finish; any failure
            // surfaces as an exception from here.
            return new CommonWebService(url, nameSpace, className);
        }

        /// <summary>
        /// 创建一个实例
        /// </summary>
        /// <param name="url"></param>
        /// <param name="nameSpace"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        public static void CreateInstance(string url, string nameSpace, string className, OpenCallBack callback)
        {
            // The new object is not returned; the caller receives it only as the service argument
            // of the callback.
            new CommonWebService(url, nameSpace, className, callback);
        }
        #endregion


        #region /*****************公共属性*****************/
        /// <summary> 
        /// 连接地址
        /// </summary>
        public string URL
        {
            get { return url; }
        }
        /// <summary>
        /// 命名空间
        /// </summary>
        public string Namespace
        {
            get
            {
                // For example nameSpace "WebService" and class "Calc" give "WebService.Calc", the
                // same full name NewClassInstance looks up.
                return _nameSpace + "." + _className;
            }
        }
        /// <summary>
        /// 类名
        /// </summary>
        public string ClassName
        {
            get { return _className; }
            set
            {
                _className = value;
            }
        }
        #endregion

        #region /*****************公共私有构造函数 (同步互异步)*****************/
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="url"></param>
        /// <param name="nameSpace"></param>
        /// <param name="className"></param>
        private CommonWebService(string url, string nameSpace, string className)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            this._nameSpace = nameSpace;
            this.ClassName = className;
            // Blocks on the network download and the compile before the constructor returns.
            this.CreateAssembly();
        }

        private CommonWebService(string url, string nameSpace, string className, OpenCallBack callback)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            this._nameSpace = nameSpace;
            this.ClassName = className;
            this.AsyncOpenCall = callback;
            // Returns as soon as the download has started; the instance is usable only after the
            // callback reports true.
            this.CreateAssemblyAsync();
        }
        #endregion

        #region /*****************私有方法 (同步、异步)*****************/
        private void CreateAssembly()
        {
            WebClient conn = new WebClient();
            Stream stream = null;
            try
            {
                // The "?wsdl" query asks the service for its description document; any error
                // opening it is replaced by a generic exception, so the original cause does not
                // reach the caller.
                stream = conn.OpenRead(url + "?wsdl");
            }
            catch
            {
                throw new Exception("打开连接失败");
            }
            // Parsing, proxy generation and compilation all run on the calling thread.
            Assembly(stream);
        }

        /// <summary>
        /// 异步打开链接
        /// </summary>
        private void CreateAssemblyAsync()
        {
            WebClient conn = new WebClient();

            try
            {
                // The URL is passed as the user token; the finished stream arrives through
                // OpenReadCompleted in OpenReadCompletedComplete.
                conn.OpenReadAsync(new Uri(url + "?wsdl"), url);
                conn.OpenReadCompleted += new OpenReadCompletedEventHandler(this.OpenReadCompletedComplete);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Each of the three callback invocations sits in its own try/catch, so an exception thrown
        /// by the caller's callback is swallowed inside the WebClient completion event and never
        /// propagates from it.
        /// </summary>
        void OpenReadCompletedComplete(Object obj, OpenReadCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                try
                {
                    AsyncOpenCall.Invoke(false, this);
                }
                catch
                {
                }

                return;
            }
            // Reading e.Result throws when the download failed. That case, like a load or compile
            // failure, invokes the callback with false.
            try
            {
                Assembly(e.Result);
            }
            catch
            {
                try
                {
                    AsyncOpenCall.Invoke(false, this);
                }
                catch
                {
                }
                return;
            }
            try
            {
                AsyncOpenCall.Invoke(true, this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a WSDL stream into the compiled proxy assembly and stores it in assembly; every
        /// failing stage throws, so assembly is either left unchanged or set to a fully compiled
        /// result.
        /// </summary>
        private void Assembly(Stream stream)
        {
            //打开接口
            ServiceDescription description = null;
            try
            {
                description = ServiceDescription.Read(stream);
            }
            catch (Exception ex)
            {
                // A reader error whose inner message mentions both XML and DTD gets its own fixed
                // message; every other read error is rethrown unchanged.
                if (ex.InnerException.Message.Contains("XML") && ex.InnerException.Message.Contains("DTD"))
                {
                    throw new Exception("接口不存在");
                }
                else
                {
                    throw;
                }
            }

            //创建客户端代理类
            ServiceDescriptionImporter importer = new ServiceDescriptionImporter();
            // The two empty strings are the application-setting key and base URL, so the generated
            // proxy reads no endpoint from configuration.
            importer.AddServiceDescription(description, "", "");

            //使用CodeDom编译客户端代理类
            CodeNamespace nameSpace = new CodeNamespace(_nameSpace);
            CodeCompileUnit compileUnit = new CodeCompileUnit();
            compileUnit.Namespaces.Add(nameSpace);
            // Import writes the proxy classes into nameSpace, so each of them ends up under
            // _nameSpace.
            importer.Import(nameSpace, compileUnit);

            CSharpCodeProvider csProvider = new CSharpCodeProvider();
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateExecutable = false;
            // No DLL is written to disk; every construction compiles and loads another in-memory
            // assembly into the process.
            parameters.GenerateInMemory = true;
            // References the generated proxy code compiles against, for SOAP client, XML
            // serialization and DataSet types.
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.XML.dll");
            parameters.ReferencedAssemblies.Add("System.Web.Services.dll");
            parameters.ReferencedAssemblies.Add("System.Data.dll");

            CompilerResults results = csProvider.CompileAssemblyFromDom(parameters, compileUnit);
            // Every compiler message is joined with newlines into one exception message.
            if (results.Errors.HasErrors)
            {
                StringBuilder sb = new StringBuilder();
                foreach (CompilerError err in results.Errors)
                {
                    sb.Append(err.ToString());
                    sb.Append(Environment.NewLine);
                }
                throw new Exception(sb.ToString());
            }
            assembly = results.CompiledAssembly;
        }
        #endregion

        #region /*****************公共方法 (同步、异步)*****************/
        /// <summary>
        /// 创建输入类的实例
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public object NewClassInstance(string className)
        {
            ClassName = className;
            // ClassName is set first so a later InVokeMethod targets this class. ignoreCase true
            // lets "calc" match "Calc", and throwOnError true makes an unknown name throw instead
            // of returning null.
            type = assembly.GetType(_nameSpace + "." + className, true, true);
            // Requires a public parameterless constructor on the chosen proxy type.
            assemblyInstance = Activator.CreateInstance(type);

            //反射机制
            return assemblyInstance;
        }

        /// <summary>
        /// 调用实例方法
        /// </summary>
        /// <param name="methodname"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public object InVokeMethod(string methodname, params object[] args)
        {
            // The first call creates the instance from ClassName, so the class given to the
            // constructor is the default target.
            if (assemblyInstance == null || type == null)
            {
                this.NewClassInstance(this.ClassName);
            }

            // Looked up by exact name; overloaded names throw AmbiguousMatchException, and args
            // are passed positionally and must match the parameter types.
            MethodInfo method = type.GetMethod(methodname);
            return method.Invoke(assemblyInstance, args);
        }
        #endregion

        #region/********************************委托 (异步)********************************/
        /// <summary>
        /// isSuccess is false on cancellation or failure.
        /// </summary>
        public delegate void OpenCallBack(bool isSuccess, CommonWebService service);
        #endregion
    }
}

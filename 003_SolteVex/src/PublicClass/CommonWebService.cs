/*
 * Builds a client for a SOAP web service at run time: it downloads the service description from
 * the URL with "?wsdl" appended, generates C# proxy code from it under the given namespace,
 * compiles that in memory and keeps the resulting assembly. The three-argument factory does this
 * synchronously and throws when the download, parse or compile fails. The callback factory
 * downloads asynchronously and reports success or failure through the callback instead of
 * throwing. Once the assembly exists, NewClassInstance creates a proxy object, and InVokeMethod
 * calls one of its methods by name through reflection, creating that object from ClassName first
 * if none exists yet.
 */
using System;
using System.Net;
using System.IO;
using System.Web.Services.Description;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using System.Text;

namespace SolteVex.PublicClass
{
    ///<summary>     
    ///WebService调用类    
    ///</summary>     

    public class CommonWebService
    {
        #region callback
        /// <summary>
        /// Receives the outcome of asynchronous creation, with isSuccess false when the download
        /// failed or was cancelled, or when generating or compiling the proxy threw.
        /// </summary>
        public delegate void OpenCallBack(bool isSuccess, CommonWebService service);

        private OpenCallBack AsyncOpenCall = null;

        private string url;

        /// <summary>
        /// 远程Url地址
        /// </summary>
        public string URL
        {
            get { return url; }
        }

        /// <summary>
        /// WebService的生成的程序集
        /// </summary>
        private Assembly assembly;
        public static CommonWebService CreateInstance(string url, string nameSpace, string className)
        {
            return new CommonWebService(url, nameSpace, className);
        }
        /// <summary>
        /// Returns nothing, so the caller only gets the new instance as the service argument of the
        /// callback.
        /// </summary>
        public static void CreateInstance(string url, string nameSpace, string className,OpenCallBack callback)
        {
            new CommonWebService(url, nameSpace, className, callback);
        }
        private string _nameSpace = "WebService";

        /// <summary>
        /// 名称空间
        /// </summary>
        public string Namespace
        {
            // Joins the namespace and class name, so "WebService" and "Calc" give
            // "WebService.Calc".
            get { return _nameSpace + "." + _className; }
        }

        private string _className;

        /// <summary>
        /// 类名
        /// </summary>
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        private Type type;//自定义assembly对应的类型
        private object assemblyInstance;//实例化最初自定义webService的字符串
        private CommonWebService(string url, string nameSpace, string className)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            this._nameSpace = nameSpace;
            this.ClassName = className;
            this.CreateAssembly();
        }
        private CommonWebService(string url, string nameSpace, string className, OpenCallBack callback)
        {
            this.url = url.StartsWith("http") ? url : "http://" + url;
            this._nameSpace = nameSpace;
            this.ClassName = className;
            this.AsyncOpenCall = callback;
            this.CreateAssemblyAsync();
        }
        /// <summary>
        ///创建Assembly
        /// </summary>
        /// <returns></returns>
        private void CreateAssembly()
        {
            WebClient client = new WebClient();
            Stream stream = null;
            try
            {
                stream = client.OpenRead(url + "?wsdl");
            }
            catch (System.Exception)
            {
                // The original exception is not kept as an inner exception, so callers only see
                // this generic message.
                throw new Exception("打开连接失败");
            }
            this.Assembly(stream);
        }

        private void CreateAssemblyAsync()
        {
            WebClient client = new WebClient();
            client.OpenReadCompleted += new OpenReadCompletedEventHandler(client_OpenReadCompleted);
            try
            {
                // The URL is passed as the user token. An exception thrown while starting the
                // request is swallowed, and the callback is then never invoked.
                client.OpenReadAsync(new Uri(this.url + "?wsdl"), this.url);
            }
            catch { }
        }

        void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // Both failure paths report through the callback, and exceptions thrown by the
            // callback itself are swallowed so they cannot escape the WebClient event.
            if (e.Cancelled || e.Error != null)
            {
                try
                {
                    this.AsyncOpenCall.Invoke(false, this);
                }
                catch { }
            }
            else
            {
                bool isSuccess;
                try
                {
                    // e.Result is the downloaded WSDL stream, and any parse or compile exception
                    // from Assembly becomes isSuccess false.
                    this.Assembly(e.Result);
                    isSuccess = true;
                }
                catch
                {
                    isSuccess = false;
                }
                try
                {
                    this.AsyncOpenCall.Invoke(isSuccess, this);
                }
                catch { }
            }
        }
        /// <summary>
        /// 读取模版，生成所需的代码文件
        /// </summary>
        private void Assembly(Stream stream)
        {
            //指定 WSDL 服务描述语言协议 WSDL 文件。 
            ServiceDescription serviceDescription = null;
            try
            {
                serviceDescription = ServiceDescription.Read(stream);
            }
            catch (Exception e)
            {
                // Only a parse failure whose inner exception message mentions both "XML" and "DTD"
                // is mapped to the not-found message; every other failure is rethrown unchanged.
                if (e.InnerException.Message.Contains("XML") && e.InnerException.Message.Contains("DTD"))
                {
                    throw new Exception("接口不存在");
                }
                else
                {
                    throw;
                }
            }
            //初始化 WSDL  服务说明的导入程序。
            ServiceDescriptionImporter importer = new ServiceDescriptionImporter();
            // Empty strings are passed for the app-settings URL key and the base URL.
            importer.AddServiceDescription(serviceDescription, "", "");

            //给程序集命名空间。
            CodeNamespace codeNnamespace = new CodeNamespace(this._nameSpace);

            //创建代码编译单元。
            CodeCompileUnit codeUnit = new CodeCompileUnit();
            codeUnit.Namespaces.Add(codeNnamespace);
            //引用服务名称，代理类名称，协议格式（html  或Soap）。
            importer.Import(codeNnamespace, codeUnit);

            //编译器程序设置。
            CSharpCodeProvider csprovider = new CSharpCodeProvider();
            CompilerParameters parameter = new CompilerParameters();
            parameter.GenerateExecutable = false;
            // The proxy assembly is compiled and loaded into the current process, and no DLL file
            // is produced.
            parameter.GenerateInMemory = true;
            // The generated proxy code needs these framework assemblies to compile.
            parameter.ReferencedAssemblies.Add("System.dll");
            parameter.ReferencedAssemblies.Add("System.XML.dll");
            parameter.ReferencedAssemblies.Add("System.Web.Services.dll");
            parameter.ReferencedAssemblies.Add("System.Data.dll");

            //编译代码。
            CompilerResults result = csprovider.CompileAssemblyFromDom(parameter, codeUnit);

            //返回编译错误。
            if (result.Errors.HasErrors)
            {
                // All compiler errors are joined into the exception message, one error per line.
                StringBuilder sb = new StringBuilder();
                foreach (CompilerError error in result.Errors)
                {
                    sb.Append(error.ToString());
                    sb.Append(Environment.NewLine);
                }
                throw new Exception(sb.ToString());
            }
            this.assembly = result.CompiledAssembly;
        }

        #region CreateInstance
        /// <summary>
        /// 获得当前类型实例
        /// </summary>
        /// <returns></returns>
        public object NewClassInstance(string className)
        {
            this.ClassName = className;//确定要创建的类
            // The lookup ignores case and throws when no such type exists, so a mistyped class
            // name fails here and does not return null.
            this.type = assembly.GetType(_nameSpace + "." + className, true, true);
            this.assemblyInstance = Activator.CreateInstance(type);
            return assemblyInstance;
        }
        #endregion
        /// <summary>
        /// 调用WebService中的方法
        /// </summary>
        /// <param name="methodname">方法名</param>
        /// <param name="args">参数</param>
        /// <returns>WebService中方法的返回结果</returns>
        public object InVokeMethod(string methodname, params object[] args)
        {
            // The proxy instance is created lazily on the first call from the current ClassName.
            if (assemblyInstance == null || this.type == null)
            {
                NewClassInstance(ClassName);//实例化最初自定义webService的字符串
            }
            // GetMethod returns null for an unknown name, and the following Invoke then throws; an
            // overloaded name makes GetMethod throw AmbiguousMatchException.
            MethodInfo methodinfo = type.GetMethod(methodname);
            return methodinfo.Invoke(assemblyInstance, args);
        }
        #endregion


    }
}

// Stand-in for DynamicCode.CShap (outside library, not served): compiles the given C# source with
// the framework's CodeDom compiler (mcs under Mono), creates the named class and calls its main
// method with the given arguments. Compiler errors and a thrown exception come back as text lines.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.CSharp;

namespace DynamicCode
{
    public class CShap
    {
        private static readonly Dictionary<string, Assembly> compiled = new Dictionary<string, Assembly>();

        /// <summary>
        /// Compiles code (once per distinct source), creates className ("Namespace.Class") and calls
        /// its method mainMethod with args. Messages (compiler errors, exceptions) are added to
        /// messages, which is created when null and stays null when all went well.
        /// </summary>
        public static bool ExecuteCodeBlock(string className, string mainMethod, string code, ref IList<string> messages, params object[] args)
        {
            Assembly assembly;
            lock (compiled)
            {
                if (!compiled.TryGetValue(code ?? "", out assembly))
                {
                    assembly = Compile(code ?? "", ref messages);
                    if (assembly == null)
                    {
                        return false;
                    }
                    compiled[code ?? ""] = assembly;
                }
            }

            try
            {
                Type type = assembly.GetType(className, false);
                if (type == null)
                {
                    AddMessage(ref messages, "类 " + className + " 不存在");
                    return false;
                }
                MethodInfo method = type.GetMethod(mainMethod, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (method == null)
                {
                    AddMessage(ref messages, "方法 " + mainMethod + " 不存在");
                    return false;
                }
                object instance = method.IsStatic ? null : Activator.CreateInstance(type);
                object[] callArgs = method.GetParameters().Length == 0 ? null : args;
                method.Invoke(instance, callArgs);
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                AddMessage(ref messages, inner.Message);
                return false;
            }
        }

        private static Assembly Compile(string code, ref IList<string> messages)
        {
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.GenerateExecutable = false;
            // The code may use every assembly that the running program has loaded.
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    if (!loaded.IsDynamic && !string.IsNullOrEmpty(loaded.Location) && !parameters.ReferencedAssemblies.Contains(loaded.Location))
                    {
                        parameters.ReferencedAssemblies.Add(loaded.Location);
                    }
                }
                catch (NotSupportedException)
                {
                }
            }

            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, code);
                if (results.Errors.HasErrors)
                {
                    foreach (CompilerError error in results.Errors)
                    {
                        if (!error.IsWarning)
                        {
                            AddMessage(ref messages, "(" + error.Line + "," + error.Column + ") " + error.ErrorNumber + ": " + error.ErrorText);
                        }
                    }
                    return null;
                }
                return results.CompiledAssembly;
            }
        }

        private static void AddMessage(ref IList<string> messages, string message)
        {
            if (messages == null)
            {
                messages = new List<string>();
            }
            messages.Add(message);
        }
    }
}

// Stands in for the CS-Script library's evaluator (CSScriptLibrary.CSScript.Evaluator.LoadCode<T>):
// it compiles the code with the framework's C# compiler (CodeDom) against the loaded assemblies.
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    public static class CSScript
    {
        public static CodeDomEvaluator Evaluator { get; } = new CodeDomEvaluator();
    }

    public class CodeDomEvaluator
    {
        /// <summary>
        /// Compiles the code and returns an instance of its first public class as a T; a class that
        /// does not implement T is reached through a proxy that calls its members of the same names.
        /// </summary>
        public T LoadCode<T>(string code)
        {
            CompilerParameters options = new CompilerParameters { GenerateInMemory = true };
            options.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.Location != "")
                .GroupBy(a => a.GetName().Name).Select(g => g.First().Location).ToArray());
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, code);
            if (results.Errors.HasErrors)
                throw new InvalidOperationException(string.Join("\n", results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning)));
            object instance = Activator.CreateInstance(results.CompiledAssembly.GetExportedTypes().First(t => t.IsClass));
            return instance is T t ? t : (T)new ForwardingProxy(typeof(T), instance).GetTransparentProxy();
        }

        private class ForwardingProxy : RealProxy
        {
            private readonly object _target;

            public ForwardingProxy(Type type, object target) : base(type) { _target = target; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                MethodInfo method = _target.GetType().GetMethod(call.MethodName, (Type[])call.MethodSignature);
                try
                {
                    return new ReturnMessage(method.Invoke(_target, call.Args), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    return new ReturnMessage(ex.InnerException, call);
                }
            }
        }
    }
}

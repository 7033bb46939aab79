using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.Tests.OnlineSharing
{
    /// <summary>
    /// A core service as the shell has it, but with some members answered otherwise: a member
    /// named in Answers returns that value, every other call goes to the real service. Install
    /// puts it in CoreServices in place of the real one (the ShellState of the test puts the
    /// real one back).
    /// </summary>
    internal sealed class ServiceOverride<T> : RealProxy
    {
        private readonly T m_real;

        public ServiceOverride(T real) : base(typeof(T))
        {
            m_real = real;
        }

        public Dictionary<string, object> Answers { get; } = new Dictionary<string, object>();

        public T Install(string coreServicesProperty)
        {
            var proxy = (T)GetTransparentProxy();
            typeof(CoreServices).GetProperty(coreServicesProperty, BindingFlags.Static | BindingFlags.Public).GetSetMethod(true).Invoke(null, new object[] { proxy });
            return proxy;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            if (Answers.TryGetValue(method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name, out object answer))
            {
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
            try
            {
                object[] args = call.Args;
                object result = method.Invoke(m_real, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace GALMETRA.Tests.ModuleFakes
{
    /// <summary>
    /// A recording stand-in for a core service interface the shell would supply (the project
    /// service, the service collection): each call is logged by method name; a handler set for a
    /// name answers it, other calls return null/zero, or a further fake for an interface result.
    /// </summary>
    public class ServiceFake<T> : RealProxy
    {
        public readonly Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        public ServiceFake() : base(typeof(T)) { }

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            Calls.Add(new KeyValuePair<string, object[]>(method.Name, call.Args));
            object result = null;
            if (Handlers.TryGetValue(method.Name, out var handler))
                result = handler(call.Args);
            else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            else if (method.ReturnType.IsInterface)
                { var fake = Activator.CreateInstance(typeof(ServiceFake<>).MakeGenericType(method.ReturnType)); result = fake.GetType().GetProperty("Object").GetValue(fake); }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }

        public int Count(string name) => Calls.FindAll(c => c.Key == name).Count;
    }
}

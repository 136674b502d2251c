// Stand-in for COM+ (System.EnterpriseServices): COM+ can't be had here, and Mono's version
// neither delivers loosely coupled events nor implements the Shared Property Manager.
// It declares only what the project's serviced components use.
using System.Reflection;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace System.EnterpriseServices
{
    /// <summary>
    /// Base of the serviced components. Created like any object, except an [EventClass]
    /// component, which yields an event object that delivers its calls to the subscribers.
    /// </summary>
    [ServicedComponentProxy]
    public abstract class ServicedComponent : ContextBoundObject
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ServicedComponentProxyAttribute : ProxyAttribute
    {
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            if (serverType.IsDefined(typeof(EventClassAttribute), false))
                return (MarshalByRefObject)new EventClassProxy(serverType).GetTransparentProxy();
            return base.CreateInstance(serverType);
        }
    }

    /// <summary>
    /// The event object: each call goes to a new instance of every other ServicedComponent of the
    /// event class's assembly that implements the called interface (the catalogue of subscriptions).
    /// </summary>
    internal sealed class EventClassProxy : RealProxy
    {
        private readonly Type eventClass;

        public EventClassProxy(Type eventClass) : base(eventClass)
        {
            this.eventClass = eventClass;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IConstructionCallMessage construction = msg as IConstructionCallMessage;
            if (construction != null)
                return new ConstructionReturn(GetTransparentProxy(), construction);

            IMethodCallMessage call = (IMethodCallMessage)msg;
            Type[] parameterTypes = (Type[])call.MethodSignature;
            foreach (Type contract in eventClass.GetInterfaces())
            {
                MethodInfo method = contract.GetMethod(call.MethodName, parameterTypes);
                if (method == null)
                    continue;
                foreach (Type subscriber in eventClass.Assembly.GetTypes())
                {
                    if (subscriber != eventClass && !subscriber.IsAbstract &&
                        typeof(ServicedComponent).IsAssignableFrom(subscriber) &&
                        contract.IsAssignableFrom(subscriber))
                    {
                        InterfaceMapping map = subscriber.GetInterfaceMap(contract);
                        MethodInfo target = map.TargetMethods[Array.IndexOf(map.InterfaceMethods, method)];
                        target.Invoke(Activator.CreateInstance(subscriber), call.Args);
                    }
                }
            }
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// Answers the event object's construction call with the object itself (Mono does not
    /// implement RealProxy.InitializeServerObject).
    /// </summary>
    internal sealed class ConstructionReturn : IConstructionReturnMessage
    {
        private readonly object proxy;
        private readonly IConstructionCallMessage call;

        public ConstructionReturn(object proxy, IConstructionCallMessage call)
        {
            this.proxy = proxy;
            this.call = call;
        }

        public Collections.IDictionary Properties { get { return new Collections.Hashtable(); } }
        public string Uri { get { return null; } }
        public string MethodName { get { return call.MethodName; } }
        public string TypeName { get { return call.TypeName; } }
        public object MethodSignature { get { return call.MethodSignature; } }
        public int ArgCount { get { return 0; } }
        public object GetArg(int argNum) { return null; }
        public string GetArgName(int index) { return null; }
        public object[] Args { get { return new object[0]; } }
        public bool HasVarArgs { get { return false; } }
        public LogicalCallContext LogicalCallContext { get { return call.LogicalCallContext; } }
        public MethodBase MethodBase { get { return null; } }
        public int OutArgCount { get { return 0; } }
        public object GetOutArg(int argNum) { return null; }
        public string GetOutArgName(int index) { return null; }
        public object[] OutArgs { get { return new object[0]; } }
        public Exception Exception { get { return null; } }
        public object ReturnValue { get { return proxy; } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EventClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class InterfaceQueuingAttribute : Attribute
    {
    }
}

// Stand-in for Visual Studio (not the real host): hands out an EnvDTE interface whose calls go to the method of the
// same name on a plain model object ("get_Name" for a property). A member the model lacks throws NotImplementedException.
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace SyleTec.Stubs.VisualStudio
{
    public sealed class AutomationProxy : RealProxy
    {
        private readonly object model;

        private AutomationProxy(Type aInterface, object aModel) : base(aInterface)
        {
            model = aModel;
        }

        public static T Create<T>(object aModel)
        {
            return (T)new AutomationProxy(typeof(T), aModel).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage aMessage)
        {
            var call = (IMethodCallMessage)aMessage;
            MethodInfo method = model.GetType().GetMethod(call.MethodName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
                return new ReturnMessage(new NotImplementedException(call.MethodName + " is not part of the Visual Studio stand-in"), call);
            try
            {
                return new ReturnMessage(method.Invoke(model, call.Args), null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }
}

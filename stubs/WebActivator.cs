// Stand-in for WebActivator, which no registry serves: runs the assembly's
// PreApplicationStartMethod at pre-start and its ApplicationShutdownMethod at shutdown.
using System;
using System.Reflection;
using System.Web;

[assembly: PreApplicationStartMethod(typeof(WebActivator.ActivationManager), "Run")]

namespace WebActivator
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Method = type.GetMethod(methodName);
        }

        public MethodInfo Method { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ApplicationShutdownMethodAttribute : Attribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName)
        {
            Method = type.GetMethod(methodName);
        }

        public MethodInfo Method { get; private set; }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Assembly assembly = typeof(ActivationManager).Assembly;
            assembly.GetCustomAttribute<PreApplicationStartMethodAttribute>().Method.Invoke(null, null);
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
                assembly.GetCustomAttribute<ApplicationShutdownMethodAttribute>().Method.Invoke(null, null);
        }
    }
}

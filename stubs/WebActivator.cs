// Stand-in for WebActivator (no registry serves it): runs the start and shutdown methods.
using System;
using System.Reflection;
using System.Web;

[assembly: PreApplicationStartMethod(typeof(WebActivator.ActivationManager), "Run")]

namespace WebActivator
{
    public class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Method = type.GetMethod(methodName);
        }

        public MethodInfo Method { get; private set; }
    }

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
            // Reads one start attribute from this assembly only, whereas WebActivator scans every
            // bin assembly for such attributes.
            assembly.GetCustomAttribute<PreApplicationStartMethodAttribute>().Method.Invoke(null, null);
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
                assembly.GetCustomAttribute<ApplicationShutdownMethodAttribute>().Method.Invoke(null, null);
        }
    }
}

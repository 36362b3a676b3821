// Stand-in for the parts of Windows' COM runtime that Mono lacks: activation (CoCreateInstance)
// and the event wiring the runtime does when a program adds a handler to a COM object's event.
namespace Stubs
{
    using System;
    using System.Runtime.InteropServices;

    public static class ComRuntime
    {
        /// <summary>
        /// In place of CoCreateInstance: hands the stand-in to the program as a COM object of the
        /// coclass that the coclass interface T names, as `new T()` would on Windows.
        /// </summary>
        public static T CreateInstance<T>(object standIn)
        {
            var coclass = (CoClassAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(CoClassAttribute));
            return (T)AsComObject(standIn, coclass.CoClass);
        }

        /// <summary>
        /// In place of what the runtime does on `+=`: the event provider named by the
        /// ComEventInterface attribute of T, made over the stand-in, which is its connection
        /// point container.
        /// </summary>
        public static T EventsOf<T>(object standIn)
        {
            var events = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            return (T)Activator.CreateInstance(events.EventProvider, standIn);
        }

        internal static object AsComObject(object target, Type type)
        {
            IntPtr unknown = Marshal.GetIUnknownForObject(target);
            try
            {
                return Marshal.GetTypedObjectForIUnknown(unknown, type);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }
}

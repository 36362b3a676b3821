// Stand-in for a COM connection point: the control's end of an event interface, which keeps the
// advised sinks and calls them when the control raises an event.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;

    public sealed class ConnectionPoint : IConnectionPoint
    {
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int lastCookie;

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = ++lastCookie;
                sinks.Add(pdwCookie, pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
            {
                sinks.Remove(dwCookie);
            }
        }

        /// <summary>
        /// Calls the event on every sink advised now, in the order they were advised.
        /// </summary>
        public void Raise<TEvents>(Action<TEvents> raise)
        {
            object[] now;
            lock (sinks)
            {
                now = sinks.Values.ToArray();
            }
            foreach (TEvents sink in now)
            {
                raise(sink);
            }
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            throw new NotImplementedException();
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}

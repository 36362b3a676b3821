// Stand-in for what the two native ActiveX controls share: the connection point container that
// serves their event interface, and the right-to-left queries.
namespace Stubs
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public abstract class ControlStandIn : IConnectionPointContainer
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private const int DT_RTLREADING = 0x20000;
        private readonly Guid eventInterface;
        protected readonly ConnectionPoint Events = new ConnectionPoint();

        protected ControlStandIn(Type eventInterface)
        {
            this.eventInterface = eventInterface.GUID;
        }

        /// <summary>
        /// The point goes out as a COM object, as a native control's would: the event providers
        /// release it with Marshal.ReleaseComObject when their last handler goes.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != eventInterface)
            {
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            }
            ppCP = (IConnectionPoint)ComRuntime.AsComObject(Events, Type.GetType("System.__ComObject"));
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public int DrawTextBiDiModeFlagsReadingOnly()
        {
            return IsRightToLeft() ? DT_RTLREADING : 0;
        }

        public void InitiateAction()
        {
            // A native control updates its actions here; the stand-in has none to update.
        }

        public bool IsRightToLeft()
        {
            return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
        }

        public bool UseRightToLeftReading()
        {
            return IsRightToLeft();
        }

        public bool UseRightToLeftScrollBar()
        {
            return IsRightToLeft();
        }
    }
}

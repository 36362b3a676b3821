/*
 * Provides the sink objects that a COM connection point calls back. The COM source invokes the
 * ITellTailXEvents methods on each advised sink, and each method forwards to its delegate only
 * when that delegate is set. The provider sets just one delegate and the cookie on each sink.
 */
namespace TellTailXControl1
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComVisible(false) keeps these handler delegate types out of the COM view.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITellTailXEvents_OnWriteUserStringEventHandler();

    [ComVisible(false)]
    public delegate void ITellTailXEvents_OnReadUserStringEventHandler();

    [ComVisible(false)]
    public delegate void ITellTailXEvents_OnSecondaryInstanceEventHandler();

    /// <summary>
    /// FHidden hides the class in the type library, and ClassInterfaceType.None makes COM see only
    /// ITellTailXEvents, the interface the source calls.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class ITellTailXEvents_SinkHelper : ITellTailXEvents
    {
        /// <summary>
        /// Cookie returned by Advise, which the provider passes to Unadvise; it stays 0 until the
        /// provider sets it.
        /// </summary>
        public int m_dwCookie;
        public ITellTailXEvents_OnWriteUserStringEventHandler m_OnWriteUserStringDelegate;
        public ITellTailXEvents_OnReadUserStringEventHandler m_OnReadUserStringDelegate;
        public ITellTailXEvents_OnSecondaryInstanceEventHandler m_OnSecondaryInstanceDelegate;
        public ITellTailXEvents_OnMapFileFailureEventHandler m_OnMapFileFailureDelegate;
        public ITellTailXEvents_OnMutexFailureEventHandler m_OnMutexFailureDelegate;

        public void OnSecondaryInstance()
        {
            // A sink holds only one delegate, so calls for the other event kinds reach it and do
            // nothing.
            if (m_OnSecondaryInstanceDelegate != null)
            {
                m_OnSecondaryInstanceDelegate.Invoke();
            }
        }

        public void OnMapFileFailure()
        {
            if (m_OnMapFileFailureDelegate != null)
            {
                m_OnMapFileFailureDelegate.Invoke();
            }
        }

        public void OnMutexFailure()
        {
            if (m_OnMutexFailureDelegate != null)
            {
                m_OnMutexFailureDelegate.Invoke();
            }
        }

        public void OnWriteUserString()
        {
            if (m_OnWriteUserStringDelegate != null)
            {
                m_OnWriteUserStringDelegate.Invoke();
            }
        }

        public void OnReadUserString()
        {
            if (m_OnReadUserStringDelegate != null)
            {
                m_OnReadUserStringDelegate.Invoke();
            }
        }

        /// <summary>
        /// Being internal, only this assembly can create sinks; each one starts with a zero cookie
        /// and no delegates.
        /// </summary>
        internal ITellTailXEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnSecondaryInstanceDelegate = null;
            m_OnMapFileFailureDelegate = null;
            m_OnMutexFailureDelegate = null;
            m_OnWriteUserStringDelegate = null;
            m_OnReadUserStringDelegate = null;
        }
    }
}

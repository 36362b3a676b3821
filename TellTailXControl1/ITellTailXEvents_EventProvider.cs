/*
 * Bridges events from a COM object to .NET delegates through the COM connection-point mechanism.
 * The constructor stores the object as an IConnectionPointContainer, and the first add_ call looks
 * up the connection point for ITellTailXEvents. Each add_ call then creates a separate
 * ITellTailXEvents_SinkHelper carrying one delegate, advises it, and records it in a shared list.
 * Each remove_ call finds the first matching sink, unadvises it, and releases the connection point
 * once the list empties, so the next add_ reconnects. All add_ and remove_ methods lock on the
 * instance, because they share the connection point, the list and the cookies.
 */
namespace TellTailXControl1
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class ITellTailXEvents_EventProvider : ITellTailXEvents_Event, IDisposable
    {
        /// <summary>
        /// Source of the connection point, set once by the constructor and read again by Init on
        /// every reconnect.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer = null;
        /// <summary>
        /// Holds one sink helper per subscribed handler, in subscription order; it is null before
        /// the first add_ and again after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers = null;
        /// <summary>
        /// Null means not connected; the add_ methods use this null check to decide whether to call
        /// Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint = null;

        /// <summary>
        /// Asks the container for the connection point whose IID is the GUID of ITellTailXEvents,
        /// then starts a fresh, empty sink list; it is only called under the lock while
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            Guid riid = typeof(ITellTailXEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out this.m_ConnectionPoint);
            this.m_aEventSinkHelpers = new ArrayList();
        }


        public void add_OnSecondaryInstance(ITellTailXEvents_OnSecondaryInstanceEventHandler value)
        {
            // Locking on the instance serializes every add_ and remove_ against each other, so
            // Init, Advise, list changes and the final release never interleave.
            Monitor.Enter(this);
            try
            {
                // Connects lazily, either on the first subscription or after a remove_ has
                // released the connection point.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                // Each handler gets its own sink and its own Advise, so the source calls every
                // advised sink for each event and each sink forwards only the delegate set on it.
                ITellTailXEvents_SinkHelper pSink = new ITellTailXEvents_SinkHelper();
                int pdwCookie;

                // If Advise throws, the sink is never added to the list and the finally block
                // still releases the lock.
                m_ConnectionPoint.Advise(pSink, out pdwCookie);

                // The cookie identifies this sink to the connection point, and the remove_ methods
                // pass it to Unadvise.
                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnSecondaryInstanceDelegate = value;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_OnSecondaryInstance(ITellTailXEvents_OnSecondaryInstanceEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means nothing is subscribed, so removing is a no-op; removing a
                // handler that was never added is a no-op too.
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    // Takes the first sink in subscription order whose delegate equals value;
                    // delegate equality compares target and method, so a new delegate over the
                    // same method and object matches, and a handler added twice needs two removes.
                    for (int index = 0; index < count; index++)
                    {
                        ITellTailXEvents_SinkHelper helper = (ITellTailXEvents_SinkHelper) m_aEventSinkHelpers[index];
                        // Sinks created for the other event kinds leave this field null and are
                        // skipped.
                        if (helper.m_OnSecondaryInstanceDelegate != null)
                        {
                            if (helper.m_OnSecondaryInstanceDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt, so 1 means the list has just
                                // become empty; with two sinks count is 2 and the connection stays
                                // open.
                                if (count == 1)
                                {
                                    // Releases the runtime wrapper of the connection point; the
                                    // next add_ finds m_ConnectionPoint null and runs Init again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after one removal; the indices have shifted and count is
                                // now stale.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnSecondaryInstance, but the new sink carries only the
        /// OnMapFileFailure delegate.
        /// </summary>
        public void add_OnMapFileFailure(ITellTailXEvents_OnMapFileFailureEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                ITellTailXEvents_SinkHelper pSink = new ITellTailXEvents_SinkHelper();
                int pdwCookie;

                m_ConnectionPoint.Advise(pSink, out pdwCookie);

                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnMapFileFailureDelegate = value;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnSecondaryInstance, matching on the OnMapFileFailure delegate
        /// field.
        /// </summary>
        public void remove_OnMapFileFailure(ITellTailXEvents_OnMapFileFailureEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITellTailXEvents_SinkHelper helper = (ITellTailXEvents_SinkHelper) m_aEventSinkHelpers[index];
                        if (helper.m_OnMapFileFailureDelegate != null)
                        {
                            if (helper.m_OnMapFileFailureDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnSecondaryInstance, but the new sink carries only the OnMutexFailure
        /// delegate.
        /// </summary>
        public void add_OnMutexFailure(ITellTailXEvents_OnMutexFailureEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                ITellTailXEvents_SinkHelper pSink = new ITellTailXEvents_SinkHelper();
                int pdwCookie;

                m_ConnectionPoint.Advise(pSink, out pdwCookie);

                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnMutexFailureDelegate = value;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnSecondaryInstance, matching on the OnMutexFailure delegate field.
        /// </summary>
        public void remove_OnMutexFailure(ITellTailXEvents_OnMutexFailureEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITellTailXEvents_SinkHelper helper = (ITellTailXEvents_SinkHelper) m_aEventSinkHelpers[index];
                        if (helper.m_OnMutexFailureDelegate != null)
                        {
                            if (helper.m_OnMutexFailureDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnSecondaryInstance, but the new sink carries only the
        /// OnWriteUserString delegate.
        /// </summary>
        public void add_OnWriteUserString(ITellTailXEvents_OnWriteUserStringEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                ITellTailXEvents_SinkHelper pSink = new ITellTailXEvents_SinkHelper();
                int pdwCookie;

                m_ConnectionPoint.Advise(pSink, out pdwCookie);

                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnWriteUserStringDelegate = value;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnSecondaryInstance, matching on the OnWriteUserString delegate
        /// field.
        /// </summary>
        public void remove_OnWriteUserString(ITellTailXEvents_OnWriteUserStringEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITellTailXEvents_SinkHelper helper = (ITellTailXEvents_SinkHelper) m_aEventSinkHelpers[index];
                        if (helper.m_OnWriteUserStringDelegate != null)
                        {
                            if (helper.m_OnWriteUserStringDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnSecondaryInstance, but the new sink carries only the
        /// OnReadUserString delegate.
        /// </summary>
        public void add_OnReadUserString(ITellTailXEvents_OnReadUserStringEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                ITellTailXEvents_SinkHelper pSink = new ITellTailXEvents_SinkHelper();
                int pdwCookie;

                m_ConnectionPoint.Advise(pSink, out pdwCookie);

                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnReadUserStringDelegate = value;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnSecondaryInstance, matching on the OnReadUserString delegate
        /// field.
        /// </summary>
        public void remove_OnReadUserString(ITellTailXEvents_OnReadUserStringEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITellTailXEvents_SinkHelper helper = (ITellTailXEvents_SinkHelper) m_aEventSinkHelpers[index];
                        if (helper.m_OnReadUserStringDelegate != null)
                        {
                            if (helper.m_OnReadUserStringDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public ITellTailXEvents_EventProvider(object pContainer)
        {
            // The cast throws InvalidCastException for an object that is not a connection-point
            // container; no connection is made here, only at the first add_.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pContainer;
        }

        public void Dispose()
        {
            // Invokes Finalize on this instance through reflection, where the call dispatches
            // virtually to the most-derived override, then suppresses finalization so the
            // collector does not run it a second time.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Implements each of the five events of ITellTailXEvents_Event explicitly and passes every handler
 * that is added or removed to the provider's add_ or remove_ method of the same name. Because the
 * implementations are explicit, a handler can be attached only through a reference typed as
 * ITellTailXEvents_Event. The example gets such a reference from ComRuntime.EventsOf, which builds
 * this provider over the control.
 */
namespace TellTailXControl1
{
    /// <summary>
    /// The interface events, each served by the provider's own add_ and remove_ methods.
    /// </summary>
    internal sealed partial class ITellTailXEvents_EventProvider
    {
        event ITellTailXEvents_OnSecondaryInstanceEventHandler ITellTailXEvents_Event.OnSecondaryInstance
        {
            add { add_OnSecondaryInstance(value); }
            remove { remove_OnSecondaryInstance(value); }
        }

        event ITellTailXEvents_OnMapFileFailureEventHandler ITellTailXEvents_Event.OnMapFileFailure
        {
            add { add_OnMapFileFailure(value); }
            remove { remove_OnMapFileFailure(value); }
        }

        event ITellTailXEvents_OnMutexFailureEventHandler ITellTailXEvents_Event.OnMutexFailure
        {
            add { add_OnMutexFailure(value); }
            remove { remove_OnMutexFailure(value); }
        }

        event ITellTailXEvents_OnWriteUserStringEventHandler ITellTailXEvents_Event.OnWriteUserString
        {
            add { add_OnWriteUserString(value); }
            remove { remove_OnWriteUserString(value); }
        }

        event ITellTailXEvents_OnReadUserStringEventHandler ITellTailXEvents_Event.OnReadUserString
        {
            add { add_OnReadUserString(value); }
            remove { remove_OnReadUserString(value); }
        }
    }
}

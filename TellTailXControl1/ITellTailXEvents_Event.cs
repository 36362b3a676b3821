namespace TellTailXControl1
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed view of the ITellTailXEvents source interface. The runtime serves its events through
    /// ITellTailXEvents_EventProvider, which advises one sink per handler.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(ITellTailXEvents), typeof(ITellTailXEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ITellTailXEvents_Event
    {
        event ITellTailXEvents_OnSecondaryInstanceEventHandler OnSecondaryInstance;
        event ITellTailXEvents_OnMapFileFailureEventHandler OnMapFileFailure;
        event ITellTailXEvents_OnMutexFailureEventHandler OnMutexFailure;
        event ITellTailXEvents_OnWriteUserStringEventHandler OnWriteUserString;
        event ITellTailXEvents_OnReadUserStringEventHandler OnReadUserString;
    }
}

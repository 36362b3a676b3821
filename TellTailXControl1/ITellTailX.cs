/*
 * Declares the managed view of a COM control. It has a dual interface for calling the control's
 * methods and properties, a dispatch-only interface whose methods the control calls to raise
 * events, and a creatable class whose extern members the runtime binds to the COM object. Calls on
 * TellTailXClass go to the control by vtable slot or DispId, and nothing declared here keeps state
 * of its own. The class's five events use parameterless delegates declared here and next to the
 * sink helper. Their handlers reach the control through ITellTailXEvents_EventProvider, which
 * advises one ITellTailXEvents_SinkHelper per handler on the event connection point.
 */
namespace TellTailXControl1
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This delegate takes no arguments, to match OnMapFileFailure on the event interface.
    /// ComVisible(false) keeps it out of any type library exported for COM clients.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITellTailXEvents_OnMapFileFailureEventHandler();

    /// <summary>
    /// This matches the parameterless OnMutexFailure event. A sink helper stores at most one of
    /// these in its m_OnMutexFailureDelegate field.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITellTailXEvents_OnMutexFailureEventHandler();

    /// <summary>
    /// Dual interface: callers reach members through the vtable in declaration order and through
    /// IDispatch by DispId. Reordering members or changing an id breaks calls into the control.
    /// </summary>
    [ComImport, Guid("439EEAAF-24BC-400C-87AC-5FF115F41129"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual)]
    public interface ITellTailX
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from the control is turned into a managed
        /// exception instead of being returned, so each call on this interface can throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Paint();
        /// <summary>
        /// bool on this COM interface marshals as VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        bool Execute();
        /// <summary>
        /// The uint return keeps every 32-bit value non-negative. For example, a result of
        /// 0x80000000 reads as 2147483648 rather than as a negative int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        uint GetErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        bool InMainInstance();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        bool CopyData();
        /// <summary>
        /// Each BSTR result becomes a managed string, and a null BSTR arrives as null.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCommandTail();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWorkingDir();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSecondaryExe();
        /// <summary>
        /// GetUserString and SetUserString are methods with their own ids, 9 and 10. They are
        /// separate dispatch members from the UserString property, which has id 16.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserString();
        /// <summary>
        /// The string is passed to the control as a BSTR; null is passed as a null BSTR.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserString([In, MarshalAs(UnmanagedType.BStr)] string NewString);
        /// <summary>
        /// Like Paint and InitiateAction, this returns nothing. Any failure reported by the control
        /// arrives only as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        void Reset();
        /// <summary>
        /// DispIds skip from 11 to 0x15 (21). Each id must match the one the control assigns.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int DrawTextBiDiModeFlagsReadingOnly();
        /// <summary>
        /// Ids 0x15 to 0x17 are 21 to 23. The property ids below skip them, so methods and
        /// properties share one id space without clashing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        void InitiateAction();
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool IsRightToLeft();
        /// <summary>
        /// The ids jump from 0x17 to 0x1a, which is 23 to 26. No member of this interface uses 24
        /// or 25.
        /// </summary>
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool UseRightToLeftReading();
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool UseRightToLeftScrollBar();
        /// <summary>
        /// Properties follow the methods, so the methods above keep their vtable slots. Each
        /// DispId is the one AxTellTailX forwards by.
        /// </summary>
        [DispId(12)]
        string MapFileName
        {
            // The getter and the setter each take their own vtable slot, getter first. Swapping
            // them moves every later slot.
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            // The string is passed as an in-only BSTR. Nothing the control does to it is copied
            // back into the caller's string.
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(13)]
        bool RestoreMainInstance
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            // The bool travels as VARIANT_BOOL here too, so true and false map to -1 and 0 on the
            // COM side.
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(14)]
        string MutexName
        {
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// This is a signed 32-bit value, so any int from -2147483648 to 2147483647 reaches the
        /// control unchanged.
        /// </summary>
        [DispId(15)]
        int MutexTimeOut
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// This property has id 16. The methods GetUserString and SetUserString have ids 9 and 10,
        /// so the two routes are separate dispatch members.
        /// </summary>
        [DispId(16)]
        string UserString
        {
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(17)]
        bool AutoKill
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(18)]
        bool DoubleBuffered
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// The property has only a getter, so it takes a single vtable slot, and assigning to it
        /// from C# does not compile.
        /// </summary>
        [DispId(19)]
        int VisibleDockClientCount
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        /// <summary>
        /// Ids 28 and 29 follow 19 because 21 to 23 and 26 to 27 belong to methods above. 20, 24
        /// and 25 are unused.
        /// </summary>
        [DispId(28)]
        bool Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// The value is a 16-bit short, so only values from -32768 to 32767 can be set.
        /// </summary>
        [DispId(29)]
        short Cursor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// -514 is the standard OLE stock-property id DISPID_ENABLED, not one of the control's own
        /// sequence.
        /// </summary>
        [DispId(-514)]
        bool Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
    }

    /// <summary>
    /// Dispatch-only source interface. The control fires these through IDispatch by DispId, so the
    /// ids, not member order, tie each call to a sink method.
    /// </summary>
    [ComImport, Guid("15E2BE61-1B26-47F3-A7F4-C0D8C6EB48EE"), TypeLibType(TypeLibTypeFlags.FOleAutomation), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITellTailXEvents
    {
        /// <summary>
        /// On ITellTailXEvents_SinkHelper, the method with this name forwards to its stored
        /// OnSecondaryInstance delegate when that delegate is set.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnSecondaryInstance();
        /// <summary>
        /// This event has no parameters, like every event here, so a handler learns only that the
        /// event fired.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnMapFileFailure();
        /// <summary>
        /// Its DispId is 3. The sink's OnMutexFailure method answers to that id, whatever its
        /// position in the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnMutexFailure();
        /// <summary>
        /// No string comes with the event. A handler that needs the value must read it from the
        /// control, for instance through UserString or GetUserString.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnWriteUserString();
        /// <summary>
        /// This pairs with OnWriteUserString and also has no arguments, so any exchange of the user
        /// string goes through the control's members.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnReadUserString();
    }

    /// <summary>
    /// Creatable, licensed control class. ComSourceInterfaces names the event interface; the
    /// entries are separated by a null and the list ends with two nulls.
    /// </summary>
    [ComImport, Guid("E902B86B-3432-4A44-942B-764480C24282"), ComSourceInterfaces("TellTailXControl1.ITellTailXEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None)]
    public class TellTailXClass : ITellTailX, TellTailX, ITellTailXEvents_Event
    {
        /// <summary>
        /// These externs are bound to the COM object at run time. Their DispIds must agree with
        /// ITellTailX above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void Paint();
        /// <summary>
        /// Execute's bool comes back as VARIANT_BOOL. Its extern binding needs the same DispId, 2,
        /// that ITellTailX gives it.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Execute();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern uint GetErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern bool InMainInstance();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern bool CopyData();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCommandTail();
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetWorkingDir();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSecondaryExe();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserString();
        /// <summary>
        /// The parameter is in-only. The control receives a BSTR copy of NewString, and a null
        /// string reaches it as a null BSTR.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetUserString([In, MarshalAs(UnmanagedType.BStr)] string NewString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        public virtual extern void Reset();
        /// <summary>
        /// This id, 0x15, must stay equal to the interface's. Dispatch callers that look up members
        /// by id would otherwise reach another member.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int DrawTextBiDiModeFlagsReadingOnly();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        public virtual extern void InitiateAction();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        public virtual extern bool IsRightToLeft();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        public virtual extern bool UseRightToLeftReading();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        public virtual extern bool UseRightToLeftScrollBar();
        /// <summary>
        /// The property externs repeat the interface's ids 12 to 19, 28, 29 and -514, each with the
        /// same BSTR or VARIANT_BOOL marshaling.
        /// </summary>
        [DispId(12)]
        public virtual extern string MapFileName
        {
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(13)]
        public virtual extern bool RestoreMainInstance
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(14)]
        public virtual extern string MutexName
        {
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(15)]
        public virtual extern int MutexTimeOut
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(16)]
        public virtual extern string UserString
        {
            [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(17)]
        public virtual extern bool AutoKill
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(18)]
        public virtual extern bool DoubleBuffered
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// This property is read-only, as on the interface. Declaring a setter here would not match
        /// the control's member.
        /// </summary>
        [DispId(19)]
        public virtual extern int VisibleDockClientCount
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(28)]
        public virtual extern bool Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        [DispId(29)]
        public virtual extern short Cursor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// Enabled keeps the stock id -514 on the class as well, so dispatch callers reach the same
        /// member by either route.
        /// </summary>
        [DispId(-514)]
        public virtual extern bool Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        /// <summary>
        /// Each handler added here gets its own sink helper and Advise cookie from the provider's
        /// add_ method, so adding the same handler twice makes two connections.
        /// </summary>
        public virtual extern event ITellTailXEvents_OnSecondaryInstanceEventHandler OnSecondaryInstance;
        /// <summary>
        /// Removing a handler drops only the first matching sink. The last removal for any of the
        /// five events releases the shared connection point.
        /// </summary>
        public virtual extern event ITellTailXEvents_OnMapFileFailureEventHandler OnMapFileFailure;
        /// <summary>
        /// All five events share one lock in the provider, so adding and removing on different
        /// events run one at a time.
        /// </summary>
        public virtual extern event ITellTailXEvents_OnMutexFailureEventHandler OnMutexFailure;
        /// <summary>
        /// The handler runs on whatever thread the control uses to call the sink helper's
        /// OnWriteUserString.
        /// </summary>
        public virtual extern event ITellTailXEvents_OnWriteUserStringEventHandler OnWriteUserString;
        /// <summary>
        /// This is the last of the five events that ITellTailXEvents_SinkHelper dispatches. Each
        /// one uses a delegate field of its own.
        /// </summary>
        public virtual extern event ITellTailXEvents_OnReadUserStringEventHandler OnReadUserString;
    }
}

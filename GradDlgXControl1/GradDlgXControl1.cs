/*
 * Declares the managed COM interop surface for a dialog control and bridges its events to .NET
 * delegates. GradDlgXClass and IGradDlgX expose the same dispatch methods with matching DispIds,
 * and the runtime forwards each call to the COM object. Events come back through the
 * IGradDlgXEvents dispinterface. IGradDlgXEvents_EventProvider registers one
 * IGradDlgXEvents_SinkHelper per subscribed delegate on the control's connection point, and each
 * sink relays OnContextHelp to its delegate. The enums give the integer values passed across for
 * directions, styles and message types.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace GradDlgXControl1
{
	/// <summary>
	/// The ComSourceInterfaces string is a null-separated list of source interface names, and the
	/// double null ends that list.
	/// </summary>
	[ComImport, Guid("5509863E-C5F8-4A38-9B8B-BDB773E3EE3E"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("GradDlgXControl1.IGradDlgXEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
	public class GradDlgXClass : IGradDlgX, GradDlgX, IGradDlgXEvents_Event
	{
		/// <summary>
		/// Each extern InternalCall method here has no managed body, so the runtime routes the call
		/// to the COM object. A method's DispId must equal the one on the same member in IGradDlgX.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern int ConfirmDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		public virtual extern int WarnDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		public virtual extern void ErrorDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		public virtual extern void InfoDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
		public virtual extern void CustomDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
		public virtual extern int DrawTextBiDiModeFlagsReadingOnly();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
		public virtual extern void InitiateAction();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
		public virtual extern bool IsRightToLeft();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
		public virtual extern bool UseRightToLeftReading();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(26)]
		public virtual extern bool UseRightToLeftScrollBar();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(35)]
		public virtual extern int Execute([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] int Flags, [In] int HelpCtx);

		public virtual extern event IGradDlgXEvents_OnContextHelpEventHandler OnContextHelp;
	}

	/// <summary>
	/// The control calls back through this interface by DispId, so OnContextHelp must keep DispId
	/// 1.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("9C77F8F0-A784-4386-BC46-55365A45A454"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IGradDlgXEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
		void OnContextHelp([In] int HelpCtx);
	}

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IGradDlgXEvents_SinkHelper : IGradDlgXEvents
	{
		/// <summary>
		/// Holds null from construction until add_OnContextHelp assigns the handler right after
		/// Advise succeeds.
		/// </summary>
		public IGradDlgXEvents_OnContextHelpEventHandler m_OnContextHelpDelegate;

		/// <summary>
		/// Holds the cookie returned by Advise. remove_OnContextHelp passes it to Unadvise to
		/// disconnect exactly this sink.
		/// </summary>
		public int m_dwCookie;

		public void OnContextHelp(int HelpCtx)
		{
			// The null check covers the window between Advise and the delegate assignment in
			// add_OnContextHelp, when the control can already call this sink.
			if (m_OnContextHelpDelegate != null)
			{
				m_OnContextHelpDelegate(HelpCtx);
			}
		}

		internal IGradDlgXEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnContextHelpDelegate = null;
		}
	}

	[ComVisible(false)]
	public delegate void IGradDlgXEvents_OnContextHelpEventHandler([In] int HelpCtx);

	internal sealed partial class IGradDlgXEvents_EventProvider : IGradDlgXEvents_Event, IDisposable
	{
		/// <summary>
		/// Stored by the constructor. Init only reads it, and it is never released here.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one sink per successful add. It is null until the first Init and is set back to
		/// null when the last sink is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			// Looks up the connection point by the IID of the event interface, so the control must
			// offer a connection point for IGradDlgXEvents.
			Guid riid = typeof(IGradDlgXEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out m_ConnectionPoint);
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_OnContextHelp(IGradDlgXEvents_OnContextHelpEventHandler handler)
		{
			// Locking this instance serializes add and remove, so the lazy Init and the list
			// changes do not interleave.
			Monitor.Enter(this);
			try
			{
				// The connection point is null on first use and after the last handler is removed,
				// so Init runs again in both cases.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IGradDlgXEvents_SinkHelper delegateSink = new IGradDlgXEvents_SinkHelper();
				int pdwCookie = 0;
				// A separate sink and cookie is made per handler, so adding the same delegate
				// twice yields two sinks and two callbacks per event.
				m_ConnectionPoint.Advise(delegateSink, out pdwCookie);
				delegateSink.m_dwCookie = pdwCookie;
				delegateSink.m_OnContextHelpDelegate = handler;
				m_aEventSinkHelpers.Add(delegateSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes only the first sink whose delegate equals the handler. If no sink matches,
		/// nothing changes.
		/// </summary>
		public void remove_OnContextHelp(IGradDlgXEvents_OnContextHelpEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int i = 0;
					if (0 < count)
					{
						do
						{
							IGradDlgXEvents_SinkHelper sink = (IGradDlgXEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (sink.m_OnContextHelpDelegate != null && sink.m_OnContextHelpDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(sink.m_dwCookie);
								// count was read before RemoveAt, so count <= 1 means the list is
								// now empty. For example, after two adds, the first remove sees 2
								// and keeps the connection point. The second remove sees 1,
								// releases the connection point and clears the list.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							i++;
						}
						while (i < count);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public IGradDlgXEvents_EventProvider(object pConnectionPointContainer)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pConnectionPointContainer;
		}

		public void Dispose()
		{
			// Calls Finalize through reflection. Because it is a virtual call, the instance's own
			// finalizer runs now, and SuppressFinalize then keeps the GC from running it a second
			// time.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// This is a dual interface, so calls can bind through the vtable or through IDispatch by the
	/// DispIds below.
	/// </summary>
	[ComImport, Guid("8C077E32-8B58-450D-99B0-412BE912BEBB"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGradDlgX
	{
		[DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
		int ConfirmDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
		int WarnDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
		void ErrorDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
		void InfoDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
		void CustomDlg([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] bool Big, [In] TxGradDlgDirect Direction, [In] int HelpCtx);

		[DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
		int DrawTextBiDiModeFlagsReadingOnly();

		[DispId(21), MethodImpl(MethodImplOptions.InternalCall)]
		void InitiateAction();

		[DispId(22), MethodImpl(MethodImplOptions.InternalCall)]
		bool IsRightToLeft();

		[DispId(25), MethodImpl(MethodImplOptions.InternalCall)]
		bool UseRightToLeftReading();

		[DispId(26), MethodImpl(MethodImplOptions.InternalCall)]
		bool UseRightToLeftScrollBar();

		[DispId(35), MethodImpl(MethodImplOptions.InternalCall)]
		int Execute([In, MarshalAs(UnmanagedType.BStr)] string Msg, [In] int Flags, [In] int HelpCtx);
	}

	/// <summary>
	/// The values follow declaration order, so dlgVer is 0 and dlgHor is 1. These integers are what
	/// crosses to COM as Direction.
	/// </summary>
	[Guid("EA873F6D-B9DA-4B0F-99E8-8C1D96F97E27")]
	public enum TxGradDlgDirect
	{
		dlgVer,
		dlgHor
	}

	[Guid("D2642514-6582-4749-8C51-60561CCC6E37")]
	public enum TxGradDlgStyle
	{
		stlGradient,
		stlAverage
	}

	/// <summary>
	/// The values run from mtWarning = 0 to mtCustom = 4 in declaration order.
	/// </summary>
	[Guid("A9052496-7007-4091-B32D-B435ACDD093C")]
	public enum TxMsgDlgType
	{
		mtWarning,
		mtError,
		mtInformation,
		mtConfirmation,
		mtCustom
	}
}

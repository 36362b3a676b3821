using System.Runtime.InteropServices;

namespace GradDlgXControl1
{
	/// <summary>
	/// Managed view of the IGradDlgXEvents source interface. The runtime serves its events through
	/// IGradDlgXEvents_EventProvider, which advises one sink per handler.
	/// </summary>
	[ComVisible(false), ComEventInterface(typeof(IGradDlgXEvents), typeof(IGradDlgXEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface IGradDlgXEvents_Event
	{
		event IGradDlgXEvents_OnContextHelpEventHandler OnContextHelp;
	}
}

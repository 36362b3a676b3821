namespace GradDlgXControl1
{
	/// <summary>
	/// The interface event, served by the provider's own add_ and remove_ methods.
	/// </summary>
	internal sealed partial class IGradDlgXEvents_EventProvider
	{
		event IGradDlgXEvents_OnContextHelpEventHandler IGradDlgXEvents_Event.OnContextHelp
		{
			add { add_OnContextHelp(value); }
			remove { remove_OnContextHelp(value); }
		}
	}
}

// Start it once: the main copy opens a form. Start it again with arguments: that copy hands its
// command tail, folder and path to the main copy and ends, and the main lists them.
using System;
using System.Windows.Forms;
using GradDlgXControl1;
using Stubs;
using TellTailXControl1;

internal static class Program
{
    /// <summary>
    /// The close confirmation passes this nonzero help context, and the OnContextHelp handler lists
    /// whatever context it is called with.
    /// </summary>
    private const int CloseHelpCtx = 100;

    [STAThread]
    private static void Main()
    {
        var form = new Form { Text = "TellTailX example", Width = 560, Height = 300 };
        var list = new ListBox { Dock = DockStyle.Fill };
        form.Controls.Add(list);

        var dialogsStandIn = new GradDlgXStandIn();
        GradDlgX dialogs = ComRuntime.CreateInstance<GradDlgX>(dialogsStandIn);
        ComRuntime.EventsOf<IGradDlgXEvents_Event>(dialogsStandIn).OnContextHelp += helpCtx => list.Items.Add("Help asked for context " + helpCtx);

        var tailStandIn = new TellTailXStandIn();
        TellTailX tail = ComRuntime.CreateInstance<TellTailX>(tailStandIn);
        ITellTailXEvents_Event events = ComRuntime.EventsOf<ITellTailXEvents_Event>(tailStandIn);
        // The failure handlers are attached before Execute, so a failure raised while Execute runs
        // reaches them, and GetErrorCode supplies the number they show.
        events.OnMutexFailure += () => dialogs.ErrorDlg("The mutex failed: error " + tail.GetErrorCode(), false, TxGradDlgDirect.dlgVer, 0);
        events.OnMapFileFailure += () => dialogs.ErrorDlg("The map file failed: error " + tail.GetErrorCode(), false, TxGradDlgDirect.dlgVer, 0);
        events.OnSecondaryInstance += () =>
        {
            // These three getters read back what the secondary copy handed over.
            string[] lines = { "Tail: " + tail.GetCommandTail(), "Folder: " + tail.GetWorkingDir(), "Program: " + tail.GetSecondaryExe() };
            list.Items.AddRange(lines);
            dialogs.InfoDlg(string.Join(Environment.NewLine, lines), false, TxGradDlgDirect.dlgHor, 0);
        };

        // Every copy of the program uses the same mutex and map names, so a second copy meets the
        // first one's lock and reads the same map; it waits up to 500 ms for the lock.
        tail.MutexName = "TellTailXExample";
        tail.MapFileName = "TellTailXExample";
        tail.MutexTimeOut = 500;
        tail.AutoKill = true;
        tail.RestoreMainInstance = true;
        // A false result ends Main before the form is shown or the message loop starts.
        if (!tail.Execute())
        {
            return;
        }
        // The close is cancelled unless the dialog returns the integer value of DialogResult.Yes,
        // so No or any other button keeps the form open.
        form.FormClosing += (sender, e) => e.Cancel = dialogs.ConfirmDlg("Close the example?", false, TxGradDlgDirect.dlgVer, CloseHelpCtx) != (int)DialogResult.Yes;
        Application.Run(form);
        // Reset runs only after the message loop has ended, once the form is closed.
        tail.Reset();
    }
}

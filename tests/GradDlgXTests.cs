/*
 * Clicks buttons in modal message dialogs from a WinForms timer so the blocking dialog calls can
 * return, then checks each call's result and whether Help raises the context-help event. Press is
 * started before each dialog call and disposed after it returns.
 */
using System.Linq;
using System.Windows.Forms;
using GradDlgXControl1;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GradDlgXTests
{
    /// <summary>
    /// Presses the buttons with these names, one a tick, in the dialog that is open by then.
    /// </summary>
    private static Timer Press(params string[] texts)
    {
        var timer = new Timer { Interval = 200 };
        int next = 0;
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
            // Find matches the control's Name and also searches child controls; if the dialog is
            // not open yet or lacks the button, the tick does nothing and the next tick tries
            // again.
            Button button = dialog?.Controls.Find(texts[next], true).OfType<Button>().FirstOrDefault();
            if (button != null)
            {
                next++;
                // Once the last name is taken the timer stops, so later ticks cannot click in
                // whatever form is open after the dialog closes.
                timer.Enabled = next < texts.Length;
                button.PerformClick();
            }
        };
        timer.Start();
        return timer;
    }

    [Fact]
    public void DialogsReturnTheButtonPressed()
    {
        GradDlgX dialogs = ComRuntime.CreateInstance<GradDlgX>(new GradDlgXStandIn());
        using (Press("Yes"))
        {
            // 6 and 2 are the values of DialogResult.Yes and DialogResult.Cancel.
            Assert.Equal(6, dialogs.ConfirmDlg("Go on?", false, TxGradDlgDirect.dlgHor, 0));
        }
        using (Press("Cancel"))
        {
            Assert.Equal(2, dialogs.Execute("Save first?", (int)MessageBoxButtons.YesNoCancel | (int)MessageBoxIcon.Question, 0));
        }
    }

    [Fact]
    public void HelpButtonRaisesOnContextHelp()
    {
        var standIn = new GradDlgXStandIn();
        GradDlgX dialogs = ComRuntime.CreateInstance<GradDlgX>(standIn);
        IGradDlgXEvents_Event events = ComRuntime.EventsOf<IGradDlgXEvents_Event>(standIn);
        int got = 0;
        IGradDlgXEvents_OnContextHelpEventHandler handler = helpCtx => got = helpCtx;
        events.OnContextHelp += handler;
        using (Press("Help", "OK"))
        {
            dialogs.InfoDlg("Saved.", true, TxGradDlgDirect.dlgVer, 42);
        }
        Assert.Equal(42, got);

        // With the handler removed, pressing Help again leaves got at 42 from the first call.
        events.OnContextHelp -= handler;
        using (Press("Help", "OK"))
        {
            dialogs.InfoDlg("Saved.", false, TxGradDlgDirect.dlgVer, 7);
        }
        Assert.Equal(42, got);
        ((System.IDisposable)events).Dispose();
    }
}

// Stand-in for the GradDlgX ActiveX control, a native COM server these machines don't have: each
// dialog is a modal Windows Forms GradientDialog that returns the button pressed.
namespace Stubs
{
    using System.Drawing;
    using System.Windows.Forms;
    using GradDlgXControl1;

    public class GradDlgXStandIn : ControlStandIn, IGradDlgX
    {
        public GradDlgXStandIn() : base(typeof(IGradDlgXEvents))
        {
        }

        public int ConfirmDlg(string Msg, bool Big, TxGradDlgDirect Direction, int HelpCtx)
        {
            return Show(Msg, Big, Direction, HelpCtx, MessageBoxIcon.Question, MessageBoxButtons.YesNo);
        }

        public int WarnDlg(string Msg, bool Big, TxGradDlgDirect Direction, int HelpCtx)
        {
            return Show(Msg, Big, Direction, HelpCtx, MessageBoxIcon.Warning, MessageBoxButtons.OKCancel);
        }

        public void ErrorDlg(string Msg, bool Big, TxGradDlgDirect Direction, int HelpCtx)
        {
            Show(Msg, Big, Direction, HelpCtx, MessageBoxIcon.Error, MessageBoxButtons.OK);
        }

        public void InfoDlg(string Msg, bool Big, TxGradDlgDirect Direction, int HelpCtx)
        {
            Show(Msg, Big, Direction, HelpCtx, MessageBoxIcon.Information, MessageBoxButtons.OK);
        }

        public void CustomDlg(string Msg, bool Big, TxGradDlgDirect Direction, int HelpCtx)
        {
            Show(Msg, Big, Direction, HelpCtx, MessageBoxIcon.None, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Flags is a message-box style: its low four bits are the buttons, the next four the icon.
        /// </summary>
        public int Execute(string Msg, int Flags, int HelpCtx)
        {
            return Show(Msg, false, TxGradDlgDirect.dlgVer, HelpCtx, (MessageBoxIcon)(Flags & 0xF0), (MessageBoxButtons)(Flags & 0xF));
        }

        private int Show(string message, bool big, TxGradDlgDirect direction, int helpCtx, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            using (var dialog = new GradientDialog(message, big, direction, IconOf(icon), ResultsOf(buttons)))
            {
                if (helpCtx != 0)
                {
                    dialog.AddHelp(() => Events.Raise<IGradDlgXEvents>(sink => sink.OnContextHelp(helpCtx)));
                }
                return (int)dialog.ShowDialog();
            }
        }

        private static Icon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}

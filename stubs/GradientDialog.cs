// Part of the GradDlgX stand-in: the modal dialog it shows, with a message, an icon, one button
// per result and a background painted as a gradient.
namespace Stubs
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using GradDlgXControl1;

    internal sealed class GradientDialog : Form
    {
        private readonly LinearGradientMode gradient;
        private readonly FlowLayoutPanel buttons;

        public GradientDialog(string message, bool big, TxGradDlgDirect direction, Icon icon, DialogResult[] results)
        {
            gradient = direction == TxGradDlgDirect.dlgVer ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            float scale = big ? 1.5f : 1f;
            Text = Application.ProductName;
            Font = new Font(Font.FontFamily, 9f * scale);
            ClientSize = new Size((int)(380 * scale), (int)(150 * scale));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;

            buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8), BackColor = Color.Transparent };
            // The panel lays its buttons out from the right, so they go in from the last one.
            foreach (DialogResult result in results.Reverse())
            {
                buttons.Controls.Add(new Button { Name = result.ToString(), Text = result.ToString(), DialogResult = result, AutoSize = true });
            }
            AcceptButton = (IButtonControl)buttons.Controls[results.Length - 1];
            var text = new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(12), TextAlign = ContentAlignment.MiddleLeft, BackColor = Color.Transparent };
            Controls.Add(text);
            if (icon != null)
            {
                Controls.Add(new PictureBox { Image = icon.ToBitmap(), Dock = DockStyle.Left, Width = (int)(56 * scale), SizeMode = PictureBoxSizeMode.CenterImage, BackColor = Color.Transparent });
            }
            Controls.Add(buttons);
        }

        /// <summary>
        /// A Help button that calls help and leaves the dialog open.
        /// </summary>
        public void AddHelp(Action help)
        {
            var button = new Button { Name = "Help", Text = "Help", AutoSize = true };
            button.Click += (sender, e) => help();
            buttons.Controls.Add(button);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new LinearGradientBrush(ClientRectangle, Color.White, Color.SteelBlue, gradient))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}

// Plays the host timer program's part, which is not rebuilt here: a window that shows the running
// time, with the component's menu entries on its right-click menu.
using System;
using System.Drawing;
using System.Windows.Forms;
using LiveSplit.Model;
using LiveSplit.UI.Components;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The form stands for the timer window, and the label fills it to show the elapsed
            // time.
            var host = new Form { Text = "Host timer", ClientSize = new Size(300, 100) };
            var time = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericMonospace, 24f) };
            host.Controls.Add(time);

            var state = new LiveSplitState { Form = host };
            var component = new AdjustFactory().Create(state);

            var menu = new ContextMenuStrip();
            foreach (var entry in component.ContextMenuControls)
            {
                // Each click handler calls the action of its own entry.
                var action = entry.Value;
                menu.Items.Add(entry.Key, null, (sender, e) => action());
            }
            // Both get the menu because the filled label covers the whole form and receives the
            // right-clicks itself.
            host.ContextMenuStrip = time.ContextMenuStrip = menu;

            var refresh = new Timer { Interval = 100 };
            refresh.Tick += (sender, e) =>
            {
                var elapsed = DateTime.Now - state.AdjustedStartTime;
                // TimeSpan custom formats drop the sign, so it is added by hand: a start moved 4.5
                // s into the future shows -0:00:04.50.
                time.Text = (elapsed < TimeSpan.Zero ? "-" : "") + elapsed.ToString(@"h\:mm\:ss\.ff");
            };
            host.Shown += (sender, e) =>
            {
                // Start sets both start times to now, so timing begins when the window first
                // appears.
                state.Start();
                refresh.Start();
            };
            host.FormClosed += (sender, e) =>
            {
                refresh.Stop();
                // The refresh timer is stopped first so no tick runs while the component is
                // disposed.
                component.Dispose();
            };

            Application.Run(host);
        }
    }
}

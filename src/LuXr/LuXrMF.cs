using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

namespace LuXr
{
    /**
     * The Main Form.
     */
    public partial class LuXrMF : Form
    {
        private TextEntry entry;
        private Intro intro;
        private PluginHandler plug;
        private Image bg = null;
        private int frame = 0;
        /// <summary>
        /// Top the form had before End first moved it off-screen. 0 means not yet recorded, and
        /// then the hotkey handler leaves Top as it is.
        /// </summary>
        private int oTop = 0;
        /// <summary>
        /// True while the overlay is shown or the settings dialog is open; the hotkey handler does
        /// nothing while it is set.
        /// </summary>
        private bool active = false;

        /**
         * The currently running intro.
         */
        internal Intro CurrentIntro
        {
            get
            {
                return intro;
            }
        }

        /**
         * The plugin handler.
         */
        internal PluginHandler Plug
        {
            get
            {
                return plug;
            }
        }

        /**
         * Constructor. Generates the Shortcut, sets the paint styles and inits the PluginHandler.
         */
        public LuXrMF()
        {
            InitializeComponent();

            // Settings.General must already hold a "hotkey" entry at this point, since
            // GenerateShortcut reads it.
            showSystemHotkey.Shortcut = GenerateShortcut();

            // With Opaque and AllPaintingInWmPaint the background is never erased, so the Paint
            // handler alone decides what shows; OptimizedDoubleBuffer keeps the 25 ms redraws from
            // flickering.
            this.SetStyle ( 
				ControlStyles.UserPaint |
				ControlStyles.Opaque |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);

            plug = new PluginHandler(this);
            // Start hidden: off-screen, transparent and minimized until the hotkey is pressed.
            End();
            // Mono then shows the form centred and Normal, and activates it after Shown, which
            // restores a minimized form; so End runs once more when that first showing is done.
            Shown += delegate { BeginInvoke(new MethodInvoker(End)); };
        }

        /**
         * Generates a .Net Shortcut from the (already loaded) settings.
         * 
         * @return the generated shortcut.
         */
        private Shortcut GenerateShortcut()
        {
            Keys shortkeys = Keys.None;
            // A missing "hotkey" entry makes the Replace call below throw.
            string hotkey = (string) Settings.General["hotkey"];
            hotkey = hotkey.Replace(" ", "");
            string[] codes = hotkey.Split("+".ToCharArray());
            foreach (string s in codes)
            {
                string ss = s.ToLower ();
                // Matching is case-insensitive. A single letter becomes its upper-case key code,
                // so "x" gives 'X', which is Keys.X. Unrecognized parts are reported and left out,
                // and the remaining parts are still combined.
                if (ss.Equals("ctrl"))
                    shortkeys = shortkeys | Keys.Control;
                else if (ss.Equals("alt"))
                    shortkeys = shortkeys | Keys.Alt;
                else if (ss.Equals("shift"))
                    shortkeys = shortkeys | Keys.Shift;
                else if (ss.Length == 1)
                    shortkeys = shortkeys | (Keys)char.ToUpper(ss[0]);
                else
                    MessageBox.Show("Hotkey configuration error:\nUnrecognized sequence: " + s, "LuXr Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Shortcut values are Keys combinations; Keys.Control | Keys.X equals Shortcut.CtrlX.
            return (Shortcut)shortkeys;
        }

        /**
         * Overridden to enable moving up and down the a selection list in the plugin field.
         * (Normaly, only left and right arrows would be capturedby the Form class.)
         */
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down and system-key-down messages are handled here. Up and Down go to the
            // plugins and are consumed, so the form does not act on them.
            if ((msg.Msg == 0x0100 || msg.Msg == 0x0104) && (keyData & Keys.ShiftKey) == 0)
            {
                switch (keyData)
                {
                    case Keys.Up:
                    case Keys.Down:
                        if (plug != null) plug.HandleCommandKey(keyData);
                        return true;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /**
         * Event handler - called when the global hotkey is pressed. Activates the LuXr window.
         */
        private void showSystemHotkey_Pressed(object sender, EventArgs e)
        {
            if (!active)
            {
                // draw faster:
                Process p = Process.GetCurrentProcess();
                p.PriorityClass = ProcessPriorityClass.AboveNormal;
                WindowState = FormWindowState.Normal;
                // Mono restores a minimized form only once its messages are handled; until then
                // WindowState reads Minimized and Top keeps the off-screen 3000.
                for (int i = 0; i < 100 && WindowState != FormWindowState.Normal; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                if (oTop != 0)
                    Top = oTop;
                active = true;

                Activate();
                plug.Reset();
                // The form is still at opacity 0 here; the pause lets the screen settle so the
                // capture shows what lies behind the form.
                Thread.Sleep(50);
                bg = Gdi.Screen.Capture(Left, Top, Width, Height);
                entry = new TextEntry(this);
                intro = new Intro();
                Refresh();
                // The form becomes fully opaque only after the capture.
                Opacity = 1.0;
                frame = 0;

                // Each 25 ms tick advances the intro by one frame.
                animTimer.Enabled = true;
            }
        }

        /**
         * Event handler - calles when the Window or a part of it needs to be painted.
         */
        private void LuXrMF_Paint(object sender, PaintEventArgs e)
        {
            // intro, entry and plug must be set whenever bg is; the hotkey handler sets all of
            // them before its first Refresh.
            if (bg != null) {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;

                g.DrawImageUnscaled(bg, 0, 0); 
                intro.DrawTo (g, frame);
                entry.DrawTo (g);
                plug.DrawTo (g);
            }
        }

        /**
         * Called regularly by the animation timer to animate the intro.
         */
        private void animTimer_Tick(object sender, EventArgs e)
        {
            frame++;
            Refresh();
        }

        /**
         * Event handler - called when the main window has key focus and characters have been typed into the window.
         */
        private void LuXrMF_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (entry != null)
                entry.Enter ((Keys) e.KeyChar);
        }

        /**
         * Reverses all changes so that LuXr is (mostly) invisible.
         */
        internal void End()
        {
            animTimer.Enabled = false;
            // Only the first call records Top, so later calls never store the off-screen 3000.
            if (oTop == 0) oTop = Top;
            Top = 3000;
            Opacity = 0.0;
            if (bg != null) bg.Dispose();
            bg = null;
            entry = null;
            active = false;
            WindowState = FormWindowState.Minimized;
            Process p = Process.GetCurrentProcess();
            p.PriorityClass = ProcessPriorityClass.BelowNormal;
        }

        /**
         * Event handler - called when the exit item in the context menu is clicked.
         */
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            End ();
            // Mono's NotifyIcon does not join the components container, and its finalizer would
            // hang or crash the exit.
            notifyIcon.Dispose();
            Close();
        }

        /**
         * Event handler - called when the Form looses focus.
         */
        private void LuXrMF_Leave(object sender, EventArgs e)
        {
            End();
        }

        /**
         * Event handler - called when the Form (or main part of it) looses focus.
         */
        private void LuXrMF_Deactivate(object sender, EventArgs e)
        {
            End();
        }

        /**
         * Event handler - called when the about item in the context menu is clicked.
         */
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Properties.Resources.about + "\n" + Properties.Resources.author + "\n" + Properties.Resources.version, "About LuXr", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /**
         * Event handler - called when the reload plugins item in the context menu is clicked
         */
        private void reloadPluginsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The old handler is dropped; painting and key handling use the new one from here on.
            plug = new PluginHandler (this);
        }

        /**
         * Event handler - called when the settings item in the context menu is clicked.
         */
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Keeps the hotkey from showing the overlay while the dialog is open.
            active = true;
            Form f = new SettingsForm(plug);
            f.ShowDialog();
            Settings.Load();
            showSystemHotkey.Shortcut = GenerateShortcut();
            active = false;
        }
    }
}

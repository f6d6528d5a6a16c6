/*
 * Each test starts a LuXrMF, then drives it either through the X display or by calling its private
 * handlers and reading its private fields through Ui's reflection helpers. Start shows the form
 * and pumps messages, and ShowOverlay, Type and Press stand in for the hotkey, KeyPress and
 * command-key paths. Hidden combines opacity and the private active flag into the state the
 * asserts check. Tests that change settings, plugins or files on disk put them back in finally
 * blocks, because later tests load the same folders.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CodeProject.SystemHotkey;
using Xunit;

namespace LuXr.Tests
{
    /// <summary>
    /// The jobs of the overlay and the tray menu, through LuXrMF as Program.Main starts it.
    /// </summary>
    public class OverlayTests
    {
        /// <summary>
        /// Pumping messages for 200 ms after Show lets the form handle its startup messages before
        /// a test inspects it.
        /// </summary>
        private static LuXrMF Start()
        {
            var form = new LuXrMF();
            form.Show();
            Ui.WaitFor(() => false, 200);
            return form;
        }

        /// <summary>
        /// A form counts as hidden only when it is both fully transparent and no longer marked
        /// active.
        /// </summary>
        private static bool Hidden(LuXrMF form)
        {
            return form.Opacity == 0 && !(bool)Ui.Field(form, "active");
        }

        private static void ShowOverlay(LuXrMF form)
        {
            // Invokes the handler that the hotkey's Pressed event would run, without an X key
            // press.
            Ui.Call(form, "showSystemHotkey_Pressed", form, EventArgs.Empty);
        }

        private static void Type(LuXrMF form, string text)
        {
            foreach (char c in text)
                Ui.Call(form, "LuXrMF_KeyPress", form, new KeyPressEventArgs(c));
        }

        private static void Press(LuXrMF form, Keys key)
        {
            // Arrow keys raise no KeyPress, so a WM_KEYDOWN (0x0100) message carrying the key in
            // wParam goes to the private ProcessCmdKey instead.
            Ui.Call(form, "ProcessCmdKey", Message.Create(form.Handle, 0x0100, (IntPtr)key, IntPtr.Zero), key);
        }

        private static void Click(object owner, string item)
        {
            ((ToolStripItem)Ui.Field(owner, item)).PerformClick();
        }

        /// <summary>
        /// Single throws on a missing or repeated ID, so every lookup also checks that exactly one
        /// plugin has it.
        /// </summary>
        private static Plugin Plugin(LuXrMF form, string id)
        {
            return form.Plug.Plugins.Single(p => p.ID == id);
        }

        [Fact]
        public void StartLoadsThePluginsAndStaysHiddenInTheTray()
        {
            using (var form = Start())
            {
                Assert.True(Hidden(form));
                // The hidden form sits at Top 3000; the hotkey test expects it to have moved once
                // the overlay shows.
                Assert.Equal(3000, form.Top);
                Assert.True(((NotifyIcon)Ui.Field(form, "notifyIcon")).Visible);
                // IDs follow the plugin file names, echo.cs and l.cs; they are sorted because the
                // load order is not asserted.
                Assert.Equal(new[] { "echo", "l" }, form.Plug.Plugins.Select(p => p.ID).OrderBy(id => id));
            }
        }

        [Fact]
        public void TheHotkeyShowsTheOverlayOverTheCapturedScreenTheIntroRunsAndKeysReachIt()
        {
            // A window where the overlay opens, shown before LuXr starts: the first capture must
            // hold it. As under stubs/start, a compositor keeps the overlay at opacity 0 out of it.
            Color behind = Color.FromArgb(255, 128, 0);
            Process compositor = Process.Start("xcompmgr");
            using (var window = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual,
                                           Bounds = Screen.PrimaryScreen.Bounds, BackColor = behind })
            try
            {
                window.Show();
                using (var form = Start())
                {
                    // A real key event through X, so this checks that Alt+X was registered with
                    // the system.
                    Ui.Xdotool("key alt+x");
                    Assert.True(Ui.WaitFor(() => form.Opacity == 1));
                    Assert.NotEqual(3000, form.Top);
                    var bg = (Bitmap)Ui.Field(form, "bg");
                    Assert.Equal(form.Size, bg.Size);
                    // The window behind covers the whole primary screen, so pixel (100, 100) of
                    // the capture must be its orange.
                    Assert.Equal(behind.ToArgb(), bg.GetPixel(100, 100).ToArgb());
                    // The frame counter passing 20 shows that the intro animation keeps advancing
                    // after the overlay appears.
                    Assert.True(Ui.WaitFor(() => (int)Ui.Field(form, "frame") > 20));

                    // The pointer is moved into the overlay and text is typed through X, so the
                    // real keyboard path is tested rather than Type.
                    Ui.Xdotool("mousemove " + (form.Left + 100) + " " + (form.Top + 100) + " sleep 0.2 type \"echo x\"");
                    // The first word "echo" picks the plugin and the rest, leading space included,
                    // is its command.
                    Assert.True(Ui.WaitFor(() => Plugin(form, "echo").Name == " x"));
                }
            }
            finally
            {
                // Killed in finally so that later tests never run under a compositor.
                compositor.Kill();
            }
        }

        [Fact]
        public void TypedTextGoesToThePluginBackspaceRemovesAndEnterOnTrueHides()
        {
            using (var form = Start())
            {
                ShowOverlay(form);
                Type(form, "echo hi");
                Plugin echo = Plugin(form, "echo");
                Assert.Equal(" hi", echo.Name);
                // The first and the sixth key spawn an ellipse, as ellipsefreq is 5.
                Assert.Equal(2, ((ICollection)Ui.Field(form.CurrentIntro, "addQueue")).Count);

                // Backspace shortens the text to "echo h" and the plugin is handled again; the
                // overlay stays open.
                Type(form, "\b");
                Assert.Equal(" h", echo.Name);
                Assert.False(Hidden(form));

                // Enter makes echo return true, and that result hides the overlay.
                Type(form, "\r");
                Assert.True(Hidden(form));
            }
        }

        [Fact]
        public void TheExamplePluginListsMatchingFilesUpDownSelectAndEnterStartsTheSelectedOne()
        {
            // A fresh folder per run, so files from earlier runs cannot match the typed prefix.
            string folder = Path.GetFullPath(Path.Combine("scratch", Guid.NewGuid().ToString()));
            Directory.CreateDirectory(folder);
            var files = new[] { "a1", "a2", "a3", "b1" }.Select(name => Path.Combine(folder, name)).ToArray();
            // Each script touches "<its own path>.started", which leaves a file on disk showing
            // which one was run.
            foreach (string file in files)
                File.WriteAllText(file, "#!/bin/sh\ntouch \"$0.started\"\n");
            Process.Start("chmod", "+x " + string.Join(" ", files)).WaitForExit();
            using (var form = Start())
            {
                ((Setting)Plugin(form, "l").Settings.Controls["folder"]).LoadFrom(folder);
                ShowOverlay(form);

                // No file name starts with "z", so l has no selection, Enter returns false and the
                // overlay stays.
                Type(form, "l z\r");
                Assert.False(Hidden(form));

                // Removing "z" and typing "a" leaves the command " a", which matches a1, a2 and
                // a3, sorted with a1 selected.
                Type(form, "\ba");
                // SelectorPlugin counts the lines when it draws, which the animation timer does.
                Ui.WaitFor(() => false, 200);
                // a2 follows when the selection stays within 0..2: Up at a1 stays at 0, four Downs
                // stop at a3 (2), and one Up gives a2 (1).
                Press(form, Keys.Up);
                foreach (int i in Enumerable.Range(0, 4))
                    Press(form, Keys.Down);
                Press(form, Keys.Up);
                Type(form, "\r");

                Assert.True(Hidden(form));
                Assert.True(Ui.WaitFor(() => File.Exists(Path.Combine(folder, "a2.started"))));
                // Only one marker file, so Enter started the selected file and no other.
                Assert.Single(Directory.GetFiles(folder, "*.started"));
            }
        }

        [Fact]
        public void EscapeHidesTheOverlayAndTheHotkeyShowsItAgain()
        {
            using (var form = Start())
            {
                ShowOverlay(form);
                Type(form, "\u001b");
                Assert.True(Hidden(form));

                ShowOverlay(form);
                Assert.False(Hidden(form));
            }
        }

        [Fact]
        public void AboutShowsAboutAuthorAndVersion()
        {
            using (var form = Start())
            {
                var boxes = Ui.Dismiss(() => Click(form, "aboutToolStripMenuItem"));
                // The box text is the about and author resources and the version, joined with
                // newlines.
                Assert.Equal(new[] { Properties.Resources.about + "\n" + Properties.Resources.author + "\n0.95" }, boxes);
            }
        }

        /// <summary>
        /// Opens the settings dialog from the tray menu and runs act on it once it is shown.
        /// </summary>
        private static void Settings(LuXrMF form, Action<SettingsForm> act)
        {
            // The tests assert as soon as this returns, so they rely on the menu click not
            // returning until the dialog closes; the timer polls every 50 ms from inside that
            // dialog's message loop to find it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<SettingsForm>().FirstOrDefault();
                if (dialog != null)
                {
                    // Stopped before act runs, so act runs only once even if it pumps messages.
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
            Click(form, "settingsToolStripMenuItem");
        }

        [Fact]
        public void SettingsCancelSavesNothingAndCloseAndSaveWritesEveryFileThenHotkeyAndFilesAreReadAgain()
        {
            // The editable box of the hotkey setting, changed here as a user would; finally puts
            // Alt+X back.
            Control hotkey = LuXr.Settings.General.Controls["hotkey"].Controls[1];
            using (var form = Start())
                try
                {
                    Settings(form, dialog =>
                    {
                        Directory.CreateDirectory("settings");
                        // Written while the dialog is open; the asserts after Cancel show that the
                        // file is read again, both into the setting and into the registered Ctrl+J
                        // hotkey.
                        File.WriteAllText("settings/general.las", "hotkey : Ctrl+J\n");
                        hotkey.Text = "Ctrl+K";
                        ((Button)Ui.Field(dialog, "cancelButton")).PerformClick();
                    });
                    // Cancel wrote no file of its own.
                    Assert.Equal(new[] { "settings/general.las" }, Directory.GetFiles("settings"));
                    Assert.Equal("hotkey : Ctrl+J\n", File.ReadAllText("settings/general.las"));
                    Assert.Equal("Ctrl+J", LuXr.Settings.General["hotkey"]);
                    Assert.Equal(Shortcut.CtrlJ, ((SystemHotkey)Ui.Field(form, "showSystemHotkey")).Shortcut);

                    Settings(form, dialog =>
                    {
                        var tree = (TreeView)Ui.Field(dialog, "treeView");
                        // Selecting the l node must put that plugin's own settings panel into
                        // mainPanel.
                        tree.SelectedNode = tree.Nodes["pluginNode"].Nodes["l"];
                        Assert.Contains(Plugin(form, "l").Settings, ((Panel)Ui.Field(dialog, "mainPanel")).Controls.Cast<Control>());
                        hotkey.Text = "Ctrl+Q";
                        ((Button)Ui.Field(dialog, "closeSaveButton")).PerformClick();
                    });
                    // Close and Save writes the general, eyecandy and plugin files and each
                    // plugin's settings.lps, including values left at their defaults.
                    Assert.Contains("hotkey : Ctrl+Q\n", File.ReadAllText("settings/general.las"));
                    Assert.Contains("numorbiters : 8\n", File.ReadAllText("settings/eyecandy.las"));
                    Assert.Contains("default : l\n", File.ReadAllText("settings/plugin.las"));
                    Assert.Contains("folder : ", File.ReadAllText("plugins/l/settings.lps"));

                    // A real Ctrl+Q must now show the overlay, so the new hotkey was registered.
                    Ui.Xdotool("key ctrl+q");
                    Assert.True(Ui.WaitFor(() => form.Opacity == 1));
                }
                finally
                {
                    hotkey.Text = "Alt+X";
                    // The saved files are removed so that later tests start without them.
                    if (Directory.Exists("settings")) Directory.Delete("settings", true);
                    if (Directory.Exists("plugins/l")) Directory.Delete("plugins/l", true);
                }
        }

        [Fact]
        public void ReloadPluginsCompilesANewPluginFile()
        {
            // The namespace and class name match the file name, as the loader expects.
            File.WriteAllText("plugins/added.cs", "namespace LuXr.Plugins.added { public class added : Plugin {"
                + " public override bool Handle(string cmd, bool enter) { return false; } } }");
            try
            {
                using (var form = Start())
                {
                    Click(form, "reloadPluginsToolStripMenuItem");
                    Assert.Contains(form.Plug.Plugins, p => p.ID == "added");
                }
            }
            finally
            {
                File.Delete("plugins/added.cs");
            }
        }

        [Fact]
        public void ExitClosesTheProgram()
        {
            // There is no using block here, because Exit is expected to dispose the form itself.
            var form = Start();
            bool trayIconGone = false;
            ((NotifyIcon)Ui.Field(form, "notifyIcon")).Disposed += (s, e) => trayIconGone = true;
            Click(form, "exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
            Assert.True(trayIconGone);
        }
    }
}

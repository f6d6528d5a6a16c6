/*
 * Two SystemHotkey components registered in one container are pressed through the X display, to
 * check that a WM_HOTKEY reaches only the component whose atom id is in wParam and that assigning
 * Shortcut releases the earlier key. A second test feeds hotkey texts into the general settings
 * and reads the result of LuXrMF's private GenerateShortcut.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CodeProject.SystemHotkey;
using Xunit;

namespace LuXr.Tests
{
    public class HotkeyTests
    {
        [Fact]
        public void ThePressedKeyRaisesPressedOfItsOwnHotkeyAndSettingAnotherKeyReleasesIt()
        {
            using (var container = new Container())
            {
                int q = 0, w = 0;
                // Each component owns its own message window, so the atom names ("SystemHotkey"
                // plus the handle) differ and so do the ids; MessageEvent compares wParam with its
                // own m_Id, which keeps this press away from second.
                var first = new SystemHotkey(container) { Shortcut = (Shortcut)(Keys.Control | Keys.Alt | Keys.Q) };
                var second = new SystemHotkey(container) { Shortcut = (Shortcut)(Keys.Control | Keys.Alt | Keys.W) };
                first.Pressed += (s, e) => q++;
                second.Pressed += (s, e) => w++;

                Ui.Xdotool("key ctrl+alt+q");
                Assert.True(Ui.WaitFor(() => q == 1));
                Assert.Equal(0, w);

                // The setter unregisters Ctrl+Alt+Q and deletes its atom before registering
                // Ctrl+Shift+E, so only the second press below may raise q to 2.
                first.Shortcut = (Shortcut)(Keys.Control | Keys.Shift | Keys.E);
                Ui.Xdotool("key ctrl+alt+q");
                Ui.Xdotool("key ctrl+shift+e");
                Assert.True(Ui.WaitFor(() => q == 2));
                // The condition is never true, so this just pumps messages for 300 ms, giving any
                // late WM_HOTKEY from the old key time to arrive before q is checked.
                Ui.WaitFor(() => false, 300);
                Assert.Equal(2, q);
            }
        }

        /// <summary>
        /// Restores Alt+X in finally, the key other tests press, even when GenerateShortcut throws.
        /// </summary>
        private static Keys Shortcut(LuXrMF form, string hotkey)
        {
            ((Setting)Settings.General.Controls["hotkey"]).LoadFrom(hotkey);
            try { return (Keys)Ui.Call(form, "GenerateShortcut"); }
            finally { ((Setting)Settings.General.Controls["hotkey"]).LoadFrom("Alt+X"); }
        }

        [Fact]
        public void TheHotkeyTextIsReadInAnyCaseWithSpacesAndAnUnknownPartIsReported()
        {
            using (var form = new LuXrMF())
            {
                Assert.Equal(Keys.Alt | Keys.X, Shortcut(form, "Alt+X"));
                Assert.Equal(Keys.Control | Keys.Alt | Keys.Shift | Keys.Q, Shortcut(form, "ctrl + ALT+Shift+q"));

                Keys keys = Keys.None;
                // Dismiss closes the box reporting "Win" while the call runs; Alt and X are still
                // combined into the result.
                var reports = Ui.Dismiss(() => keys = Shortcut(form, "Alt+Win+x"));
                Assert.Single(reports);
                Assert.Contains("Win", reports[0]);
                Assert.Equal(Keys.Alt | Keys.X, keys);
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;
using CodeProject.Win32;

namespace CodeProject.SystemHotkey
{
    /// <summary>
    /// A component that registers a system-wide hotkey and raises Pressed each time it is hit.
    /// </summary>
    public class SystemHotkey : Component
    {
        /// <summary>
        /// Posted to the registering window when the hotkey is pressed; wParam holds its id.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        private DummyWindowWithEvent m_Window = new DummyWindowWithEvent();
        private Shortcut m_HotKey = Shortcut.None;
        // The atom that serves as the hotkey id; 0 while no key is registered.
        private int m_Id = 0;

        /// <summary>
        /// Raised when the registered key combination is pressed anywhere on the desktop.
        /// </summary>
        public event EventHandler Pressed;

        public SystemHotkey(IContainer container)
        {
            container.Add(this);
            m_Window.ProcessMessage += new MessageEventHandler(MessageEvent);
        }

        /// <summary>
        /// The key combination; setting it releases the one held so far and registers the new one.
        /// </summary>
        public Shortcut Shortcut
        {
            get { return m_HotKey; }
            set
            {
                UnregisterHotkey();
                m_HotKey = value;
                if (value != Shortcut.None)
                    RegisterHotkey();
            }
        }

        private void MessageEvent(object sender, ref Message m, ref bool Handled)
        {
            if (m.Msg == WM_HOTKEY && m_Id != 0 && m.WParam == (IntPtr)m_Id)
            {
                Handled = true;
                if (Pressed != null)
                    Pressed(this, EventArgs.Empty);
            }
        }

        private void RegisterHotkey()
        {
            Keys keys = (Keys)m_HotKey;
            int mods = 0;
            if ((keys & Keys.Alt) == Keys.Alt) mods |= (int)Modifiers.MOD_ALT;
            if ((keys & Keys.Control) == Keys.Control) mods |= (int)Modifiers.MOD_CONTROL;
            if ((keys & Keys.Shift) == Keys.Shift) mods |= (int)Modifiers.MOD_SHIFT;

            m_Id = Kernel32.GlobalAddAtom("SystemHotkey" + m_Window.Handle);
            if (!User32.RegisterHotKey(m_Window.Handle, m_Id, mods, (int)(keys & ~Keys.Modifiers)))
                UnregisterHotkey();
        }

        private void UnregisterHotkey()
        {
            if (m_Id != 0)
            {
                User32.UnregisterHotKey(m_Window.Handle, m_Id);
                Kernel32.GlobalDeleteAtom(m_Id);
                m_Id = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnregisterHotkey();
                m_Window.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

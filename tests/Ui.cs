using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LuXr.Tests
{
    /// <summary>
    /// Test helpers: pumping window messages, closing the message boxes LuXr opens, and reaching
    /// the private members that the designer code wires up.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Runs action while a timer closes every message box it opens; returns their texts.
        /// </summary>
        public static List<string> Dismiss(Action action)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add((string)Field(f, "msgbox_text"));
                        f.Close();
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Pumps messages until condition holds or the time runs out; returns the condition.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return condition();
        }

        /// <summary>
        /// Drives the X display the way a user would, e.g. "key alt+x".
        /// </summary>
        public static void Xdotool(string args)
        {
            Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }).WaitForExit();
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }
    }
}

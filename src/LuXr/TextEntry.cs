/*
 * Keeps the typed command line in a fading text box and turns each key into an edit followed by a
 * dispatch to the plugin handler. The first space-separated word selects the plugin. Enter
 * launches the command and Escape ends the main form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LuXr {
    class TextEntry {

        private LuXrMF mainForm;
        private CandyTextBox textBox;
        /// <summary>
        /// Counts typed characters so that an ellipse effect spawns every N-th character, where N
        /// is the eyecandy setting.
        /// </summary>
        private int spawnSwitch = 0;

        public TextEntry(LuXrMF mf) {
            mainForm = mf;
            textBox = new CandyTextBox(new Rectangle(20, 20, 680, 22), Color.FromArgb(180, 230, 250), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 10));
        }

        public void DrawTo(Graphics g) {
            if (textBox.Text.Length > 0) textBox.TargetAlpha = 255;
            else textBox.TargetAlpha = 0;
            textBox.DrawTo(g);
        }

        /// <summary>
        /// A key was pressed and there should be an action based on that.
        /// </summary>
        public void Enter( Keys c ) {
            switch (c) {
                case Keys.Back: {
                        if (textBox.Text.Length > 0)
                            textBox.Text = textBox.Text.Remove(
                                textBox.Text.Length - 1);
                        // Backspace re-dispatches even when the text was already empty, so the
                        // active plugin still sees the empty command.
                        DoInput(false);
                        break;
                    }
                case Keys.Return: {
                        DoInput(true);
                        break;
                    }
                case Keys.Escape: {
                        mainForm.End();
                        break;
                    }
                default: {
                        // The key code is cast directly to a character, so Keys.A (65) appends
                        // 'A'.
                        textBox.Text += (Char)c;
                        DoInput(false);
                        // The post-increment tests the old count, so with ellipsefreq 3 the 1st,
                        // 4th and 7th characters spawn an ellipse. An ellipsefreq of 0 would throw
                        // on the modulo.
                        if (spawnSwitch++ % (int)Settings.Eyecandy["ellipsefreq"] == 0)
                            mainForm.CurrentIntro.SpawnEllipse();
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles the text directly entered in the list, different than pressing a letter.
        /// </summary>
        private void DoInput(bool launch) {
            // -- interpret the string --
            string str = textBox.Text.Split(' ')[0];
            // The remainder keeps its leading space, so "open foo" gives id "open" and cmd " foo".
            // Text starting with a space yields an empty id and an empty cmd.
            mainForm.Plug.Handle(str, str.Length > 0 ? textBox.Text.Substring(str.Length) : "", launch);
        }
    }    
}

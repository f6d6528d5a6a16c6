using System;
using System.Diagnostics;
using System.IO;

namespace LuXr.Plugins.l {
    /// <summary>
    /// The example plugin and LuXr's default one: lists the files of a folder whose names start
    /// with the typed text, and Enter starts the selected file. The file name (l.cs) is its ID.
    /// </summary>
    public class l : SelectorPlugin {
        private string[] matches = new string[0];

        public l() {
            setMetaInfo("Launcher", "LuXr authors", "1.0");
            settings = new SettingsPanel(new Setting[] {
                new TextSetting("folder", "Folder to launch from", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), 260)
            });
        }

        public override bool Handle(string cmd, bool enter) {
            if (enter) {
                if (selectedIndex < 0) return false;
                Process.Start(matches[selectedIndex]);
                return true;
            }
            string folder = (string)settings["folder"];
            matches = Array.FindAll(Directory.GetFiles(folder), f => Path.GetFileName(f).StartsWith(cmd.Trim()));
            Array.Sort(matches);
            messageValid = matches.Length > 0;
            selectedIndex = messageValid ? 0 : -1;
            messageBox.Text = "Files in " + folder + ":\n" + string.Join("\n", Array.ConvertAll(matches, f => Path.GetFileName(f)));
            return false;
        }
    }
}

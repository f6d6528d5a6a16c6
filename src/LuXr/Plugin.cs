using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LuXr {
    public abstract class Plugin {

        private string name = "";
        private string author = "";
        private string version = "";

        /// <summary>
        /// An ID for the Plugin that corresponds to its main file name.
        /// </summary>
        public string ID { get { return GetType().Name; }}

        /// <summary>
        /// The name of the Plugin.
        /// </summary>
        public string Name { get { return name; }}

        /// <summary>
        /// The author(s) of the Plugin.
        /// </summary>
        public string Author { get { return author; }}

        /// <summary>
        /// The version of the Plugin.
        /// </summary>
        public string Version { get { return version; }}

        /// <summary>
        /// A SettingsPanel that lets the user to edit / view the Plugin's settings.
        /// </summary>
        protected SettingsPanel settings = null;
        /// <summary>
        /// The CandyTextBox that displays the text typed by the user.
        /// </summary>
        protected CandyTextBox messageBox = new CandyTextBox(new Rectangle(44, 42, 636, 0), Color.FromArgb(140, 180, 210), Color.FromArgb(240, 240, 240), Color.FromArgb(20, 20, 40));
        /// <summary>
        /// True if the current text is valid, mostly indicates the presence of text at all, but can be used for some error-checking. Also determines the color of the arrow on the left of the <see cref="Plugin.messageBox"/>. 
        /// </summary>
        protected bool messageValid = true;
        /// <summary>
        /// The number of lines in the message, recalculated every frame. Used during rendering.
        /// </summary>
        protected int numLines = 0;

        /// <summary>
        /// This method gets called every time the text changes. The returned bool is to indicate wheter the plugin wants LuXr to quit - for example if the command is "exit".
        /// </summary>
        public abstract bool Handle(string cmd, bool enter);
        
        /// <summary>
        /// This is called by LuXr right after the constructor. Use this for Drawing / Loading resources.
        /// </summary>
        public virtual void Initialize() {
        }

        /// <summary>
        /// This method helps you to set your Name, Version and Author information in an easy way. Call it in the constructor.
        /// </summary>
        protected void setMetaInfo(string name, string author, string version) {
            this.name = name;
            this.author = author;
            this.version = version;
        }

        /// <summary>
        /// If you need special handling for the up / down arrows and tabs, use this to have these keys handled by LuXr.
        /// </summary>
        public virtual void HandleCommandKey(Keys keyData) {
        }
        public virtual void DrawTo(Graphics g) {
            if (messageBox.Text.Length > 0) messageBox.TargetAlpha = 255;
            else { 
                messageBox.TargetAlpha = 0;
                messageBox.TargetHeight = 0;
            }

            // Empty lines are dropped, so blank lines don't add height.
            numLines = messageBox.Text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
            // 18 pixels per line plus 4 of padding: three lines give a target height of 58.
            if (messageBox.Text.Length > 0) messageBox.TargetHeight = numLines * 18 + 4;
            messageBox.DrawTo(g);

            Image arrow = (messageValid) ? Properties.Resources.arrow_green : Properties.Resources.arrow_red;
            Util.blitBlended(g, arrow, 17, 32, messageBox.Alpha);
        }

        /// <summary>
        /// This is called when the text changes and doesn't match any Plugin ID. You should do cleanup in here.
        /// </summary>
        public virtual void Fade() {
            messageBox.Text = "";
        }

        /// <summary>
        /// Reset gets called whenever this Plugin has to take over. Always set an alpha of 0 in this method AND call Base.Reset() to avoid strange behaviours.
        /// </summary>
        public virtual void Reset() {
            // Fade clears the text before alpha and height are forced to 0, so the panel starts
            // hidden instead of fading out.
            Fade();
            messageBox.Alpha = 0;
            messageBox.Height = 0;
        }

        /// <summary>
        /// SettingsPanel created in the constructor. Then used on the SettingsMF and saved to file.
        /// </summary>
        public SettingsPanel Settings {
            get { return settings; }
        }
        /// <summary>
        /// Saves the SettingsPanel
        /// </summary>
        internal void SaveSettings() {
            // Settings are stored per plugin under plugins\ID\settings.lps, where ID is the class
            // name.
            if (this.Settings != null)
                this.Settings.SaveTo("plugins/" + ID + "/settings.lps");
        }
        /// <summary>
        /// Loads the SettingsPanel
        /// </summary>
        internal void LoadSettings() {
            if (this.Settings != null)
                this.Settings.LoadFrom("plugins/" + ID + "/settings.lps");
        }
    }


    public abstract class SelectorPlugin : Plugin {
        protected int selectedIndex = -1;
        private float arrowPos = 44.0F;
        
        public override void DrawTo(Graphics g) {
            base.DrawTo(g);
            // Each line is 18 pixels tall and the list starts one line below 44, so index 0
            // targets 62 and index -1 targets 44.
            float targetArrow = selectedIndex * 18 + 44 + 18;
            // Moves 8% of the remaining distance per frame, an easing that approaches the target
            // without ever jumping to it.
            arrowPos += (targetArrow - arrowPos) * 0.08F;
            // Fades the selection arrow in as it moves away from the top: at arrowPos 51 the alpha
            // is (51-42)*255/18 = 127, capped by the message box alpha.
            Util.blitBlended(g, Properties.Resources.sel_arrow, 20, (int)arrowPos, Math.Min(messageBox.Alpha, (int)(arrowPos-42.0F) * 255 / 18));
        }

        public override void Reset() {
            base.Reset();
            selectedIndex = -1;
            arrowPos = 44.0F;
        }

        public override void HandleCommandKey(Keys keyData) {
            if (selectedIndex != -1) {
                if (keyData == Keys.Up && selectedIndex > 0) selectedIndex--;
                // numLines - 2 keeps the selection off the last line; selection only moves once a
                // subclass has set selectedIndex away from -1.
                if (keyData == Keys.Down && selectedIndex < numLines - 2) selectedIndex++;
            }
        }
    }


    public class PluginHandler {

        private LuXrMF mainForm;
        private Dictionary<string, Plugin> plugins = new Dictionary<string, Plugin>();
        public IEnumerable<Plugin> Plugins { get { foreach(Plugin p in plugins.Values) yield return p; } }
        private Plugin current = null;
        private Plugin standard = null;

        internal SettingsPanel GetSettings(string id) {
            return plugins[id].Settings;
        }

        /// <summary>
        /// Saves every Plugin's Settings
        /// </summary>
        public void SaveSettings() {
            foreach (Plugin plugin in Plugins)
                plugin.SaveSettings();
        }

        public PluginHandler(LuXrMF mf) {
            mainForm = mf;
            Microsoft.CSharp.CSharpCodeProvider codeProviderObj = new Microsoft.CSharp.CSharpCodeProvider();
            System.CodeDom.Compiler.ICodeCompiler compiler = codeProviderObj.CreateCompiler();
            System.CodeDom.Compiler.CompilerParameters compilerParams = new System.CodeDom.Compiler.CompilerParameters();
            compilerParams.ReferencedAssemblies.Add("System.dll");
            compilerParams.ReferencedAssemblies.Add("mscorlib.dll");
            compilerParams.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            compilerParams.ReferencedAssemblies.Add("LuXr.exe");
            compilerParams.CompilerOptions = "/target:library /optimize";
            compilerParams.GenerateExecutable = false;
            compilerParams.GenerateInMemory = true;
            foreach (string filename in Directory.GetFiles("plugins", "*.cs")) {
                // The file name without folder and extension is the plugin key, namespace part and
                // class name: plugins\calc.cs must define LuXr.Plugins.calc.calc.
                string name = Path.GetFileNameWithoutExtension(filename);
                // Extra references for one plugin come from plugins\name\assemblies.add, one per
                // line; lines of one character or less are ignored.
                string addFile = filename.Replace(".cs", "/assemblies.add");
                if (File.Exists(addFile)) {
                    foreach (string line in File.ReadAllLines(addFile))
                        if (line.Length > 1)
                            compilerParams.ReferencedAssemblies.Add(line);
                }
                var result = compiler.CompileAssemblyFromFile(compilerParams, filename);
                if (result.Errors.HasErrors) {
                    Util.showError("Error compiling " + filename + ":\n" + result.Errors[0]);
                } else {
                    var assembly = result.CompiledAssembly;
                    // A file whose class isn't named after it can't be loaded either.
                    if (assembly == null || assembly.GetType("LuXr.Plugins." + name + "." + name) == null) {
                        Util.showError("Could not load Plugin:\n" + filename);
                    } else {
                        // Settings are loaded before Initialize so the plugin can use them there.
                        Plugin plugin = (Plugin)assembly.CreateInstance("LuXr.Plugins." + name + "." + name);
                        plugin.LoadSettings();
                        plugin.Initialize();
                        plugins.Add(name, plugin);
                        // The plugin named by the "default" setting receives any text whose first
                        // word matches no plugin.
                        if (name.Equals(Settings.Plugin["default"]))
                            standard = plugin;
                    }
                }
                // The extra references are removed again so they don't leak into the compilation
                // of the next plugin file.
                if (File.Exists(addFile)) {
                    foreach (string line in File.ReadAllLines(addFile))
                        if (line.Length > 1)
                            compilerParams.ReferencedAssemblies.Remove(line);
                }
            }
        }

        /// <summary>
        /// Resets every Plugin
        /// </summary>
        public void Reset() {
            foreach (Plugin p in plugins.Values) p.Reset();
        }
        
        /// <summary>
        /// When text is typed, call this method.
        /// </summary>
        /// <param name="id">The first word of the command, used to assign the rest of the command to a Plugin</param>
        /// <param name="cmd">The rest of the command</param>
        /// <param name="enter">Was the Enter key pressed</param>
        public void Handle(string id, string cmd, bool enter) {
            Plugin target = null;
            if (plugins.ContainsKey(id)) {
                target = plugins[id];
            } else {
                // With no matching plugin, the first word is put back in front of the rest so the
                // default plugin sees the whole text.
                if (cmd.Length + id.Length > 0) {
                    target = standard;
                    cmd = id + " " + cmd;
                } else {
                    // Empty input only fades the current plugin; it stays current, so typing again
                    // into it won't reset it.
                    target = null;
                    if(current != null)
                        current.Fade();
                }
            }
            if (target != null) {
                // A plugin is reset only when it takes over from another, not on every keystroke.
                if (target != current) {
                    current = target;
                    current.Reset();
                }
                // A true return means the plugin asks to quit: all plugins are reset before the
                // form ends.
                if (current.Handle(cmd, enter)) {
                    Reset();
                    mainForm.End();
                }
            }
        }

        internal void HandleCommandKey(Keys keyData) {
            if (current != null)
                current.HandleCommandKey(keyData);
        }

        internal void DrawTo(Graphics g) {
            if (current != null)
                current.DrawTo(g);
        }
    }
}

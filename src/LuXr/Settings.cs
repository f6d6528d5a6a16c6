/*
 * Keeps the program's configuration in three static panels of editable controls and saves each
 * panel to its own text file. A static constructor builds the panels with default values and then
 * reads the files over them, so the first use of Settings already sees saved values. Each panel
 * child is a Setting subclass whose control Name is both the lookup key for the indexer and the
 * key written to disk, as one "name : value" line per setting in control order. SettingsForm
 * displays these same panel objects, so edits made there change the shared values directly.
 */
namespace LuXr
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public static class Settings
    {

        // filenames
        private const string
        G_SET_FILE = "settings/general.las",
        E_SET_FILE = "settings/eyecandy.las",
        P_SET_FILE = "settings/plugin.las";

        /// <summary>
        /// Each panel is created once and reused for the whole run, and the same instances are
        /// handed to the settings window.
        /// </summary>
        private static SettingsPanel general;
        private static SettingsPanel eyecandy;
        private static SettingsPanel plugin;

        public static SettingsPanel General
        {
            get
            {
                return general;
            }
        }

        public static SettingsPanel Eyecandy
        {
            get
            {
                return eyecandy;
            }
        }

        public static SettingsPanel Plugin
        {
            get
            {
                return plugin;
            }
        }

        /// <summary>
        /// Runs before the first access to any member. A missing file leaves that panel's defaults
        /// in place, because LoadFrom returns early. The IntSetting ranges given here also limit
        /// what a file may set; for example, numorbiters accepts only 1 to 100.
        /// </summary>
        static Settings()
        {
            general = new SettingsPanel(
                new Setting[] {
                    new TextSetting("hotkey", "Global Hotkey", "Alt+X")
                }
            );

            eyecandy = new SettingsPanel(
                new Setting[] {
                    new BoolSetting("intro", "Enable Intro", true),
                    new BoolSetting("orbiters", "Enable Orbiters", true),
                    new IntSetting("numorbiters", "Number of Orbiters", 8, 1, 100),
                    new BoolSetting("ellipses", "Enable Ellipses", true),
                    new IntSetting("ellipsefreq", "Ellipse Frequency", 5, 1, 20)
                }
            );

            plugin = new SettingsPanel(
                new Setting[] {
                    new TextSetting("default", "Default Plugin", "l")
                }
            );

            // load the settings
            Load();
        }

        // save each settings panel
        public static void Save()
        {
            // The paths are relative, so the settings folder is created under the current working
            // directory; each call rewrites all three files completely.
            general.SaveTo(G_SET_FILE);
            eyecandy.SaveTo(E_SET_FILE);
            plugin.SaveTo(P_SET_FILE);
        }

        // load each settings panel
        public static void Load()
        {
            general.LoadFrom(G_SET_FILE);
            eyecandy.LoadFrom(E_SET_FILE);
            plugin.LoadFrom(P_SET_FILE);
        }

    }

    // a glorified flowlayoutpanel with saving/loading capabilities and element accessor(s)
    public class SettingsPanel : FlowLayoutPanel
    {

        internal const string SEPERATOR = " : ";

        /// <summary>
        /// Controls keep the array order, which is the order the lines are written in. Every child
        /// must be a Setting, because SaveTo and the indexer cast each one.
        /// </summary>
        public SettingsPanel(Setting[] sets)
        {
            this.Dock = DockStyle.Fill;
            FlowDirection = FlowDirection.TopDown;
            this.Controls.AddRange(sets);
        }

        /// <summary>
        /// Writes one line per child, for example "numorbiters : 8\n"; File.CreateText replaces any
        /// existing file.
        /// </summary>
        internal void SaveTo(string p)
        {

            // make sure the folder exists
            Directory.CreateDirectory(Path.GetDirectoryName(p));

            // save each individual setting to the stream
            StreamWriter sw = File.CreateText(p);

            foreach (Setting setting in this.Controls)
            {
                sw.Write(setting.Name + SEPERATOR);
                setting.SaveTo(sw);
            }

            sw.Close();
        }

        /// <summary>
        /// Reads one line per pass. For example, "hotkey : Alt+X\n" gives id "hotkey" and line
        /// "Alt+X", and leaves "\n", which ends the loop. Lines may come in any order, and settings
        /// absent from the file keep their current value.
        /// </summary>
        internal void LoadFrom(string p)
        {
            if (!File.Exists(p))
                return;

            string data = File.ReadAllText(p);
            string line = "", id = "";

            // each setting is formatted as name:value
            while (data.Length > SEPERATOR.Length)
            {

                // always start at beginning of a new line
                // Only newlines are trimmed from the end, as an empty last value ends in the separator.
                // A line without the separator gets one, so its text is taken as a name and reported.
                data = data.TrimStart().TrimEnd('\n') + "\n";
                // Appending the newline above guarantees that IndexOf("\n") finds one. A separator
                // found only on a later line also counts as missing, so one bad line cannot
                // swallow the next.
                if (data.IndexOf(SEPERATOR) < 0 || data.IndexOf(SEPERATOR) > data.IndexOf("\n"))
                    data = data.Insert(data.IndexOf("\n"), SEPERATOR);

                // The name is everything before the first separator; the value runs from just
                // after it to the end of that line.
                id = data.Substring(0, data.IndexOf(SEPERATOR));
                data = data.Substring(data.IndexOf(SEPERATOR) + SEPERATOR.Length);

                line = data.Substring(0, data.IndexOf("\n"));

                // The ControlCollection string lookup returns null for an unknown name, so the
                // call throws and lands in the catch. Parse failures do the same, such as
                // int.Parse on text or a NumericUpDown value out of range; that setting then keeps
                // its previous value.
                try
                {
                    (this.Controls[id] as Setting).LoadFrom(line);
                }
                catch
                {
                    MessageBox.Show(
                        "Corrupted or obsolete setting \n\n" + id + "\n\nfound. Skipping.",
                        "LuXr plugin setting error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }
                // Only the value is cut here. Its trailing newline is removed by the TrimStart on the
                // next pass.
                data = data.Substring(line.Length);
            }
        }

        /// <summary>
        /// Returns the boxed value of the named setting: a string, an int, a bool, or the checked
        /// option's text. An unknown name gives null from the lookup, and reading Value then
        /// throws.
        /// </summary>
        public object this[string name]
        {
            get
            {
                return ((Setting)(this.Controls[name])).Value;
            }
        }
    }

    // a glorified flowlayoutpanel with an additional object Value for getting inputted values
    public abstract class Setting : FlowLayoutPanel
    {

        // object 'getter'
        public abstract object Value
        {
            get;
        }

        // called upon loading
        public abstract void LoadFrom(string r);

        /// <summary>
        /// Subclass constructors run after this one and add their own controls; AutoSize lets each
        /// Setting grow to fit its label and input in the top-down panel.
        /// </summary>
        public Setting() : base()
        {
            // setup defaults
            AutoSize = true;
            FlowDirection = FlowDirection.TopDown;
            this.Padding = new Padding(3);
            this.Dock = DockStyle.Top;
        }

        // called upon saving, should be overridden and extended with setting values
        public virtual void SaveTo(StreamWriter w)
        {
            // Writes Value as its string form, for example "True" or "8", which bool.Parse and
            // int.Parse read back; only TextSetting escapes its text.
            w.Write(Value + "\n");
        }
    }

    public class TextSetting : Setting
    {

        TextBox textBox;

        public override object Value
        {
            get
            {
                return textBox.Text;
            }
        }

        public TextSetting(string name, string desc)
            : this(name, desc, "", 40, 1)
        {
        }

        public TextSetting(string name, string desc, string defaultVal)
            : this(name, desc, defaultVal, 40, 1)
        {
        }

        public TextSetting(string name, string desc, string defaultVal, int width)
            : this(name, desc, defaultVal, width, 1)
        {
        }

        /// <summary>
        /// The width becomes the box's MaxLength, and a lines value above 1 switches it to
        /// multiline. Name must be set here, because it is the key used by both the file and the
        /// indexer.
        /// </summary>
        public TextSetting(string name, string desc, string defaultVal, int width, int lines)
        {

            // fill details
            this.Name = name;

            Label label = new Label();

            label.Text = desc;
            label.AutoSize = true;

            // add the description
            this.Controls.Add(label);

            // add the textbox
            textBox = new TextBox();
            textBox.Multiline = (lines > 1);
            textBox.MaxLength = width;
            textBox.Text = defaultVal;

            this.Controls.Add(textBox);
        }

        /// <summary>
        /// Replaces newlines and colons with marker tokens, so a saved value stays on one line and
        /// can never contain the separator; UnEscape reverses the two replacements in the same
        /// order.
        /// </summary>
        private string Escape(string v)
        {
            string v2 = v.Replace("\n", "[_/|newline|\\_]");
            v2 = v2.Replace(":", "[_/|colon|\\_]");
            return v2;
        }

        private string UnEscape(string v)
        {
            string v2 = v.Replace("[_/|newline|\\_]", "\n");
            v2 = v2.Replace("[_/|colon|\\_]", ":");
            return v2;
        }

        /// <summary>
        /// Overrides the base write so the escaped text, not the raw Value, reaches the file.
        /// </summary>
        public override void SaveTo(StreamWriter w)
        {
            w.Write(Escape(textBox.Text) + "\n");
        }

        public override void LoadFrom(string r)
        {
            textBox.Text = UnEscape(r);
        }
    }

    public class IntSetting : Setting
    {

        NumericUpDown numBox;

        public override object Value
        {
            get
            {
                // NumericUpDown holds a decimal; the cast makes the indexer hand callers an int.
                return (int)numBox.Value;
            }
        }

        public IntSetting(string name, string desc)
            : this(name, desc, 0)
        {
        }

        public IntSetting(string name, string desc, int defaultVal)
            : this(name, desc, defaultVal, 0, 100)
        {
        }

        /// <summary>
        /// Maximum is set before Minimum, and Value last. A default outside min to max makes
        /// NumericUpDown throw here.
        /// </summary>
        public IntSetting(string name, string desc, int defaultVal, int min, int max)
        {

            // fill details
            this.Name = name;

            Label label = new Label();

            label.Text = desc;
            label.AutoSize = true;

            // add the description
            this.Controls.Add(label);

            // add the number box
            numBox = new NumericUpDown();
            numBox.Maximum = max;
            numBox.Minimum = min;
            numBox.Value = defaultVal;

            this.Controls.Add(numBox);
        }

        public override void LoadFrom(string r)
        {
            // Throws on non-numeric text or on a number outside the range, for example "150" for
            // numorbiters; the panel loader catches and reports it.
            numBox.Value = int.Parse(r);
        }
    }

    public class BoolSetting : Setting
    {

        CheckBox checkBox;

        public override object Value
        {
            get
            {
                return checkBox.Checked;
            }
        }

        public BoolSetting(string name, string desc)
            : this(name, desc, false)
        {
        }

        public BoolSetting(string name, string desc, bool defaultVal)
        {

            // fill details
            this.Name = name;

            // The checkbox's own text serves as the description, so no separate label is added.
            checkBox = new CheckBox();
            checkBox.Text = desc;
            checkBox.Checked = defaultVal;
            checkBox.AutoSize = true;
            this.Controls.Add(checkBox);

        }

        public override void LoadFrom(string r)
        {
            // bool.Parse ignores case, so it accepts the "True" or "False" that the base SaveTo
            // writes.
            checkBox.Checked = bool.Parse(r);
        }
    }

    public class OptionSetting : Setting
    {

        RadioButton[] radioButtons;

        public override object Value
        {
            get
            {
                // Returns the text of the checked button; if no button is checked, Find returns
                // null and this throws.
                return Array.Find(radioButtons, r => r.Checked).Text;
            }
        }

        public OptionSetting(string name, string desc, string[] descs)
            : this(name, desc, descs, 0)
        {
        }

        /// <summary>
        /// All buttons share this panel as their parent, so checking one clears the others. A
        /// defaultIndex outside the array leaves none checked.
        /// </summary>
        public OptionSetting(string name, string desc, string[] descs, int defaultIndex)
        {

            // fill details
            this.Name = name;

            Label label = new Label();
            label.Text = desc;
            label.AutoSize = true;

            // add the description
            this.Controls.Add(label);

            // add the radio buttons
            radioButtons = new RadioButton[descs.Length];
            int i = 0;
            foreach (string b in descs)
            {
                radioButtons[i] = new RadioButton();
                radioButtons[i].Text = b;
                radioButtons[i].Checked = (defaultIndex == i);

                // fit more in
                radioButtons[i].Height = radioButtons[i].Height - 3;

                this.Controls.Add(radioButtons[i++]);
            }
        }

        public override void LoadFrom(string r)
        {
            // Matches on exact button text; if nothing matches, the result is null and the
            // assignment throws, which the panel loader reports.
            Array.Find(radioButtons, rb => rb.Text == r).Checked = true;
        }
    }
}

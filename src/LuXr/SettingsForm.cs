/*
 * Shows a window for browsing and editing the shared settings panels and each plugin's settings
 * panel. A tree on the left picks what to show: its three top-level nodes map to the static panels
 * in Settings. Child nodes under Plugins are built from the plugin handler and map to that
 * handler's panels by plugin ID. Selecting a node swaps the chosen panel into the scrolling main
 * area, and Close & Save writes the plugin and global settings to disk before closing.
 */
namespace LuXr
{


    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;


    public class SettingsForm : Form
    {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("General", 2, 3);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Eyecandy", 4, 5);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Plugins", 6, 7);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.treeView = new System.Windows.Forms.TreeView();
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.headerLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.closeSaveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.treeImageList;
            this.treeView.Indent = 35;
            this.treeView.ItemHeight = 32;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            treeNode1.ImageIndex = 2;
            treeNode1.Name = "generalNode";
            treeNode1.SelectedImageIndex = 3;
            treeNode1.Tag = "General Options";
            treeNode1.Text = "General";
            treeNode2.ImageIndex = 4;
            treeNode2.Name = "eyecandyNode";
            treeNode2.SelectedImageIndex = 5;
            treeNode2.Tag = "Eyecandy Options";
            treeNode2.Text = "Eyecandy";
            treeNode3.ImageIndex = 6;
            treeNode3.Name = "pluginNode";
            treeNode3.SelectedImageIndex = 7;
            treeNode3.Tag = "Plugin Options";
            treeNode3.Text = "Plugins";
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.treeView.SelectedImageIndex = 1;
            this.treeView.Size = new System.Drawing.Size(260, 424);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // treeImageList
            // 
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeImageList.Images.SetKeyName(0, "settingsdefault_icon.png");
            this.treeImageList.Images.SetKeyName(1, "settingsdefault_icon_s.png");
            this.treeImageList.Images.SetKeyName(2, "settingsgeneral_icon.png");
            this.treeImageList.Images.SetKeyName(3, "settingsgeneral_icon_s.png");
            this.treeImageList.Images.SetKeyName(4, "settingseyecandy_icon.png");
            this.treeImageList.Images.SetKeyName(5, "settingseyecandy_icon_s.png");
            this.treeImageList.Images.SetKeyName(6, "settingsplugins_icon.png");
            this.treeImageList.Images.SetKeyName(7, "settingsplugins_icon_s.png");
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true;
            this.headerLabel.BackColor = System.Drawing.Color.Transparent;
            this.headerLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerLabel.Location = new System.Drawing.Point(6, 8);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(121, 18);
            this.headerLabel.TabIndex = 1;
            this.headerLabel.Text = "General Options";
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(260, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(368, 33);
            this.headerPanel.TabIndex = 2;
            this.headerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.headerPanel_Paint);
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Location = new System.Drawing.Point(260, 33);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(368, 362);
            this.mainPanel.TabIndex = 3;
            // 
            // closeSaveButton
            // 
            this.closeSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeSaveButton.Location = new System.Drawing.Point(480, 397);
            this.closeSaveButton.Name = "closeSaveButton";
            this.closeSaveButton.Size = new System.Drawing.Size(144, 23);
            this.closeSaveButton.TabIndex = 4;
            this.closeSaveButton.Text = "Close && Save Settings";
            this.closeSaveButton.UseVisualStyleBackColor = true;
            this.closeSaveButton.Click += new System.EventHandler(this.closeSaveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(399, 397);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 424);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.closeSaveButton);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.treeView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "LuXr Settings";
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        TreeView treeView;
        Label headerLabel;
        Panel headerPanel;
        ImageList treeImageList;
        Panel mainPanel;
        Button closeSaveButton;
        Button cancelButton;

        PluginHandler pluginHandler;


        // get a plugin handler for saving/loading & global settings
        // then load up the set of handler settings into the plugin options section
        public SettingsForm(PluginHandler plug)
        {

            InitializeComponent();

            pluginHandler = plug;

            // fill plugin sub-tree with actual plugins
            TreeNode n;
            // Each child node's Name is the plugin ID, which AfterSelect passes to GetSettings,
            // and its Tag becomes the header text.
            foreach (Plugin p in plug.Plugins)
            {
                n = new TreeNode(p.Name);
                n.Name = p.ID;
                n.Tag = p.Name + " Settings";
                treeView.Nodes["pluginNode"].Nodes.Add(n);
            }
        }

        private void headerPanel_Paint(object sender, PaintEventArgs e)
        {
            // The rectangle starts half a width left of the panel, so only the second half of a
            // horizontal blend from Highlight to BackColor is visible. For example, a 368-pixel
            // header is filled only from 0 to 184.
            Rectangle rect = new Rectangle(
                -headerPanel.Width / 2,
                headerPanel.Top,
                headerPanel.Width,
                headerPanel.Height
            );
            Brush gradient = new LinearGradientBrush(
                rect,
                System.Drawing.Color.FromKnownColor(KnownColor.Highlight),
                this.BackColor,
                0f
            );

            e.Graphics.FillRectangle(gradient, rect);
            gradient.Dispose();
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {

            // it wasn't just an expand click
            if (e.Action != TreeViewAction.Collapse && e.Action != TreeViewAction.Expand)
            {
                SettingsPanel panel = null;
                headerLabel.Text = (String)e.Node.Tag;
                // Only top-level nodes are matched by name; plugin children are at level 1 and are
                // handled below.
                if (e.Node.Level == 0)
                    switch (e.Node.Name)
                    {
                        case "generalNode":
                            panel = Settings.General;
                            break;
                        case "eyecandyNode":
                            panel = Settings.Eyecandy;
                            break;
                        case "pluginNode":
                            panel = Settings.Plugin;
                            break;
                    }
                if (e.Node.Parent == treeView.Nodes["pluginNode"])
                    panel = pluginHandler.GetSettings(e.Node.Name);

                // Clear detaches the previous panel without disposing it, so the same shared panel
                // can be shown again later.
                mainPanel.Controls.Clear();
                mainPanel.Controls.Add(panel);
            }
        }

        private void closeSaveButton_Click(object sender, EventArgs e)
        {
            pluginHandler.SaveSettings();
            Settings.Save();
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is saved. The static panels still hold any edits made in this window until
            // LuXrMF reads the settings files back after the dialog.
            this.Close();
        }
    }
}

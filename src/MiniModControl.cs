/*
 * Shows one mod as a single 32-pixel row with an icon, a bold title, version and date, author, an
 * italic description and an enabled checkbox. The constructor fills the labels from the Mod and
 * keeps the designer placeholder text for empty fields. It also syncs the checkbox with
 * AnimModList. Mouse events from the row's parts are raised again as this control's own events,
 * with the sender set to the row and screen coordinates. Selection is stored only as the row's
 * back color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AnimUI
{
    internal class MiniModControl : UserControl, IModControl
    {
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.TableLayoutPanel TitleVersionAuthorPanel;
        private System.Windows.Forms.Label m_Description;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label m_Title;
        private System.Windows.Forms.PictureBox m_IconPanel;
        private System.Windows.Forms.CheckBox m_Enabled;
        private System.Windows.Forms.Label m_Author;
        private System.Windows.Forms.Label m_Version;
        /// <summary>
        /// Assigned once in the constructor. Read by Item and by OnEnabledChanged.
        /// </summary>
        private Mod m_Item;
        public MiniModControl(Mod ModItem)
        {
            this.m_Item = ModItem;
            // If any step below throws, the finally block disposes the half-built control before
            // the exception leaves the constructor.
            bool constructed = false;
            try
            {
                InitializeComponent();
                if (Item.Icon != null)
                {
                    this.m_IconPanel.Image = Item.Icon;
                }
                if (!string.IsNullOrEmpty(Item.Version))
                {
                    // A default(DateTime) counts as no date. Version "1.2" gives "Version: 1.2
                    // (yyyy-MM-dd)" with a date and "Version: 1.2" without one. A date alone gives
                    // "Version: (yyyy-MM-dd)" with no space before the parenthesis.
                    if (Item.Date != default(DateTime))
                    {
                        this.m_Version.Text = "Version: " + Item.Version + Item.Date.ToString(" (yyyy-MM-dd)");
                    }
                    else
                    {
                        this.m_Version.Text = "Version: " + Item.Version;
                    }
                }
                else if (Item.Date != default(DateTime))
                {
                    this.m_Version.Text = "Version: " + Item.Date.ToString("(yyyy-MM-dd)");
                }
                if (!string.IsNullOrEmpty(Item.Name))
                {
                    this.m_Title.Text = Item.Name;
                }
                if (!string.IsNullOrEmpty(Item.Author))
                {
                    this.m_Author.Text = "Author: " + Item.Author;
                }
                if (!string.IsNullOrEmpty(Item.Description))
                {
                    this.m_Description.Text = Item.Description;
                }
                // The checkbox is hidden, but its Checked value is still set and saved below.
                if (ModItem.IsBaseAnims)
                {
                    this.m_Enabled.Visible = false;
                }
                this.m_Enabled.Checked = AnimModList.IsEnabled(ModItem);
                // This also writes the current state back through SetIsEnabled, so building a row
                // re-saves its mod's enabled flag.
                OnEnabledChanged(null, null);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// The row's height is held at 32 by both MinimumSize and MaximumSize. The checkbox
        /// forwards only MouseMove, so presses on it toggle it. The description label subscribes to
        /// no mouse events.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainPanel = new System.Windows.Forms.Panel();
            this.TitleVersionAuthorPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Author = new System.Windows.Forms.Label();
            this.m_Version = new System.Windows.Forms.Label();
            this.m_Title = new System.Windows.Forms.Label();
            this.m_Enabled = new System.Windows.Forms.CheckBox();
            this.m_IconPanel = new System.Windows.Forms.PictureBox();
            this.m_Description = new System.Windows.Forms.Label();
            this.MainPanel.SuspendLayout();
            this.TitleVersionAuthorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_IconPanel)).BeginInit();
            this.SuspendLayout();
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MainPanel.Controls.Add(this.TitleVersionAuthorPanel);
            this.MainPanel.Controls.Add(this.m_Enabled);
            this.MainPanel.Controls.Add(this.m_IconPanel);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.MaximumSize = new System.Drawing.Size(30000, 32);
            this.MainPanel.MinimumSize = new System.Drawing.Size(2, 32);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(440, 32);
            this.MainPanel.TabIndex = 0;
            this.MainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.MainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MainPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.TitleVersionAuthorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleVersionAuthorPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TitleVersionAuthorPanel.ColumnCount = 4;
            this.TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TitleVersionAuthorPanel.Controls.Add(this.m_Author, 2, 0);
            this.TitleVersionAuthorPanel.Controls.Add(this.m_Version, 1, 0);
            this.TitleVersionAuthorPanel.Controls.Add(this.m_Title, 0, 0);
            this.TitleVersionAuthorPanel.Controls.Add(this.m_Description, 3, 0);
            this.TitleVersionAuthorPanel.Location = new System.Drawing.Point(32, 8);
            this.TitleVersionAuthorPanel.Name = "TitleVersionAuthorPanel";
            this.TitleVersionAuthorPanel.RowCount = 1;
            this.TitleVersionAuthorPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TitleVersionAuthorPanel.Size = new System.Drawing.Size(328, 16);
            this.TitleVersionAuthorPanel.TabIndex = 10;
            this.TitleVersionAuthorPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.TitleVersionAuthorPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.TitleVersionAuthorPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.m_Author.AutoEllipsis = true;
            this.m_Author.AutoSize = true;
            this.m_Author.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Author.Location = new System.Drawing.Point(197, 0);
            this.m_Author.Name = "m_Author";
            this.m_Author.Size = new System.Drawing.Size(99, 16);
            this.m_Author.TabIndex = 7;
            this.m_Author.Text = "Author: Anonymous";
            this.m_Author.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.m_Author.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.m_Author.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.m_Version.AutoEllipsis = true;
            this.m_Version.AutoSize = true;
            this.m_Version.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Version.Location = new System.Drawing.Point(97, 0);
            this.m_Version.Name = "m_Version";
            this.m_Version.Size = new System.Drawing.Size(94, 16);
            this.m_Version.TabIndex = 6;
            this.m_Version.Text = "Version: Unknown";
            this.m_Version.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.m_Version.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.m_Version.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.m_Title.AutoEllipsis = true;
            this.m_Title.AutoSize = true;
            this.m_Title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Title.Location = new System.Drawing.Point(3, 0);
            this.m_Title.Name = "m_Title";
            this.m_Title.Size = new System.Drawing.Size(88, 16);
            this.m_Title.TabIndex = 2;
            this.m_Title.Text = "Unnamed Mod";
            this.m_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.m_Title.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.m_Title.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.m_Enabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Enabled.AutoSize = true;
            this.m_Enabled.Location = new System.Drawing.Point(367, 8);
            this.m_Enabled.Name = "m_Enabled";
            this.m_Enabled.Size = new System.Drawing.Size(65, 17);
            this.m_Enabled.TabIndex = 9;
            this.m_Enabled.Text = "Enabled";
            this.m_Enabled.UseVisualStyleBackColor = true;
            this.m_Enabled.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.m_Enabled.CheckedChanged += new System.EventHandler(this.OnEnabledChanged);
            this.m_IconPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_IconPanel.Location = new System.Drawing.Point(5, 5);
            this.m_IconPanel.Name = "m_IconPanel";
            this.m_IconPanel.Size = new System.Drawing.Size(20, 20);
            this.m_IconPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_IconPanel.TabIndex = 8;
            this.m_IconPanel.TabStop = false;
            this.m_IconPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.m_IconPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.m_IconPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Description.AutoEllipsis = true;
            this.m_Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Description.Location = new System.Drawing.Point(302, 0);
            this.m_Description.Name = "m_Description";
            this.m_Description.Size = new System.Drawing.Size(26, 16);
            this.m_Description.TabIndex = 8;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(30000, 32);
            this.MinimumSize = new System.Drawing.Size(440, 32);
            this.Name = "MiniModControl";
            this.Size = new System.Drawing.Size(440, 32);
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.TitleVersionAuthorPanel.ResumeLayout(false);
            this.TitleVersionAuthorPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_IconPanel)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// The child's relative e.X and e.Y are replaced by Cursor.Position in screen coordinates.
        /// This lets events from any child share one coordinate space. The same pattern is used in
        /// OnMouseDown and OnMouseMove.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            Point cp = Cursor.Position;
            MouseEventArgs newE = new MouseEventArgs(e.Button, e.Clicks, cp.X, cp.Y, e.Delta);
            if (this.MouseUp != null)
            {
                this.MouseUp(this, newE);
            }
        }
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            Point cp = Cursor.Position;
            MouseEventArgs newE = new MouseEventArgs(e.Button, e.Clicks, cp.X, cp.Y, e.Delta);
            if (this.MouseDown != null)
            {
                this.MouseDown(this, newE);
            }
        }
        /// <summary>
        /// Setting ForeColor on the control reaches child controls that set no color of their own,
        /// which greys the text of a disabled row. The checkbox is then set back to black. Focus
        /// moves to the third ancestor only when the row is nested at least that deep.
        /// </summary>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            AnimModList.SetIsEnabled(this.m_Item, this.m_Enabled.Checked);
            if (this.m_Enabled.Checked)
            {
                this.ForeColor = Color.Black;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }
            this.m_Enabled.ForeColor = Color.Black;
            if (this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.Parent != null)
            {
                this.Parent.Parent.Parent.Focus();
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point cp = Cursor.Position;
            MouseEventArgs newE = new MouseEventArgs(e.Button, e.Clicks, cp.X, cp.Y, e.Delta);
            if (this.MouseMove != null)
            {
                this.MouseMove(this, newE);
            }
        }
        /// <summary>
        /// base.Dispose runs in finally even if components.Dispose throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// These hide the inherited events. Handlers added through a MiniModControl reference get
        /// the forwarded events, while handlers added through a Control reference attach to the
        /// base events.
        /// </summary>
        public new virtual event MouseEventHandler MouseMove;
        public new virtual event MouseEventHandler MouseUp;
        public new virtual event MouseEventHandler MouseDown;
        public virtual Mod Item
        {
            get
            {
                return this.m_Item;
            }
        }
        /// <summary>
        /// Reports the checkbox state, not whether the control takes input. This hides
        /// Control.Enabled only for MiniModControl references.
        /// </summary>
        public new virtual bool Enabled
        {
            get
            {
                return this.m_Enabled.Checked;
            }
        }
        private static readonly Color SELECTED = Color.SkyBlue;
        private static readonly Color UNSELECTED = Color.White;
        /// <summary>
        /// The getter compares BackColor with SkyBlue. The setter recolors this control and each
        /// direct child, which here is just MainPanel, since MainPanel's white background is set
        /// explicitly.
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return this.BackColor == SELECTED;
            }
            set
            {
                if (value)
                {
                    this.BackColor = MiniModControl.SELECTED;
                    foreach (Control c in this.Controls)
                    {
                        c.BackColor = MiniModControl.SELECTED;
                    }
                    return;
                }
                this.BackColor = MiniModControl.UNSELECTED;
                foreach (Control c2 in this.Controls)
                {
                    c2.BackColor = MiniModControl.UNSELECTED;
                }
            }
        }
    }
}

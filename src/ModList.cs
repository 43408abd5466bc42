using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using System.Windows.Forms;
using System.Drawing;

namespace AnimUI
{
    partial class ModList : UserControl
    {
        #region Fields

        #region GUI
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_List;
        private ToolStripMenuItem m_Large;
        private ToolStripMenuItem m_Medium;
        private ToolStripMenuItem m_Small;
        private PictureBox m_Buffer;
        private Panel m_DragBar;
        #endregion

        public enum Style
        {
            Large = 0,
            Medium = 1,
            Small = 2,
        }

        private Style m_Style;

        private readonly List<IModControl> m_Mods;
        
        #region For Drag/Drop
        private IModControl m_Dragging = null;
        /// <summary>
        /// Index counted from the end of m_List.Controls, as set in SetDragBarLocation; OnMouseUp
        /// compares it with positions in m_Mods.
        /// </summary>
        private uint m_DragIndex;
        #endregion

        #region Delegate Proxies
        private System.Windows.Forms.MouseEventHandler m_MouseDown;
        private System.Windows.Forms.MouseEventHandler m_MouseUp;
        private System.Windows.Forms.MouseEventHandler m_MouseMove;

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so OnScrollTick must marshal back to the UI
        /// thread before touching controls or the cursor.
        /// </summary>
        private readonly System.Timers.Timer m_Scroll;
        /// <summary>
        /// Kept as a field so OnScrollTick can pass itself to BeginInvoke when called off the UI
        /// thread.
        /// </summary>
        private System.Timers.ElapsedEventHandler m_OnScrollTick;

        private int m_MouseWheel;
        #endregion

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Releases all releasable unmanaged resources (and managed ones if <paramref name="disposing">disposing==true</paramref>) used by this object.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources. False to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The scroll timer is stopped before the base dispose so no tick can BeginInvoke
                // onto a control whose handle is being destroyed.
                if (disposing)
                {
                    #region IDisposable Method Body
                    // If scrolling, stop.
                    m_Scroll.Stop();

                    if (components != null)
                        components.Dispose();
                    #endregion
                }
            }
            finally
            {
                try
                {
                    base.Dispose(disposing);
                }
                finally
                {
                    // Disposed last, in a finally, so the timer is released even if the base
                    // dispose throws.
                    if (disposing)
                        m_Scroll.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds a mod to the list.
        /// </summary>
        /// <param name="Item">The mod to add to the list.</param>
        public void Add(Mod Item)
        {
            // Create control for mod, insert it.
            this.m_Mods.Add(GetControl(Item));
            // Only m_Mods gets the new control; it reaches the screen through RefreshMods.
            RefreshMods();
        }

        /// <summary>
        /// Clears all mods from the list.
        /// </summary>
        public void Clear()
        {
            // The controls are removed from the panel and disposed.
            m_List.Controls.Clear();
            foreach (IModControl Item in m_Mods)
                ((Control)Item).Dispose();
            m_Mods.Clear();
        }

        /// <summary>
        /// Scrolls the modlist number of pixels.
        /// </summary>
        /// <param name="Amount">The amount to scroll. 
        /// Positive scrolls up, negative scrolls down.</param>
        public void Scroll(short Amount)
        {
            // Perform scroll.
            this.AutoScrollPosition = new System.Drawing.Point(
                -this.DisplayRectangle.Location.X,
                -(this.DisplayRectangle.Location.Y + Amount));
            // Positive Amount moves the display rectangle down, which shows content higher up;
            // OnScrollTick passes a negative amount when the cursor is below the control.
            this.AdjustFormScrollbars(VScroll);
        }
        #endregion

        #region Private
        /// <summary>
        /// Standard initialization method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ContextMenuStrip ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Large = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Medium = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Small = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator Separator = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem ScrollSpeed = new System.Windows.Forms.ToolStripMenuItem();
            this.m_List = new System.Windows.Forms.TableLayoutPanel();
            this.m_DragBar = new System.Windows.Forms.Panel();
            this.m_Buffer = new System.Windows.Forms.PictureBox();
            ContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Buffer)).BeginInit();
            this.SuspendLayout();
            // 
            // ContextMenu
            // 
            ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.m_Large,
                this.m_Medium,
                this.m_Small,
                Separator,
                ScrollSpeed,
            });
            ContextMenu.Name = "ContextMenu";
            ContextMenu.Size = new System.Drawing.Size(158, 98);
            // 
            // m_Large
            // 
            this.m_Large.Name = "m_Large";
            this.m_Large.Size = new System.Drawing.Size(157, 22);
            this.m_Large.Text = "Large View";
            this.m_Large.Click += new System.EventHandler(this.OnContextMenuItemClick);
            // 
            // m_Medium
            // 
            this.m_Medium.Name = "m_Medium";
            this.m_Medium.Size = new System.Drawing.Size(157, 22);
            this.m_Medium.Text = "Medium View";
            this.m_Medium.Click += new System.EventHandler(this.OnContextMenuItemClick);
            // 
            // m_Small
            // 
            this.m_Small.Name = "m_Small";
            this.m_Small.Size = new System.Drawing.Size(157, 22);
            this.m_Small.Text = "Small View";
            this.m_Small.Click += new System.EventHandler(this.OnContextMenuItemClick);
            // 
            // Separator
            // 
            Separator.Name = "Separator";
            Separator.Size = new System.Drawing.Size(154, 6);
            // 
            // ScrollSpeed
            // 
            ScrollSpeed.Name = "m_ScrollSpeed";
            ScrollSpeed.Size = new System.Drawing.Size(157, 22);
            ScrollSpeed.Text = "Set Scroll Speed";
            ScrollSpeed.Click += new EventHandler(OnSetScrollSpeed);
            // 
            // m_List
            // 
            this.m_List.AutoSize = true;
            this.m_List.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_List.ColumnCount = 1;
            this.m_List.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_List.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_List.Location = new System.Drawing.Point(0, 0);
            this.m_List.Name = "m_List";
            this.m_List.RowCount = 1;
            this.m_List.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_List.Size = new System.Drawing.Size(150, 0);
            this.m_List.TabIndex = 0;
            // 
            // m_DragBar
            // 
            this.m_DragBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DragBar.BackColor = System.Drawing.Color.Firebrick;
            this.m_DragBar.Location = new System.Drawing.Point(0, 64);
            this.m_DragBar.Name = "m_DragBar";
            this.m_DragBar.Size = new System.Drawing.Size(150, 4);
            this.m_DragBar.TabIndex = 1;
            this.m_DragBar.Visible = false;
            // 
            // m_Buffer
            // 
            this.m_Buffer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Buffer.Location = new System.Drawing.Point(0, 0);
            this.m_Buffer.Name = "m_Buffer";
            this.m_Buffer.Size = new System.Drawing.Size(150, 150);
            this.m_Buffer.TabIndex = 2;
            this.m_Buffer.TabStop = false;
            this.m_Buffer.Visible = false;
            this.m_Buffer.Click += new EventHandler(OnBufferClick);
            // 
            // ModList
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = ContextMenu;
            this.Controls.Add(this.m_Buffer);
            this.Controls.Add(this.m_DragBar);
            this.Controls.Add(this.m_List);
            this.Name = "ModList";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            ContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_Buffer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Gets a control representing a Mod item.
        /// </summary>
        /// <param name="Item">Mod item to make into a control.</param>
        /// <returns>An (Iheritor of) IModControl representing the Mod item.</returns>
        private IModControl GetControl(Mod Item)
        {
            // Create control.
            IModControl Control = null;
            // An unmatched m_Style leaves Control null, and the Dock assignment below then throws
            // NullReferenceException.
            switch (this.m_Style)
            {
                case Style.Large:
                    Control = new ModControl(Item);
                    break;
                case Style.Medium:
                    Control = new CompressedModControl(Item);
                    break;
                case Style.Small:
                    Control = new MiniModControl(Item);
                    break;
            }
            (Control as System.Windows.Forms.Control).Dock = System.Windows.Forms.DockStyle.Fill;

            // Attach events to the new control (for dragging).
            Control.MouseDown += this.m_MouseDown;
            // These handlers let a drag started on any item be tracked while the button is held,
            // since the item that got MouseDown receives the following mouse events.
            Control.MouseUp += this.m_MouseUp;
            Control.MouseMove += this.m_MouseMove;

            // Return the new, prepared control.
            return Control;
        }

        /// <summary>
        /// Sets the DragBar location accordingly (used when dragging an item).
        /// </summary>
        private void SetDragBarLocation()
        {
            // Called only while an item is being dragged; reaching this without one is a logic
            // error, so the bar is hidden rather than left stale.
            if (this.m_Dragging == null)
            {
                System.Diagnostics.Debug.Assert(false);
                this.m_DragBar.Visible = false;
                return;
            }

            // Get the control under the mouse.
            System.Windows.Forms.Control Under =
                this.m_List.GetChildAtPoint(
                this.m_List.PointToClient(Cursor.Position));
            
            // If we ARE over a Mod control...
            if ((Under != null) && (Under.GetType().GetInterface(typeof(IModControl).ToString()) != null))
            {

                // If the Mod is a base-anim, put the draggler above it.
                if ((Under as IModControl).Item.IsBaseAnims)
                {
                    // Nothing may be dropped above a base-anim item, so the bar snaps to its top
                    // and the index is fixed at 1.
                    m_DragBar.Top = Under.Top + m_List.Top;
                    m_DragIndex = 1;
                }
                // If we are hovering over the top end of the mod, put the bar above it.
                else if (this.m_List.PointToClient(System.Windows.Forms.Cursor.Position).Y < Under.Top + Under.Height / 2)
                {
                    m_DragBar.Top = Under.Top + m_List.Top;
                    // m_DragIndex counts from the end of m_List.Controls. With 5 controls and
                    // Under at control index 1, dropping above it gives 5 - 1 = 4.
                    m_DragIndex = (uint)(this.m_List.Controls.Count - this.m_List.Controls.IndexOf(Under));
                }
                // Else put it below it.
                else
                {
                    m_DragBar.Top = Under.Bottom + m_List.Top;
                    // Dropping below the same item gives one less: 5 - 1 - 1 = 3.
                    m_DragIndex = (uint)(this.m_List.Controls.Count - this.m_List.Controls.IndexOf(Under) - 1);
                }
            }
        }

        /// <summary>
        /// Sets the correct check on the context menu items, based on this.m_Style.
        /// </summary>
        private void SetContextMenuCheck()
        {
            // Only sets a check; OnContextMenuItemClick clears all three first, so this must run
            // after that.
            switch (this.m_Style)
            {
                case Style.Large:
                    m_Large.Checked = true;
                    break;
                case Style.Medium:
                    m_Medium.Checked = true;
                    break;
                case Style.Small:
                    m_Small.Checked = true;
                    break;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Called on a mouse-down event.
        /// </summary>
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // If not the left button, nothing.
            if (e.Button != MouseButtons.Left)
                return;

            // Only handle mod controls of this list.
            if (sender.GetType().GetInterface(typeof(IModControl).ToString()) != null
                && (m_Mods.Contains((IModControl)sender)))
            {
                // Must set focus, else no scroll-wheel action.
                this.Parent.Focus();

                // Taking the item and then clearing it for base-anims keeps m_Dragging null, so
                // OnMouseUp does nothing for them.
                m_Dragging = (IModControl)sender;

                // If the item is a Base-Anim, then no drag.
                if (m_Dragging.Item.IsBaseAnims)
                {
                    this.Cursor = System.Windows.Forms.Cursors.No;
                    m_Dragging = null;
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.NoMoveVert;
                    m_Dragging.Selected = true;
                    this.SetDragBarLocation();
                    m_DragBar.Visible = true;
                }
            }
        }

        /// <summary>
        /// Called on a mouse-up event.
        /// </summary>
        private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Restore cursor.
            this.Cursor = System.Windows.Forms.Cursors.Arrow;

            // Dragging a mod or exited?
            if ((m_Dragging != null) && (m_Mods.Count > 0))
            {
                // Item position before the move; the drop index is compared against it.
                uint OldIndex = (uint)m_Mods.IndexOf(m_Dragging);

                // Decrease the index for placement after.
                if ((m_DragIndex != OldIndex) && (m_DragIndex > OldIndex))
                    m_DragIndex--;

                // Only move mod if dragged.
                if (m_DragIndex != OldIndex)
                {
                    // Move the image, and refresh the list.
                    m_Mods.RemoveAt((int)OldIndex);
                    m_Mods.Insert((int)m_DragIndex, m_Dragging);
                    // The change is passed on to AnimModList as well as m_Mods, so the two orders
                    // match after a drop.
                    AnimModList.Move(m_Dragging.Item, m_DragIndex);
                    this.RefreshMods();
                }

                // The drag is cleared whether or not the item moved.
                m_Dragging.Selected = false;
                m_Dragging = null;
                this.m_DragBar.Visible = false;
            }
        }
        
        /// <summary>
        /// Called on a mouse-move event.
        /// </summary>
        private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_Dragging == null)
                return;

            this.SetDragBarLocation();
        }

        /// <summary>
        /// Called when an item in the context menu is clicked.
        /// </summary>
        private void OnContextMenuItemClick(object sender, EventArgs e)
        {
            // Clicking the view already in use does nothing, so the list is not rebuilt.
            if ((sender as ToolStripMenuItem).Checked)
                return;

            this.m_Large.Checked = false;
            this.m_Medium.Checked = false;
            this.m_Small.Checked = false;

            if (sender == this.m_Large)
                this.DisplayStyle = Style.Large;
            else if (sender == this.m_Medium)
                this.DisplayStyle = Style.Medium;
            else if (sender == this.m_Small)
                this.DisplayStyle = Style.Small;
            else
                Debug.Assert(false);
        }

        /// <summary>
        /// Called when user clicks on buffer object (just to hide it).
        /// </summary>
        private void OnBufferClick(object sender, EventArgs e)
        {
            this.m_Buffer.Visible = false;
        }

        /// <summary>
        /// Called to step scrolling by a timer.
        /// </summary>
        private void OnScrollTick(object sender, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                // We're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(this.m_OnScrollTick, new object[] {sender, e});
                // The call is queued on the UI thread, where it runs again with InvokeRequired
                // false.
                return;
            }

            // The tick may come after the mouse has been released; then nothing scrolls.
            if (m_Dragging == null)
                return;

            // Go down?
            if (this.PointToScreen(new System.Drawing.Point(0, this.Height)).Y < Cursor.Position.Y)
                this.Scroll((short)(-Config.ScrollSpeed));
            // Go up?
            else if (this.PointToScreen(new System.Drawing.Point(0, 0)).Y > Cursor.Position.Y)
                this.Scroll((short)(Config.ScrollSpeed));
            
        }

        private void OnSetScrollSpeed(object sender, EventArgs e)
        {
            using (ModListScrollSpeedDialog Reader = new ModListScrollSpeedDialog()) Reader.ShowDialog();
        } 
        #endregion

        #endregion

        #region Properties
        public Style DisplayStyle
        {
            get
            {
                return m_Style;
            }
            set
            {
                // The style is set first because GetControl reads it to pick the control type.
                this.m_Style = value;

                // Create an array of all the items.
                List<IModControl> Items = new List<IModControl>();
                // New controls are built for the same Mod items, keeping their order; the old
                // controls are dropped without being disposed.
                foreach (IModControl Item in m_Mods)
                    Items.Add(this.GetControl(Item.Item));

                // Now clear the list, and refresh it.
                this.m_Mods.Clear();
                foreach (IModControl Item in Items)
                    this.m_Mods.Add(Item);

                // Saves the chosen view so it is used again later.
                Config.ModListDisplayStyle = (int)m_Style;

                // Update the controls.
                this.SetContextMenuCheck();
                this.RefreshMods();
            }
        }
        #endregion

    }
}

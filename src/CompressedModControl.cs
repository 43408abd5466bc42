/*
 * Shows one mod as a fixed-height card and keeps its checkbox and the shared enabled list in step.
 * The constructor fills the labels from the mod and then runs the checkbox handler once, which
 * syncs the text colour and the list. Mouse events from every child are re-raised as the control's
 * own events, using screen coordinates. Selection is shown only through the background colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AnimUI
{
	internal partial class CompressedModControl : UserControl, IModControl
	{
		private readonly static Color SELECTED	= Color.SkyBlue;
		private readonly static Color UNSELECTED	= Color.White;

		private Mod				m_Item;

		public CompressedModControl(Mod ModItem)
		{
			this.m_Item = ModItem;

			// Stays true unless every step finishes, so the finally block releases the half-built
			// control if anything throws.
			bool fInitFailed = true;
			try
			{
				InitializeComponent();
				if (Item.Icon != null)
					this.m_IconPanel.Image = Item.Icon;

				// A default DateTime counts as no date. For example, version "1.2" with a date
				// gives "1.2 (yyyy-MM-dd)", a date alone gives "(yyyy-MM-dd)", and neither keeps
				// the designer text "Unknown".
				if (!String.IsNullOrEmpty(Item.Version))
				{
					if (Item.Date != new DateTime())
						this.m_Version.Text = Item.Version + Item.Date.ToString(" (yyyy-MM-dd)");
					else
						this.m_Version.Text = Item.Version;
				}
				else if (Item.Date != new DateTime())
					this.m_Version.Text = Item.Date.ToString("(yyyy-MM-dd)");

				if (!String.IsNullOrEmpty(Item.Name))
					this.m_Title.Text = Item.Name;

				if (!String.IsNullOrEmpty(Item.Author))
					this.m_Author.Text = Item.Author;

				if (!String.IsNullOrEmpty(Item.Description))
					this.m_Description.Text = Item.Description;

				if (ModItem.IsBaseAnims)
					this.m_Enabled.Visible = false;

				this.m_Enabled.Checked = AnimModList.IsEnabled (ModItem);
				// Called directly because setting Checked to its current value raises no
				// CheckedChanged, and the colours and the list entry must still be applied.
				OnEnabledChanged (null, null);

				fInitFailed = false;
			}
			finally
			{
				if (fInitFailed)
					base.Dispose (true);
			}

		}

		public new virtual event MouseEventHandler MouseUp;
		protected virtual void RaiseMouseUp(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseUp;
			if (handler != null)
				handler (sender, e);
		}
		/// <summary>
		/// Replaces the child-relative position with Cursor.Position, so listeners get screen
		/// coordinates and this control as sender. The checkbox only forwards MouseMove, so clicks
		/// on it raise no MouseDown or MouseUp here.
		/// </summary>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			Point p = Cursor.Position;
			MouseEventArgs newArgs = new MouseEventArgs (e.Button, e.Clicks, p.X, p.Y, e.Delta);

			this.RaiseMouseUp (this, newArgs);
		}
		public new virtual event MouseEventHandler MouseDown;
		protected virtual void RaiseMouseDown(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseDown;
			if (handler != null)
				handler (sender, e);
		}
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			Point p = Cursor.Position;
			MouseEventArgs newArgs = new MouseEventArgs (e.Button, e.Clicks, p.X, p.Y, e.Delta);

			this.RaiseMouseDown (this, newArgs);
		}
		public new virtual event MouseEventHandler MouseMove;
		protected virtual void RaiseMouseMove(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseMove;
			if (handler != null)
				handler (sender, e);
		}

		private void OnEnabledChanged(object sender, EventArgs e)
		{
			AnimModList.SetIsEnabled (m_Item, this.m_Enabled.Checked);
			if (this.m_Enabled.Checked)
				this.ForeColor = Color.Black;
			else
				this.ForeColor = Color.Gray;
			// Keeps the checkbox readable while the rest of the card turns gray.
			this.m_Enabled.ForeColor = Color.Black;

			if (this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.Parent != null)
				this.Parent.Parent.Parent.Focus();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			Point p = Cursor.Position;
			MouseEventArgs newArgs = new MouseEventArgs (e.Button, e.Clicks, p.X, p.Y, e.Delta);

			this.RaiseMouseMove (this, newArgs);
		}

		public virtual Mod  Item
		{
			get
			{
				return m_Item;
			}
		}
		/// <summary>
		/// Hides Control.Enabled and reports only the checkbox state.
		/// </summary>
		public new virtual bool Enabled
		{
			get
			{
				return this.m_Enabled.Checked;
			}
		}
		public virtual bool Selected
		{
			set
			{
				if (value == true)
				{
					this.BackColor = SELECTED;
					// Only direct children are recoloured.
					foreach (Control ctl in this.Controls)
						ctl.BackColor = SELECTED;
				}
				else
				{
					this.BackColor = UNSELECTED;
					foreach (Control ctl in this.Controls)
						ctl.BackColor = UNSELECTED;
				}
			}
			get
			{
				// Reads selection back from the colour, so any other BackColor counts as
				// unselected.
				return (this.BackColor == SELECTED);
			}
		}

	}
}

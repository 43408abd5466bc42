/*
 * Shows one Mod as a card 120 pixels high, with an icon, title, version and date, author,
 * description and an Enabled checkbox. The checkbox state is read from AnimModList and written
 * back to it on every change. Mouse events from the inner panel and its children are re-raised as
 * this control's own MouseUp, MouseDown and MouseMove, carrying screen cursor coordinates, so a
 * parent only has to subscribe to the card. Selection is stored only as a background colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace AnimUI
{
	internal class ModControl: UserControl, IModControl
	{
#region Events

		public new virtual event MouseEventHandler MouseUp;

		public new virtual event MouseEventHandler MouseDown;

		public new virtual event MouseEventHandler MouseMove;

#endregion
#region Constants

		/// <summary>
		/// Selected compares BackColor with this colour, so the colour itself is the selection
		/// state.
		/// </summary>
		private static readonly Color SELECTED	 = Color.SkyBlue;
		private static readonly Color UNSELECTED = Color.White;

#endregion
#region Declarations

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label m_Description;
		private System.Windows.Forms.Label m_Title;
		private System.Windows.Forms.PictureBox m_IconPanel;
		private System.Windows.Forms.CheckBox m_Enabled;
		private System.Windows.Forms.Label m_Author;
		private System.Windows.Forms.Label m_Version;

		private Mod m_Item = null;

#endregion
#region Construction

	/// <summary>
	/// Mod fields that are empty or null keep the designer defaults ("Unnamed Mod", "Unknown",
	/// "Anonymous"). If any step throws, the partly built control is disposed and the exception
	/// rethrown.
	/// </summary>
	public ModControl( Mod ModItem)
	{
		m_Item = ModItem;

		try
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Object Initialize
			//

			if (Item.Icon != null)
			{
				m_IconPanel.Image = Item.Icon;
			}

			// The version and date combine as the version, a space, then the date in parentheses
			// as yyyy-MM-dd. DateTime.MinValue counts as no date.
			if (!String.IsNullOrEmpty(Item.Version) && Item.Date != DateTime.MinValue)
			{
				m_Version.Text = Item.Version + Item.Date.ToString(@" (yyyy-MM-dd)");
			}
			else if (!String.IsNullOrEmpty(Item.Version))
			{
				m_Version.Text = Item.Version;
			}
			else if (Item.Date != DateTime.MinValue)
			{
				m_Version.Text = Item.Date.ToString(@"(yyyy-MM-dd)");
			}

			if (!String.IsNullOrEmpty(Item.Name))
			{
				m_Title.Text = Item.Name;
			}

			if (!String.IsNullOrEmpty(Item.Author))
			{
				m_Author.Text = Item.Author;
			}

			if (!String.IsNullOrEmpty(Item.Description))
			{
				m_Description.Text = Item.Description;
			}

			// A base-animation mod hides its checkbox, but its stored state is still applied
			// below.
			if (ModItem.IsBaseAnims)
			{
				m_Enabled.Visible = false;
			}

			// CheckedChanged fires only when the value changes. The explicit call applies colours
			// and writes the state even when Checked stays false.
			m_Enabled.Checked = AnimModList.IsEnabled(ModItem);
			OnEnabledChanged(null, null);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

#endregion
#region Properties

	public virtual Mod Item
	{
		get
		{
			return m_Item;
		}
	}

	/// <summary>
	/// Hides Control.Enabled and reports the checkbox state, not whether the control accepts input.
	/// </summary>
	public new virtual bool Enabled
	{
		get
		{
			return m_Enabled.Checked;
		}
	}

	/// <summary>
	/// Only direct children are recoloured, which here means just MainPanel.
	/// </summary>
	public virtual bool Selected
	{
		get
		{
			return (BackColor == SELECTED);
		}

		set
		{
			if (value)
			{
				BackColor = SELECTED;

				foreach (Control c in Controls)
				{
					c.BackColor = SELECTED;
				}
			}
			else
			{
				BackColor = UNSELECTED;

				foreach (Control c in Controls)
				{
					c.BackColor = UNSELECTED;
				}
			}
		}
	}

#endregion
#region Methods

		/// <summary>
		/// Copying the delegate to a local first keeps a subscriber that detaches after the null
		/// check from causing a null call.
		/// </summary>
		protected virtual void RaiseMouseUp(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseUp;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		protected virtual void RaiseMouseDown(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseDown;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		protected virtual void RaiseMouseMove(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = MouseMove;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

#endregion
#region Events

		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Child-relative coordinates are replaced by the screen cursor position, and sender
			// becomes this control, so every child reports in one frame.
			MouseEventArgs p = new MouseEventArgs(e.Button, e.Clicks, Cursor.Position.X, Cursor.Position.Y, e.Delta);
			RaiseMouseUp(this, p);
		}

		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseEventArgs p = new MouseEventArgs(e.Button, e.Clicks, Cursor.Position.X, Cursor.Position.Y, e.Delta);
			RaiseMouseDown(this, p);
		}

		/// <summary>
		/// Also called from the constructor with null arguments, so it must not use sender or e. A
		/// disabled card turns grey while the checkbox text stays black. Focus then moves to the
		/// great-grandparent, if there is one.
		/// </summary>
		private void OnEnabledChanged(object sender, System.EventArgs e)
		{
			AnimModList.SetIsEnabled(m_Item, m_Enabled.Checked);

			if (m_Enabled.Checked)
			{
				ForeColor = Color.Black;
			}
			else
			{
				ForeColor = Color.Gray;
			}

			m_Enabled.ForeColor = Color.Black;

			if (Parent != null && Parent.Parent != null && Parent.Parent.Parent != null)
			{
				Parent.Parent.Parent.Focus();
			}
		}

		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseEventArgs p = new MouseEventArgs(e.Button, e.Clicks, Cursor.Position.X, Cursor.Position.Y, e.Delta);
			RaiseMouseMove(this, p);
		}

		/// <summary>
		/// MainPanel and the two caption labels are locals, reachable only through the Controls
		/// collections. The checkbox forwards only MouseMove, so clicking it raises no MouseDown or
		/// MouseUp on the card.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Panel MainPanel = null;
			System.Windows.Forms.Label ModAuthorLbl = null;
			System.Windows.Forms.Label ModVersionLbl = null;

			m_Enabled = new System.Windows.Forms.CheckBox();
			m_Author = new System.Windows.Forms.Label();
			m_Version = new System.Windows.Forms.Label();
			m_Description = new System.Windows.Forms.Label();
			m_Title = new System.Windows.Forms.Label();
			m_IconPanel = new System.Windows.Forms.PictureBox();
			MainPanel = new System.Windows.Forms.Panel();
			ModAuthorLbl = new System.Windows.Forms.Label();
			ModVersionLbl = new System.Windows.Forms.Label();
			MainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_IconPanel)).BeginInit();
			this.SuspendLayout();

			//
			// MainPanel
			//
			MainPanel.BackColor = Color.White;
			MainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			MainPanel.Controls.Add(this.m_Enabled);
			MainPanel.Controls.Add(this.m_Author);
			MainPanel.Controls.Add(this.m_Version);
			MainPanel.Controls.Add(this.m_Description);
			MainPanel.Controls.Add(ModAuthorLbl);
			MainPanel.Controls.Add(ModVersionLbl);
			MainPanel.Controls.Add(this.m_Title);
			MainPanel.Controls.Add(this.m_IconPanel);
			MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			MainPanel.Location = new System.Drawing.Point(0, 0);
			MainPanel.MaximumSize = new System.Drawing.Size(30000, 120);
			MainPanel.MinimumSize = new System.Drawing.Size(2, 120);
			MainPanel.Name = "MainPanel";
			MainPanel.Size = new System.Drawing.Size(440, 120);
			MainPanel.TabIndex = 0;
			MainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			MainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			MainPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// m_Enabled
			//
			this.m_Enabled.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_Enabled.AutoSize = true;
			this.m_Enabled.Location = new System.Drawing.Point(367, 8);
			this.m_Enabled.Name = "m_Enabled";
			this.m_Enabled.Size = new System.Drawing.Size(65, 17);
			this.m_Enabled.TabIndex = 9;
			this.m_Enabled.Text = "Enabled";
			this.m_Enabled.UseVisualStyleBackColor = true;
			this.m_Enabled.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Enabled.CheckedChanged += new System.EventHandler(OnEnabledChanged);

			//
			// m_Author
			//
			this.m_Author.AutoEllipsis = true;
			this.m_Author.AutoSize = true;
			this.m_Author.Location = new System.Drawing.Point(168, 46);
			this.m_Author.Name = "m_Author";
			this.m_Author.Size = new System.Drawing.Size(62, 13);
			this.m_Author.TabIndex = 7;
			this.m_Author.Text = "Anonymous";
			this.m_Author.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Author.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Author.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// m_Version
			//
			this.m_Version.AutoEllipsis = true;
			this.m_Version.AutoSize = true;
			this.m_Version.Location = new System.Drawing.Point(168, 29);
			this.m_Version.Name = "m_Version";
			this.m_Version.Size = new System.Drawing.Size(53, 13);
			this.m_Version.TabIndex = 6;
			this.m_Version.Text = "Unknown";
			this.m_Version.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Version.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Version.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// m_Description
			//
			this.m_Description.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_Description.AutoEllipsis = true;
			this.m_Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Description.Location = new System.Drawing.Point(120, 64);
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new System.Drawing.Size(310, 48);
			this.m_Description.TabIndex = 5;
			this.m_Description.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Description.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Description.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// label2 (Author)
			//
			ModAuthorLbl.Location = new System.Drawing.Point(120, 46);
			ModAuthorLbl.Name = "label2";
			ModAuthorLbl.Size = new System.Drawing.Size(48, 13);
			ModAuthorLbl.TabIndex = 4;
			ModAuthorLbl.Text = "Author:";
			ModAuthorLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
			ModAuthorLbl.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			ModAuthorLbl.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			ModAuthorLbl.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// label1 (Version)
			//
			ModVersionLbl.Location = new System.Drawing.Point(120, 29);
			ModVersionLbl.Name = "label1";
			ModVersionLbl.Size = new System.Drawing.Size(48, 12);
			ModVersionLbl.TabIndex = 3;
			ModVersionLbl.Text = "Version:";
			ModVersionLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
			ModVersionLbl.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			ModVersionLbl.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			ModVersionLbl.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// m_Title
			//
			this.m_Title.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_Title.AutoEllipsis = true;
			this.m_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Title.Location = new System.Drawing.Point(120, 8);
			this.m_Title.Name = "m_Title";
			this.m_Title.Size = new System.Drawing.Size(239, 24);
			this.m_Title.TabIndex = 2;
			this.m_Title.Text = "Unnamed Mod";
			this.m_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Title.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Title.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// m_IconPanel
			//
			this.m_IconPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_IconPanel.Location = new System.Drawing.Point(10, 10);
			this.m_IconPanel.Name = "m_IconPanel";
			this.m_IconPanel.Size = new System.Drawing.Size(100, 100);
			this.m_IconPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_IconPanel.TabIndex = 8;
			this.m_IconPanel.TabStop = false;
			this.m_IconPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_IconPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_IconPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

			//
			// ModControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(MainPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MaximumSize = new System.Drawing.Size(30000, 120);
			this.MinimumSize = new System.Drawing.Size(440, 120);
			this.Name = "ModControl";
			this.Size = new System.Drawing.Size(440, 120);
			MainPanel.ResumeLayout(false);
			MainPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_IconPanel)).EndInit();
			this.ResumeLayout(false);
		}

#endregion
#region Destruction

		/// <summary>
		/// The finally ensures base disposal runs even if disposing components throws.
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
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

#endregion
	}// ModControl
}// AnimUI

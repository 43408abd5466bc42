/*
 * A small dialog whose trackbar edits Config.ScrollSpeed between 10 and 110 in steps of 10. The
 * constructor clamps the stored speed into that range and saves the clamped value before showing
 * it. Releasing the mouse on the trackbar stores the value and closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AnimUI
{
	internal class ModListScrollSpeedDialog: Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TrackBar m_Scroll;

		public ModListScrollSpeedDialog()
		{

			//
			// Required for Windows Form Designer support
			//
			try
			{
				InitializeComponent();

				// Clamping must come before setting Value, because TrackBar throws for values
				// outside Minimum to Maximum. For example, a stored 5 becomes 10 and 200 becomes
				// 110.
				if (Config.ScrollSpeed < m_Scroll.Minimum )
				{
					Config.ScrollSpeed = (UInt16)m_Scroll.Minimum;
				}

				if (Config.ScrollSpeed > m_Scroll.Maximum )
				{
					Config.ScrollSpeed = (UInt16)m_Scroll.Maximum;
				}

				m_Scroll.Value = Config.ScrollSpeed;
			}
			catch
			{
				// A half-built form is disposed before the exception is rethrown.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModListScrollSpeedDialog));
			this.m_Scroll = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.m_Scroll)).BeginInit();
			this.SuspendLayout();
			//
			// m_Scroll	
			//
			this.m_Scroll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Scroll.Location = new System.Drawing.Point(0, 0);
			this.m_Scroll.Maximum = 110;
			this.m_Scroll.Minimum = 10;
			this.m_Scroll.Name = "m_Scroll";
			this.m_Scroll.Size = new System.Drawing.Size(178, 36);
			this.m_Scroll.SmallChange = 10;
			this.m_Scroll.TabIndex = 0;
			this.m_Scroll.TickFrequency = 10;
			this.m_Scroll.Value = 10;
			this.m_Scroll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnScrollMouseUp);
			//
			// ModListScrollSpeedDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(178, 36);
			this.Controls.Add(this.m_Scroll);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModListScrollSpeedDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Adjust Scroll Speed";
			((System.ComponentModel.ISupportInitialize)(this.m_Scroll)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Events

		/// <summary>
		/// The value is always between 10 and 110, so the UInt16 cast cannot overflow.
		/// </summary>
		private void OnScrollMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Config.ScrollSpeed = (UInt16)m_Scroll.Value;
			Close();
		}

		#endregion
		#region Destruction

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
	}
} // AnimUI

#pragma warning disable 1591

namespace AnimUI
{
	partial class CompressedModControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_Author = new System.Windows.Forms.Label();
			this.m_Version = new System.Windows.Forms.Label();
			this.m_Title = new System.Windows.Forms.Label();
			this.m_Enabled = new System.Windows.Forms.CheckBox();
			this.m_Description = new System.Windows.Forms.Label();
			this.m_IconPanel = new System.Windows.Forms.PictureBox();
			System.Windows.Forms.Panel MainPanel = new System.Windows.Forms.Panel();
			System.Windows.Forms.TableLayoutPanel
			TitleVersionAuthorPanel = new System.Windows.Forms.TableLayoutPanel();
			System.Windows.Forms.Panel AuthorPanel = new System.Windows.Forms.Panel();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Panel VersionPanel = new System.Windows.Forms.Panel();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			MainPanel.SuspendLayout();
			TitleVersionAuthorPanel.SuspendLayout();
			AuthorPanel.SuspendLayout();
			VersionPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.m_IconPanel)).BeginInit();
			this.SuspendLayout();
			// 
			//MainPanel
			// 
			MainPanel.BackColor = System.Drawing.Color.White;
			MainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			MainPanel.Controls.Add(TitleVersionAuthorPanel);
			MainPanel.Controls.Add(this.m_Enabled);
			MainPanel.Controls.Add(this.m_Description);
			MainPanel.Controls.Add(this.m_IconPanel);
			MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			MainPanel.Location = new System.Drawing.Point(0, 0);
			MainPanel.MaximumSize = new System.Drawing.Size(30000, 68);
			MainPanel.MinimumSize = new System.Drawing.Size(2, 68);
			MainPanel.Name = "MainPanel";
			MainPanel.Size = new System.Drawing.Size(440, 68);
			MainPanel.TabIndex = 0;
			MainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			MainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			MainPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//TitleVersionAuthorPanel
			// 
			TitleVersionAuthorPanel.Anchor = (System.Windows.Forms.AnchorStyles) (
					(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right);
			TitleVersionAuthorPanel.AutoSizeMode =System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			TitleVersionAuthorPanel.ColumnCount = 3;
			TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			TitleVersionAuthorPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			TitleVersionAuthorPanel.Controls.Add(AuthorPanel, 2, 0);
			TitleVersionAuthorPanel.Controls.Add(VersionPanel, 1, 0);
			TitleVersionAuthorPanel.Controls.Add(this.m_Title, 0, 0);
			TitleVersionAuthorPanel.Location = new System.Drawing.Point(64, 8);
			TitleVersionAuthorPanel.Name = "TitleVersionAuthorPanel";
			TitleVersionAuthorPanel.RowCount = 1;
			TitleVersionAuthorPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			TitleVersionAuthorPanel.Size = new System.Drawing.Size(296, 16);
			TitleVersionAuthorPanel.TabIndex = 10;
			TitleVersionAuthorPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			TitleVersionAuthorPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			TitleVersionAuthorPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//AuthorPanel
			// 
			AuthorPanel.Controls.Add(label2);
			AuthorPanel.Controls.Add(this.m_Author);
			AuthorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			AuthorPanel.Location = new System.Drawing.Point(196, 2);
			AuthorPanel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			AuthorPanel.Name = "AuthorPanel";
			AuthorPanel.Size = new System.Drawing.Size(100, 14);
			AuthorPanel.TabIndex = 0;
			AuthorPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			AuthorPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			AuthorPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//label2
			// 
			label2.Location = new System.Drawing.Point(0, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(48, 13);
			label2.TabIndex = 4;
			label2.Text = "Author:";
			label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label2.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			label2.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			label2.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//m_Author
			// 
			this.m_Author.AutoEllipsis = true;
			this.m_Author.AutoSize = true;
			this.m_Author.Location = new System.Drawing.Point(48, 0);
			this.m_Author.Name = "m_Author";
			this.m_Author.Size = new System.Drawing.Size(62, 13);
			this.m_Author.TabIndex = 7;
			this.m_Author.Text = "Anonymous";
			this.m_Author.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Author.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Author.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//VersionPanel
			// 
			VersionPanel.Controls.Add(label1);
			VersionPanel.Controls.Add(this.m_Version);
			VersionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			VersionPanel.Location = new System.Drawing.Point(98, 2);
			VersionPanel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			VersionPanel.Name = "VersionPanel";
			VersionPanel.Size = new System.Drawing.Size(98, 14);
			VersionPanel.TabIndex = 0;
			VersionPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			VersionPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			VersionPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//label1
			// 
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(48, 12);
			label1.TabIndex = 3;
			label1.Text = "Version:";
			label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label1.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			label1.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			label1.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//m_Version
			// 
			this.m_Version.AutoEllipsis = true;
			this.m_Version.AutoSize = true;
			this.m_Version.Location = new System.Drawing.Point(48, 0);
			this.m_Version.Name = "m_Version";
			this.m_Version.Size = new System.Drawing.Size(53, 13);
			this.m_Version.TabIndex = 6;
			this.m_Version.Text = "Unknown";
			this.m_Version.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Version.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Version.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//m_Title
			// 
			this.m_Title.AutoEllipsis = true;
			this.m_Title.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Title.Location = new System.Drawing.Point(3, 0);
			this.m_Title.Name = "m_Title";
			this.m_Title.Size = new System.Drawing.Size(92, 16);
			this.m_Title.TabIndex = 2;
			this.m_Title.Text = "Unnamed Mod";
			this.m_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Title.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Title.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//m_Enabled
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
			//m_Description
			// 
			this.m_Description.Anchor = (System.Windows.Forms.AnchorStyles) (
					(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right);
			this.m_Description.AutoEllipsis = true;
			this.m_Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Description.Location = new System.Drawing.Point(64, 24);
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new System.Drawing.Size(368, 32);
			this.m_Description.TabIndex = 5;
			this.m_Description.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_Description.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_Description.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//m_IconPanel
			// 
			this.m_IconPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_IconPanel.Location = new System.Drawing.Point(8, 8);
			this.m_IconPanel.Name = "m_IconPanel";
			this.m_IconPanel.Size = new System.Drawing.Size(50, 50);
			this.m_IconPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_IconPanel.TabIndex = 8;
			this.m_IconPanel.TabStop = false;
			this.m_IconPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			this.m_IconPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
			this.m_IconPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
			// 
			//CompressedModControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(MainPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MaximumSize = new System.Drawing.Size(30000, 68);
			this.MinimumSize = new System.Drawing.Size(440, 68);
			this.Name = "CompressedModControl";
			this.Size = new System.Drawing.Size(440, 68);
			// 
			//ResumeLayout
			// 
			MainPanel.ResumeLayout(false);
			MainPanel.PerformLayout();
			TitleVersionAuthorPanel.ResumeLayout(false);
			AuthorPanel.ResumeLayout(false);
			AuthorPanel.PerformLayout();
			VersionPanel.ResumeLayout(false);
			VersionPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.m_IconPanel)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Label m_Description;
		private System.Windows.Forms.Label m_Title;
		private System.Windows.Forms.PictureBox m_IconPanel;
		private System.Windows.Forms.CheckBox m_Enabled;
		private System.Windows.Forms.Label m_Author;
		private System.Windows.Forms.Label m_Version;
	}
}
#pragma warning restore 1591

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
namespace AnimUI
{
	/// <summary>
	/// Main AnimUI form.  Displays and manipulates mods, and messages.
	/// </summary>
	internal partial class MainForm : Form, EventView
	{
		//The possible values for a diagnostic icon.
		private enum DiagnosticIcon
		{
			/// <summary>
			/// These values are indices into the small image list, whose keys are set as 0 info, 1
			/// warning, 2 error.
			/// </summary>
			Message = 0,
			Warning = 1,
			Error = 2,
			MAX = 3
		}

		//String array, Version numbers, string application string - used in the main title bar.
		private static readonly string[] Version;
		private static readonly string APP_STRING;

		//Container for the form's components.
		private System.ComponentModel.IContainer components;
		//Mod display panel, scrollable listing of mods.
		private System.Windows.Forms.Panel m_ModListPanel;
		//Currently selected morrowind directory (this is what the user will mostly see in the
		//application.
		private ComboBox m_Directory;
		//List containing a record of all messages output from the program
		private ListView m_Diagnostics;
		//Buttons - Correct current directory for anim errors, process the current anim mod list,
		//and launch morrowind, respectively.
		private Button m_AnimErrCorrection, m_ProcessMods, m_Launcher;

		//Uplink to the main program class to allow this class to call methods there.
		private ModpackManager m_Parent;
		//Main list of mods. Contains listings for each of the mods that AnimKit UI has loaded.
		private ModList m_Mods;
		//Whether the MainForm should ignore resize events.
		private bool m_SuppressResizeEvents;
		/// <summary>
		/// This is set when a base animation mod is added and cleared when mods are cleared.
		/// CloseProgress re-enables the three action buttons only when it is true.
		/// </summary>
		private bool m_ShouldEnableButtons;
		//The form that displays a progress bar and text giving an indication of the current job
		//that AnimKit UI is performing.
		private ProgressDialog m_Progress;

		/*
			Delegates which execute methods that would result in cross-thread calls otherwise.
			Since C# does not natively recognize cross-thread calls as being possible, we need
			Invoking delegate methods to actually recieve said calls.
		*/
		private MethodInvoker m_Clear;
		private FloatDelegate m_SetProgress;
		private StringDelegate m_SetCurrentTask;
		private MethodInvoker m_CloseProgress;
		private StringDelegate m_Error;
		private StringDelegate m_Warning;
		private StringDelegate m_Message;
		private StringDelegate m_Debug;
		private ModDelegate m_AddMod;
		private String2Delegate m_YesNoPrompt;
		/// <summary>
		/// MainForm constructor.
		/// </summary>
		/// <param name="Parent">Instance of ModpackManager.  Links the GUI to the main program logic.</param>
		public MainForm(ModpackManager Parent)
		{
			this.m_Parent = Parent;

			bool succeeded = false;

			try
			{
				this.CreateGraphics().Dispose();

				//Initialize progress delegates
				m_Progress = new ProgressDialog(this);
				m_Clear = new MethodInvoker(this.ClearMods);
				m_SetProgress = new FloatDelegate(this.SetProgress);
				m_SetCurrentTask = new StringDelegate(this.SetCurrentTask);
				m_CloseProgress = new MethodInvoker(this.CloseProgress);

				//Initialize Diagnostic delegates
				m_Error = new StringDelegate(this.Error);
				m_Warning = new StringDelegate(this.Warning);
				m_Message = new StringDelegate(this.Message);
				m_Debug = new StringDelegate(this.Debug);
				m_AddMod = new ModDelegate(this.AddMod);
				m_YesNoPrompt = new String2Delegate(this.YesNoPrompt);

				// Resize and Move also fire while the components are laid out and scaled; those
				// sizes are not the user's either.
				m_SuppressResizeEvents = true;
				//Initialize Component Sizes and the like.
				InitializeComponent();

				//The Morrowind launcher button is hidden.
				m_Launcher.Visible = false;
				// The form is registered with Output only after InitializeComponent, because the
				// diagnostic methods write into m_Diagnostics.
				Output.Register(this);

				// Applying the stored position and size fires Resize and Move. Suppressing them
				// stops those handlers from writing the same values straight back into Config
				// while the window state is still settling.
				this.StartPosition = FormStartPosition.Manual;
				this.Location = new Point(Config.MainGUIx, Config.MainGUIy);
				this.Size = new Size(Config.MainGUIWidth, Config.MainGUIHeight);
				this.WindowState = Config.MainGUIMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
				//Resume resize events, we want to store as little info locally as possible so we store lots of info
				//in Config.
				m_SuppressResizeEvents = false;

				//Create the mod list display.
				m_Mods = new ModList();
				m_Mods.Dock = DockStyle.Fill;

				m_ModListPanel.Controls.Add(m_Mods);

				//Set the title bar text for AnimKit UI
				this.Text = APP_STRING;

				//Initialize our list of morrowind directories now that we have created and sized our GUI elements.
				PopulateDirectories();
				succeeded = true;
			}
			finally
			{
				// If any setup step throws, the partly built form is disposed before the exception
				// leaves the constructor.
				if (!succeeded)
					this.Dispose(true);
			}
		}
		/// <summary>
		/// Releases the form's resources.
		/// </summary>
		private void ReleaseResources()
		{
			//Deregister from output, then clean up. This must be called from the same thread
			//as we declared anything we want destroyed in.
			Output.Deregister(this);

			if(components != null)
				components.Dispose();
		}
		/// <summary>
		/// Debug (verbose dump) diagnostics function.  Must be implemented by EventView interface to be able to hook
		/// into the Output class.
		/// </summary>
		/// <param name="Text">Text to output.</param>
		public virtual void Debug(string Text)
		{
			ListViewItem newItem = null;
			// Calls from other threads are queued onto the UI thread and return at once. The
			// delegate calls this same method again on that thread.
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_Debug, new object[]{Text});
			else
			{
				// The first column holds only the icon. The "DBG: "-style prefix goes into a third
				// subitem. The list has just two columns, so the prefix is never shown, but it is
				// still read when copying.
				newItem = new ListViewItem("");
				newItem.SubItems.Add(Text);
				newItem.SubItems.Add("DBG: ");

				//Debug messages will always have grey text.
				newItem.ForeColor = Color.Gray;

				//Informational message, put informational icon.
				newItem.ImageIndex = (int)DiagnosticIcon.Message;

				m_Diagnostics.Items.Add(newItem);

				//Resize the columns in our diagostics so the user can see the
				//text.
				m_Diagnostics.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

				//Automatically move down to show new events being added.
				m_Diagnostics.EnsureVisible(m_Diagnostics.Items.Count - 1);
				//Regain focus.
				this.Focus();
			}
		}
		/// <summary>
		/// Message (standard) diagnostics function.  Must be implemented by EventView interface to be able to hook
		/// into the Output class.
		/// </summary>
		/// <param name="Text">Text to output.</param>
		public virtual void Message(string Text)
		{
			ListViewItem newItem = null;
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_Message, new object[]{Text});
			else
			{
				newItem = new ListViewItem("");
				newItem.SubItems.Add(Text);
				newItem.SubItems.Add("MSG: ");

				//Informational message, put informational icon.
				newItem.ImageIndex = (int)DiagnosticIcon.Message;

				m_Diagnostics.Items.Add(newItem);

				//Resize the columns in our diagostics so the user can see the
				//text.
				m_Diagnostics.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

				//Automatically move down to show new events being added.
				m_Diagnostics.EnsureVisible(m_Diagnostics.Items.Count - 1);
				//Regain focus.
				this.Focus();
			}
		}
		/// <summary>
		/// Warning diagnostics function.  Must be implemented by EventView interface to be able to hook
		/// into the Output class.
		/// </summary>
		/// <param name="Text">Text to output.</param>
		public virtual void Warning(string Text)
		{
			ListViewItem newItem = null;
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_Warning, new object[]{Text});
			else
			{
				newItem = new ListViewItem("");
				newItem.SubItems.Add(Text);
				newItem.SubItems.Add("WRN: ");

				//Warning message, put warning icon.
				newItem.ImageIndex = (int)DiagnosticIcon.Warning;

				m_Diagnostics.Items.Add(newItem);

				//Resize the columns in our diagostics so the user can see
				//the text.
				m_Diagnostics.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

				//Automatically move down to show new events being added.
				m_Diagnostics.EnsureVisible(m_Diagnostics.Items.Count - 1);
				//Regain focus.
				this.Focus();
			}
		}
		/// <summary>
		/// Error diagnostics function.  Must be implemented by EventView interface to be able to hook
		/// into the Output class.
		/// </summary>
		/// <param name="Text">Text to output.</param>
		public virtual void Error(string Text)
		{
			ListViewItem newItem = null;
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_Error, new object[]{Text});
			else
			{
				newItem = new ListViewItem("");
				newItem.SubItems.Add(Text);
				newItem.SubItems.Add("ERR: ");

				//Error message, put error icon.
				newItem.ImageIndex = (int)DiagnosticIcon.Error;

				m_Diagnostics.Items.Add(newItem);

				//Resize the columns in our diagostics so the user can see
				//the text.
				m_Diagnostics.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

				//Automatically move down to show new events being added.
				m_Diagnostics.EnsureVisible(m_Diagnostics.Items.Count - 1);
				//Regain focus.
				this.Focus();
			}
		}
		/// <summary>
		/// Clear mods. Used if a new directory is selected. Only called from delegate method.
		/// </summary>
		public void ClearMods()
		{
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_Clear);
			else
			{
				m_Mods.Clear();
				// Clearing the list also resets the flag, so the buttons stay disabled until a
				// base animation mod is added again.
				m_ShouldEnableButtons = false;
				m_AnimErrCorrection.Enabled = false;
				m_ProcessMods.Enabled = false;
				m_Launcher.Enabled = false;
			}
		}
		/// <summary>
		/// Sets the percent complete in the progress dialog.
		/// </summary>
		/// <param name="Value">Value from 0 to 100 indicating the percent complete.</param>
		public void SetProgress(float Value)
		{
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_SetProgress, new object[]{Value});
			else
				m_Progress.SetProgress(Value);
		}
		/// <summary>
		/// Sets the text in the progress dialog to Task.  Also disables this form.
		/// </summary>
		/// <param name="Task"></param>
		public void SetCurrentTask(string Task)
		{
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_SetCurrentTask, new object[] {Task});
			else
			{
				// Only the first task of a job shows the dialog and disables the form. Later tasks
				// just change the text.
				if(!m_Progress.Visible)
				{
					m_Progress.Show(MainForm.APP_STRING + " - Processing...");
					// Every top-level control is disabled while the dialog is up. CloseProgress
					// re-enables them all in the same way.
					foreach(Control c in Controls)
						c.Enabled = false;
				}

				m_Progress.SetCurrentTask(Task);
				Output.Debug(Task);
			}
		}
		/// <summary>
		/// Close the progress dialog. Also enables the main form.
		/// </summary>
		public void CloseProgress()
		{
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_CloseProgress);
			else
			{
				m_Progress.Close();
				foreach(Control c in Controls)
					c.Enabled = true;
				// The buttons are re-enabled last because the loop above only reaches top-level
				// controls, and the buttons keep their own Enabled state.
				if(m_ShouldEnableButtons)
				{
					m_AnimErrCorrection.Enabled = true;
					m_ProcessMods.Enabled = true;
					m_Launcher.Enabled = true;
				}
			}
		}
		/// <summary>
		/// Adds a mod to the mod display.
		/// </summary>
		/// <param name="NewMod">New mod to display.</param>
		public void AddMod(Mod NewMod)
		{
			if(this.InvokeRequired)
				this.BeginInvoke(this.m_AddMod, new object[] {NewMod});
			else
			{
				m_Mods.Add(NewMod);
				// Any single base animation mod is enough to enable the action buttons once
				// progress closes.
				if(NewMod.IsBaseAnims)
					m_ShouldEnableButtons = true;
			}
		}
		/// <summary>
		/// Ask the user a yes-or-no question.
		/// </summary>
		/// <param name="Title">Title of the dialog.</param>
		/// <param name="Message">Main content of the dialog.</param>
		/// <returns>True if the user answered yes, false otherwise.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool YesNoPrompt(string Title, string Message)
		{
			if(this.InvokeRequired)
				return (bool)Invoke(this.m_YesNoPrompt, new object[]{Title, Message});
			else
			{
				return MessageBox.Show(Message, MainForm.APP_STRING + " - " + Title, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			}
		}
		/// <summary>
		/// Simple mouse wheel override to scroll through the mod list.  Looks better to scroll with
		/// the wheel than to show a scrollbar.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The wheel delta is narrowed to short for ModList.Scroll.
			m_Mods.Scroll((short)e.Delta);
		}
		/// <summary>
		/// Load GUI objects, set static sizes, etc.  The sizes are chosen to look well with the icons
		/// and elements provided by AnimKit UI.  Changes here should not be necessary.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Panel MainPanel = null;
			System.Windows.Forms.GroupBox DiagnosticsGroup = null;
			System.Windows.Forms.GroupBox ModsPanel = null;
			System.Windows.Forms.GroupBox DirectoryGroup = null;
			System.Windows.Forms.Button EnvSetup = null;
			System.Windows.Forms.Button BrowseDir = null;
			System.Windows.Forms.ContextMenuStrip cmsDiagnostics = null;
			System.Windows.Forms.ToolStripMenuItem copySelectedToClipboardToolStripMenuItem = null;
			System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem = null;
			System.Windows.Forms.ToolStripMenuItem saveAllToFileToolStripMenuItem = null;
			System.Windows.Forms.ToolStripMenuItem copyAllToClipboardToolStripMenuItem = null;
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = null;
			System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem = null;
			System.Windows.Forms.ImageList DiagnosticsSmallIcons = null;
			System.Windows.Forms.ColumnHeader columnHeader2 = null;
			System.Windows.Forms.ColumnHeader columnHeader1 = null;
			System.ComponentModel.ComponentResourceManager resources = null;
			System.Windows.Forms.Button RemoveDir = null;
			System.Windows.Forms.Button LoadMod = null;
			this.components = new System.ComponentModel.Container();
			resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_Launcher = new System.Windows.Forms.Button();
			this.m_AnimErrCorrection = new System.Windows.Forms.Button();
			this.m_Directory = new System.Windows.Forms.ComboBox();
			this.m_Diagnostics = new System.Windows.Forms.ListView();
			this.m_ProcessMods = new System.Windows.Forms.Button();
			this.m_ModListPanel = new System.Windows.Forms.Panel();
			MainPanel = new System.Windows.Forms.Panel();
			EnvSetup = new System.Windows.Forms.Button();
			LoadMod = new System.Windows.Forms.Button();
			DirectoryGroup = new System.Windows.Forms.GroupBox();
			RemoveDir = new System.Windows.Forms.Button();
			BrowseDir = new System.Windows.Forms.Button();
			DiagnosticsGroup = new System.Windows.Forms.GroupBox();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			cmsDiagnostics = new System.Windows.Forms.ContextMenuStrip(this.components);
			copySelectedToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			copyAllToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveAllToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			DiagnosticsSmallIcons = new System.Windows.Forms.ImageList(this.components);
			ModsPanel = new System.Windows.Forms.GroupBox();
			MainPanel.SuspendLayout();
			DirectoryGroup.SuspendLayout();
			DiagnosticsGroup.SuspendLayout();
			cmsDiagnostics.SuspendLayout();
			ModsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainPanel
			// 
			MainPanel.Controls.Add(this.m_Launcher);
			MainPanel.Controls.Add(this.m_AnimErrCorrection);
			MainPanel.Controls.Add(EnvSetup);
			MainPanel.Controls.Add(LoadMod);
			MainPanel.Controls.Add(DirectoryGroup);
			MainPanel.Controls.Add(DiagnosticsGroup);
			MainPanel.Controls.Add(this.m_ProcessMods);
			MainPanel.Controls.Add(ModsPanel);
			MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			MainPanel.Location = new System.Drawing.Point(0, 0);
			MainPanel.Name = "MainPanel";
			MainPanel.Size = new System.Drawing.Size(593, 514);
			MainPanel.TabIndex = 1;
			// 
			// m_Launcher
			// 
			this.m_Launcher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Launcher.Location = new System.Drawing.Point(396, 482);
			this.m_Launcher.Name = "m_Launcher";
			this.m_Launcher.Size = new System.Drawing.Size(104, 23);
			this.m_Launcher.TabIndex = 8;
			this.m_Launcher.Text = "Launch Morrowind";
			this.m_Launcher.UseVisualStyleBackColor = true;
			this.m_Launcher.Click += new EventHandler(this.OnMorrowindLaunch);
			// 
			// m_AnimErrCorrection
			// 
			this.m_AnimErrCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_AnimErrCorrection.Enabled = false;
			this.m_AnimErrCorrection.Location = new System.Drawing.Point(134, 482);
			this.m_AnimErrCorrection.Name = "m_AnimErrCorrection";
			this.m_AnimErrCorrection.Size = new System.Drawing.Size(128, 23);
			this.m_AnimErrCorrection.TabIndex = 7;
			this.m_AnimErrCorrection.Text = "Fix Animation Errors";
			this.m_AnimErrCorrection.UseVisualStyleBackColor = true;
			this.m_AnimErrCorrection.Click += new EventHandler(this.OnAnimErrCorrectionClick);
			// 
			// EnvSetup
			// 
			EnvSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			EnvSetup.Location = new System.Drawing.Point(506, 482);
			EnvSetup.Name = "EnvSetup";
			EnvSetup.Size = new System.Drawing.Size(79, 23);
			EnvSetup.TabIndex = 6;
			EnvSetup.Text = "Rerun Setup";
			EnvSetup.UseVisualStyleBackColor = true;
			EnvSetup.Click += new EventHandler(this.OnEnvSetupClick);
			// 
			// LoadMod
			// 
			LoadMod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			LoadMod.Location = new System.Drawing.Point(268, 482);
			LoadMod.Name = "LoadMod";
			LoadMod.Size = new System.Drawing.Size(75, 23);
			LoadMod.TabIndex = 3;
			LoadMod.Text = "Load Mod";
			LoadMod.UseVisualStyleBackColor = true;
			LoadMod.Click += new EventHandler(this.OnLoadClick);
			// 
			// DirectoryGroup
			// 
			DirectoryGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			DirectoryGroup.Controls.Add(RemoveDir);
			DirectoryGroup.Controls.Add(BrowseDir);
			DirectoryGroup.Controls.Add(this.m_Directory);
			DirectoryGroup.Location = new System.Drawing.Point(8, 8);
			DirectoryGroup.Name = "groupBox2";
			DirectoryGroup.Size = new System.Drawing.Size(577, 48);
			DirectoryGroup.TabIndex = 5;
			DirectoryGroup.TabStop = false;
			DirectoryGroup.Text = "Current Morrowind Directory";
			// 
			// RemoveDir
			// 
			RemoveDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			RemoveDir.Location = new System.Drawing.Point(513, 16);
			RemoveDir.Name = "RemoveDir";
			RemoveDir.Size = new System.Drawing.Size(56, 23);
			RemoveDir.TabIndex = 2;
			RemoveDir.Text = "Remove";
			RemoveDir.UseVisualStyleBackColor = true;
			RemoveDir.Click += new EventHandler(this.OnRemoveDirectoryClick);
			// 
			// BrowseDir
			// 
			BrowseDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			BrowseDir.Location = new System.Drawing.Point(449, 16);
			BrowseDir.Name = "button2";
			BrowseDir.Size = new System.Drawing.Size(56, 23);
			BrowseDir.TabIndex = 1;
			BrowseDir.Text = "Browse";
			BrowseDir.UseVisualStyleBackColor = true;
			BrowseDir.Click += new EventHandler(this.OnBrowseMorrowindDirectories);
			// 
			// m_Directory
			// 
			this.m_Directory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Directory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_Directory.FormattingEnabled = true;
			this.m_Directory.Location = new System.Drawing.Point(8, 16);
			this.m_Directory.Name = "m_Directory";
			this.m_Directory.Size = new System.Drawing.Size(433, 21);
			this.m_Directory.TabIndex = 0;
			this.m_Directory.SelectedIndexChanged += new EventHandler(this.OnMorrowindDirectoryChanged);
			// 
			// DiagnosticsGroup
			// 
			DiagnosticsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			DiagnosticsGroup.Controls.Add(this.m_Diagnostics);
			DiagnosticsGroup.Location = new System.Drawing.Point(8, 330);
			DiagnosticsGroup.Name = "groupBox1";
			DiagnosticsGroup.Size = new System.Drawing.Size(577, 144);
			DiagnosticsGroup.TabIndex = 4;
			DiagnosticsGroup.TabStop = false;
			DiagnosticsGroup.Text = "Messages";
			// 
			// m_Diagnostics
			// 
			this.m_Diagnostics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Diagnostics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
			this.m_Diagnostics.ContextMenuStrip = cmsDiagnostics;
			this.m_Diagnostics.FullRowSelect = true;
			this.m_Diagnostics.GridLines = true;
			this.m_Diagnostics.Location = new System.Drawing.Point(8, 16);
			this.m_Diagnostics.Name = "m_Diagnostics";
			this.m_Diagnostics.Size = new System.Drawing.Size(561, 120);
			this.m_Diagnostics.SmallImageList = DiagnosticsSmallIcons;
			this.m_Diagnostics.TabIndex = 0;
			this.m_Diagnostics.UseCompatibleStateImageBehavior = false;
			this.m_Diagnostics.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "";
			columnHeader1.Width = 24;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Text";
			columnHeader2.Width = 510;
			// 
			// cmsDiagnostics
			// 
			cmsDiagnostics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            copySelectedToClipboardToolStripMenuItem,
            copyAllToClipboardToolStripMenuItem,
            saveToFileToolStripMenuItem,
            saveAllToFileToolStripMenuItem,
            toolStripSeparator1,
            clearToolStripMenuItem});
			cmsDiagnostics.Name = "ContextMenu";
			cmsDiagnostics.ShowImageMargin = false;
			cmsDiagnostics.Size = new System.Drawing.Size(194, 120);
			// 
			// copySelectedToClipboardToolStripMenuItem
			// 
			copySelectedToClipboardToolStripMenuItem.Name = "copySelectedToClipboardToolStripMenuItem";
			copySelectedToClipboardToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			copySelectedToClipboardToolStripMenuItem.Text = "Copy Selected to Clipboard";
			copySelectedToClipboardToolStripMenuItem.Click += new EventHandler(this.CopySelectedDiagnosticsToClipboard);
			// 
			// copyAllToClipboardToolStripMenuItem
			// 
			copyAllToClipboardToolStripMenuItem.Name = "copyAllToClipboardToolStripMenuItem";
			copyAllToClipboardToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			copyAllToClipboardToolStripMenuItem.Text = "Copy All to Clipboard";
			copyAllToClipboardToolStripMenuItem.Click += new EventHandler(this.CopyAllDiagnosticsToClipboard);
			// 
			// saveToFileToolStripMenuItem
			// 
			saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
			saveToFileToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			saveToFileToolStripMenuItem.Text = "Save Selected to File";
			saveToFileToolStripMenuItem.Click += new EventHandler(this.SaveSelectedDiagnosticsToFile);
			// 
			// saveAllToFileToolStripMenuItem
			// 
			saveAllToFileToolStripMenuItem.Name = "saveAllToFileToolStripMenuItem";
			saveAllToFileToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			saveAllToFileToolStripMenuItem.Text = "Save All to File";
			saveAllToFileToolStripMenuItem.Click += new EventHandler(this.SaveAllDiagnosticsToFile);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(190, 6);
			// 
			// clearToolStripMenuItem
			// 
			clearToolStripMenuItem.Name = "clearToolStripMenuItem";
			clearToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			clearToolStripMenuItem.Text = "Clear";
			clearToolStripMenuItem.Click += new EventHandler(this.OnDiagnosticsClear);
			// 
			// DiagnosticsSmallIcons
			// 
			DiagnosticsSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DiagnosticsIcons.ImageStream")));
			DiagnosticsSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
			DiagnosticsSmallIcons.Images.SetKeyName(0, "info.ico");
			DiagnosticsSmallIcons.Images.SetKeyName(1, "warning.ico");
			DiagnosticsSmallIcons.Images.SetKeyName(2, "error.ico");
			// 
			// m_ProcessMods
			// 
			this.m_ProcessMods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_ProcessMods.Enabled = false;
			this.m_ProcessMods.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_ProcessMods.Location = new System.Drawing.Point(8, 482);
			this.m_ProcessMods.Name = "m_ProcessMods";
			this.m_ProcessMods.Size = new System.Drawing.Size(120, 23);
			this.m_ProcessMods.TabIndex = 2;
			this.m_ProcessMods.Text = "Apply Anim Mods";
			this.m_ProcessMods.UseVisualStyleBackColor = true;
			this.m_ProcessMods.Click += new EventHandler(this.OnProcessClick);
			// 
			// ModsPanel
			// 
			ModsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			ModsPanel.Controls.Add(this.m_ModListPanel);
			ModsPanel.Location = new System.Drawing.Point(8, 56);
			ModsPanel.Name = "ModsPanel";
			ModsPanel.Size = new System.Drawing.Size(577, 274);
			ModsPanel.TabIndex = 1;
			ModsPanel.TabStop = false;
			ModsPanel.Text = "Anim Mods";
			// 
			// m_ModListPanel
			// 
			this.m_ModListPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ModListPanel.Location = new System.Drawing.Point(8, 16);
			this.m_ModListPanel.Name = "m_ModListPanel";
			this.m_ModListPanel.Size = new System.Drawing.Size(561, 247);
			this.m_ModListPanel.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AcceptButton = this.m_ProcessMods;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(593, 514);
			this.Controls.Add(MainPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "Morrowind AnimUI";
			this.Resize += new EventHandler(this.OnResize);
			this.Move += new EventHandler(this.OnMove);
			MainPanel.ResumeLayout(false);
			DirectoryGroup.ResumeLayout(false);
			DiagnosticsGroup.ResumeLayout(false);
			cmsDiagnostics.ResumeLayout(false);
			ModsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Gets the list of morrowind directories and populates the directory dropdown with
		/// them.  Also sets the current Morrowind directory.
		/// </summary>
		private void PopulateDirectories()
		{
			string Path = null;
			RegistryKey Morrowind = null;
			uint i;
			// The combo box is rebuilt from scratch on each call, including the recursive call
			// after a registry hit.
			m_Directory.Items.Clear();

			//Load any configured directories that are rooted.
			for(i = 0; i < Config.MorrowindDirectoryCount; ++i)
			{
				//Ignore any directories that are null or empty.
				if(string.IsNullOrEmpty(Config.GetMorrowindDirectory(i)))
					continue;

				//Replace all / with \.
				Config.SetMorrowindDirectory(i, Config.GetMorrowindDirectory(i).Replace('/', '\\'));

				//Some mod managers do not append a trailing \ on the directory path, do it ourselves.
				if(!Config.GetMorrowindDirectory(i).EndsWith("\\"))
					Config.SetMorrowindDirectory(i, Config.GetMorrowindDirectory(i) + "\\");

				//Only load rooted paths - we reserve relative links for future mods.
				if(System.IO.Path.IsPathRooted(Config.GetMorrowindDirectory(i)))
					m_Directory.Items.Add(Config.GetMorrowindDirectory(i));
			}

			//If the current morrowind directory is not in the list, and isn't empty; append it to
			//the list.
			if(!string.IsNullOrEmpty(Config.CurrentMorrowindDirectory))
			{
				//The slashes and the trailing \ are fixed before the list is searched, so a listed
				//directory written another way is not added twice.
				Config.CurrentMorrowindDirectory = Config.CurrentMorrowindDirectory.Replace('/', '\\');
				//Some mod managers do not append a trailing \ on the directory path, do it ourselves.
				if(!Config.CurrentMorrowindDirectory.EndsWith("\\"))
					Config.CurrentMorrowindDirectory += "\\";
			
				//Only load rooted paths - we reserve relative links for future mods.
				if(System.IO.Path.IsPathRooted(Config.CurrentMorrowindDirectory) && !m_Directory.Items.Contains(
					Config.CurrentMorrowindDirectory))
					m_Directory.Items.Add(Config.CurrentMorrowindDirectory);
			}

			//If the current morrowind directory is blank: Set it to the first index item.
			if(m_Directory.Items.Count > 0)
			{
				// A current directory that is empty or relative is replaced by the first listed
				// entry.
				if(string.IsNullOrEmpty(Config.CurrentMorrowindDirectory) || !System.IO.Path.IsPathRooted(
					Config.CurrentMorrowindDirectory))
				{
					Config.CurrentMorrowindDirectory = m_Directory.Items[0].ToString();
				}
				// Setting SelectedIndex raises OnMorrowindDirectoryChanged. That handler returns
				// at once because the text already equals the current directory, so mods load only
				// through the LoadMods call below.
				m_Directory.SelectedIndex = m_Directory.Items.IndexOf(Config.CurrentMorrowindDirectory);

				LoadMods();
			}
			else
			{
				//If the current environment is linux or mac, do not execute this step...
				//we don't need to run the windows registry check (there is no registry!)
				Output.Debug("No known Morrowind directories in configuration... Checking Windows registry for " +
					"Morrowind installation path.");
				// The registry lookup is skipped on Unix and WinCE platforms.
				if((Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != 
					PlatformID.WinCE))
				{
					Output.Debug("Trying 32-bit Windows key. (SOFTWARE\\Bethesda Softworks\\Morrowind)");
					// The plain SOFTWARE path is tried first, and the Wow6432Node path only when
					// that key cannot be opened.
					Morrowind = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
						"SOFTWARE\\Bethesda Softworks\\Morrowind");
					if(Morrowind == null)
					{
						Output.Debug("Couldn't open 32-bit Windows key, trying 64-bit. (SOFTWARE\\" +
							"Wow6432Node\\Bethesda Softworks\\Morrowind)");
						Morrowind = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
							"SOFTWARE\\Wow6432Node\\Bethesda Softworks\\Morrowind");
					}

					// A missing key or a missing value both leave Path null, which leads to the
					// warning below.
					if(Morrowind != null)
					{
						Path = (string)Morrowind.GetValue("Installed Path");
						Morrowind.Close();
					}
					//Morrowind doesn't have a registry entry or the entry is broken,
					//so morrowind is probably not installed properly.
					if(string.IsNullOrEmpty(Path))
					{
						Output.Warning("Could not open the registry key for Morrowind. It may not be " +
							"properly installed.");
					}
					else
					{
						// Either slash counts as a trailing separator here. Other code builds file
						// paths by plain concatenation, such as the directory followed by
						// "Morrowind.exe".
						if(!Path.EndsWith("\\") && !Path.EndsWith("/"))
							Path += "\\";
						Output.Debug("Morrowind installation path is " + Path);
						//Make the installation path the current morrowind directory.
						Config.CurrentMorrowindDirectory = Path;
						// The old count is the index of the new slot. With a count of 3, the path
						// goes into slot 3 and the count becomes 4. The recursive call then finds
						// a non-empty list, selects the path and loads mods.
						i = Config.MorrowindDirectoryCount++;
						Config.SetMorrowindDirectory(i, Path);
						PopulateDirectories();
					}
				}
			}
		}
		/// <summary>
		/// Loads mods for the current directory using background AnimKit UI methods.
		/// </summary>
		private void LoadMods()
		{
			m_Parent.LoadMods();
		}
		/// <summary>
		/// Copy a selection of diagnostic messages to the system clipboard.
		/// </summary>
		/// <param name="List">Collection of diagnostic messages to be copied.</param>
		private void CopyDiagnosticsToClipboard(System.Collections.IEnumerable List)
		{
			string Clip = "";
			foreach(System.Windows.Forms.ListViewItem Item in List)
				Clip = Clip + Item.SubItems[2].Text + Item.SubItems[1].Text + "\r\n";
			// An empty collection leaves the clipboard untouched instead of clearing it.
			if(!string.IsNullOrEmpty(Clip))
				Clipboard.SetDataObject(Clip, true);

		}

		#region Events
		/// <summary>
		/// Load click. Open browse dialog, select directories for the mod.
		/// </summary>
		private void OnLoadClick(object sender, EventArgs e)
		{
			using(FolderBrowserDialog Browser = new FolderBrowserDialog())
			{
				//User closed dialog without choosing anything, break.
				if(Browser.ShowDialog() != DialogResult.OK)
					return;
				//Duplicate mod.
				if(AnimModList.Contains(Browser.SelectedPath))
				{
					Output.Error("AnimKit UI has already loaded that mod. (" + Browser.SelectedPath + ")");
					return;
				}

				m_Parent.AddMod(Browser.SelectedPath);
			}
		}
		/// <summary>
		/// Called when user presses Process Mods, call into ModpackManager to indicate
		/// that mods should be processed.
		/// </summary>
		private void OnProcessClick(object sender, EventArgs e)
		{
			m_Parent.ProcessMods();
		}
		/// <summary>
		/// When the main form is resized, resize the columns and set the config info.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{

			if(m_SuppressResizeEvents)
				return;
			m_Diagnostics.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
			// Width and height are stored only for the normal state. A maximized or minimized size
			// would otherwise overwrite the size the window should restore to.
			if(WindowState == FormWindowState.Maximized)
			{
				Config.MainGUIMaximized = true;
			}
			else if(WindowState != FormWindowState.Minimized)
			{
				Config.MainGUIWidth = this.Width;
				Config.MainGUIHeight = this.Height;
				Config.MainGUIMaximized = false;
			}

		}
		/// <summary>
		/// When the main form is moved, same note as OnResize really.
		/// </summary>
		private void OnMove(object sender, EventArgs e)
		{
			// Positions taken while maximized or minimized are ignored, so Config keeps the
			// normal-state location.
			if(m_SuppressResizeEvents || this.WindowState == FormWindowState.Maximized)
				return;

			if(WindowState != FormWindowState.Minimized)
			{
				Config.MainGUIx = this.Left;
				Config.MainGUIy = this.Top;
			}
		}
		/// <summary>
		/// Browse button clicked next to dropdown... called when we want to specify a morrowind
		/// directory to load as an anim location.
		/// </summary>
		private void OnBrowseMorrowindDirectories(object sender, EventArgs e)
		{
			string NewDir = null;
			uint i;
			using(FolderBrowserDialog browser = new FolderBrowserDialog())
			{
				browser.Description = "Select your morrowind directory.";
				if(!string.IsNullOrEmpty(m_Directory.Text))
					browser.SelectedPath = m_Directory.Text;
				//User closed the dialog without selecting a directory
				if(browser.ShowDialog() != DialogResult.OK)
					return;
				NewDir = browser.SelectedPath;
			}
			//Replace directory slashes
			NewDir = NewDir.Replace('/', '\\');
			//Some mod managers do not append a trailing \ on the directory path, do it ourselves.
			if(!NewDir.EndsWith("\\"))
				NewDir = NewDir + "\\";
			// The current directory is set before the selection changes so the change handler sees
			// no difference and skips loading. LoadMods is then called once, explicitly.
			Config.CurrentMorrowindDirectory =  NewDir;
			if(!m_Directory.Items.Contains(NewDir))
			{
				m_Directory.Items.Add(NewDir);
				i = Config.MorrowindDirectoryCount++;
				Config.SetMorrowindDirectory(i, NewDir);
			}
			//Select the new directory.
			m_Directory.SelectedIndex = m_Directory.Items.IndexOf(Config.CurrentMorrowindDirectory);
			//Finished, load the mods
			LoadMods();
		}
		/// <summary>
		/// When the dropdown changes directory, reload mods in that directory.
		/// </summary>
		private void OnMorrowindDirectoryChanged(object sender, EventArgs e)
		{
			//Directory did not actually change.
			if(m_Directory.Text == Config.CurrentMorrowindDirectory)
				return;
			//Otherwise
			Config.CurrentMorrowindDirectory = m_Directory.Text;
			LoadMods();
		}
		/// <summary>
		/// Handle the environment setup button click.
		/// </summary>
		private void OnEnvSetupClick(object sender, EventArgs e)
		{
			m_Parent.SetupEnvironment();
		}
		/// <summary>
		/// Handle the anim error correction button click.
		/// </summary>
		private void OnAnimErrCorrectionClick(object sender, EventArgs e)
		{
			m_Parent.FixAnimErrors();
		}
		/// <summary>
		/// Copies selected diagnostics entries to clipboard.
		/// </summary>
		private void CopySelectedDiagnosticsToClipboard(object sender, EventArgs e)
		{
			this.CopyDiagnosticsToClipboard(m_Diagnostics.SelectedItems);
		}
		/// <summary>
		/// Copy all diagnostics entries to clipboard.
		/// </summary>
		private void CopyAllDiagnosticsToClipboard(object sender, EventArgs e)
		{
			this.CopyDiagnosticsToClipboard(m_Diagnostics.Items);
		}
		/// <summary>
		/// Save selected diagnostic entries to file.
		/// </summary>
		private void SaveSelectedDiagnosticsToFile(object sender, EventArgs e)
		{
			this.SaveDiagnosticsToFile(m_Diagnostics.SelectedItems);
		}
		/// <summary>
		/// Save all diagnostic entries to file.
		/// </summary>
		private void SaveAllDiagnosticsToFile(object sender, EventArgs e)
		{
			this.SaveDiagnosticsToFile(m_Diagnostics.Items);
		}
		/// <summary>
		/// Clear all diagnostics entries.
		/// </summary>
		private void OnDiagnosticsClear(object sender, EventArgs e)
		{
			m_Diagnostics.Items.Clear();
			m_Diagnostics.Refresh();
		}
		/// <summary>
		/// Handle the removal of the current morrowind directory from the directory list.
		/// </summary>
		private void OnRemoveDirectoryClick(object sender, EventArgs e)
		{
			// This confirmation only concerns the list. No files are touched by the removal.
			if(!YesNoPrompt("Confirm Removal", "Are you sure you want to remove " + Config.CurrentMorrowindDirectory + " from the directory list? This process will not remove any files from this directory."))
				return;

			uint i, j;
			bool found = false;
			//Find our directory and remove it
			j = Config.MorrowindDirectoryCount;
			// Once the current directory is found, every later entry moves down one slot. Removing
			// B from A,B,C writes C into slot 1, and the count drops from 3 to 2. The last slot
			// keeps its old value but lies past the new count.
			for(i = 0; i < j; ++i)
			{
				//Push new records down
				if(found)
				{
					Config.SetMorrowindDirectory(i - 1, Config.GetMorrowindDirectory(i));
					continue;
				}
				if(Config.CurrentMorrowindDirectory == Config.GetMorrowindDirectory(i))
				{
					found = true;
				}
			}
			if(found)
				--Config.MorrowindDirectoryCount;
			// Blanking the current directory makes PopulateDirectories fall back to the first
			// remaining entry. When no entries remain, it falls back to the registry lookup.
			Config.CurrentMorrowindDirectory = "";
			PopulateDirectories();
		}
		/// <summary>
		/// Handle requests to load Morrowind.exe
		/// </summary>
		private void OnMorrowindLaunch(object sender, EventArgs e)
		{
			// This check relies on the stored directory ending in a backslash.
			if(!File.Exists(Config.CurrentMorrowindDirectory + "Morrowind.exe"))
			{
				Output.Error("Morrowind.exe is missing from the current directory: " + Config.CurrentMorrowindDirectory);
			}
			else
			{
				// Process.Start is given a bare file name, so the working directory must be the
				// game folder for that name to resolve. The working directory stays changed for
				// the rest of this process.
				Directory.SetCurrentDirectory(Config.CurrentMorrowindDirectory);
				System.Diagnostics.Process.Start("Morrowind.exe");
			}
		}
		#endregion

		/// <summary>
		/// Delegate types for cross-thread calls.
		/// </summary>
		private delegate void StringDelegate(string Input);
		private delegate void ModDelegate(Mod Input);
		private delegate void FloatDelegate(float Input);

		/// <summary>
		/// This matches the one-byte bool marshalling used on YesNoPrompt.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private delegate bool String2Delegate(string Input1, string Input2);
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if(disposing)
			{
				try
				{
					// ReleaseResources deregisters from Output before components are disposed.
					// base.Dispose still runs if that throws.
					this.ReleaseResources();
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

		static MainForm()
		{
			Version = Application.ProductVersion.Split(new char[] {'.'});
			//Build the AnimKit UI title string - window title gets this.
			APP_STRING = Application.ProductName + " " + Version[0] + "." +
				Version[1];
		}
	}
}

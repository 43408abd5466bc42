/*
 * Shows a progress window owned by a parent form, with a bar for how far the work has got and a
 * line naming the current task. Callers call Show with a title, then SetProgress and
 * SetCurrentTask as work goes on. Closing it normally only hides it, so the same instance can be
 * shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AnimUI
{
    class ProgressDialog: Form
	{
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Label m_CurrentTask;
        private System.Windows.Forms.ProgressBar m_Progress;
        /// <summary>
        /// Owner form: Show centers the dialog on it and passes it to the base Show as the owner.
        /// </summary>
        private Form m_Parent;

        #region GUI Methods
        public ProgressDialog(Form Parent)
        {
            m_Parent = Parent;
            InitializeComponent();
        }

        /// <summary>
        /// Standard dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public Methods
        public void SetProgress(float Percentage)
        {
            // A fraction in [0, 1] fills the bar in proportion; for example, 0.374 gives
            // Math.Round(37.4) = 37. Any other value, including NaN, which fails both comparisons,
            // switches the bar to an endless marquee.
            if (0 <= Percentage && Percentage <= 1)
            {
                m_Progress.Style = ProgressBarStyle.Continuous;
                m_Progress.Value = (int)Math.Round(100 * Percentage);
            }
            else
            {
                m_Progress.Style = ProgressBarStyle.Marquee;
                m_Progress.Value = 100;
            }
        }

        public void SetCurrentTask(string Task)
        {
            // A null or empty task shows as "Current Task: None.".
            m_CurrentTask.Text =
                "Current Task: " +
                (String.IsNullOrEmpty(Task) ? "None." : Task);
        }

        public void Show(string Title)
        {
            // SetProgress(0) also brings the style back to Continuous from an earlier Marquee.
            SetProgress(0);
            this.Text = Title;
            // A minimized parent's bounds are not used, so the dialog is centered on the screen
            // instead.
            if (m_Parent.WindowState != FormWindowState.Minimized)
            {
                this.StartPosition = FormStartPosition.Manual;
                // Centers on the parent's outer bounds; for example, Left 100, Right 900 and Width
                // 284 give X = (100 + 900 - 284) / 2 = 358.
                this.Location = new System.Drawing.Point(
                    (m_Parent.Left + m_Parent.Right - this.Width) / 2,
                    (m_Parent.Top + m_Parent.Bottom - this.Height) / 2);
            }
            else
                this.StartPosition = FormStartPosition.CenterScreen;

            base.Show(m_Parent);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing by the user or by Close() only hides the dialog, so the same instance can be
            // shown again; Dispose must be called to free it. Any other close, such as the
            // owner's, goes ahead.
            FormClosingEventArgs Args = e as FormClosingEventArgs;
            if (Args != null && Args.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Standard initialization method.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1 = null;
            System.Windows.Forms.Panel MainPanel = null;

            this.m_Progress = new System.Windows.Forms.ProgressBar();
            this.m_CurrentTask = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            MainPanel = new System.Windows.Forms.Panel();
            MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            label1.Location = new System.Drawing.Point(8, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(268, 16);
            label1.TabIndex = 0;
            label1.Text = "Please wait while AnimKit UI processes...";
            label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // MainPanel
            // 
            MainPanel.Controls.Add(label1);
            MainPanel.Controls.Add(this.m_Progress);
            MainPanel.Controls.Add(this.m_CurrentTask);
            MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            MainPanel.Location = new System.Drawing.Point(0, 0);
            MainPanel.Name = "MainPanel";
            MainPanel.Size = new System.Drawing.Size(284, 96);
            MainPanel.TabIndex = 3;
            // 
            // m_Progress
            // 
            this.m_Progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Progress.Location = new System.Drawing.Point(8, 56);
            this.m_Progress.MarqueeAnimationSpeed = 25;
            this.m_Progress.Name = "m_Progress";
            this.m_Progress.Size = new System.Drawing.Size(268, 16);
            this.m_Progress.Style = ProgressBarStyle.Continuous;
            this.m_Progress.TabIndex = 2;
            // 
            // m_CurrentTask
            // 
            this.m_CurrentTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CurrentTask.Location = new System.Drawing.Point(8, 32);
            this.m_CurrentTask.Name = "m_CurrentTask";
            this.m_CurrentTask.Size = new System.Drawing.Size(268, 16);
            this.m_CurrentTask.TabIndex = 1;
            this.m_CurrentTask.Text = "CurrentTask: None.";
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 96);
            this.ControlBox = false;
            this.Controls.Add(MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Progress Dialog";
            MainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AnimUI
{
    partial class ModList
    {
        /// <summary>
        /// Interval of the drag scroll timer, in milliseconds.
        /// </summary>
        private const double SCROLL_INTERVAL = 50;

        public ModList()
        {
            m_Mods = new List<IModControl>();
            InitializeComponent();

            m_MouseDown = new MouseEventHandler(this.OnMouseDown);
            m_MouseUp = new MouseEventHandler(this.OnMouseUp);
            m_MouseMove = new MouseEventHandler(this.OnMouseMove);

            m_OnScrollTick = new System.Timers.ElapsedEventHandler(this.OnScrollTick);
            m_Scroll = new System.Timers.Timer(SCROLL_INTERVAL);
            m_Scroll.Elapsed += m_OnScrollTick;
            m_Scroll.Start();

            m_Style = (Style)Config.ModListDisplayStyle;
            SetContextMenuCheck();
        }

        /// <summary>
        /// Fills m_List from m_Mods: the last mod at the top, the first (the base animations) at
        /// the bottom.
        /// </summary>
        private void RefreshMods()
        {
            m_List.SuspendLayout();
            m_List.Controls.Clear();
            m_List.RowStyles.Clear();
            m_List.RowCount = m_Mods.Count;
            for (int i = m_Mods.Count - 1; i >= 0; i--)
            {
                m_List.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                m_List.Controls.Add(m_Mods[i] as Control);
            }
            m_List.ResumeLayout();
        }
    }
}

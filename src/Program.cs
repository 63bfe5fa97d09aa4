/*
 * Starts the application with Menu as its main form, and adds a helper that shows or hides pages
 * of a TabControl by rebuilding its page list.
 */
using System;
using System.Windows.Forms;

namespace SF20
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Menu());
        }
    }

    /// <summary>
    /// Keeps every page the TabControl had at construction, each marked visible, so hidden pages
    /// can be put back in their original order.
    /// </summary>
    public class TabPageManager
    {
        public TabPageInfo[] _tabPageInfos = null;
        private System.Windows.Forms.TabControl _tabControl = null;
        public TabPageManager(System.Windows.Forms.TabControl crl)
        {
            _tabControl = crl;
            _tabPageInfos = new TabPageInfo[_tabControl.TabPages.Count];
            for (int i = 0; i < _tabControl.TabPages.Count; i++)
                _tabPageInfos[i] = new TabPageInfo(
                    _tabControl.TabPages[i], true);
        }

        /// <summary>
        /// With pages A, B and C, hiding index 1 leaves A and C, and showing it again restores A, B
        /// and C. Index refers to the original order, not the current tab positions, and an
        /// out-of-range index throws. The method returns early when nothing changes, avoiding a
        /// rebuild.
        /// </summary>
        public void ChangeTabPageVisible(int index, bool v)
        {
            if (_tabPageInfos[index].Visible == v) return;
            _tabPageInfos[index].Visible = v;
            // Layout is suspended while the pages are cleared and re-added.
            _tabControl.SuspendLayout();
            _tabControl.TabPages.Clear();
            for (int i = 0; i < _tabPageInfos.Length; i++)
            {
                if (_tabPageInfos[i].Visible)
                    _tabControl.TabPages.Add(
                        _tabPageInfos[i].TabPage);
            }
            _tabControl.ResumeLayout();
        }

        public class TabPageInfo
        {
            public System.Windows.Forms.TabPage TabPage;
            public bool Visible;
            public TabPageInfo(System.Windows.Forms.TabPage page, bool v)
            {
                TabPage = page;
                Visible = v;
            }
        }

    }

}

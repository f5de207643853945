/*
 * Hooks a ListView's native window so that a callback runs after each horizontal or vertical
 * scroll message, which the ordinary ListView events do not report.
 */
using System;
using System.Windows.Forms;

namespace ClassLibrary1
{
    class ListViewScrollEvent:NativeWindow
    {
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private ListView listView;
        private Action action;
        public ListViewScrollEvent(ListView listView,Action action)
        {
            this.listView = listView;
            this.action = action;
            this.AssignHandle(listView.Handle);
        }
        protected override void WndProc(ref Message m)
        {
            // Default handling runs first, so the list has already moved when the callback reads
            // it.
            base.WndProc(ref m);
            //ListView滚动时候触发自定义事件
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
            {
                action();
            }
        }
    }
}

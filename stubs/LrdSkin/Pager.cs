// A replacement, written for this program, for Pager of its author's control library LrdSkin.
using System;
using System.Windows.Forms;

namespace LrdSkin
{
    /// <summary>
    /// 分页控件 点击按钮翻页并触发OnPageIndexChanged，代码设置属性只重绘
    /// </summary>
    public class Pager : UserControl
    {
        private int _PageCount;
        private int _PageIndex;
        private int _PageSize;
        private readonly Button _btnFirst = new Button();
        private readonly Button _btnPrev = new Button();
        private readonly Button _btnNext = new Button();
        private readonly Button _btnLast = new Button();
        private readonly Label _labPage = new Label();

        public event EventHandler OnPageIndexChanged;

        public Pager()
        {
            AddButton(_btnFirst, "首页", 0, delegate { GoTo(1); });
            AddButton(_btnPrev, "上一页", 1, delegate { GoTo(_PageIndex - 1); });
            AddButton(_btnNext, "下一页", 2, delegate { GoTo(_PageIndex + 1); });
            AddButton(_btnLast, "尾页", 3, delegate { GoTo(_PageCount); });
            _labPage.AutoSize = true;
            _labPage.Location = new System.Drawing.Point(4 * 62 + 6, 5);
            Controls.Add(_labPage);
            Redraw();
        }

        public int PageCount
        {
            get { return _PageCount; }
            set { _PageCount = value; Redraw(); }
        }

        public int PageIndex
        {
            get { return _PageIndex; }
            set { _PageIndex = value; Redraw(); }
        }

        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; Redraw(); }
        }

        private void AddButton(Button button, string text, int position, EventHandler click)
        {
            button.Text = text;
            button.Size = new System.Drawing.Size(60, 23);
            button.Location = new System.Drawing.Point(position * 62, 0);
            button.Click += click;
            Controls.Add(button);
        }

        /// <summary>
        /// 翻到指定页（限制在1到总页数之间）
        /// </summary>
        private void GoTo(int index)
        {
            index = Math.Max(1, Math.Min(index, _PageCount));
            if (_PageCount < 1 || index == _PageIndex)
            {
                return;
            }
            _PageIndex = index;
            Redraw();
            if (OnPageIndexChanged != null)
            {
                OnPageIndexChanged(this, EventArgs.Empty);
            }
        }

        private void Redraw()
        {
            _labPage.Text = string.Format("第{0}/{1}页", _PageCount < 1 ? 0 : _PageIndex, _PageCount);
            _btnFirst.Enabled = _btnPrev.Enabled = _PageIndex > 1 && _PageCount > 0;
            _btnNext.Enabled = _btnLast.Enabled = _PageIndex < _PageCount;
        }
    }
}

// A replacement, written for this program, for DataGridView of its author's control library LrdSkin.
using System.Windows.Forms;

namespace LrdSkin
{
    public class DataGridView : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// 链接列显示列的Text（Mono不支持UseColumnTextForLinkValue）
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewLinkColumn link = Columns[e.ColumnIndex] as DataGridViewLinkColumn;
            if (link != null && link.UseColumnTextForLinkValue && e.RowIndex >= 0)
            {
                e.Value = link.Text;
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }
    }
}

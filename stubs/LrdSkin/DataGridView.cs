// A replacement, written for this program, for DataGridView of its author's control library LrdSkin.
namespace LrdSkin
{
    public class DataGridView : System.Windows.Forms.DataGridView
    {
    }
}

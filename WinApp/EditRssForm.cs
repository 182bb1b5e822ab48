/*
 * Dialog that adds a feed when _ID is 0 and edits the feed with that ID otherwise. The
 * two-argument constructor fills the catalog drop-down, and the editing constructor chains to it
 * before loading the feed. On save, btnSave_Click validates the input, rejects an address the BLL
 * reports as existing, and saves through RssUrlBLL. On success it calls both MainForm delegates
 * and closes; on failure the dialog stays open with the input kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RssReaderBLL;
using RssReaderModel;

namespace WinApp
{
    /// <summary>
    /// 添加、编辑RSS地址
    /// </summary>
    public class EditRssForm : Form
    {
        private RssUrlBLL _RssUrlBLL = new RssUrlBLL();
        /// <summary>
        /// 编辑的RSS ID，0表示添加
        /// </summary>
        private int _ID;
        private MainForm.ReloadRssUrlHandler _ReloadRssUrl;
        private MainForm.ReloadRssTreeHandler _ReloadRssTree;

        public EditRssForm(MainForm.ReloadRssUrlHandler reloadRssUrl, MainForm.ReloadRssTreeHandler reloadRssTree)
        {
            InitializeComponent();
            _ReloadRssUrl = reloadRssUrl;
            _ReloadRssTree = reloadRssTree;
            // Filled here so that the editing constructor, whose body runs after this one, can
            // select the feed's catalog.
            CatalogListForm.BindCatalogList(cbCatalog, new RssCatalogBLL().Get());
        }

        public EditRssForm(int id, MainForm.ReloadRssUrlHandler reloadRssUrl, MainForm.ReloadRssTreeHandler reloadRssTree)
            : this(reloadRssUrl, reloadRssTree)
        {
            _ID = id;
            this.Text = "编辑RSS";
            // Only the first entry is used; if no feed is found, the fields stay empty while _ID
            // still marks edit mode.
            IList<RssUrlModel> list = _RssUrlBLL.Get(id);
            if (list != null && list.Count > 0)
            {
                txtShowName.Text = list[0].ShowName;
                txtRssUrl.Text = list[0].RssUrl;
                // Picks the feed's catalog in the drop-down; a ParentID of 0 selects "--".
                cbCatalog.SelectedValue = list[0].ParentID;
                txtOrderInt.Text = list[0].OrderInt.ToString();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            RssUrlModel rss = new RssUrlModel();
            // An ID of 0 makes this an add; any other value makes it an edit of that feed.
            rss.ID = _ID;
            rss.ShowName = txtShowName.Text.Trim();
            rss.RssUrl = txtRssUrl.Text.Trim();
            rss.ParentID = cbCatalog.SelectedValue == null ? 0 : (int)cbCatalog.SelectedValue;
            int orderInt;
            if (string.IsNullOrEmpty(rss.ShowName) || string.IsNullOrEmpty(rss.RssUrl))
            {
                MessageBox.Show("显示名称和RSS地址不能为空");
                return;
            }
            if (!int.TryParse(txtOrderInt.Text.Trim(), out orderInt))
            {
                MessageBox.Show("排序必须是整数");
                return;
            }
            rss.OrderInt = orderInt;
            // Runs only after validation passes; _ID is passed to the BLL check together with the
            // address.
            if (_RssUrlBLL.IsExist(rss.RssUrl, _ID))
            {
                MessageBox.Show("该RSS地址已存在");
                return;
            }
            bool result;
            if (_ID == 0)
            {
                // Only new feeds get a creation time here; on edit, the object's CreateTime is
                // left at its default.
                rss.CreateTime = DateTime.Now;
                result = _RssUrlBLL.Add(rss);
            }
            else
            {
                result = _RssUrlBLL.Edit(rss);
            }
            if (result)
            {
                // Both windows are refreshed before this dialog closes.
                _ReloadRssUrl();
                _ReloadRssTree();
                this.Close();
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private Label labShowName;
        private Label labRssUrl;
        private Label labCatalog;
        private Label labOrderInt;
        private TextBox txtShowName;
        private TextBox txtRssUrl;
        private ComboBox cbCatalog;
        private TextBox txtOrderInt;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// AcceptButton and CancelButton make Enter save and Esc cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.labShowName = new Label();
            this.labRssUrl = new Label();
            this.labCatalog = new Label();
            this.labOrderInt = new Label();
            this.txtShowName = new TextBox();
            this.txtRssUrl = new TextBox();
            this.cbCatalog = new ComboBox();
            this.txtOrderInt = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labels
            // 
            this.labShowName.AutoSize = true;
            this.labShowName.Location = new Point(20, 23);
            this.labShowName.Text = "显示名称";
            this.labRssUrl.AutoSize = true;
            this.labRssUrl.Location = new Point(20, 58);
            this.labRssUrl.Text = "RSS地址";
            this.labCatalog.AutoSize = true;
            this.labCatalog.Location = new Point(20, 93);
            this.labCatalog.Text = "目录";
            this.labOrderInt.AutoSize = true;
            this.labOrderInt.Location = new Point(20, 128);
            this.labOrderInt.Text = "排序";
            // 
            // txtShowName
            // 
            this.txtShowName.Location = new Point(90, 20);
            this.txtShowName.Name = "txtShowName";
            this.txtShowName.Size = new Size(300, 21);
            this.txtShowName.TabIndex = 0;
            // 
            // txtRssUrl
            // 
            this.txtRssUrl.Location = new Point(90, 55);
            this.txtRssUrl.Name = "txtRssUrl";
            this.txtRssUrl.Size = new Size(300, 21);
            this.txtRssUrl.TabIndex = 1;
            // 
            // cbCatalog
            // 
            this.cbCatalog.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCatalog.Location = new Point(90, 90);
            this.cbCatalog.Name = "cbCatalog";
            this.cbCatalog.Size = new Size(150, 20);
            this.cbCatalog.TabIndex = 2;
            // 
            // txtOrderInt
            // 
            this.txtOrderInt.Location = new Point(90, 125);
            this.txtOrderInt.Name = "txtOrderInt";
            this.txtOrderInt.Size = new Size(80, 21);
            this.txtOrderInt.TabIndex = 3;
            this.txtOrderInt.Text = "0";
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(224, 165);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(315, 165);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // EditRssForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(414, 205);
            this.Controls.Add(this.labShowName);
            this.Controls.Add(this.labRssUrl);
            this.Controls.Add(this.labCatalog);
            this.Controls.Add(this.labOrderInt);
            this.Controls.Add(this.txtShowName);
            this.Controls.Add(this.txtRssUrl);
            this.Controls.Add(this.cbCatalog);
            this.Controls.Add(this.txtOrderInt);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditRssForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加RSS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

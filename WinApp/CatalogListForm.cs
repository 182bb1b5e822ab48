/*
 * Dialog for maintaining catalogs: it lists them all, fills the inputs when a row is chosen, and
 * adds, edits or deletes through RssCatalogBLL. After each successful change, Reload rebuilds this
 * list and calls the delegate passed in from MainForm, so the main window's tree follows.
 * _SelectID carries the chosen row from the selection handler to the edit and delete buttons, and
 * it is reset to 0 on every rebuild. BindCatalogList is shared with EditRssForm to fill parent
 * drop-downs with a leading top-level entry.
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
    /// 目录管理 添加、修改、删除目录
    /// </summary>
    public class CatalogListForm : Form
    {
        private RssCatalogBLL _RssCatalogBLL = new RssCatalogBLL();
        /// <summary>
        /// Called after every successful add, edit or delete.
        /// </summary>
        private MainForm.ReloadRssTreeHandler _ReloadRssTree;
        /// <summary>
        /// 选中的目录ID，0表示未选中
        /// </summary>
        private int _SelectID;

        public CatalogListForm(MainForm.ReloadRssTreeHandler reloadRssTree)
        {
            // Must run before InitCatalogList, which fills the controls it creates.
            InitializeComponent();
            _ReloadRssTree = reloadRssTree;
            InitCatalogList();
        }

        /// <summary>
        /// 绑定目录下拉框 第一项"--"表示顶级(ParentID为0)
        /// </summary>
        internal static void BindCatalogList(ComboBox cb, IList<RssCatalogMoudel> catalogList)
        {
            // A new list is built so the "--" entry is not added to the caller's list; its ID of 0
            // makes the top-level choice yield ParentID 0.
            List<RssCatalogMoudel> list = new List<RssCatalogMoudel>();
            list.Add(new RssCatalogMoudel { ID = 0, CatalogName = "--" });
            if (catalogList != null)
            {
                list.AddRange(catalogList);
            }
            // DisplayMember and ValueMember are set before DataSource, so binding uses them at
            // once and SelectedValue yields catalog IDs.
            cb.DisplayMember = "CatalogName";
            cb.ValueMember = "ID";
            cb.DataSource = list;
        }

        /// <summary>
        /// 加载目录列表和上级目录下拉框
        /// </summary>
        private void InitCatalogList()
        {
            // On a null result the list stays empty and the drop-down holds only "--".
            IList<RssCatalogMoudel> catalogList = _RssCatalogBLL.Get();
            lvCatalogList.Items.Clear();
            if (catalogList != null)
            {
                foreach (RssCatalogMoudel item in catalogList)
                {
                    ListViewItem lvi = new ListViewItem(item.CatalogName);
                    // A missing parent name shows as "--", the same text the drop-down uses for
                    // top level.
                    lvi.SubItems.Add(item.ParentCatalogName ?? "--");
                    lvi.SubItems.Add(item.OrderInt.ToString());
                    // The selection handler reads the ID back from Tag.
                    lvi.Tag = item.ID;
                    lvCatalogList.Items.Add(lvi);
                }
            }
            BindCatalogList(cbParent, catalogList);
            // The rebuilt list has no selection, so the old ID must not stay active for edit or
            // delete.
            _SelectID = 0;
            txtCatalogName.Text = "";
            txtOrderInt.Text = "0";
        }

        /// <summary>
        /// 修改后重新加载列表和主窗口的目录树
        /// </summary>
        private void Reload()
        {
            InitCatalogList();
            _ReloadRssTree();
        }

        private void lvCatalogList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared, for example when switching rows
            // or when Items.Clear runs on reload; the inputs are then left as they are.
            if (lvCatalogList.SelectedItems.Count == 0) return;
            // Reloaded from the BLL because the list rows do not hold ParentID.
            RssCatalogMoudel catalog = _RssCatalogBLL.GetOne((int)lvCatalogList.SelectedItems[0].Tag);
            // If the catalog no longer exists, the previous selection and inputs are kept.
            if (catalog == null) return;
            _SelectID = catalog.ID;
            txtCatalogName.Text = catalog.CatalogName;
            // Selects the drop-down item with this ID; a ParentID of 0 picks "--".
            cbParent.SelectedValue = catalog.ParentID;
            txtOrderInt.Text = catalog.OrderInt.ToString();
        }

        /// <summary>
        /// 根据输入生成目录对象 名称为空或排序不是整数则提示并返回null
        /// </summary>
        private RssCatalogMoudel GetInput()
        {
            RssCatalogMoudel catalog = new RssCatalogMoudel();
            catalog.CatalogName = txtCatalogName.Text.Trim();
            // The cast to int holds because ValueMember binds to ID; the value is null only when
            // nothing is selected.
            catalog.ParentID = cbParent.SelectedValue == null ? 0 : (int)cbParent.SelectedValue;
            int orderInt;
            if (string.IsNullOrEmpty(catalog.CatalogName))
            {
                MessageBox.Show("请输入目录名称");
                return null;
            }
            // Example: "  12 " trims to 12 and passes, while "1.5" or an empty box fails.
            if (!int.TryParse(txtOrderInt.Text.Trim(), out orderInt))
            {
                MessageBox.Show("排序必须是整数");
                return null;
            }
            catalog.OrderInt = orderInt;
            return catalog;
        }

        /// <summary>
        /// Add ignores _SelectID, so it always creates a new catalog even while a row is selected.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            RssCatalogMoudel catalog = GetInput();
            if (catalog == null) return;
            if (_RssCatalogBLL.Add(catalog))
            {
                Reload();
            }
            else
            {
                MessageBox.Show("添加失败");
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_SelectID == 0)
            {
                MessageBox.Show("请先选择需要修改的目录");
                return;
            }
            RssCatalogMoudel catalog = GetInput();
            if (catalog == null) return;
            // Set after GetInput because GetInput always builds a fresh object with no ID.
            catalog.ID = _SelectID;
            // 不能移到自己或自己的下级目录下
            if (catalog.ParentID == catalog.ID || _RssCatalogBLL.IsSonNode(catalog.ID, catalog.ParentID))
            {
                MessageBox.Show("不能把目录移到它自己或它的下级目录下");
                return;
            }
            if (_RssCatalogBLL.Edit(catalog))
            {
                Reload();
            }
            else
            {
                MessageBox.Show("修改失败");
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_SelectID == 0)
            {
                MessageBox.Show("请先选择需要删除的目录");
                return;
            }
            // The dialog offers only Yes and No, so anything but No goes on to delete.
            if (MessageBox.Show("确定需要删除该目录吗？", "确认删除", MessageBoxButtons.YesNo) == DialogResult.No)
                return;
            if (_RssCatalogBLL.Delete(_SelectID))
            {
                Reload();
            }
            else
            {
                MessageBox.Show("删除失败");
            }
        }

        private ListView lvCatalogList;
        private Label labCatalogName;
        private Label labParent;
        private Label labOrderInt;
        private TextBox txtCatalogName;
        private ComboBox cbParent;
        private TextBox txtOrderInt;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;

        /// <summary>
        /// cbParent uses DropDownList, so only listed catalogs can be chosen, and txtOrderInt
        /// starts at "0" to match the reset in InitCatalogList.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvCatalogList = new ListView();
            this.labCatalogName = new Label();
            this.labParent = new Label();
            this.labOrderInt = new Label();
            this.txtCatalogName = new TextBox();
            this.cbParent = new ComboBox();
            this.txtOrderInt = new TextBox();
            this.btnAdd = new Button();
            this.btnEdit = new Button();
            this.btnDelete = new Button();
            this.SuspendLayout();
            // 
            // lvCatalogList
            // 
            this.lvCatalogList.Columns.Add("目录名称", 150);
            this.lvCatalogList.Columns.Add("上级目录", 150);
            this.lvCatalogList.Columns.Add("排序", 60);
            this.lvCatalogList.FullRowSelect = true;
            this.lvCatalogList.GridLines = true;
            this.lvCatalogList.HideSelection = false;
            this.lvCatalogList.Location = new Point(12, 12);
            this.lvCatalogList.MultiSelect = false;
            this.lvCatalogList.Name = "lvCatalogList";
            this.lvCatalogList.Size = new Size(400, 250);
            this.lvCatalogList.TabIndex = 0;
            this.lvCatalogList.View = View.Details;
            this.lvCatalogList.SelectedIndexChanged += new EventHandler(this.lvCatalogList_SelectedIndexChanged);
            // 
            // labels
            // 
            this.labCatalogName.AutoSize = true;
            this.labCatalogName.Location = new Point(12, 278);
            this.labCatalogName.Text = "目录名称";
            this.labParent.AutoSize = true;
            this.labParent.Location = new Point(12, 308);
            this.labParent.Text = "上级目录";
            this.labOrderInt.AutoSize = true;
            this.labOrderInt.Location = new Point(12, 338);
            this.labOrderInt.Text = "排序";
            // 
            // txtCatalogName
            // 
            this.txtCatalogName.Location = new Point(80, 275);
            this.txtCatalogName.Name = "txtCatalogName";
            this.txtCatalogName.Size = new Size(200, 21);
            this.txtCatalogName.TabIndex = 1;
            // 
            // cbParent
            // 
            this.cbParent.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbParent.Location = new Point(80, 305);
            this.cbParent.Name = "cbParent";
            this.cbParent.Size = new Size(200, 20);
            this.cbParent.TabIndex = 2;
            // 
            // txtOrderInt
            // 
            this.txtOrderInt.Location = new Point(80, 335);
            this.txtOrderInt.Name = "txtOrderInt";
            this.txtOrderInt.Size = new Size(80, 21);
            this.txtOrderInt.TabIndex = 3;
            this.txtOrderInt.Text = "0";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(175, 370);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new Point(256, 370);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(75, 23);
            this.btnEdit.TabIndex = 5;
            this.btnEdit.Text = "修改";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(337, 370);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "删除";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // CatalogListForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 405);
            this.Controls.Add(this.lvCatalogList);
            this.Controls.Add(this.labCatalogName);
            this.Controls.Add(this.labParent);
            this.Controls.Add(this.labOrderInt);
            this.Controls.Add(this.txtCatalogName);
            this.Controls.Add(this.cbParent);
            this.Controls.Add(this.txtOrderInt);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatalogListForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "目录管理";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

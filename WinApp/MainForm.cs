/*
 * Main window of an RSS reader with three tabs: a tree of catalogs and feeds beside an article
 * view, a paged grid for managing feeds, and an about text. All data lives in a FormParameter. The
 * parameterless constructor fills it through the business-layer classes, and the other constructor
 * receives it ready-made. Clicking a feed node starts a BackgroundWorker, which builds an RssForm
 * and a thread that marshals back to the UI thread to host it in the right panel. The edit and
 * catalog dialogs receive the reload methods as callbacks, so changes made there refresh the grid
 * and the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LrdComm.Helper;
using RssReaderBLL;
using RssReaderModel;
using WinApp.Config;

namespace WinApp
{
    public class MainForm : Form
    {
        /// <summary>
        /// Tree loads and exports both replace this field with a new worker each time, so it only
        /// ever refers to the most recent operation.
        /// </summary>
        private BackgroundWorker _backWorker = new BackgroundWorker();
        private FormParameter _FormPar;
        /// <summary>
        /// Rows per grid page, used both to slice the feed list and to compute the page count.
        /// RssUrlGetPage writes it into the pager, replacing the designer's value of 10.
        /// </summary>
        private const int _RssUrlListPageSize = 16;
        /// <summary>
        /// One-based index of the grid page currently shown.
        /// </summary>
        private int _RssUrlListPageIndex = 1;
        /// <summary>
        /// Set from the feed list's count in InitRssUrlList. Only the pager's page count uses it.
        /// </summary>
        private int _RssUrlListTotalCount;
        /// <summary>
        /// Button of the last mouse press on the tree, recorded in tvRssList_MouseDown so that
        /// RssUrlTree_Click can ignore non-left clicks.
        /// </summary>
        private MouseButtons m_MB = MouseButtons.None;
        ImageList _imgList = new ImageList();
        private RssUrlBLL _RssUrlBLL = new RssUrlBLL();
        private RssArticleBLL _RssArticleBLL = new RssArticleBLL();
        private RssCatalogBLL _RssCatalogBLL = new RssCatalogBLL();
        /// <summary>
        /// Feed of the last clicked tree node. The clear-articles grid action also rebuilds the
        /// article view from it.
        /// </summary>
        private RssUrlModel _SelectRss = new RssUrlModel();
        /// <summary>
        /// Article view currently hosted in the right panel of RssSplitContainer; a new instance
        /// replaces it on each load.
        /// </summary>
        private RssForm _RssForm = new RssForm();
        private TreeNode _SelectNode;
        /// <summary>
        /// True from the start of a feed load until its worker completes. While set, further tree
        /// clicks are ignored.
        /// </summary>
        private bool _rssLoading = false;
        /// <summary>
        /// Written by OutPutRssUrl_DoWork and read by OutPutRssUrl_RunWorkerCompleted to choose the
        /// message.
        /// </summary>
        private bool _outputResult;

        /// <summary>
        /// InitializeComponent must run first because InitAll uses the controls, and InitAllData
        /// must run before InitAll because the tree and grid read _FormPar.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            InitAllData();
            InitAll();
        }

        /// <summary>
        /// The supplied parameter is used as it is, with nothing reloaded. It must not be null,
        /// because InitRssTree reads its lists directly.
        /// </summary>
        public MainForm(FormParameter fp)
        {
            InitializeComponent();
            _FormPar = fp;
            InitAll();
        }

        /// <summary>
        /// 初始化所有
        /// </summary>
        private void InitAll()
        {
            // Builds the tree, then the first grid page, then the about tab. InitAll runs once per
            // constructor, so the DataBindingComplete handler is attached only once.
            InitRssTree();
            InitRssUrlList();
            InitAbout();
            dgvRssUrlList.DataBindingComplete += dgvRssUrlList_DataBindingComplete;
        }

        /// <summary>
        /// 绑定完成清除选择项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgvRssUrlList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Runs after every rebind, so a freshly loaded page shows no highlighted row.
            dgvRssUrlList.ClearSelection();
        }

        private void InitDoubleBuffer()
        {
        }

        /// <summary>
        /// 获取所有数据
        /// </summary>
        private void InitAllData()
        {
            // Replaces any existing parameter object and loads articles, catalogs and feeds from
            // the business layer.
            _FormPar = new FormParameter();
            _FormPar.RssArticleList = _RssArticleBLL.Get();
            _FormPar.RssCatalogList = _RssCatalogBLL.Get();
            _FormPar.RssUrlList = _RssUrlBLL.Get();
        }

        /// <summary>
        /// 初始化RSS列表树
        /// </summary>
        private void InitRssTree()
        {
            // Reloads call this again, so the old nodes are removed before the tree is rebuilt.
            tvRssList.Nodes.Clear();
            // The order of these images fixes their indices: 0 is the file icon, 1 the feed icon
            // and 2 the loading icon. CreateChildNode and SetGettingRssNews refer to them by
            // number. The images of the previous load are dropped first.
            _imgList.Images.Clear();
            _imgList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("WinApp.Content.file.ico")));
            _imgList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("WinApp.Content.feedico.gif")));
            _imgList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("WinApp.Content.loading.gif")));
            tvRssList.ImageList = _imgList;
            // The root carries a fresh catalog object as its tag, and CreateChildNode uses that
            // object's ID to pick the top-level catalogs and feeds.
            TreeNode tnParent = new TreeNode();
            tnParent.Text = "我的RSS";
            tnParent.Tag = new RssCatalogMoudel();
            tnParent.Expand();
            CreateChildNode(tnParent, _FormPar.RssCatalogList, _FormPar.RssUrlList);
            tvRssList.Nodes.Add(tnParent);
            tvRssList.NodeMouseClick -= RssUrlTree_Click;//重新加载时不重复订阅
            tvRssList.NodeMouseClick += new TreeNodeMouseClickEventHandler(RssUrlTree_Click);
        }
        /// <summary>
        /// 重新加载RSS列表树
        /// </summary>
        private void ReloadRssTree()
        {
            // Re-reads catalogs and feeds, but not articles, before rebuilding the tree. It is
            // handed to dialogs as a callback.
            _FormPar.RssCatalogList = _RssCatalogBLL.Get();
            _FormPar.RssUrlList = _RssUrlBLL.Get();
            InitRssTree();
        }
        /// <summary>
        /// 创建节点树
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="CatalogList"></param>
        /// <param name="rssList"></param>
        private void CreateChildNode(TreeNode tn, IList<RssCatalogMoudel> catalogList, IList<RssUrlModel> rssList)
        {
            // Recursive builder. For the node's parent ID it first adds matching catalogs,
            // recursing into each one, and then matching feeds as leaves. For example, a catalog
            // with ID 3 under the root gets every feed whose ParentID is 3 beneath it. When
            // catalogList is null nothing is added, not even feeds.
            if (catalogList == null) return;
            int parentId;
            // The parent ID comes from the node's tag: a catalog's own ID, a feed's ParentID, or
            // -1 when the tag is neither.
            if (tn.Tag is RssCatalogMoudel)
                parentId = (tn.Tag as RssCatalogMoudel).ID;
            else if (tn.Tag is RssUrlModel)
                parentId = (tn.Tag as RssUrlModel).ParentID;
            else
                parentId = -1;
            TreeNode child;
            foreach (var item in catalogList.Where(s => s.ParentID == parentId))
            {
                child = new TreeNode();

                child.Text = item.CatalogName;
                child.Tag = item;
                tn.Nodes.Add(child);
                CreateChildNode(child, catalogList, rssList);
            }
            TreeNode child2;
            foreach (var item in rssList.Where(s => s.ParentID == parentId))
            {
                child2 = new TreeNode();

                child2.Text = item.ShowName;
                child2.Tag = item;
                // Feeds get image 1. Catalog nodes set no index and so show the tree's default
                // image.
                child2.ImageIndex = 1;
                tn.Nodes.Add(child2);
            }

        }

        /// <summary>
        /// 初始化RSS地址管理
        /// </summary>
        private void InitRssUrlList()
        {
            // Always starts again at page 1 and recounts the feeds, so any refresh of the list
            // returns the grid to its first page.
            _RssUrlListPageIndex = 1;
            _RssUrlListTotalCount = _FormPar.RssUrlList != null ? _FormPar.RssUrlList.Count : 0;
            RssUrlGetPage(_RssUrlListPageIndex, _RssUrlListPageSize);
        }
        /// <summary>
        /// 重新加载RSS地址管理
        /// </summary>
        private void ReloadRssUrlList()
        {
            // Re-reads the feed list and rebinds the grid. It is passed to the edit dialog as a
            // callback.
            _FormPar.RssUrlList = _RssUrlBLL.Get();
            InitRssUrlList();
        }

        /// <summary>
        /// 初始化关于
        /// </summary>
        private void InitAbout()
        {
            // Builds the about text line by line and shows it in a multiline, vertically scrolling
            // text box on the about tab.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("google reader被封了  所以只能自力更生");
            sb.AppendLine("");
            sb.AppendLine("");
            sb.AppendLine("如果发现任何bug，欢迎邮箱告知，feedback@mail.example");
            sb.AppendLine("");
            sb.AppendLine("--------------------------------------------------------------------------------------------------------");
            sb.AppendLine("");
            sb.AppendLine("更新历史：");
            sb.AppendLine("");
            sb.AppendLine("2013-01-15：");
            sb.AppendLine("完成基本功能");
            sb.AppendLine("");
            sb.AppendLine("2013-01-16：");
            sb.AppendLine("添加排序设置");
            sb.AppendLine("");
            sb.AppendLine("2013-01-17：");
            sb.AppendLine("添加导出功能");
            sb.AppendLine("修复部分rss读取失败的bug（非标准rss2.0）");
            sb.AppendLine("");
            sb.AppendLine("2013-01-20：");
            sb.AppendLine("添加文章清除功能");
            sb.AppendLine("添加缓存，提高加载速度");
            sb.AppendLine("初始化时候压缩数据库");
            sb.AppendLine("优化RSS列表界面(包括某些情况点击出错、增加鼠标停留变色以及去掉默认选中第一行)");
            TextBox tb = new TextBox();
            tb.Text = sb.ToString();
            tb.Multiline = true;
            tb.ScrollBars = ScrollBars.Vertical;
            tb.Width = tabControl1.Width - 5;
            tb.Height = tabControl1.Height - 1;
            // tabPage3 is the About tab. The box is sized once from tabControl1 at construction.
            tb.Parent = tabPage3;
        }

        /// <summary>
        /// 根据当前页填充RSS列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        private void RssUrlGetPage(int pageIndex, int pageSize)
        {
            // Computes the zero-based offset of the page. For example, page 2 with 16 rows gives
            // 16; with 20 feeds the slice is items 16 to 19, shown with ShowIndex 17 to 20. The
            // end of the slice uses the constant page size rather than pageSize; every caller
            // passes that same constant.
            int query_range = (pageIndex - 1) * pageSize;
            if (_FormPar != null && _FormPar.RssUrlList != null && _FormPar.RssUrlList.Count > 0)
            {
                int index = 0;
                IList<RssUrlModel> list = new List<RssUrlModel>();
                int start = query_range;
                int end = query_range + _RssUrlListPageSize;
                // A page index below 1 would give a negative offset, so the start is clamped to 0.
                // The end is clamped to the list length.
                start = start > 0 ? start : 0;
                end = end > _FormPar.RssUrlList.Count ? _FormPar.RssUrlList.Count : end;
                for (int i = start; i < end; i++)
                {
                    list.Add(_FormPar.RssUrlList[i]);
                }
                foreach (var item in list)
                {
                    index++;
                    // Writes display values into the model objects themselves. These are the same
                    // instances held in _FormPar.RssUrlList, which the tree and export also use.
                    item.CreateTimeStr = item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    item.ShowIndex = index + query_range;
                    // A ParentID of 0 is shown as having no catalog. A catalog object is created
                    // if missing so that its name can be set to the placeholder.
                    if (item.ParentID == 0)
                    {
                        if (item.RssCatalogMoudel == null) item.RssCatalogMoudel = new RssCatalogMoudel();
                        item.RssCatalogMoudel.CatalogName = "--";
                        item.CatalogName = "--";
                    }
                }
                // Only the designer's columns are bound, each through its DataPropertyName; no
                // columns are generated from the model.
                dgvRssUrlList.AutoGenerateColumns = false;
                dgvRssUrlList.DataSource = list;
                if (list != null && list.Count > 0)
                {
                    // Cancels the grid's default selection of the first row, and then the
                    // selection of every checkbox cell.
                    dgvRssUrlList.Rows[0].Selected = false;
                }
                if (dgvRssUrlList.Rows.Count > 0)
                {
                    for (int i = 0; i < dgvRssUrlList.Rows.Count; i++)
                    {
                        dgvRssUrlList.Rows[i].Cells["Column1"].Selected = false;
                    }
                }
            }
            else
            {
                // With no feeds the grid is emptied, but the pager below is still updated.
                dgvRssUrlList.DataSource = null;
            }
            // Ceiling division. With 33 feeds, 33 % 16 is 1, so there are 2 + 1 = 3 pages; 32
            // feeds give 2 pages and 0 feeds give 0 pages.
            pgRssUrlList.PageCount = _RssUrlListTotalCount % _RssUrlListPageSize != 0 ? (_RssUrlListTotalCount / _RssUrlListPageSize) + 1
                : _RssUrlListTotalCount / _RssUrlListPageSize;
            pgRssUrlList.PageIndex = _RssUrlListPageIndex;
            pgRssUrlList.PageSize = _RssUrlListPageSize;

        }

        /// <summary>
        /// 切换分页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageChanged(object sender, EventArgs e)
        {
            // Raised by the pager's OnPageIndexChanged. It stores the new index and rebinds that
            // slice.
            _RssUrlListPageIndex = pgRssUrlList.PageIndex;
            RssUrlGetPage(_RssUrlListPageIndex, _RssUrlListPageSize);
        }
        /// <summary>
        /// 添加RSS按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The dialog receives both reload methods, so saving a feed refreshes the grid and the
            // tree.
            EditRssForm erf = new EditRssForm(ReloadRssUrlList, ReloadRssTree);
            erf.ShowDialog();
        }
        /// <summary>
        /// 删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Collects the IDs of checked rows into a comma-separated string such as "3,7". Only
            // rows of the page now shown are in the grid, so checks on other pages are not seen.
            string ids = "";
            StringBuilder sbIds = new StringBuilder();
            if (dgvRssUrlList.Rows.Count > 0)
            {
                for (int i = 0; i < dgvRssUrlList.Rows.Count; i++)
                {
                    // EditedFormattedValue is read instead of Value so that a checkbox just
                    // clicked, and not yet committed, still counts.
                    string mark = dgvRssUrlList.Rows[i].Cells["Column1"].EditedFormattedValue.ToString();
                    if (mark == "True")
                    {
                        ids += dgvRssUrlList.Rows[i].Cells["ID"].Value.ToString() + ",";
                    }
                }
            }
            // Every collected ID ends in a comma, so a non-empty string always loses its last
            // character here.
            if (!string.IsNullOrEmpty(ids) && ids.LastIndexOf(',') == ids.Length - 1)
            {
                ids = ids.Substring(0, ids.Length - 1);
            }
            if (!string.IsNullOrEmpty(ids))
            {
                if (MessageBox.Show("确定需要删除选中的RSS吗？", "确认删除", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                if (_RssUrlBLL.Delete(ids))
                {
                    // ReloadRssUrlList also resets the page to 1 through InitRssUrlList.
                    _RssUrlListPageIndex = 1;
                    MessageBox.Show("删除成功");
                    ReloadRssUrlList();
                    ReloadRssTree();
                }
                else
                {
                    MessageBox.Show("删除失败");
                }
            }
            else
            {
                MessageBox.Show("请先选择需要删除的RSS");
            }
        }
        /// <summary>
        /// RSS列表列事件（包括编辑、删除）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvRssUrlList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have RowIndex -1 and are ignored. If the ID cell cannot be parsed, id
            // stays 0.
            if (e.RowIndex < 0) { return; }
            int id = 0;
            int.TryParse(dgvRssUrlList.Rows[e.RowIndex].Cells["ID"].Value.ToString(), out id);
            // ColumnIndex is the position in the Columns collection: 7 is Column2 (edit), 8 is
            // Column3 (delete) and 9 is Column4 (clear articles). Dragging columns in the grid
            // does not change these positions, but inserting columns in InitializeComponent would.
            switch (e.ColumnIndex)
            {
                case 7:
                    EditRssForm erf = new EditRssForm(id, ReloadRssUrlList, ReloadRssTree);
                    erf.ShowDialog();
                    break;
                case 8:
                    if (MessageBox.Show("确定需要删除该RSS吗？", "确认删除", MessageBoxButtons.YesNo) == DialogResult.No)
                        return;

                    if (_RssUrlBLL.Delete(id))
                    {
                        MessageBox.Show("删除成功");
                        ReloadRssUrlList();
                        ReloadRssTree();
                    }
                    else
                    {
                        MessageBox.Show("删除失败");
                    }
                    break;
                case 9:
                    #region 清除文章
                    // Deletes the feed's articles, drops its cache entry, and rebuilds the article
                    // view on a raw thread, as GetRssNews_DoWork does. The view is rebuilt for
                    // _SelectRss, the feed last opened in the tree, which is not necessarily this
                    // row's feed. _rssLoading is not set on this path.
                    int outcount = 0;
                    if (_RssArticleBLL.Delete(id, out outcount))
                    {
                        MessageBox.Show(string.Format("清除成功,共清除{0}篇文章", outcount.ToString()));
                        RemoveArticleCach(id);
                        _RssForm = new RssForm(_SelectRss);
                        ThreadStart ts = new ThreadStart(GetRssWithInvoke);
                        Thread th = new Thread(ts);
                        th.Start();
                    }
                    else
                    {
                        MessageBox.Show("清除失败");
                    }
                    #endregion
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 全选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the checkbox cell of every row on the current page only.
            bool mark = cbSelectAll.Checked;
            for (int i = 0; i < dgvRssUrlList.Rows.Count; i++)
            {
                dgvRssUrlList.Rows[i].Cells["Column1"].Value = mark;
            }
        }
        /// <summary>
        /// 目录管理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLanCatalog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Catalog changes only affect the tree, so only ReloadRssTree is passed.
            CatalogListForm clf = new CatalogListForm(ReloadRssTree);
            clf.ShowDialog();
        }
        /// <summary>
        /// 点击RSS列表事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RssUrlTree_Click(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Copies the node's icon to its selected state, so selecting a node does not change
            // its image.
            e.Node.SelectedImageIndex = e.Node.ImageIndex;
            if (m_MB == MouseButtons.Left && !_rssLoading)
            {
                // Clicks on the node's row outside its text bounds, such as on the expander, are
                // ignored.
                if (e.Node.Bounds.Contains(e.Location))
                {
                    // Only feed nodes start a load. Catalog and root nodes carry catalog tags and
                    // are skipped.
                    if (e.Node.Tag != null && e.Node.Tag is RssUrlModel)
                    {
                        _SelectRss = (RssUrlModel)e.Node.Tag;
                        _SelectNode = e.Node;
                        // The loading flag is set before the worker starts, so a second click
                        // during the load is rejected by the check above.
                        SetGettingRssNews(true, e.Node, _SelectRss);
                        _backWorker = new BackgroundWorker();
                        _backWorker.DoWork += GetRssNews_DoWork;
                        _backWorker.RunWorkerCompleted += GetRssNews_RunWorkerCompleted;
                        _backWorker.RunWorkerAsync();
                    }
                }
            }
        }
        /// <summary>
        /// 区分左右键点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvRssList_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseDown fires before NodeMouseClick, so m_MB holds the button of the click being
            // handled.
            m_MB = e.Button;
        }

        /// <summary>
        /// 委托（跨线程）
        /// </summary>
        private delegate void AsyncGetRssCallBack();
        /// <summary>
        /// 委托（显示RSS）
        /// </summary>
        private void GetRssWithInvoke()
        {
            // CheckForIllegalCrossThreadCalls is a static Control property, so this switches off
            // the cross-thread check for every control in the process.
            CheckForIllegalCrossThreadCalls = false;
            AsyncShowRss();
        }

        private void AsyncShowRss()
        {
            // Called from a non-UI thread, the method posts itself to the UI thread with
            // BeginInvoke and returns at once. The posted call then takes the else branch.
            if (this.InvokeRequired)
            {
                AsyncGetRssCallBack d = new AsyncGetRssCallBack(AsyncShowRss);
                this.BeginInvoke(d, new object[] { });
            }
            else
            {
                Control plContainer = RssSplitContainer.Panel2;
                // TopLevel must be false before a Form can be added to another control's Controls
                // collection.
                _RssForm.TopLevel = false;
                _RssForm.Dock = DockStyle.Fill;
                _RssForm.FormBorderStyle = FormBorderStyle.None;
                try
                {
                    //释放被替换的文章窗体
                    foreach (Control old in plContainer.Controls.Cast<Control>().Where(c => c != _RssForm).ToList()) old.Dispose();
                    plContainer.Controls.Clear();
                    plContainer.Controls.Add(_RssForm);
                }
                catch (Exception err)
                {
                    System.Windows.Forms.MessageBox.Show(err.ToString());
                }

                // Show is needed because a non-top-level form added as a child stays hidden until
                // it is shown.
                _RssForm.Show();
            }
        }

        /// <summary>
        /// 设置读取RSS的标记（防止重复点击本身就为读取的RSS）
        /// </summary>
        /// <param name="mark"></param>
        /// <param name="node"></param>
        /// <param name="rss"></param>
        private void SetGettingRssNews(bool mark, TreeNode node, RssUrlModel rss)
        {
            // Updates the _SelectNode field rather than the node parameter; every caller passes
            // _SelectNode. Image 2 is the loading icon and image 1 the feed icon.
            _rssLoading = mark;
            _SelectNode.Text = _rssLoading ? "读取中..." : rss.ShowName;
            _SelectNode.SelectedImageIndex = _rssLoading ? 2 : 1;
        }
        private void GetRssNews_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and only starts another thread before returning.
            // RunWorkerCompleted therefore does not wait for the article view to appear.
            _RssForm = new RssForm(_SelectRss);
            ThreadStart ts = new ThreadStart(GetRssWithInvoke);
            Thread th = new Thread(ts);
            th.Start();
        }
        private void GetRssNews_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. It restores the node's name and icon and clears the loading
            // flag.
            SetGettingRssNews(false, _SelectNode, _SelectRss);
        }

        //导出
        private void btnOutPut_Click(object sender, EventArgs e)
        {
            // The button stays disabled until RunWorkerCompleted re-enables it, which prevents a
            // second export from overlapping.
            SetOutPutRssButtonIsBusy(true);
            _backWorker = new BackgroundWorker();
            _backWorker.DoWork += OutPutRssUrl_DoWork;
            _backWorker.RunWorkerCompleted += OutPutRssUrl_RunWorkerCompleted;
            _backWorker.RunWorkerAsync();
        }
        private void SetOutPutRssButtonIsBusy(bool mark)
        {
            if (mark)
            {
                btnOutPut.Text = "导出中";
                btnOutPut.Enabled = false;
            }
            else
            {
                btnOutPut.Text = "导出";
                btnOutPut.Enabled = true;
            }
        }
        private void OutPutRssUrl_DoWork(object sender, DoWorkEventArgs e)
        {
            // Writes one line per feed in the whole list, not just the current page: the display
            // name, five spaces, then the URL.
            StringBuilder sb = new StringBuilder();
            if (_FormPar != null && _FormPar.RssUrlList != null)
            {
                foreach (var item in _FormPar.RssUrlList)
                {
                    sb.AppendLine(item.ShowName + "     " + item.RssUrl);
                }
            }
            // Writes the text to a file in the current directory named by SoftInfo.RssOutputName.
            // If notepad fails to start, the export also counts as failed.
            _outputResult = FileIO.Write(Environment.CurrentDirectory, SoftInfo.RssOutputName, new string[] { sb.ToString() });
            if (_outputResult)
            {
                try
                {
                    Process.Start("notepad.exe", Environment.CurrentDirectory + "\\" + SoftInfo.RssOutputName);
                }
                catch
                {
                    _outputResult = false;
                }
            }
        }
        private void OutPutRssUrl_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, where the button can be reset and the result reported.
            SetOutPutRssButtonIsBusy(false);
            if (_outputResult)
            { MessageBox.Show("导出成功"); }
            else
            { MessageBox.Show(string.Format("导出出错，请告知作者，{0}", "feedback@mail.example")); }
        }
        //缓存相关
        /// <summary>
        /// 移除缓存中内容
        /// </summary>
        /// <param name="rssID"></param>
        private void RemoveArticleCach(int rssID)
        {
            // The cache key is "rss" followed by the feed ID; for example, ID 5 gives "rss5".
            string cachKey = "rss" + rssID.ToString();
            Cache.RemoveOneCache(cachKey);
        }

        private void dgvRssUrlList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Highlights the whole row while the pointer is over any of its data cells.
            if (e.RowIndex >= 0)
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    dgvRssUrlList.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightSkyBlue;
                }
            }
        }

        private void dgvRssUrlList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    dgvRssUrlList.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                }
                // On leaving a cell the row ends up white and is deselected.
                dgvRssUrlList.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                dgvRssUrlList.Rows[e.RowIndex].Selected = false;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer components when called from Dispose(), then lets the base form release
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The order of the columns passed to AddRange fixes the
        /// column indices that dgvRssUrlList_CellContentClick relies on.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.RssSplitContainer = new SplitContainer();
            this.tvRssList = new TreeView();
            this.tabPage2 = new TabPage();
            this.cbOutPutType = new ComboBox();
            this.btnOutPut = new Button();
            this.linkLanCatalog = new LinkLabel();
            this.btnAdd = new Button();
            this.btnDelete = new Button();
            this.cbSelectAll = new CheckBox();
            this.pgRssUrlList = new LrdSkin.Pager();
            this.dgvRssUrlList = new LrdSkin.DataGridView();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.ShowIndex = new DataGridViewTextBoxColumn();
            this.ShowName = new DataGridViewTextBoxColumn();
            this.CatalogName = new DataGridViewTextBoxColumn();
            this.OrderInt = new DataGridViewTextBoxColumn();
            this.RssUrl = new DataGridViewTextBoxColumn();
            this.CreateTimeStr = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewLinkColumn();
            this.Column3 = new DataGridViewLinkColumn();
            this.Column4 = new DataGridViewLinkColumn();
            this.ID = new DataGridViewTextBoxColumn();
            this.tabPage3 = new TabPage();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.RssSplitContainer.Panel1.SuspendLayout();
            this.RssSplitContainer.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)(this.dgvRssUrlList)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new Point(8, 10);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(995, 521);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.RssSplitContainer);
            this.tabPage1.Location = new Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(987, 496);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "我的RSS";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // RssSplitContainer
            // 
            this.RssSplitContainer.Dock = DockStyle.Fill;
            this.RssSplitContainer.Location = new Point(3, 3);
            this.RssSplitContainer.Name = "RssSplitContainer";
            this.RssSplitContainer.Panel1.Controls.Add(this.tvRssList);
            this.RssSplitContainer.Panel1.RightToLeft = RightToLeft.No;
            this.RssSplitContainer.Panel2.RightToLeft = RightToLeft.No;
            this.RssSplitContainer.Size = new Size(981, 490);
            this.RssSplitContainer.SplitterDistance = 168;
            this.RssSplitContainer.SplitterWidth = 5;
            this.RssSplitContainer.TabIndex = 2;
            // 
            // tvRssList
            // 
            this.tvRssList.Dock = DockStyle.Fill;
            this.tvRssList.Location = new Point(0, 0);
            this.tvRssList.Name = "tvRssList";
            this.tvRssList.Size = new Size(168, 490);
            this.tvRssList.TabIndex = 0;
            this.tvRssList.MouseDown += new MouseEventHandler(this.tvRssList_MouseDown);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cbOutPutType);
            this.tabPage2.Controls.Add(this.btnOutPut);
            this.tabPage2.Controls.Add(this.linkLanCatalog);
            this.tabPage2.Controls.Add(this.btnAdd);
            this.tabPage2.Controls.Add(this.btnDelete);
            this.tabPage2.Controls.Add(this.cbSelectAll);
            this.tabPage2.Controls.Add(this.pgRssUrlList);
            this.tabPage2.Controls.Add(this.dgvRssUrlList);
            this.tabPage2.Location = new Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(987, 496);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "管理";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // cbOutPutType
            // 
            this.cbOutPutType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbOutPutType.FormattingEnabled = true;
            this.cbOutPutType.Location = new Point(849, 18);
            this.cbOutPutType.Name = "cbOutPutType";
            this.cbOutPutType.Size = new Size(132, 20);
            this.cbOutPutType.TabIndex = 7;
            this.cbOutPutType.TabStop = false;
            // 
            // btnOutPut
            // 
            this.btnOutPut.Location = new Point(759, 15);
            this.btnOutPut.Name = "btnOutPut";
            this.btnOutPut.Size = new Size(75, 23);
            this.btnOutPut.TabIndex = 6;
            this.btnOutPut.Text = "导出";
            this.btnOutPut.UseVisualStyleBackColor = true;
            this.btnOutPut.Click += new EventHandler(this.btnOutPut_Click);
            // 
            // linkLanCatalog
            // 
            this.linkLanCatalog.AutoSize = true;
            this.linkLanCatalog.Location = new Point(272, 21);
            this.linkLanCatalog.Name = "linkLanCatalog";
            this.linkLanCatalog.Size = new Size(53, 12);
            this.linkLanCatalog.TabIndex = 5;
            this.linkLanCatalog.TabStop = true;
            this.linkLanCatalog.Text = "目录管理";
            this.linkLanCatalog.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLanCatalog_LinkClicked);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(158, 16);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(63, 16);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "删除";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.AutoSize = true;
            this.cbSelectAll.Location = new Point(9, 18);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new Size(48, 16);
            this.cbSelectAll.TabIndex = 2;
            this.cbSelectAll.Text = "全选";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // pgRssUrlList
            // 
            this.pgRssUrlList.BackColor = Color.Transparent;
            this.pgRssUrlList.Location = new Point(6, 457);
            this.pgRssUrlList.Name = "pgRssUrlList";
            this.pgRssUrlList.PageCount = 1;
            this.pgRssUrlList.PageIndex = 1;
            this.pgRssUrlList.PageSize = 10;
            this.pgRssUrlList.Size = new Size(421, 23);
            this.pgRssUrlList.TabIndex = 1;
            this.pgRssUrlList.OnPageIndexChanged += new EventHandler(this.PageChanged);
            // 
            // dgvRssUrlList
            // 
            this.dgvRssUrlList.AllowUserToAddRows = false;
            this.dgvRssUrlList.AllowUserToDeleteRows = false;
            this.dgvRssUrlList.AllowUserToOrderColumns = true;
            this.dgvRssUrlList.AllowUserToResizeColumns = false;
            this.dgvRssUrlList.AllowUserToResizeRows = false;
            this.dgvRssUrlList.BackgroundColor = SystemColors.Window;
            this.dgvRssUrlList.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvRssUrlList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvRssUrlList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRssUrlList.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.ShowIndex,
            this.ShowName,
            this.CatalogName,
            this.OrderInt,
            this.RssUrl,
            this.CreateTimeStr,
            this.Column2,
            this.Column3,
            this.Column4,
            this.ID});
            this.dgvRssUrlList.Location = new Point(6, 53);
            this.dgvRssUrlList.Name = "dgvRssUrlList";
            this.dgvRssUrlList.RowHeadersVisible = false;
            this.dgvRssUrlList.RowTemplate.Height = 23;
            this.dgvRssUrlList.Size = new Size(975, 388);
            this.dgvRssUrlList.TabIndex = 10;
            this.dgvRssUrlList.TabStop = false;
            this.dgvRssUrlList.CellMouseLeave += new DataGridViewCellEventHandler(this.dgvRssUrlList_CellMouseLeave);
            this.dgvRssUrlList.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dgvRssUrlList_CellMouseMove);
            this.dgvRssUrlList.CellContentClick += new DataGridViewCellEventHandler(this.dgvRssUrlList_CellContentClick);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = DataGridViewTriState.False;
            this.Column1.Width = 50;
            // 
            // ShowIndex
            // 
            this.ShowIndex.DataPropertyName = "ShowIndex";
            this.ShowIndex.HeaderText = "序号";
            this.ShowIndex.Name = "ShowIndex";
            this.ShowIndex.Width = 60;
            // 
            // ShowName
            // 
            this.ShowName.DataPropertyName = "ShowName";
            this.ShowName.HeaderText = "显示名称";
            this.ShowName.Name = "ShowName";
            this.ShowName.Width = 120;
            // 
            // CatalogName
            // 
            this.CatalogName.DataPropertyName = "CatalogName";
            this.CatalogName.HeaderText = "目录";
            this.CatalogName.Name = "CatalogName";
            this.CatalogName.Width = 80;
            // 
            // OrderInt
            // 
            this.OrderInt.DataPropertyName = "OrderInt";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.OrderInt.DefaultCellStyle = dataGridViewCellStyle2;
            this.OrderInt.HeaderText = "排序";
            this.OrderInt.Name = "OrderInt";
            this.OrderInt.Width = 60;
            // 
            // RssUrl
            // 
            this.RssUrl.DataPropertyName = "RssUrl";
            this.RssUrl.HeaderText = "RSS地址";
            this.RssUrl.Name = "RssUrl";
            this.RssUrl.Width = 250;
            // 
            // CreateTimeStr
            // 
            this.CreateTimeStr.DataPropertyName = "CreateTimeStr";
            this.CreateTimeStr.HeaderText = "添加时间";
            this.CreateTimeStr.Name = "CreateTimeStr";
            this.CreateTimeStr.Width = 130;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "编辑";
            this.Column2.Name = "Column2";
            this.Column2.Text = "编辑";
            this.Column2.UseColumnTextForLinkValue = true;
            this.Column2.Width = 60;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "删除";
            this.Column3.Name = "Column3";
            this.Column3.Text = "删除";
            this.Column3.UseColumnTextForLinkValue = true;
            this.Column3.Width = 60;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "清除文章";
            this.Column4.Name = "Column4";
            this.Column4.Text = "清除";
            this.Column4.UseColumnTextForLinkValue = true;
            // 
            // ID
            // 
            this.ID.DataPropertyName = "ID";
            this.ID.HeaderText = "";
            this.ID.Name = "ID";
            this.ID.Visible = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(987, 496);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "关于";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1013, 533);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RSS阅读器";
            this.Load += new EventHandler(this.MainForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.RssSplitContainer.Panel1.ResumeLayout(false);
            this.RssSplitContainer.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((ISupportInitialize)(this.dgvRssUrlList)).EndInit();
            this.ResumeLayout(false);
        }

        private TabControl tabControl1;
        private TabPage tabPage1;
        private TreeView tvRssList;
        private TabPage tabPage2;
        private LrdSkin.DataGridView dgvRssUrlList;
        private TabPage tabPage3;
        private LrdSkin.Pager pgRssUrlList;
        private CheckBox cbSelectAll;
        private Button btnAdd;
        private Button btnDelete;
        private LinkLabel linkLanCatalog;
        private SplitContainer RssSplitContainer;
        private ComboBox cbOutPutType;
        private Button btnOutPut;
        /// <summary>
        /// Checkbox column, looked up by its name "Column1" in btnDelete_Click,
        /// cbSelectAll_CheckedChanged and RssUrlGetPage.
        /// </summary>
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn ShowIndex;
        private DataGridViewTextBoxColumn ShowName;
        private DataGridViewTextBoxColumn CatalogName;
        private DataGridViewTextBoxColumn OrderInt;
        private DataGridViewTextBoxColumn RssUrl;
        private DataGridViewTextBoxColumn CreateTimeStr;
        private DataGridViewLinkColumn Column2;
        private DataGridViewLinkColumn Column3;
        private DataGridViewLinkColumn Column4;
        /// <summary>
        /// Hidden column bound to the feed ID. It is read by name when deleting, editing or
        /// clearing a row.
        /// </summary>
        private DataGridViewTextBoxColumn ID;

        /// <summary>
        /// 重载目录数据
        /// </summary>
        public delegate void ReloadRssTreeHandler();
        /// <summary>
        /// 重载列表数据
        /// </summary>
        public delegate void ReloadRssUrlHandler();
    }
}

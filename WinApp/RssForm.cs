/*
 * Shows the articles of one RSS feed in a paged ListView and opens them in a chosen browser. The
 * constructor loads the feed's articles from Cache, or from RssArticleBLL on a miss, and then
 * binds the view. "Get newest" runs a BackgroundWorker that fetches, merges, stores and caches
 * articles, then rebinds on the UI thread. Search binds a filtered copy instead. Paging always
 * rebinds whatever list was bound last. _RssArticleList, _ShowArticleList, _RssTotalCount and
 * _pageIndex are shared by all these paths, so each rebind must set _RssTotalCount and _pageIndex
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using LrdComm.Helper; //调用Cache缓存类

using RssReaderBLL;
using RssReaderModel;
using LrdComm.Helper.Moudel;

namespace WinApp
{
    public partial class RssForm : Form
    {
        #region 变量
        /// <summary>
        /// One BLL instance serves every data step: loading from the database, fetching from the
        /// web, merging, inserting and deleting.
        /// </summary>
        RssArticleBLL _RssArticleBLL = new RssArticleBLL();
        RssUrlModel _RssUrlModel = new RssUrlModel();
        /// <summary>
        /// Elapsed time of the last fetch, shown in the status text. It stays zero until a fetch
        /// completes.
        /// </summary>
        TimeSpan _ts = new TimeSpan();
        /// <summary>
        /// rss加载线程
        /// </summary>
        BackgroundWorker _backWorker = new BackgroundWorker();

        /// <summary>
        /// 列表头图片列表
        /// </summary>
        private ImageList _imgList = new ImageList();
        /// <summary>
        /// RSS文章列表
        /// </summary>
        List<RssArticleModel> _RssArticleList = new List<RssArticleModel>();

        /// <summary>
        /// RSS文章列表搜索
        /// </summary>
        List<RssArticleModel> _ArticleSearchList = new List<RssArticleModel>();

        /// <summary>
        /// 当前显示的文章列表（全部文章或搜索结果），翻页时重绑
        /// </summary>
        List<RssArticleModel> _ShowArticleList;

        /// <summary>
        /// RSS总共数量
        /// </summary>
        int _RssTotalCount;
        /// <summary>
        /// 抓取的文章数量
        /// </summary>
        int _GetCount;
        /// <summary>
        /// 新增加的文章数量
        /// </summary>
        int _NewAddCount;

        /// <summary>
        /// 分页使用，每页文章数，固定不改
        /// </summary>
        private const int _pageSize = 17;

        /// <summary>
        /// 分页使用，当前页码
        /// </summary>
        private int _pageIndex = 1;


        //保存RSSForm窗口鼠标单击还是双击的结果 
        private MouseButtons m_MB;
        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public RssForm()
        {
            // This constructor never calls Init, so no feed name, browser list or list-view
            // settings are applied.
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rss"></param>
        public RssForm(RssUrlModel rss)
        {
            InitializeComponent();
            _RssUrlModel = rss;


            // The cache key is "rss" plus the feed ID (ID 5 gives "rss5"), so each feed has its
            // own entry. A hit skips the database.
            _RssArticleList = (List<RssArticleModel>)GetCach();//如果缓存中存在，则从缓存中加载rss文章
			
			if (_RssArticleList == null)//如果不存在，则去数据库读取
            {
                // If Get yields null, SetCach stores an empty list, but _RssArticleList stays null
                // and the next line counts 0.
                _RssArticleList = (List<RssArticleModel>)_RssArticleBLL.Get(rss.ID);//执行查询
                SetCach();//设置缓存
            }
            // This total drives the pager's page count in ReSetRssViewList.
            _RssTotalCount = _RssArticleList == null ? 0 : _RssArticleList.Count;
    
            // Init must run after _RssUrlModel and _RssArticleList are set, because it reads both.
            Init();//绑定
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            //绑定Rss地址名称
            if (_RssUrlModel != null)
            {
                labRssName.Text = _RssUrlModel.ShowName;
            }
            //初始化浏览器列表
            InitOpenBrowser();
            //初始化文章列表
            InitRssListView();
        }
        /// <summary>
        /// 初始化浏览器列表
        /// </summary>
        private void InitOpenBrowser()
        {
            // Each entry carries a display name, an executable path and a default flag.
            IList<LrdComm.Helper.Moudel.Browser> list = new LrdComm.Helper.Browser().GetBrowserPath();//获取已安装浏览器

            if (list != null && list.Count > 0)
            {
                List<ListItem> itemList = new List<ListItem>();
                // If no entry is flagged default, index 0 is selected. If several are flagged, the
                // last one wins.
                int defaultIndex = 0;//默认浏览器
                int listIndex = 0;
                foreach (var item in list)
                {
                    if (item.IsDefault)//如果是默认浏览器，记录下index
                    {
                        defaultIndex = listIndex;
                    }
                    itemList.Add(new ListItem(item.BrowserName, item.BrowserPath));
                    listIndex++;
                }
                cbOpenBrowser.DisplayMember = "Text";
                cbOpenBrowser.ValueMember = "Value";
                // Each ListItem's Value holds the browser path, which OpenUrl reads back from
                // SelectedItem.
                cbOpenBrowser.DataSource = itemList;
                cbOpenBrowser.SelectedIndex = defaultIndex;//默认浏览器作默认项
            }
            else
            {
                // The combo stays empty, so OpenUrl later gets an empty path and falls back to the
                // clipboard.
                MessageBox.Show("检测不到系统浏览器，请确认是否安装了浏览器");
            }
        }

        /// <summary>
        /// 初始化文章列表
        /// </summary>
        private void InitRssListView()
        {
            // In Details view the small-image height sets the row height. The width of 1 keeps the
            // image itself invisible.
            _imgList.ImageSize = new Size(1, 20);//设置Listview表头高度
            _lvRssList.SmallImageList = _imgList;
            _lvRssList.GridLines = true;
            _lvRssList.FullRowSelect = true;
            _lvRssList.View = System.Windows.Forms.View.Details;//这三句设置行显示
            _lvRssList.Scrollable = true;//有滚动条
            _lvRssList.MultiSelect = false;//只允许单选
            _lvRssList.HeaderStyle = ColumnHeaderStyle.Clickable;//列表头可单击
            
            //绑定文章列表
            if (_RssArticleList != null && _RssArticleList.Count > 0)
            {
                // With no articles the view keeps no columns or rows.
                ReSetRssViewList(_RssArticleList);
            }
        }
        #endregion
        #region 事件/方法
        //双击和回车打开文章
        private void _lvRssList_DoubleClick(object sender, EventArgs e)
        {
            // m_MB is recorded by MouseDown, so a double click with any button other than the left
            // one does nothing.
            if (m_MB == MouseButtons.Left)
            {
                // GetOpenUrl takes the link column (index 2) of the first selected row.
                OpenUrl(GetOpenUrl());
            }
        }
        private void _lvRssList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter opens the article only when a row is selected, because
            // GetOpenUrl reads the first selected item.
            if (_RssArticleList != null && _RssArticleList.Count > 0 && _lvRssList.SelectedItems.Count > 0 && (e.KeyChar == (char)Keys.Enter))
            {
                OpenUrl(GetOpenUrl());
            }
        }
        //保存单击还是双击
        private void _lvRssList_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseDown fires before DoubleClick, so this value is current when DoubleClick checks
            // it.
            m_MB = e.Button;
        }

        /// <summary>
        /// 点击获取最新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGetNewest_Click(object sender, EventArgs e)
        {
            // DoWork reads _RssUrlModel.RssUrl without checking it, so the check has to happen
            // here before the worker starts.
            if (!CheckRssUrlModel())
            {
                MessageBox.Show("系统出错,请重新选择需要浏览的RSS地址");
                return;
            }
            //设置界面状态
            SetGetRssButtonIsBusy(true);
            // A new worker is made on every click. The button stays disabled until
            // RunWorkerCompleted, so this button can start only one fetch at a time.
            _backWorker = new BackgroundWorker();
            _backWorker.DoWork += new DoWorkEventHandler(GetRss_DoWork);
            _backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetRss_RunWorkerCompleted);
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the UI thread
            // because the worker is started from it.
            _backWorker.RunWorkerAsync();

        }
        /// <summary>
        /// 检查是否存在RSSUrl
        /// </summary>
        /// <returns></returns>
        private bool CheckRssUrlModel()
        {
            if (_RssUrlModel == null || string.IsNullOrEmpty(_RssUrlModel.RssUrl))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///加载文章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetRss_DoWork(object sender, DoWorkEventArgs e)
        {
            // The timing covers fetching, merging, inserting and caching.
            Stopwatch sw = new Stopwatch();
            sw.Start();//计时器开始

            IList<RssArticleModel> getRssArticle = _RssArticleBLL.GetWebArticle(_RssUrlModel.RssUrl, _RssUrlModel.ID);//获取文章
            // An exception here or in any later step ends DoWork and reaches the completion
            // handler as e.Error. _NewAddCount and _ts then keep their values from the previous
            // run.
            _GetCount = getRssArticle.Count;//记录抓取的文章数
            IList<RssArticleModel> newAdd;//新增文章
            int newMerge;
            // Merge returns the combined list, and newAdd receives the articles to insert.
            IList<RssArticleModel> mergeRss = _RssArticleBLL.Merge(getRssArticle, _RssArticleList, out newMerge, out newAdd);//合并现有文章列表和刚抓取的文章列表
            _RssArticleBLL.Add(newAdd);//增加文章到数据库

            // Merge has already removed the stored articles from getRssArticle, so this is the
            // number of new articles in the status text.
            _NewAddCount = getRssArticle.Count;
            // The cast throws InvalidCastException, which is reported through e.Error, if Merge
            // returns anything other than a List<RssArticleModel>.
            _RssArticleList = (List<RssArticleModel>)mergeRss;//赋值
            _RssTotalCount = _RssArticleList.Count;
            sw.Stop();
            _ts = sw.Elapsed;//获取计算的总时间
            // The merged list is cached, so the next RssForm opened for this feed starts with it.
            SetCach();//设置缓存
            // DoWork is off the UI thread, so the controls have to be bound through AsyncBindRss.
            AsyncBindRss(_RssArticleList, _RssTotalCount);//列绑定定
        }
        /// <summary>
        /// 加载文章完毕，设置界面状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetRss_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //设置界面状态
            SetGetRssButtonIsBusy(false);
            // On success the status text set by SetGetRssButtonIsBusy(false) stays. On failure it
            // is overwritten here.
            if (e.Error != null)//抓取出错（如地址不可用）
            {
                labLoading.Text = "加载失败，RSS地址可能不可用：" + e.Error.Message;
            }
        }
        /// <summary>
        /// 设置界面状态
        /// </summary>
        /// <param name="busy"></param>
        private void SetGetRssButtonIsBusy(bool busy)
        {
            picLoading.Visible = busy;
            if (busy)
            {
                labLoading.Text = "加载中。。。。";
                btnGetNewest.Enabled = false;
            }
            else
            {
                // TimeSpan.ToString uses the constant format: 2.5 seconds prints as
                // "00:00:02.5000000".
                labLoading.Text = "加载完成，获取新文章" + _NewAddCount.ToString() + "篇,共耗时" + _ts.ToString() + "秒";
                btnGetNewest.Enabled = true;
            }
        }

        /// <summary>
        ///异步绑定文章列表
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="totalLine"></param>
        private delegate void AsyncBindCallBack(IList<RssArticleModel> dataList, int totalLine);
        private void AsyncBindRss(IList<RssArticleModel> dataList, int totalLine)
        {
            // This is true when called from the worker. BeginInvoke queues a call to this same
            // method on the UI thread and does not wait, so DoWork can finish before the binding
            // runs.
            if (this.InvokeRequired)
            {
                AsyncBindCallBack d = AsyncBindRss;
                this.BeginInvoke(d, dataList, totalLine);
            }
            else
            {
                ReSetRssViewList((List<RssArticleModel>)dataList);
            }

        }
        /// <summary>
        /// 绑定（重绑）文章列表
        /// </summary>
        /// <param name="dataList"></param>
        private void ReSetRssViewList(List<RssArticleModel> dataList)
        {
            // The list is remembered so PageChanged rebinds the same list.
            _ShowArticleList = dataList;

            // Clear removes columns as well as items, which is why the columns are added again on
            // every bind.
            _lvRssList.Clear();//清空
            if (dataList != null && dataList.Count > 0)
            {
                //表头
                _lvRssList.Columns.Add("序号", 70, HorizontalAlignment.Center);
                _lvRssList.Columns.Add("标题", 300, HorizontalAlignment.Center);
                _lvRssList.Columns.Add("链接", 250, HorizontalAlignment.Center);
                _lvRssList.Columns.Add("时间", 150, HorizontalAlignment.Center);
                _lvRssList.Visible = true;

                // Example: 40 articles on page 3 gives 17 rows per page, a start of 34 and an end
                // of 51, clamped to 40, so rows 35–40 are shown.
                int p_pageTotalLine = dataList.Count > _pageSize ? _pageSize : dataList.Count;//每页的总行数
                int startNum = (_pageIndex - 1) * _pageSize;//起始行数
                int endNum = startNum + p_pageTotalLine;//结束行数
                // The upper bound is clamped to the count of the list being bound, which may be the
                // search result.
                endNum = endNum < dataList.Count ? endNum : dataList.Count;
                for (int i = startNum; i < endNum; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.SubItems.Clear();
                    // Row numbers continue across pages because they come from the absolute index
                    // i.
                    item.SubItems[0].Text = (i + 1).ToString();
                    item.SubItems.Add(dataList[i].ArticleTitle);
                    item.SubItems.Add(dataList[i].ArticleUrl);
                    item.SubItems.Add(dataList[i].ArticleCreateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    _lvRssList.Items.Add(item);
                }
            }
            //设置分页属性
            pagerRssList.PageCount = _RssTotalCount % _pageSize == 0 ? _RssTotalCount / _pageSize : _RssTotalCount / _pageSize + 1;
            pagerRssList.PageIndex = _pageIndex;
            pagerRssList.PageSize = _pageSize;
        }

        /// <summary>
        /// 点击分页控件后重绘数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageChanged(object sender, EventArgs e)
        {
            // PageChanged rebinds the list shown last, so paging after a search stays within the
            // search results.
            _pageIndex = pagerRssList.PageIndex;
            // _pageIndex must be updated before the rebind, because ReSetRssViewList computes the
            // slice from it.
            ReSetRssViewList(_ShowArticleList);
        }

        /// <summary>
        /// 打开链接
        /// </summary>
        /// <param name="url"></param>
        private void OpenUrl(string url)
        {
            //系统浏览器
            ListItem lis = (ListItem)cbOpenBrowser.SelectedItem;

            string browserPath = lis == null ? "" : lis.Value;//没有浏览器时启动失败，链接被复制
            browserPath = browserPath.Replace("\"", "");//清除path中的"

            // Example: a"b is passed as "a\"b", and a trailing backslash is doubled, so c:\x\
            // becomes "c:\x\\".
            try
            {
                // If the browser fails to start, the link is copied to the clipboard instead. The
                // clipboard call can also throw, for example when another process holds it, which
                // is why it has its own catch.
                // The link is passed as one quoted argument; quotes and the backslashes before them
                // are escaped by the command-line rules.
                Process.Start(browserPath, "\"" + Regex.Replace(Regex.Replace(url, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"");
            }
            catch (Exception)
            {
                try
                {
                    //尝试复制地址，让用户自己打开
                    Clipboard.SetText(url);
                    // This message appears only if the copy to the clipboard succeeded.
                    MessageBox.Show("sorry,无法打开浏览器。链接已复制，请手动在浏览器中打开");
                }
                catch
                {
                    MessageBox.Show("sorry,无法打开浏览器");
                }
            }
        }

        /// <summary>
        /// Filters the in-memory articles by title and binds the matches. Existing data in the
        /// database and cache is not touched.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            string searchKey = txtSearch.Text;

            if (string.IsNullOrEmpty(searchKey))
            {
                MessageBox.Show("请输入搜索的关键词语");
                return;
            }
            // Keys longer than 10 characters are rejected before any filtering.
            if (searchKey.Length > 10)
            {
                MessageBox.Show("搜索的关键词长度过长，请缩短长度");
                return;
            }
            if (_RssArticleList == null || _RssArticleList.Count == 0)
            {
                MessageBox.Show("请先获取RSS文章");
                return;
            }
            // string.Contains is an ordinal, case-sensitive match, so "rss" does not find "RSS".
            _ArticleSearchList = new List<RssArticleModel>();//新的查询列表，不改动正在显示的结果
            for (int i = 0; i < _RssArticleList.Count; i++)
            {
                // Articles with a null title never match.
                if (_RssArticleList[i].ArticleTitle != null && _RssArticleList[i].ArticleTitle.Contains(searchKey))
                {
                    // The fields are copied into new objects, so the search list does not share
                    // article instances with _RssArticleList.
                    RssArticleModel tmpModel = new RssArticleModel();
                    tmpModel.ID = _RssArticleList[i].ID;
                    tmpModel.RssID = _RssArticleList[i].RssID;
                    tmpModel.CreateTime = _RssArticleList[i].CreateTime;
                    tmpModel.ArticleUrl = _RssArticleList[i].ArticleUrl;
                    tmpModel.ArticleTitle = _RssArticleList[i].ArticleTitle;
                    tmpModel.ArticleCreateTime = _RssArticleList[i].ArticleCreateTime;
                    _ArticleSearchList.Add(tmpModel);
                }


            }

            if (_ArticleSearchList != null && _ArticleSearchList.Count > 0)
            {
                // The total and page index now describe the search results, so the pager and
                // PageChanged work within the matches until another list is bound.
                _RssTotalCount = _ArticleSearchList.Count;
                _pageIndex = 1;//改为第一页
                ReSetRssViewList(_ArticleSearchList);
                labLoading.Text = string.Format("从{2}篇文章中搜索到与“{1}”相关的文章{0}篇", _RssTotalCount.ToString(), searchKey, _RssArticleList.Count.ToString());
            }
            else
            {
                // With no matches the current list, total and page are left as they were.
                labLoading.Text = string.Format("抱歉，没有搜索到与“{0}”相关的文章", searchKey);
            }
        }

        /// <summary>
        /// 获取打开的链接
        /// </summary>
        /// <returns></returns>
        private string GetOpenUrl()
        {
            // A row must be selected, because indexing SelectedItems[0] throws when none is.
            return _lvRssList.SelectedItems[0].SubItems[2].Text;
        }

        /// <summary>
        /// 清空链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabCleanArticle_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (MessageBox.Show("确定需要清空该RSS下的全部文章吗？", "确认清空", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // The delete runs only on Yes and removes every article stored for this feed's ID.
            if (_RssArticleBLL.Delete(_RssUrlModel.ID))
            {
                MessageBox.Show("清除成功");
                _RssArticleList = (List<RssArticleModel>)_RssArticleBLL.Get(_RssUrlModel.ID);
                _RssTotalCount = _RssArticleList.Count;
                ReSetRssViewList(_RssArticleList);
                // The cache entry is removed, so the next RssForm for this feed reloads from the
                // database instead of a stale list.
                RemoveCach();//清除文章缓存
            }
            else
            {
                MessageBox.Show("清除失败");
            }
        }
        #endregion

        #region 缓存
        /// <summary>
        /// 设置缓存
        /// </summary>
        private void SetCach()
        {
            if (_RssUrlModel != null)
            {
                // A null list is stored as an empty list, so a cached entry for the feed is never
                // null.
                Cache.SetCache("rss" + _RssUrlModel.ID.ToString(), _RssArticleList == null ? new List<RssArticleModel>() : _RssArticleList);
            }
        }

        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <returns></returns>
        private object GetCach()
        {
            if (_RssUrlModel != null)
            {
                // The constructor treats a null result as a cache miss and falls back to the
                // database.
                return Cache.GetCache("rss" + _RssUrlModel.ID.ToString());
            }
            return null;
        }
        /// <summary>
        /// 移除缓存
        /// </summary>
        private void RemoveCach()
        {
            if (_RssUrlModel != null)
            {
                Cache.RemoveOneCache("rss" + _RssUrlModel.ID.ToString());
            }
        }
        #endregion
    }
}

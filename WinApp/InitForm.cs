/*
 * Startup dialog that, once shown, compacts the database, loads all articles, catalogs and feeds
 * into a FormParameter, and then closes itself with OK so the caller can read FormPar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RssReaderBLL;
using RssReaderModel;
using WinApp.Config;

namespace WinApp
{
    /// <summary>
    /// 启动窗口 压缩数据库并加载全部数据，完成后返回OK
    /// </summary>
    public class InitForm : Form
    {
        private Label labInit;

        /// <summary>
        /// 加载的数据 传给MainForm
        /// </summary>
        public FormParameter FormPar { get; private set; }

        public InitForm()
        {
            InitializeComponent();
        }

        private void InitForm_Shown(object sender, EventArgs e)
        {
            // Loading blocks the UI thread, so the label is painted first.
            Refresh();//先显示提示再开始加载
            BaseBLL.ReduceDataBase();//初始化时候压缩数据库
            FormParameter fp = new FormParameter();
            fp.RssArticleList = new RssArticleBLL().Get();
            fp.RssCatalogList = new RssCatalogBLL().Get();
            fp.RssUrlList = new RssUrlBLL().Get();
            FormPar = fp;
            // Setting DialogResult closes the modal form; if loading throws, this line is never
            // reached.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labInit = new Label();
            this.SuspendLayout();
            // 
            // labInit
            // 
            this.labInit.AutoSize = true;
            this.labInit.Location = new Point(70, 30);
            this.labInit.Name = "labInit";
            this.labInit.Text = "正在初始化…";
            // 
            // InitForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(240, 80);
            this.Controls.Add(this.labInit);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = SoftInfo.SoftName;
            this.Shown += new EventHandler(this.InitForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

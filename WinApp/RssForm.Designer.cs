namespace WinApp
{
    partial class RssForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RssForm));
            this._lvRssList = new System.Windows.Forms.ListView();
            this.btnGetNewest = new System.Windows.Forms.Button();
            this.cbOpenBrowser = new System.Windows.Forms.ComboBox();
            this.pagerRssList = new LrdSkin.Pager();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.labLoading = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.linkLabCleanArticle = new System.Windows.Forms.LinkLabel();
            this.labRssName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // _lvRssList
            // 
            this._lvRssList.Location = new System.Drawing.Point(12, 57);
            this._lvRssList.Name = "_lvRssList";
            this._lvRssList.Size = new System.Drawing.Size(787, 385);
            this._lvRssList.TabIndex = 0;
            this._lvRssList.UseCompatibleStateImageBehavior = false;
            this._lvRssList.DoubleClick += new System.EventHandler(this._lvRssList_DoubleClick);
            this._lvRssList.MouseDown += new System.Windows.Forms.MouseEventHandler(this._lvRssList_MouseDown);
            this._lvRssList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._lvRssList_KeyPress);
            // 
            // btnGetNewest
            // 
            this.btnGetNewest.Location = new System.Drawing.Point(13, 28);
            this.btnGetNewest.Name = "btnGetNewest";
            this.btnGetNewest.Size = new System.Drawing.Size(75, 23);
            this.btnGetNewest.TabIndex = 1;
            this.btnGetNewest.Text = "获取最新";
            this.btnGetNewest.UseVisualStyleBackColor = true;
            this.btnGetNewest.Click += new System.EventHandler(this.btnGetNewest_Click);
            // 
            // cbOpenBrowser
            // 
            this.cbOpenBrowser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpenBrowser.FormattingEnabled = true;
            this.cbOpenBrowser.Location = new System.Drawing.Point(678, 461);
            this.cbOpenBrowser.Name = "cbOpenBrowser";
            this.cbOpenBrowser.Size = new System.Drawing.Size(121, 20);
            this.cbOpenBrowser.TabIndex = 2;
            this.cbOpenBrowser.TabStop = false;
            // 
            // pagerRssList
            // 
            this.pagerRssList.BackColor = System.Drawing.Color.Transparent;
            this.pagerRssList.Location = new System.Drawing.Point(12, 461);
            this.pagerRssList.Name = "pagerRssList";
            this.pagerRssList.PageCount = 1;
            this.pagerRssList.PageIndex = 1;
            this.pagerRssList.PageSize = 10;
            this.pagerRssList.Size = new System.Drawing.Size(421, 23);
            this.pagerRssList.TabIndex = 3;
            this.pagerRssList.OnPageIndexChanged += new System.EventHandler(this.PageChanged);
            // 
            // picLoading
            // 
            this.picLoading.Image = ((System.Drawing.Image)(resources.GetObject("picLoading.Image")));
            this.picLoading.Location = new System.Drawing.Point(96, 32);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(16, 16);
            this.picLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLoading.TabIndex = 4;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            // 
            // labLoading
            // 
            this.labLoading.AutoSize = true;
            this.labLoading.Location = new System.Drawing.Point(119, 35);
            this.labLoading.Name = "labLoading";
            this.labLoading.Size = new System.Drawing.Size(0, 12);
            this.labLoading.TabIndex = 5;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(724, 28);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "搜索";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(618, 30);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(100, 21);
            this.txtSearch.TabIndex = 7;
            // 
            // linkLabCleanArticle
            // 
            this.linkLabCleanArticle.AutoSize = true;
            this.linkLabCleanArticle.Location = new System.Drawing.Point(538, 36);
            this.linkLabCleanArticle.Name = "linkLabCleanArticle";
            this.linkLabCleanArticle.Size = new System.Drawing.Size(53, 12);
            this.linkLabCleanArticle.TabIndex = 8;
            this.linkLabCleanArticle.TabStop = true;
            this.linkLabCleanArticle.Text = "清空文章";
            this.linkLabCleanArticle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabCleanArticle_LinkClicked);
            // 
            // labRssName
            // 
            this.labRssName.AutoSize = true;
            this.labRssName.Location = new System.Drawing.Point(13, 9);
            this.labRssName.Name = "labRssName";
            this.labRssName.Size = new System.Drawing.Size(0, 12);
            this.labRssName.TabIndex = 9;
            // 
            // RssForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(811, 496);
            this.Controls.Add(this.labRssName);
            this.Controls.Add(this.linkLabCleanArticle);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.labLoading);
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.pagerRssList);
            this.Controls.Add(this.cbOpenBrowser);
            this.Controls.Add(this.btnGetNewest);
            this.Controls.Add(this._lvRssList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RssForm";
            this.Text = "RssForm";
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView _lvRssList;
        private System.Windows.Forms.Button btnGetNewest;
        private System.Windows.Forms.ComboBox cbOpenBrowser;
        private LrdSkin.Pager pagerRssList;
        private System.Windows.Forms.PictureBox picLoading;
        private System.Windows.Forms.Label labLoading;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.LinkLabel linkLabCleanArticle;
        private System.Windows.Forms.Label labRssName;
    }
}

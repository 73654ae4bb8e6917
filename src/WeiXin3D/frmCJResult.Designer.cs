namespace WeiXin3D
{
    partial class frmCJResult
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCJResult));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdcj = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tldel = new System.Windows.Forms.ToolStripButton();
            this.tlrefresh = new System.Windows.Forms.ToolStripButton();
            this.colxh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colimg = new System.Windows.Forms.DataGridViewImageColumn();
            this.colname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coltime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grdcj)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdcj
            // 
            this.grdcj.AllowUserToAddRows = false;
            this.grdcj.AllowUserToDeleteRows = false;
            this.grdcj.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdcj.ColumnHeadersHeight = 30;
            this.grdcj.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colxh,
            this.colimg,
            this.colname,
            this.coltime});
            this.grdcj.Location = new System.Drawing.Point(0, 43);
            this.grdcj.Name = "grdcj";
            this.grdcj.ReadOnly = true;
            this.grdcj.RowTemplate.Height = 60;
            this.grdcj.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdcj.Size = new System.Drawing.Size(610, 360);
            this.grdcj.TabIndex = 1;
            this.grdcj.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.grdcj_RowStateChanged);
            this.grdcj.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdcj_CellFormatting);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlrefresh,
            this.tldel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(610, 40);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tldel
            // 
            this.tldel.Image = ((System.Drawing.Image)(resources.GetObject("tldel.Image")));
            this.tldel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tldel.Name = "tldel";
            this.tldel.Size = new System.Drawing.Size(36, 37);
            this.tldel.Text = "删除";
            this.tldel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tldel.Click += new System.EventHandler(this.tldel_Click);
            // 
            // tlrefresh
            // 
            this.tlrefresh.Image = ((System.Drawing.Image)(resources.GetObject("tlrefresh.Image")));
            this.tlrefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlrefresh.Name = "tlrefresh";
            this.tlrefresh.Size = new System.Drawing.Size(36, 37);
            this.tlrefresh.Text = "刷新";
            this.tlrefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tlrefresh.Click += new System.EventHandler(this.tlrefresh_Click);
            // 
            // colxh
            // 
            this.colxh.DataPropertyName = "fxh";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colxh.DefaultCellStyle = dataGridViewCellStyle1;
            this.colxh.HeaderText = "序号";
            this.colxh.Name = "colxh";
            this.colxh.ReadOnly = true;
            // 
            // colimg
            // 
            this.colimg.DataPropertyName = "fimg";
            this.colimg.HeaderText = "头像";
            this.colimg.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
            this.colimg.Name = "colimg";
            this.colimg.ReadOnly = true;
            this.colimg.Width = 80;
            // 
            // colname
            // 
            this.colname.DataPropertyName = "name";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colname.DefaultCellStyle = dataGridViewCellStyle2;
            this.colname.FillWeight = 120F;
            this.colname.HeaderText = "姓名";
            this.colname.Name = "colname";
            this.colname.ReadOnly = true;
            this.colname.Width = 120;
            // 
            // coltime
            // 
            this.coltime.DataPropertyName = "addtime";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.coltime.DefaultCellStyle = dataGridViewCellStyle3;
            this.coltime.HeaderText = "中奖时间";
            this.coltime.Name = "coltime";
            this.coltime.ReadOnly = true;
            this.coltime.Width = 150;
            // 
            // frmCJResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 403);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.grdcj);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCJResult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmCJResult";
            ((System.ComponentModel.ISupportInitialize)(this.grdcj)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.DataGridView grdcj;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tldel;
        private System.Windows.Forms.ToolStripButton tlrefresh;
        private System.Windows.Forms.DataGridViewTextBoxColumn colxh;
        private System.Windows.Forms.DataGridViewImageColumn colimg;
        private System.Windows.Forms.DataGridViewTextBoxColumn colname;
        private System.Windows.Forms.DataGridViewTextBoxColumn coltime;
    }
}

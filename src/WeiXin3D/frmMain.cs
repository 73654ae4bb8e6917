/*
 * Main menu window that launches the sign-in and lottery display windows, opens settings and shows
 * the lottery results. Both display windows are frmWeixin3D instances, kept in frmweixin and frmcj
 * and configured from one shared ActConfig. Starting sign-in also registers a named polling task.
 * Its handler calls DBHelper.LoadUserInfo and, when new users were added, pushes the config back
 * into the sign-in window. Lottery results are cached in config.DTCJ: LoadCJResult fills it once,
 * and the sign-in and lottery buttons set it to null so the next view reads the database again.
 */
using RallaDex.Services.Client;
using RallaDex.Services.Task;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;


namespace WeiXin3D
{
    public class frmMain : Form
    {
        DBHelper dbHelper;
        frmWeixin3D frmweixin;
        ActConfig config;
        /// <summary>
        /// Single instance returned by GetInstance; replaced once the previous window has been
        /// disposed.
        /// </summary>
        static frmMain _frmMain;
        private IContainer components;
        private PictureBox piccj;
        private PictureBox picqd;
        private Label label2;
        private Label label7;
        private PictureBox picset;
        private Label label1;
        private Label label3;
        private PictureBox pictureBox1;
        private Label label4;
        private Label label5;
        private Label lblstate;
        private Label label6;
        private Label label8;
        static frmMain()
        {
        }
        [System.Runtime.InteropServices.DllImport("DllTest.dll")]
        public static extern int DllRegisterServer();
        [System.Runtime.InteropServices.DllImport("DllTest.dll")]
        public static extern int DllUnregisterServer();

        /// <summary>
        /// A live window is returned with its original config; a disposed one is replaced by a new
        /// window built with the config passed now.
        /// </summary>
        public static frmMain GetInstance(ActConfig config)
        {
            if (_frmMain == null || _frmMain.IsDisposed)
            {
                _frmMain = new frmMain(config);
            }
            return _frmMain;
        }

        private frmMain(ActConfig config)
        {
            InitializeComponent();
            this.Text = ActConfig.AppTitle;
            this.config = config;
            // DTEffect's default view is kept ordered by its fxh column.
            this.config.DTEffect.DefaultView.Sort = "fxh asc";
        }
        
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Creating a FlashObjects instance probes whether the Flash control can be loaded. If
            // construction throws, the bundled .ocx beside the executable is registered silently
            // with regsvr32. Process.Start does not wait, so registration may still be running
            // when loading continues.
            try
            {
                FlashObjects fo = new FlashObjects();
                fo.Dispose();
            }
            catch
            {
                lblstate.Text ="注册组件...";
                lblstate.Update();
                string f = Application.StartupPath + "\\Flash32_23_0_0_207.ocx";
                if (File.Exists(f))
                {
                    Process.Start("regsvr32", "/s \""+ f+"\"");
                }
            }
            // dbHelper exists only after Load; task_ExecTask relies on it, and the task is started
            // from picqd_Click, which needs the loaded form.
            dbHelper = new DBHelper();
            this.FormClosing += new FormClosingEventHandler(frmMain_FormClosing);
        }

       
        void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopTask();
            if (frmweixin != null && frmweixin.IsDisposed == false)
            {
                frmweixin.Close();
            }
            if (frmcj != null && frmcj.IsDisposed == false)
            {
                frmcj.Close();
            }
            GC.Collect();

        }
        /// <summary>
        /// Polling task for sign-in updates, found by the name weixin3d so repeated clicks reuse
        /// it.
        /// </summary>
        Task task;
        private void StopTask()
        {
            TaskManager.ClearAllTask();
        }

        private void task_ExecTask(object sender, TaskEventDataArg e)
        {
            // LoadUserInfo returns false both when busy and when nothing new was added; only an
            // actual addition refreshes the sign-in window.
            if (dbHelper.LoadUserInfo(config))
            {
                if (frmweixin != null && frmweixin.IsDisposed == false)
                {
                    frmweixin.SetConfig(config);
                }
            }
        }
        frmWeixin3D frmcj;
        private void picqd_Click(object sender, EventArgs e)
        {
            // Each click starts from a fresh sign-in window: any open one is closed, and a new one
            // is configured, with its Flash scene chosen by SetConfig and started.
            if (frmweixin != null && frmweixin.IsDisposed == false)
            {
                frmweixin.Close();
            }
            frmweixin = new frmWeixin3D();
            frmweixin.SetFlashIndex(0);
            string scene = frmweixin.SetConfig(config);
            frmweixin.PlayFlash(scene, true);
            frmweixin.Show();
            this.WindowState = FormWindowState.Minimized;

            // The lottery window is closed and DTCJ cleared, so the lottery and its results are
            // rebuilt from the database next time.
            if (frmcj != null && frmcj.IsDisposed == false)
            {
                frmcj.Close();
            }
            frmcj = null;
            config.DTCJ = null;

            // TaskManager is searched by name first, so repeated sign-in clicks do not add a
            // second polling task; the handler is attached only when the task is created.
            this.task = TaskManager.GetTask("weixin3d");
            if (this.task == null)
            {
                this.task = new Task("weixin3d");
                this.task.ExecTask += new EventHandler<TaskEventDataArg>(this.task_ExecTask);
                this.task.Interval = 15000;
                TaskManager.StartTask(this.task);
            }

        }

        private void piccj_Click(object sender, EventArgs e)
        {
            if (frmcj != null && frmcj.IsDisposed == false)
            {
                frmcj.Close();
            }
            // Nulling frmcj makes ShowCJFrm build a new window, and nulling DTCJ makes the results
            // reload.
            frmcj = null;
            config.DTCJ = null;
            ShowCJFrm();
        }

        /// <summary>
        /// Reuses the lottery window if it is still open, as with Alt+S, so only piccj_Click forces
        /// a new one; StartLottery runs on every call.
        /// </summary>
        public void ShowCJFrm()
        {
            if (frmcj == null || frmcj.IsDisposed == true)
            {
                frmcj = new frmWeixin3D();
            }
            frmcj.StartLottery(config);
            frmcj.StartPlay();
            frmcj.Show();
            frmcj.Activate();
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Only a newly created window is configured and given isStart; an existing one just
        /// resumes playing its current scene.
        /// </summary>
        public void ShowQDFrm(bool isStart)
        {
            if (frmweixin == null || frmweixin.IsDisposed == true)
            {
                frmweixin = new frmWeixin3D();
                frmweixin.SetFlashIndex(0);
                string scene = frmweixin.SetConfig(config);
                frmweixin.PlayFlash(scene, isStart);
            }
            frmweixin.StartPlay();
            frmweixin.Show();
            frmweixin.Activate();
            this.WindowState = FormWindowState.Minimized;
        }

        private void picset_Click(object sender, EventArgs e)
        {
            frmSet frm = new frmSet(config);
            frm.ShowDialog();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Update repaints the status text at once, because the load below runs on the UI
            // thread and blocks painting.
            lblstate.Text = "正在加载抽奖结果...";
            lblstate.Update();
            LoadCJResult();
            ShowCJResultFrm();
            lblstate.Text = "";
        }


        private void frmMain_KeyUp(object sender, KeyEventArgs e)
        {
        }
        public void LoadCJResult()
        {
            // The database is read only while DTCJ is null; picqd_Click and piccj_Click reset it.
            if (config.DTCJ == null)
            {
                DBHelper dbCon = new DBHelper();
                config.DTCJ = dbCon.GetLottyData(config.Token, config.ActID);
                // Display columns are added only if the query did not return them: fxh for
                // numbering, fimg for avatar bytes and name for the winner's name.
                if (!config.DTCJ.Columns.Contains("fxh"))
                {
                    config.DTCJ.Columns.Add("fxh", typeof(int));
                }
                if (!config.DTCJ.Columns.Contains("fimg"))
                {
                    config.DTCJ.Columns.Add("fimg", typeof(byte[]));
                }
                if (!config.DTCJ.Columns.Contains("name"))
                {
                    config.DTCJ.Columns.Add("name");
                }
                int j = 1;
                foreach (DataRow r in config.DTCJ.Rows)
                {
                    // fxh counts 1, 2, 3 in query order, newest draw first; the default view
                    // sorted on fxh keeps that order.
                    r["fxh"]=j;
                    string uid = r["uid"].ToString();
                    // The name comes from users already loaded in DTUser, falling back to one
                    // database lookup per uid; if neither finds the user, name stays unset.
                    DataRow[] rows = config.DTUser.Select("id='" + uid + "'");
                    if (rows.Length > 0)
                    {
                        r["name"] = rows[0]["nickname"].ToString();
                    }
                    else
                    {
                        DataRow row = dbCon.GetUserRow(uid);
                        if (row != null)
                        {
                            r["name"] = row["nickname"];
                        }
                    }
                   
                    string time = r["addTime"].ToString();
                    if (!string.IsNullOrEmpty(time))
                    {
                        // The stored millisecond value is replaced by local-time text; an empty
                        // value is written back as an empty string.
                        DateTime datatime = ConvertDateTimeByUnixTime(time);
                        time = datatime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    r["addTime"] = time;
                    string f =Application.StartupPath + "\\file\\images\\" + config.Token + "_" + config.ActID + "\\user\\" + uid + ".jpg";
                    if (File.Exists(f))
                    {
                        // Avatar bytes come from the file LoadUserInfo saved; winners without one
                        // keep an empty fimg.
                        r["fimg"] = File.ReadAllBytes(f);
                    }
                    j++;
                }
                config.DTCJ.DefaultView.Sort = "fxh asc";
            }
           
        }
        public void ShowCJResultFrm()
        {
            frmCJResult cjfrm = new frmCJResult(config);
            cjfrm.ShowDialog();
        }

        /// <summary>
        /// 根据时间戳得到日期
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        private DateTime ConvertDateTimeByUnixTime(string timeStamp)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
            double lTime = Convert.ToDouble(timeStamp);
            return startTime.AddMilliseconds(lTime);
        }

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so these shortcuts work whichever control has focus: Alt+E shows
            // the results, and Alt+S opens or resumes the lottery window.
            if (e.Alt == true)
            {
                if (e.KeyCode == Keys.E)
                {
                    LoadCJResult();
                    ShowCJResultFrm();
                }
                else if (e.KeyCode == Keys.S)
                {
                    ShowCJFrm();
                    this.WindowState = FormWindowState.Minimized;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            this.piccj = new PictureBox();
            this.picqd = new PictureBox();
            this.label2 = new Label();
            this.label7 = new Label();
            this.picset = new PictureBox();
            this.label1 = new Label();
            this.label3 = new Label();
            this.pictureBox1 = new PictureBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.lblstate = new Label();
            this.label6 = new Label();
            this.label8 = new Label();
            ((ISupportInitialize)(this.piccj)).BeginInit();
            ((ISupportInitialize)(this.picqd)).BeginInit();
            ((ISupportInitialize)(this.picset)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // piccj
            // 
            this.piccj.Cursor = Cursors.Hand;
            this.piccj.Image = ((Image)(resources.GetObject("piccj.Image")));
            this.piccj.Location = new Point(89, 148);
            this.piccj.Name = "piccj";
            this.piccj.Size = new Size(85, 82);
            this.piccj.SizeMode = PictureBoxSizeMode.Zoom;
            this.piccj.TabIndex = 17;
            this.piccj.TabStop = false;
            this.piccj.Click += new EventHandler(this.piccj_Click);
            // 
            // picqd
            // 
            this.picqd.Cursor = Cursors.Hand;
            this.picqd.Image = ((Image)(resources.GetObject("picqd.Image")));
            this.picqd.Location = new Point(89, 23);
            this.picqd.Name = "picqd";
            this.picqd.Size = new Size(85, 82);
            this.picqd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picqd.TabIndex = 18;
            this.picqd.TabStop = false;
            this.picqd.Click += new EventHandler(this.picqd_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Cursor = Cursors.Hand;
            this.label2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new Point(96, 237);
            this.label2.Name = "label2";
            this.label2.Size = new Size(72, 16);
            this.label2.TabIndex = 20;
            this.label2.Text = "签到抽奖";
            this.label2.Click += new EventHandler(this.piccj_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Cursor = Cursors.Hand;
            this.label7.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new Point(96, 112);
            this.label7.Name = "label7";
            this.label7.Size = new Size(72, 16);
            this.label7.TabIndex = 21;
            this.label7.Text = "开始签到";
            this.label7.Click += new EventHandler(this.picqd_Click);
            // 
            // picset
            // 
            this.picset.Cursor = Cursors.Hand;
            this.picset.Image = ((Image)(resources.GetObject("picset.Image")));
            this.picset.Location = new Point(292, 23);
            this.picset.Name = "picset";
            this.picset.Size = new Size(85, 82);
            this.picset.SizeMode = PictureBoxSizeMode.Zoom;
            this.picset.TabIndex = 22;
            this.picset.TabStop = false;
            this.picset.Click += new EventHandler(this.picset_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = Cursors.Hand;
            this.label1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(299, 112);
            this.label1.Name = "label1";
            this.label1.Size = new Size(72, 16);
            this.label1.TabIndex = 23;
            this.label1.Text = "系统设置";
            this.label1.Click += new EventHandler(this.picset_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Cursor = Cursors.Hand;
            this.label3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new Point(299, 237);
            this.label3.Name = "label3";
            this.label3.Size = new Size(72, 16);
            this.label3.TabIndex = 25;
            this.label3.Text = "抽奖结果";
            this.label3.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = Cursors.Hand;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(292, 148);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(85, 82);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("宋体", 10F);
            this.label4.Location = new Point(71, 274);
            this.label4.Name = "label4";
            this.label4.Size = new Size(105, 14);
            this.label4.TabIndex = 26;
            this.label4.Text = "Alt+S 进入抽奖";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("宋体", 10F);
            this.label5.Location = new Point(71, 303);
            this.label5.Name = "label5";
            this.label5.Size = new Size(105, 14);
            this.label5.TabIndex = 27;
            this.label5.Text = "Alt+E 退出抽奖";
            // 
            // lblstate
            // 
            this.lblstate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblstate.AutoSize = true;
            this.lblstate.ForeColor = Color.Red;
            this.lblstate.Location = new Point(12, 352);
            this.lblstate.Name = "lblstate";
            this.lblstate.Size = new Size(0, 12);
            this.lblstate.TabIndex = 28;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("宋体", 10F);
            this.label6.Location = new Point(66, 332);
            this.label6.Name = "label6";
            this.label6.Size = new Size(287, 14);
            this.label6.TabIndex = 29;
            this.label6.Text = "“Enter”或者“鼠标左键” 开始和结束抽奖";
            // 
            // label8
            // 
            this.label8.BorderStyle = BorderStyle.Fixed3D;
            this.label8.Font = new Font("宋体", 10F);
            this.label8.Location = new Point(12, 265);
            this.label8.Name = "label8";
            this.label8.Size = new Size(453, 1);
            this.label8.TabIndex = 30;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(477, 369);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblstate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picset);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picqd);
            this.Controls.Add(this.piccj);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frmMain";
            this.Load += new EventHandler(this.frmMain_Load);
            this.KeyDown += new KeyEventHandler(this.frmMain_KeyDown);
            ((ISupportInitialize)(this.piccj)).EndInit();
            ((ISupportInitialize)(this.picqd)).EndInit();
            ((ISupportInitialize)(this.picset)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

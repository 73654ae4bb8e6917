using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace WeiXin3D
{
    /// <summary>
    /// The big screen: one Flash control filling a maximized form. It plays an effect with the
    /// checked-in guests, or, after StartLottery, the draw, started and stopped by Enter or a left
    /// click.
    /// </summary>
    public class frmWeixin3D : Form
    {
        ActConfig config;
        int flashIndex;
        // Set by StartLottery: the draw's guests, the most winners of one draw, and whether a draw
        // is running.
        DataTable dtLottery;
        int lotteryCount;
        bool isDrawing;
        Random random = new Random();
        private FlashObjects flash;

        public frmWeixin3D()
        {
            InitializeComponent();
            this.Text = ActConfig.AppTitle;
        }

        /// <summary>
        /// The effect played, as a row index of the effect list's default view (sorted by fxh).
        /// </summary>
        public void SetFlashIndex(int index)
        {
            flashIndex = index;
        }

        /// <summary>
        /// Hands the control the guests and the effect's parameter, and returns the effect's movie.
        /// The polling task calls it from a pool thread, so the control is set on the form's thread.
        /// </summary>
        public string SetConfig(ActConfig config)
        {
            this.config = config;
            DataRowView effect = config.DTEffect.DefaultView[flashIndex];
            string users = ToXml(config.DTUser);
            MethodInvoker set = delegate
            {
                flash.SetVariable("fcs", effect["fcs"].ToString());
                flash.SetVariable("users", users);
            };
            if (this.InvokeRequired)
            {
                this.Invoke(set);
            }
            else
            {
                set();
            }
            return Application.StartupPath + "\\file\\" + effect["fdhfile"];
        }

        public void PlayFlash(string movie, bool isStart)
        {
            flash.Movie = movie;
            if (isStart)
            {
                flash.Play();
            }
        }

        public void StartPlay()
        {
            flash.Play();
        }

        /// <summary>
        /// Prepares the draw among the checked-in guests, with the photos that LoadUserInfo saves.
        /// </summary>
        public void StartLottery(ActConfig config)
        {
            this.config = config;
            dtLottery = config.DTUser.Clone();
            foreach (DataRow r in new DBHelper().GetUserData(config.Token, config.ActID).Rows)
            {
                dtLottery.Rows.Add(r["id"], "images/" + config.Token + "_" + config.ActID + "/user/" + r["id"] + ".jpg",
                    r["name"].ToString() == "" ? r["nickname"] : r["name"]);
            }
            if (!int.TryParse(config.LotteryCount, out lotteryCount))
            {
                lotteryCount = 1;
            }
            isDrawing = false;
            PlayFlash(Application.StartupPath + "\\file\\lottery.swf", false);
            flash.SetVariable("users", ToXml(dtLottery));
            flash.SetVariable("lotterycount", lotteryCount.ToString());
        }

        /// <summary>
        /// The first press starts the draw; the next stops it, draws up to lotteryCount different
        /// guests and records each winner.
        /// </summary>
        private void Lottery()
        {
            isDrawing = !isDrawing;
            if (isDrawing)
            {
                flash.SetVariable("winners", "");
                return;
            }
            DataTable winners = dtLottery.Clone();
            List<DataRow> rows = new List<DataRow>(dtLottery.Select());
            DBHelper dbHelper = new DBHelper();
            string addTime = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();
            while (winners.Rows.Count < lotteryCount && rows.Count > 0)
            {
                DataRow r = rows[random.Next(rows.Count)];
                rows.Remove(r);
                winners.ImportRow(r);
                dbHelper.AddLotty(config.Token, config.ActID, r["ID"].ToString(), addTime);
            }
            flash.SetVariable("winners", ToXml(winners));
        }

        private static string ToXml(DataTable dt)
        {
            StringWriter sw = new StringWriter();
            dt.WriteXml(sw);
            return sw.ToString();
        }

        private void flash_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && dtLottery != null)
            {
                Lottery();
            }
        }

        /// <summary>
        /// Alt+S goes to the draw screen and Alt+E back to the check-in screen, from either screen.
        /// </summary>
        private void frmWeixin3D_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt == true)
            {
                if (e.KeyCode == Keys.S)
                {
                    frmMain.GetInstance(config).ShowCJFrm();
                }
                else if (e.KeyCode == Keys.E)
                {
                    frmMain.GetInstance(config).ShowQDFrm(false);
                }
            }
            else if (e.KeyCode == Keys.Enter && dtLottery != null)
            {
                Lottery();
            }
        }

        private void InitializeComponent()
        {
            this.flash = new FlashObjects();
            this.SuspendLayout();
            // 
            // flash
            // 
            this.flash.Dock = DockStyle.Fill;
            this.flash.Name = "flash";
            this.flash.MouseDown += new MouseEventHandler(this.flash_MouseDown);
            // 
            // frmWeixin3D
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.flash);
            this.KeyPreview = true;
            this.Name = "frmWeixin3D";
            this.WindowState = FormWindowState.Maximized;
            this.KeyDown += new KeyEventHandler(this.frmWeixin3D_KeyDown);
            this.ResumeLayout(false);
        }
    }
}

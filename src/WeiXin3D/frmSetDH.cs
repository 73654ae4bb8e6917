using System;
using System.Data;
using System.Windows.Forms;

namespace WeiXin3D
{
    /// <summary>
    /// Effect dialog of frmSet: with a row it edits that effect, without one it adds a new effect.
    /// </summary>
    public partial class frmSetDH : Form
    {
        private readonly ActConfig config;
        private readonly DataRow dr;

        public frmSetDH(ActConfig config, DataRow dr)
        {
            InitializeComponent();
            this.Text = ActConfig.AppTitle;
            this.config = config;
            this.dr = dr;
            if (dr != null)
            {
                txtxh.Text = dr["fxh"].ToString();
                txtdh.Text = dr["fdh"].ToString();
                txtfile.Text = dr["fdhfile"].ToString();
                txtcs.Text = dr["fcs"].ToString();
            }
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            if (txtdh.Text.Trim() == "" || txtfile.Text.Trim() == "")
            {
                Msg.ShowError("请填写动画名称和动画文件");
                return;
            }
            DataRow row = dr ?? config.DTEffect.NewRow();
            row["fxh"] = txtxh.Text.Trim();
            row["fdh"] = txtdh.Text.Trim();
            row["fdhfile"] = txtfile.Text.Trim();
            row["fcs"] = txtcs.Text.Trim();
            if (dr == null)
            {
                config.DTEffect.Rows.Add(row);
            }
            config.SaveConfigData();
            this.DialogResult = DialogResult.OK;
        }
    }
}

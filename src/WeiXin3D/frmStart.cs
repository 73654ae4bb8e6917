using System;
using System.Windows.Forms;

namespace WeiXin3D
{
    /// <summary>
    /// Start dialog. It shows the saved token, activity ID and registration code, checks them
    /// against the database, and hands the chosen settings on through Config.
    /// </summary>
    public partial class frmStart : Form
    {
        public ActConfig Config { get; private set; }

        public frmStart()
        {
            InitializeComponent();
            this.Text = ActConfig.AppTitle;
            Config = new ActConfig();
            Config.LoadConfigData();
            txtToken.Text = Config.Token;
            txtActID.Text = Config.ActID;
            txtRegCode.Text = Config.RegCode;
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            string token = txtToken.Text.Trim();
            string actID = txtActID.Text.Trim();
            string regCode = txtRegCode.Text.Trim();
            if (token == "" || actID == "" || regCode == "")
            {
                Msg.ShowError("请填写Token、活动ID和注册码");
                return;
            }
            DBHelper dbHelper = new DBHelper();
            if (!dbHelper.ValidateToken(token, regCode))
            {
                Msg.ShowError("注册码无效");
                return;
            }
            if (!dbHelper.ValidateActID(token, actID))
            {
                Msg.ShowError("活动ID无效");
                return;
            }
            Config.Token = token;
            Config.ActID = actID;
            Config.RegCode = regCode;
            Config.SaveConfigData();
            this.DialogResult = DialogResult.OK;
        }
    }
}

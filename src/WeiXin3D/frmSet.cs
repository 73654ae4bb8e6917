using System;
using System.Data;
using System.Windows.Forms;

namespace WeiXin3D
{
    public partial class frmSet : Form
    {
        private readonly ActConfig config;

        public frmSet(ActConfig config)
        {
            InitializeComponent();
            this.Text = ActConfig.AppTitle;
            this.config = config;
        }

        private void frmSet_Load(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 0;
            // The list only allows values 1 to 8.
            cmbLottery.Text = config.LotteryCount;
            grddh.AutoGenerateColumns = false;
            grddh.DataSource = config.DTEffect;
        }

        private void btnsave_Click(object sender, EventArgs e)
        {
            // The whole file is rewritten, including any effect rows changed in DTEffect.
            config.LotteryCount = cmbLottery.Text;
            config.SaveConfigData();
            Msg.ShowMsg("保存成功");
        }

        private void tladd_Click(object sender, EventArgs e)
        {
            showDH(null);
        }

        private void tledit_Click(object sender, EventArgs e)
        {
            if (grddh.SelectedRows.Count == 0)
            {
                Msg.ShowError("请选择需要修改的行");
                return;
            }
            // MultiSelect is off, so the first selected row is the only one.
            showDH((grddh.SelectedRows[0].DataBoundItem as DataRowView).Row);
        }

        private void tldel_Click(object sender, EventArgs e)
        {
            if (grddh.SelectedRows.Count == 0)
            {
                Msg.ShowError("请选择需要删除的行");
                return;
            }
            if (Msg.ShowQuery("确定删除选定的行?") == DialogResult.OK)
            {
                var dr = (grddh.SelectedRows[0].DataBoundItem as DataRowView).Row;
                // The deletion is written to the file at once. Removing every row reseeds the
                // default effects on the next load.
                config.DTEffect.Rows.Remove(dr);
                config.DTEffect.AcceptChanges();
                config.SaveConfigData();
                Msg.ShowMsg("删除成功");
            }
        }

        private void showDH(DataRow dr)
        {
            // The grid is bound to DTEffect, so edits made in the dialog show here without
            // rebinding.
            using (frmSetDH dh = new frmSetDH(config, dr))
            {
                dh.ShowDialog();
            }
        }

        private void grddh_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The edit handler ignores its arguments, so nulls are passed.
            tledit_Click(null, null);
        }
    }
}

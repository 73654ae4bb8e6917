using System;
using System.Data;
using System.Windows.Forms;

namespace WeiXin3D
{
    public partial class frmCJResult : Form
    {
        ActConfig _config;
        DBHelper _dbHelper = null;

        public frmCJResult(ActConfig config)
        {
            InitializeComponent();
            this.Text = "抽奖结果--" + ActConfig.AppTitle;
            // Only the designer columns fxh, fimg, name and addtime are shown.
            grdcj.AutoGenerateColumns = false;
            grdcj.DataSource = config.DTCJ;
            _config = config;
        }

        private void tldel_Click(object sender, EventArgs e)
        {
            if (grdcj.SelectedRows.Count == 0)
            {
                Msg.ShowMsg("请选择要删除的行");
                return;
            }
            if (Msg.ShowQuery("确定删除选中的中奖信息?") == DialogResult.OK)
            {
                if (_dbHelper == null)
                {
                    _dbHelper = new DBHelper();
                }
                // Each winner is deleted remotely by id, token and event id, then removed from
                // DTCJ. Rows with no DataRowView are skipped.
                foreach (DataGridViewRow dr in grdcj.SelectedRows)
                {
                    var drv = dr.DataBoundItem as DataRowView;
                    if (drv != null)
                    {
                        _dbHelper.DeleteLotty(drv["id"].ToString(), _config.Token, _config.ActID);
                        _config.DTCJ.Rows.Remove(drv.Row);
                    }
                }
                _config.DTCJ.AcceptChanges();
                Msg.ShowMsg("删除成功");
            }
        }

        private void grdcj_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
          
        }

        private void grdcj_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A winner without a photo has fimg DBNull, which Mono's image cell fails to convert
            // on every paint, so it is shown as no image.
            if (e.Value == DBNull.Value && grdcj.Columns[e.ColumnIndex] == colimg)
            {
                e.Value = null;
                e.FormattingApplied = true;
            }
        }

        private void tlrefresh_Click(object sender, EventArgs e)
        {
            // DTCJ is cleared and reloaded through frmMain. The grid is then rebound to whatever
            // table DTCJ now holds.
            _config.DTCJ = null;
            frmMain.GetInstance(_config).LoadCJResult();
            grdcj.DataSource = _config.DTCJ;
        }
    }
}

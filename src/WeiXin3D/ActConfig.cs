using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace WeiXin3D
{
    /// <summary>
    /// Holds the event settings and persists them as one DataSet in XML. Table 0 is the single-row
    /// UserConfig and table 1 is the Effect list; loading reads both by position, so that order
    /// must hold.
    /// </summary>
    public class ActConfig
    {
        private DataSet ds = new DataSet();

        public static string AppTitle = "互动微信------www.wall-show.example";

        //微信token
        public string Token { get; set; }

        //活动id
        public string ActID { get; set; }

        //注册码
        public string RegCode { get; set; }

        //动画效果
        public string Effect { get; set; }

        //自动logo
        public string LogoFile { get; set; }

        //最多人数
        public string LotteryCount { get; set; }

        //用户Dt表
        public DataTable DTUser { get; set; }

        //特效表
        public DataTable DTEffect { get; set; }

        //抽奖表
        public DataTable DTCJ { get; set; }

        //加载用户配置信息
        public void LoadConfigData()
        {
            // This is the same path SaveConfigData writes to.
            string fileName = Application.StartupPath + "\\Config\\Config.dat";

            if (!Directory.Exists(Application.StartupPath + "\\Config\\"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\Config\\");
            }
            DataTable dtConfig;
            if (!File.Exists(fileName))
            {
                dtConfig = new DataTable();
                dtConfig.TableName = "UserConfig";
                ds.Tables.Add(dtConfig);
            }
            else
            {
                try
                {
                    // If reading fails, every table is cleared, so a partly read file is dropped
                    // and an empty UserConfig is built instead.
                    ds.ReadXml(fileName);
                }
                catch (Exception ex)//会读到空值,清空表
                {
                    RallaDex.Logger.Log.Error(ex.Message, ex);
                    ds.Tables.Clear();
                }
                if (ds.Tables.Count > 0)
                {
                    dtConfig = ds.Tables[0];
                }
                else
                {
                    dtConfig = new DataTable();
                    dtConfig.TableName = "UserConfig";
                    ds.Tables.Add(dtConfig);
                }
            }
            if (dtConfig == null)
            {
                dtConfig = new DataTable();
                dtConfig.TableName = "UserConfig";
                ds.Tables.Add(dtConfig);
            }
            // Columns are added before any field is read. A file missing a column then yields an
            // empty string, because a new cell is DBNull, instead of throwing on an unknown
            // column.
            checkColumn(dtConfig);
            DataRow dr;
            // Only row 0 is used; any further rows are ignored.
            if (dtConfig.Rows.Count == 0)
            {
                dr = dtConfig.NewRow();
                dtConfig.Rows.Add(dr);
            }
            else
            {
                dr = dtConfig.Rows[0];
            }

            Token = dr["token"].ToString();
            ActID = dr["actid"].ToString();
            RegCode = dr["RegCode"].ToString();
            Effect = dr["effect"].ToString();

            LogoFile = dr["logofile"].ToString();
            LotteryCount = dr["lotterycount"].ToString();


            // DTUser is rebuilt empty on every load and is never added to ds, so it is not written
            // to the file.
            DTUser = new DataTable();

            DTUser.Columns.Add("ID");
            DTUser.Columns.Add("FileFullName");
            DTUser.Columns.Add("NickName");
            DTUser.TableName = "dtuser";

            // The effect list is taken by position: the second table in the file.
            if (ds.Tables.Count > 1)
            {
                DTEffect = ds.Tables[1];
            }
            else
            {
                DTEffect = new DataTable();
            }
            // The name is forced here so SaveConfigData's Contains check finds this table and does
            // not add it twice.
            DTEffect.TableName = "Effect";
            if (!DTEffect.Columns.Contains("fxh"))
            {
                DTEffect.Columns.Add("fxh");
            }
            if (!DTEffect.Columns.Contains("fdh"))
            {
                DTEffect.Columns.Add("fdh");
            }
            if (!DTEffect.Columns.Contains("fdhfile"))
            {
                DTEffect.Columns.Add("fdhfile");
            }
            if (!DTEffect.Columns.Contains("fcs"))
            {
                DTEffect.Columns.Add("fcs");
            }

            // The three defaults are seeded only when the table is empty. Deleting every effect
            // brings them back on the next load. Columns added by name are string-typed, so fxh 1
            // is stored as "1".
            if (DTEffect.Rows.Count == 0)
            {
                DataRow drdh = DTEffect.NewRow();
                drdh["fxh"] = 1;
                drdh["fdh"] = "星云";
                drdh["fdhfile"] = "xingyun.swf";
                drdh["fcs"] = "";
                DTEffect.Rows.Add(drdh);

                drdh = DTEffect.NewRow();
                drdh["fxh"] = 2;
                drdh["fdh"] = "照片墙";
                drdh["fdhfile"] = "Image3dWall.swf";
                drdh["fcs"] = "";
                DTEffect.Rows.Add(drdh);

                drdh = DTEffect.NewRow();
                drdh["fxh"] = 3;
                drdh["fdh"] = "自定义Logo";
                drdh["fdhfile"] = "LogoPlay.swf";
                drdh["fcs"] = "logo.png";
                DTEffect.Rows.Add(drdh);
            }
        }

        /// <summary>
        /// 保存配置数据
        /// </summary>
        public void SaveConfigData()
        {
            DataTable dtConfig;
            // When nothing was loaded, a fresh UserConfig becomes table 0.
            if (ds.Tables.Count == 0)
            {
                dtConfig = new DataTable();
                dtConfig.TableName = "UserConfig";
                ds.Tables.Add(dtConfig);
            }
            else
            {
                dtConfig = ds.Tables[0];
            }
            checkColumn(dtConfig);
            DataRow drConfig;
            if (dtConfig.Rows.Count == 0)
            {
                drConfig = dtConfig.NewRow();
                dtConfig.Rows.Add(drConfig);
            }
            else
            {
                drConfig = dtConfig.Rows[0];
            }
            drConfig["token"] = Token ?? "";
            drConfig["actid"] = ActID ?? "";
            drConfig["RegCode"] = RegCode ?? "";
            drConfig["effect"] = Effect;
            drConfig["logofile"] = LogoFile;
            drConfig["lotterycount"] = LotteryCount;
            // DTEffect is added only once. With UserConfig already at index 0 it lands at index 1,
            // where LoadConfigData looks for it.
            if (!ds.Tables.Contains(DTEffect.TableName))
            {
                ds.Tables.Add(DTEffect);
            }
            String fileName = Application.StartupPath + "\\Config\\Config.dat";
            ds.WriteXml(fileName);
        }

        /// <summary>
        /// Adds only missing columns; existing columns and their values are kept.
        /// </summary>
        private void checkColumn(DataTable dt)
        {
            if (!dt.Columns.Contains("token"))
            {
                dt.Columns.Add("token");
            }

            if (!dt.Columns.Contains("actid"))
            {
                dt.Columns.Add("actid");
            }

            if (!dt.Columns.Contains("RegCode"))
            {
                dt.Columns.Add("RegCode");
            }

            if (!dt.Columns.Contains("effect"))
            {
                dt.Columns.Add("effect");
            }

            if (!dt.Columns.Contains("logofile"))
            {
                dt.Columns.Add("logofile");
            }


            if (!dt.Columns.Contains("lotterycount"))
            {
                dt.Columns.Add("lotterycount");
            }
        }
    }
}

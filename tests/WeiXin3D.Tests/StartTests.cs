/*
 * Checks that frmStart fills its fields from the saved settings and refuses an empty field or an
 * unknown registration code without closing. Also checks that ActConfig writes settings and
 * effects and reads them back into a fresh instance.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WeiXin3D.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartDialogRefusesAnEmptyFieldAndAnUnknownRegistrationCode()
        {
            ActConfig saved = Setup.Config();
            saved.RegCode = "nocode";
            // The settings are saved before frmStart opens, so it can fill Token and RegCode from
            // them.
            saved.SaveConfigData();
            Db.Guest(saved, 9101, "guest", "");

            using (frmStart f = new frmStart())
            {
                f.Show();
                Assert.Equal(saved.Token, ((Control)UI.Get(f, "txtToken")).Text);
                Assert.Equal("nocode", ((Control)UI.Get(f, "txtRegCode")).Text);

                // Clearing the activity id leaves a required field empty.
                UI.SetText(f, "txtActID", "");
                Assert.Equal(new[] { "Error: 请填写Token、活动ID和注册码" }, UI.Run(() => UI.Click(f, "btnok")));

                // The activity is valid, but no row of tp_danmu holds this code.
                UI.SetText(f, "txtActID", "1");
                Assert.Equal(new[] { "Error: 注册码无效" }, UI.Run(() => UI.Click(f, "btnok")));
                // DialogResult stays None, so a refused code does not close the dialog.
                Assert.Equal(DialogResult.None, f.DialogResult);
            }
        }

        [Fact]
        public void ActConfigSavesAndLoadsTheSettingsAndTheEffects()
        {
            ActConfig config = Setup.Config();
            // A new file gets the three default effects.
            Assert.Equal(new[] { "xingyun.swf", "Image3dWall.swf", "LogoPlay.swf" },
                config.DTEffect.Rows.Cast<DataRow>().Select(r => r["fdhfile"].ToString()));
            config.ActID = "42";
            config.RegCode = "code";
            config.LotteryCount = "3";
            config.DTEffect.Rows[0]["fcs"] = "param";
            // The values are saved here and read back below by a separate ActConfig, so only
            // stored data can pass.
            config.SaveConfigData();

            ActConfig loaded = new ActConfig();
            loaded.LoadConfigData();
            Assert.Equal(new[] { config.Token, "42", "code", "3" }, new[] { loaded.Token, loaded.ActID, loaded.RegCode, loaded.LotteryCount });
            Assert.Equal(3, loaded.DTEffect.Rows.Count);
            Assert.Equal("param", loaded.DTEffect.Rows[0]["fcs"]);
            // No guests are loaded by LoadConfigData, so DTUser stays empty.
            Assert.Equal(0, loaded.DTUser.Rows.Count);
        }
    }
}

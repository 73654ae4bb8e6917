/*
 * Checks that frmSet's effect table and most-winners setting are saved. After each change a fresh
 * ActConfig runs LoadConfigData, so assertions read what was stored and not the in-memory tables.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WeiXin3D.Tests
{
    public class SettingsTests
    {
        static string[] SavedEffects()
        {
            ActConfig loaded = new ActConfig();
            loaded.LoadConfigData();
            // Each effect is flattened to "fxh|fdh|fdhfile|fcs" so that whole rows compare as
            // strings.
            return loaded.DTEffect.Rows.Cast<DataRow>().Select(r => r["fxh"] + "|" + r["fdh"] + "|" + r["fdhfile"] + "|" + r["fcs"]).ToArray();
        }

        static void Fill(Form dlg, string xh, string dh, string file, string cs)
        {
            UI.SetText(dlg, "txtxh", xh);
            UI.SetText(dlg, "txtdh", dh);
            UI.SetText(dlg, "txtfile", file);
            UI.SetText(dlg, "txtcs", cs);
        }

        [Fact]
        public void EffectsAddedEditedAndDeletedAreSaved()
        {
            ActConfig config = Setup.Config();
            using (frmSet f = new frmSet(config))
            {
                f.Show();
                DataGridView grid = (DataGridView)UI.Get(f, "grddh");

                // A name or movie left empty is refused, and Cancel changes nothing.
                Assert.Equal(new[] { "Error: 请填写动画名称和动画文件" }, UI.Run(() => UI.Click(f, "tladd"), dlg =>
                {
                    Fill(dlg, "4", "", "new.swf", "");
                    UI.Click(dlg, "btnok");
                    UI.Click(dlg, "btncancel");
                }));
                Assert.Equal(3, config.DTEffect.Rows.Count);

                UI.Run(() => UI.Click(f, "tladd"), dlg =>
                {
                    Fill(dlg, "4", "新动画", "new.swf", "p");
                    UI.Click(dlg, "btnok");
                });
                // The new effect is saved at index 3, after the three defaults.
                Assert.Equal("4|新动画|new.swf|p", SavedEffects()[3]);

                // The current cell decides which effect the edit dialog opens; row 1 is the
                // Image3dWall.swf default.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                UI.Run(() => UI.Click(f, "tledit"), dlg =>
                {
                    Assert.Equal("Image3dWall.swf", ((Control)UI.Get(dlg, "txtfile")).Text);
                    UI.SetText(dlg, "txtcs", "edited");
                    UI.Click(dlg, "btnok");
                });
                Assert.Equal("2|照片墙|Image3dWall.swf|edited", SavedEffects()[1]);

                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Deleting row 0 removes the xingyun.swf default, which leaves the edited row, the
                // logo row and the new row in that order.
                Assert.Equal(new[] { "Question: 确定删除选定的行?", "Information: 删除成功" }, UI.Run(() => UI.Click(f, "tldel")));
                Assert.Equal(new[] { "2|照片墙|Image3dWall.swf|edited", "3|自定义Logo|LogoPlay.swf|logo.png", "4|新动画|new.swf|p" }, SavedEffects());
            }
        }

        [Fact]
        public void MostWinnersIsSaved()
        {
            ActConfig config = Setup.Config();
            using (frmSet f = new frmSet(config))
            {
                f.Show();
                ((TabControl)UI.Get(f, "tabControl1")).SelectedIndex = 1;
                UI.SetText(f, "cmbLottery", "5");
                Assert.Equal(new[] { "Information: 保存成功" }, UI.Run(() => UI.Click(f, "btnsave")));
            }
            ActConfig loaded = new ActConfig();
            loaded.LoadConfigData();
            Assert.Equal("5", loaded.LotteryCount);
        }
    }
}

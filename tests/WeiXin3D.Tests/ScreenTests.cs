/*
 * Drives the launcher frmMain and the check-in (frmweixin), draw (frmcj) and results (frmCJResult)
 * screens by calling their private members through UI helpers. Data comes from Db test rows and a
 * local photo Server. The FlashObjects control's Text shows which movie is loaded, whether it
 * plays and the variables passed to it, and most assertions read that text. Each test closes or
 * disposes main at the end.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RallaDex.Services.Task;
using Xunit;

namespace WeiXin3D.Tests
{
    public class ScreenTests
    {
        static Control Flash(Form screen)
        {
            // Single throws if a screen has no Flash control or more than one.
            return screen.Controls.Cast<Control>().Single(c => c is FlashObjects);
        }

        static void Press(Form screen, Keys keys)
        {
            // Invokes the form's OnKeyDown with the given keys instead of sending real key
            // messages, so no focus is needed.
            UI.Call(screen, "OnKeyDown", new KeyEventArgs(keys));
        }

        [Fact]
        public void LauncherShowsItsPicturesAndAnswersItsKeys()
        {
            ActConfig config = Setup.Config();
            frmMain main = frmMain.GetInstance(config);
            try
            {
                main.Show();
                foreach (string pic in new[] { "picqd", "piccj", "picset", "pictureBox1" })
                {
                    Assert.NotNull(((PictureBox)UI.Get(main, pic)).Image);
                }
                // The Flash control was found, so nothing needs registering.
                Assert.Equal("", ((Label)UI.Get(main, "lblstate")).Text);

                // Alt+E shows the results, Alt+S the draw.
                Form results = null;
                // The second argument to UI.Run handles the dialog that Alt+E opens; closing it
                // lets Run return.
                UI.Run(() => Press(main, Keys.Alt | Keys.E), dlg => { results = dlg; dlg.Close(); });
                Assert.IsType<frmCJResult>(results);
                Press(main, Keys.Alt | Keys.S);
                Assert.Contains("file\\lottery.swf (playing)", Flash((Form)UI.Get(main, "frmcj")).Text);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CheckInScreenShowsTheGuestsOfEachPoll()
        {
            ActConfig config = Setup.Config();
            frmMain main = frmMain.GetInstance(config);
            using (Server photos = Server.Photos())
            {
                try
                {
                    main.Show();
                    UI.Call(main, "picqd_Click", null, EventArgs.Empty);
                    Form screen = (Form)UI.Get(main, "frmweixin");
                    Assert.True(screen.Visible);
                    Assert.Contains("file\\xingyun.swf (playing)", Flash(screen).Text);

                    Db.Guest(config, 9301, "nick", photos.Url + "p.jpg");
                    // The task is stopped before its Interval changes and restarted at 100 ms, so
                    // the new guest is picked up quickly.
                    TaskManager.StopTask("weixin3d");
                    TaskManager.GetTask("weixin3d").Interval = 100;
                    TaskManager.StartTask("weixin3d");
                    // Pumps messages until the Flash text mentions the new guest's id.
                    UI.Pump(() => Flash(screen).Text.Contains("9301"));
                    // The guest's photo is expected under images/<token>_1/user/<id>.jpg.
                    Assert.Contains("<FileFullName>images/" + config.Token + "_1/user/9301.jpg</FileFullName>", Flash(screen).Text);
                    Assert.Contains("<NickName>nick</NickName>", Flash(screen).Text);

                    // Alt+S goes from the check-in screen to the draw.
                    Press(screen, Keys.Alt | Keys.S);
                    Form draw = (Form)UI.Get(main, "frmcj");
                    Assert.True(draw.Visible);
                    Assert.Contains("file\\lottery.swf (playing)", Flash(draw).Text);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void DrawRecordsWinnersThatTheResultsList()
        {
            ActConfig config = Setup.Config();
            // LotteryCount "2" is passed to the draw as lotterycount and caps the winners, so the
            // assertions below allow 1 or 2.
            config.LotteryCount = "2";
            frmMain main = frmMain.GetInstance(config);
            using (Server photos = Server.Photos())
            {
                try
                {
                    main.Show();
                    int[] guests = { 9311, 9312, 9313 };
                    foreach (int id in guests)
                    {
                        Db.Guest(config, id, "nick" + id, photos.Url + id + ".jpg");
                    }
                    // The three guests are loaded into config before the draw screen opens.
                    new DBHelper().LoadUserInfo(config);

                    UI.Call(main, "piccj_Click", null, EventArgs.Empty);
                    Form draw = (Form)UI.Get(main, "frmcj");
                    Assert.Contains("lotterycount = 2", Flash(draw).Text);
                    // Enter alone records no winner; the mouse press on the Flash control does the
                    // draw.
                    Press(draw, Keys.Enter);
                    Assert.Empty(Db.Query("select uid from tp_3dwall_lottery where token=?p0", config.Token));
                    UI.Call(Flash(draw), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));

                    var winners = Db.Query("select uid from tp_3dwall_lottery where token=?p0 and signinid='1'", config.Token);
                    Assert.InRange(winners.Count, 1, 2);
                    Assert.Equal(winners.Count, winners.Distinct().Count());
                    Assert.All(winners, w => Assert.Contains(int.Parse(w), guests));
                    // Splitting at "winners = " keeps only the text after it, so each id must
                    // appear in the winners list and not just anywhere in the Flash text.
                    Assert.All(winners, w => Assert.Contains("<ID>" + w + "</ID>", Flash(draw).Text.Split(new[] { "winners = " }, 0)[1]));

                    // Alt+E goes back to the check-in screen, which plays.
                    Press(draw, Keys.Alt | Keys.E);
                    Assert.Contains("file\\xingyun.swf (playing)", Flash((Form)UI.Get(main, "frmweixin")).Text);

                    // LoadCJResult refills config.DTCJ from the lottery table, with a name,
                    // addTime and fimg for each winner.
                    main.LoadCJResult();
                    Assert.Equal(winners.OrderBy(w => w), config.DTCJ.Rows.Cast<DataRow>().Select(r => r["uid"].ToString()).OrderBy(w => w));
                    foreach (DataRow r in config.DTCJ.Rows)
                    {
                        Assert.Equal("nick" + r["uid"], r["name"]);
                        // The draw has just happened, so each addTime must fall within the last
                        // minute.
                        Assert.InRange(DateTime.Parse(r["addTime"].ToString()), DateTime.Now.AddMinutes(-1), DateTime.Now);
                        Assert.IsType<byte[]>(r["fimg"]);
                    }
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void ResultsDeleteTheSelectedWinner()
        {
            ActConfig config = Setup.Config();
            // Winners without photos.
            Db.Guest(config, 9321, "first", "");
            Db.Guest(config, 9322, "second", "");
            DBHelper db = new DBHelper();
            // 9322 is recorded after 9321, and the default view lists it first.
            db.AddLotty(config.Token, "1", "9321", "1000");
            db.AddLotty(config.Token, "1", "9322", "2000");
            frmMain main = frmMain.GetInstance(config);
            main.LoadCJResult();
            // Newest first.
            Assert.Equal(new[] { "second", "first" }, config.DTCJ.DefaultView.Cast<DataRowView>().Select(r => r["name"]));

            using (frmCJResult f = new frmCJResult(config))
            {
                f.Show();
                DataGridView grid = (DataGridView)UI.Get(f, "grdcj");
                // With no row selected, delete only shows a hint and removes nothing.
                grid.ClearSelection();
                Assert.Equal(new[] { "Information: 请选择要删除的行" }, UI.Run(() => UI.Click(f, "tldel")));

                // Row 0 is "second" (9322) because the view is newest first, so 9321 is the row
                // that stays.
                grid.Rows[0].Selected = true;
                Assert.Equal(new[] { "Question: 确定删除选中的中奖信息?", "Information: 删除成功" }, UI.Run(() => UI.Click(f, "tldel")));
                Assert.Equal(new[] { "9321" }, Db.Query("select uid from tp_3dwall_lottery where token=?p0", config.Token));
                Assert.Equal(new[] { "first" }, config.DTCJ.Rows.Cast<DataRow>().Select(r => r["name"]));
            }
            main.Dispose();
        }
    }
}

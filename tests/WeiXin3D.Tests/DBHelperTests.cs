using System.Drawing;
using System.IO;
using System.Linq;
using System.Data;
using Xunit;

namespace WeiXin3D.Tests
{
    public class DBHelperTests
    {
        [Fact]
        public void ValidateActIDNeedsACheckInOfThatTokenAndActivity()
        {
            ActConfig config = Setup.Config();
            Db.Guest(config, 9201, "away", "", "", 0);
            DBHelper db = new DBHelper();
            Assert.False(db.ValidateActID(config.Token, "1"));
            Db.Guest(config, 9202, "here", "");
            Assert.True(db.ValidateActID(config.Token, "1"));
            Assert.False(db.ValidateActID(config.Token, "2"));
        }

        [Fact]
        public void LoadUserInfoAddsCheckedInGuestsWithTheirPhotosOnce()
        {
            ActConfig config = Setup.Config();
            using (Server photos = Server.Photos())
            {
                Db.Guest(config, 9211, "nick1", photos.Url + "a.jpg", "Real Name");
                Db.Guest(config, 9212, "nick2", photos.Url + "b.jpg");
                Db.Guest(config, 9213, "nophoto", "");
                DBHelper db = new DBHelper();

                Assert.True(db.LoadUserInfo(config));
                Assert.Equal(new[] { "9212|nick2", "9211|Real Name" },
                    config.DTUser.Rows.Cast<DataRow>().Select(r => r["ID"] + "|" + r["NickName"]));
                Assert.Equal("images/" + config.Token + "_1/user/9211.jpg", config.DTUser.Rows[1]["FileFullName"]);
                using (Image photo = Image.FromFile(Setup.UserPhoto(config, 9211)))
                {
                    Assert.Equal(new Size(260, 260), photo.Size);
                }
                Assert.False(File.Exists(Setup.UserPhoto(config, 9213)));

                Assert.False(db.LoadUserInfo(config));
                Assert.Equal(2, config.DTUser.Rows.Count);
            }
        }
    }
}

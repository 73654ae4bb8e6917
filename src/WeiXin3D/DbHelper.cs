/*
 * Wraps one database connection for a sign-in wall and lottery display. Short parameterized
 * queries read and write the check-in, user and lottery tables; each builds a command, binds
 * ?-named parameters, then fills a DataTable or executes it. LoadUserInfo is the periodic worker.
 * It reads the signed-in users of one activity, downloads and shrinks any new avatars into a
 * per-activity folder, and appends the new users to config.DTUser. An Interlocked flag stops
 * overlapping calls from doing that work twice at once.
 */
using System;
using RallaDex.DBAccess;
using System.Data;
using RallaDex.Services.Client;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using RallaDex.Logger;

namespace WeiXin3D
{
    public class DBHelper
    {
        public const string MySQLConnstr = "Database=app_db;server=203.0.113.10; User Id=app_user;Password=YOUR_DB_PASSWORD;pooling=false; CharSet=utf8;port=3306";
        /// <summary>
        /// Created once per DBHelper and shared by all its methods; each call builds its own
        /// command on it.
        /// </summary>
        DBConnect dbCon;

        public DBHelper()
        {
            // The appSettings entry MySQLConnstr, when present, points the program at another server.
            dbCon = new DBConnect(DBTypeEnum.MySQL, System.Configuration.ConfigurationManager.AppSettings["MySQLConnstr"] ?? MySQLConnstr);
           
        }
       /// <summary>
       /// 验证TOKEN
       /// </summary>
       /// <param name="token"></param>
       /// <param name="regCode"></param>
       /// <returns></returns>
        public bool ValidateToken(string token, string regCode)
        {
            // True when at least one tp_danmu row has both this token and this uuid; regCode is
            // matched against the uuid column.
            string sql = "select * from tp_danmu where token=?token and uuid=?uuid";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?uuid", regCode);
            DataTable dt = dbCon.GetDataTable(cmd);
            return dt.Rows.Count > 0;
        }

        /// <summary>
        ///验证活动ID是否有效
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actID"></param>
        /// <returns></returns>
        public bool ValidateActID(string token, string actID)
        {
            // Only checked-in rows count (issignin=1), and limit 0,1 returns at most one row, so
            // the result only says whether such a row exists.
            string sql = "select * from tp_signinwall  where token=?token and signinid=?actid and issignin=1  limit 0,1 ";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?actid", actID);
            DataTable dt = dbCon.GetDataTable(cmd);
            return dt.Rows.Count > 0;
        }
        /// <summary>
        /// 读取用户数据
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actID"></param>
        /// <returns></returns>
        public DataTable GetUserData(string token, string actID)
        {
            // Same query as LoadUserInfo, returning signed-in users newest first, with name being
            // the sign-in name and nickname the account nickname; no matches give an empty table
            // rather than null.
            string sql = "select t2.id,t2.nickname,t2.headimgurl,t1.name  from tp_signinwall t1  join  tp_user t2 on t2.id=t1.uid where token=?token and signinid=?actid and issignin=1 order by signintime desc";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?actid", actID);
            DataTable dt = dbCon.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataRow GetUserRow(string userid)
        {
            string sql = "select id,nickname  from tp_user where id=?id";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?id", userid);
            DataTable dt = dbCon.GetDataTable(cmd);
            // Callers must handle null: LoadCJResult leaves the winner's name unset when no user
            // row is found.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 获取抽奖中奖记录
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actID"></param>
        /// <returns></returns>
        public DataTable GetLottyData(string token, string actID)
        {
            // Newest entries first; LoadCJResult numbers the rows in this order, so position 1 is
            // the most recent draw.
            string sql = "select t1.*  from tp_3dwall_lottery t1  where t1.token=?token  and t1.signinid=?actid order by t1.addTime desc";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?actid", actID);
            DataTable dt = dbCon.GetDataTable(cmd);
            return dt;
        }
        /// <summary>
        /// 删除中奖纪录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="token"></param>
        /// <param name="actId"></param>
        public void DeleteLotty(string id, string token, string actId)
        {
            // All three keys must match, so an id belonging to another token or activity deletes
            // nothing.
            string sql = "delete from tp_3dwall_lottery  where id=?id and token=?token  and signinid=?actid";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?id", id);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?actid", actId);
            dbCon.ExecuteNonQuery(cmd);

        }
        /// <summary>
        /// 添加中奖纪录
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actId"></param>
        /// <param name="uid"></param>
        /// <param name="addTime">milliseconds since 1970 UTC, as LoadCJResult reads it</param>
        public void AddLotty(string token, string actId, string uid, string addTime)
        {
            string sql = "insert into tp_3dwall_lottery (token, signinid, uid, addTime) values (?token, ?actid, ?uid, ?addTime)";
            IDbCommand cmd = dbCon.CreateCmd(sql);
            dbCon.AddCmdParamWithValue(cmd, "?token", token);
            dbCon.AddCmdParamWithValue(cmd, "?actid", actId);
            dbCon.AddCmdParamWithValue(cmd, "?uid", uid);
            dbCon.AddCmdParamWithValue(cmd, "?addTime", addTime);
            dbCon.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 0 when idle, 1 while a LoadUserInfo call is running; shared by every call on this
        /// instance.
        /// </summary>
        int timeFlag;
        public bool LoadUserInfo(ActConfig config)
        {
            // Exchange sets the flag and returns its old value in one step, so only the caller
            // that sees 0 proceeds. A call arriving while another runs returns false at once
            // instead of waiting. The polling task in frmMain calls this repeatedly, so slow
            // download rounds cannot stack up.
            if (Interlocked.Exchange(ref timeFlag, 1) == 0)
            {
                try
                {
                    bool loaded = false;
                    string sql = "select t2.id,t2.nickname,t2.headimgurl,t1.name  from tp_signinwall t1 join  tp_user t2 on t2.id=t1.uid  where token=?token and signinid=?actid  and issignin=1 order by signintime desc";
                    try
                    {
                        IDbCommand cmd = dbCon.CreateCmd(sql);
                        dbCon.AddCmdParamWithValue(cmd, "?token", config.Token);
                        dbCon.AddCmdParamWithValue(cmd, "?actid", config.ActID);
                        DataTable dt = dbCon.GetDataTable(cmd);
                        if (dt.Rows.Count > 0)
                        {
                            HttpRequest req = new HttpRequest();
                            // Per-activity folder. For example, token abc and actID 7 give
                            // StartupPath\file\images\abc_7, with temp for raw downloads and user
                            // for resized avatars.
                            string actFlder = Application.StartupPath + "\\file\\images\\" + config.Token + "_" + config.ActID;
                            if (!Directory.Exists(actFlder))
                            {
                                Directory.CreateDirectory(actFlder);
                            }
                            if (!Directory.Exists(actFlder + "\\temp"))
                            {
                                Directory.CreateDirectory(actFlder + "\\temp");
                            }
                            if (!Directory.Exists(actFlder + "\\user"))
                            {
                                Directory.CreateDirectory(actFlder + "\\user");
                            }
                            foreach (DataRow r in dt.Rows)
                            {
                                // Users already in DTUser, or without an avatar URL, are skipped,
                                // so each call only adds newcomers; DTUser.Select matches on its
                                // ID column.
                                if (config.DTUser.Select("ID='" + r["id"] + "'").Length == 0 && r["headimgurl"].ToString() != "")
                                {
                                    try{
                                    string tempFile = actFlder + "\\temp\\" + r["id"] + ".jpg";
                                    string saveFile = actFlder + "\\user\\" + r["id"] + ".jpg";
                                    // An avatar saved by an earlier run is reused without
                                    // downloading, and the user is still added below.
                                    if (!File.Exists(saveFile))
                                    {
                                        req.URL = r["headimgurl"].ToString();
                                        req.DownloadFile(tempFile);

                                        // System.Drawing hands the path on as it is, so the
                                        // backslashes become the platform's separator first.
                                        Bitmap bitmap = new Bitmap(tempFile.Replace('\\', Path.DirectorySeparatorChar));
                                        // Resizes to 260x260 regardless of the source aspect
                                        // ratio; the source bitmap is disposed before saveFile is
                                        // written.
                                        Bitmap newbit = new Bitmap(bitmap, new Size(260, 260));
                                        bitmap.Dispose();
                                        if (File.Exists(saveFile))
                                        {
                                            File.Delete(saveFile);
                                        }
                                        newbit.Save(saveFile.Replace('\\', Path.DirectorySeparatorChar));
                                        newbit.Dispose();
                                    }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed download or image step is logged and this user
                                        // is skipped without a row being added, so the same user
                                        // is tried again on the next call.
                                        RallaDex.Logger.Log.Error(ex.Message,ex);
                                        continue;
                                    }
                                    // FileFullName is relative and uses forward slashes, e.g.
                                    // images/abc_7/user/42.jpg, matching the saved file under
                                    // StartupPath\file.
                                    DataRow newrow = config.DTUser.NewRow();
                                    newrow["ID"] = r["id"];
                                    newrow["FileFullName"] = "images/" + config.Token + "_" + config.ActID+"/user/"+r["id"]+".jpg";
                                    // The sign-in name wins when present; an empty name falls back
                                    // to the account nickname.
                                    newrow["NickName"] = (r["name"].ToString() == "" ? r["nickname"] : r["name"]);
                                    config.DTUser.Rows.Add(newrow);
                                    loaded = true;
                                }
                            }
                            try
                            {
                                // The temp folder is removed only after a round that added users;
                                // any failure during removal is ignored, since the avatars are
                                // already saved.
                                if (loaded)
                                {
                                    GC.Collect();
                                    if (Directory.Exists(actFlder + "\\temp"))
                                    {
                                        Directory.Delete(actFlder + "\\temp", true);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                    }
                    // True only when at least one new user was added; on a query or loop error the
                    // error is logged, and the result says whether any user had been added before
                    // it.
                    return loaded;
                }
                finally
                {
                    // Cleared in finally so an exception cannot leave the flag stuck at 1, which
                    // would make every later call return false.
                    Interlocked.Exchange(ref timeFlag, 0);
                }
            }
            else
            {
                return false;
            }
        }




    }
}

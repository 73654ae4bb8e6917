using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using WeiXin3D;
using Xunit;

// The tests share the task list, the config file and the launcher, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeiXin3D.Tests
{
    static class UI
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Runs act while a timer answers each message box with OK, recording "AlertType: text",
        /// and hands every other modal dialog once to onDialog.
        /// </summary>
        public static List<string> Run(Action act, Action<Form> onDialog = null)
        {
            List<string> shown = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || !seen.Add(f))
                    {
                        continue;
                    }
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        shown.Add(Get(f, "alert_type") + ": " + Get(f, "msgbox_text"));
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (onDialog != null)
                    {
                        // Run after the tick, so the timer also answers the boxes that the dialog shows.
                        Form dialog = f;
                        f.BeginInvoke((MethodInvoker)(() => onDialog(dialog)));
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        public static void Pump(Func<bool> until, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static object Get(object obj, string name)
        {
            Type t = obj as Type ?? obj.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                {
                    return f.GetValue(obj is Type ? null : obj);
                }
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object obj, string method, params object[] args)
        {
            Type t = obj as Type ?? obj.GetType();
            return t.GetMethod(method, Any).Invoke(obj is Type ? null : obj, args);
        }

        /// <summary>Clicks the form's button or tool button held in the named field.</summary>
        public static void Click(object form, string field)
        {
            object c = Get(form, field);
            if (c is ToolStripItem)
            {
                ((ToolStripItem)c).PerformClick();
            }
            else
            {
                ((Button)c).PerformClick();
            }
        }

        public static void SetText(object form, string field, string text)
        {
            ((Control)Get(form, field)).Text = text;
        }
    }

    static class Db
    {
        static readonly string connStr = ConfigurationManager.AppSettings["MySQLConnstr"];

        /// <summary>Runs sql with args as ?p0, ?p1 and so on, and returns the first column of each row.</summary>
        public static List<string> Query(string sql, params object[] args)
        {
            using (MySqlConnection conn = new MySqlConnection(connStr))
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("?p" + i, args[i]);
                }
                List<string> result = new List<string>();
                using (MySqlDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        result.Add(r[0].ToString());
                    }
                }
                return result;
            }
        }

        /// <summary>A guest of the event: a tp_user row and a check-in.</summary>
        public static void Guest(ActConfig config, int id, string nickname, string headimgurl, string name = "", int issignin = 1)
        {
            Query("delete from tp_user where id=?p0", id);
            Query("insert into tp_user (id, nickname, headimgurl) values (?p0, ?p1, ?p2)", id, nickname, headimgurl);
            Query("insert into tp_signinwall (uid, token, signinid, issignin, signintime, name) values (?p0, ?p1, ?p2, ?p3, ?p0, ?p4)",
                id, config.Token, config.ActID, issignin, name);
        }
    }

    /// <summary>A loopback HTTP server that answers each request with handle's bytes.</summary>
    class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public Server(Func<HttpListenerContext, byte[]> handle)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // Callbacks rather than a waiting thread, so no thread is left blocked when the tests end.
            AsyncCallback next = null;
            next = ar =>
            {
                try
                {
                    HttpListenerContext ctx = listener.EndGetContext(ar);
                    listener.BeginGetContext(next, null);
                    byte[] body = handle(ctx);
                    ctx.Response.KeepAlive = false;
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            };
            listener.BeginGetContext(next, null);
        }

        /// <summary>Serves a 100x80 JPEG photo at every path.</summary>
        public static Server Photos()
        {
            MemoryStream ms = new MemoryStream();
            using (Bitmap b = new Bitmap(100, 80))
            {
                b.Save(ms, ImageFormat.Jpeg);
            }
            return new Server(ctx => ms.ToArray());
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    static class Setup
    {
        /// <summary>
        /// A config as the start dialog hands it on, from a fresh Config.dat, with its own token
        /// so that tests don't meet each other's rows and photos.
        /// </summary>
        public static ActConfig Config()
        {
            string file = Application.StartupPath + "/Config/Config.dat";
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            ActConfig config = new ActConfig();
            config.LoadConfigData();
            config.Token = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            config.ActID = "1";
            return config;
        }

        public static string UserPhoto(ActConfig config, object id)
        {
            return Application.StartupPath + "/file/images/" + config.Token + "_" + config.ActID + "/user/" + id + ".jpg";
        }
    }
}

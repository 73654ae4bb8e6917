/*
 * Tests HttpRequest against a local Server whose handler returns the response body. Recorder's
 * handler copies each request's method, content type and body into the shared volatile fields, and
 * a test reads them after its call returns. The tests cover plain GET and POST text requests,
 * handing back the response stream, fire-and-forget sends, gzip and deflate decoding into a file,
 * and uploads of bytes and files. Every request overwrites the shared fields, so each assertion on
 * them must come straight after the request it checks.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using RallaDex.Services.Client;
using Xunit;

namespace WeiXin3D.Tests
{
    public class HttpRequestTests
    {
        /// <summary>
        /// These fields are written on the server's handler thread and read on the test thread.
        /// volatile makes the test see the latest write.
        /// </summary>
        volatile string method, contentType;
        volatile byte[] received;

        /// <summary>A server that records each request and answers with body.</summary>
        Server Recorder(byte[] body, string contentEncoding = null)
        {
            return new Server(ctx =>
            {
                MemoryStream ms = new MemoryStream();
                // The whole request body is read into memory, so received holds exactly what the
                // client sent, for example all 2500 bytes in the upload test.
                ctx.Request.InputStream.CopyTo(ms);
                method = ctx.Request.HttpMethod;
                contentType = ctx.Request.ContentType;
                received = ms.ToArray();
                // The header is added only when the caller passes an encoding, so only then must
                // the client decode the body. With null the bytes are served as they are.
                if (contentEncoding != null)
                {
                    ctx.Response.AddHeader("Content-Encoding", contentEncoding);
                }
                return body;
            });
        }

        [Fact]
        public void SendRequestGetsAndPostsText()
        {
            using (Server server = Recorder(Encoding.UTF8.GetBytes("答复")))
            {
                HttpRequest req = new HttpRequest();
                // With no URL set, SendRequest throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => req.SendRequest());

                req.URL = server.Url;
                // No Method was set, and the assertion below shows the request goes out as GET.
                Assert.Equal("答复", req.SendRequest());
                Assert.Equal("GET", method);

                // Lowercase "post" still arrives as POST, and a form content type is added, as the
                // assertion below checks.
                req.Method = "post";
                req.PostData = "name=张三";
                Assert.Equal("答复", req.SendRequest());
                Assert.Equal(new[] { "POST", "application/x-www-form-urlencoded", "name=张三" }, new[] { method, contentType, Encoding.UTF8.GetString(received) });
            }
        }

        [Fact]
        public void SendRequestHandsOnTheResponseStream()
        {
            using (Server server = Recorder(Encoding.UTF8.GetBytes("stream")))
            {
                HttpRequest req = new HttpRequest { URL = server.Url };
                // Given a request built by CreateRequest, SendRequest returns a stream that the
                // reader consumes, rather than a string.
                using (StreamReader sr = new StreamReader(req.SendRequest(req.CreateRequest())))
                {
                    Assert.Equal("stream", sr.ReadToEnd());
                }
                // "stream" is 6 bytes, so ResponseHeaders reports a Content-Length of "6" after
                // the call.
                Assert.Equal("6", req.ResponseHeaders[HttpResponseHeader.ContentLength]);
            }
        }

        [Fact]
        public void SendRequestAsyncSendsTheRequest()
        {
            ManualResetEvent done = new ManualResetEvent(false);
            int count = 0;
            // The handler runs on server threads, so the count is raised with Interlocked, and
            // done signals the first arrival.
            using (Server server = new Server(ctx => { Interlocked.Increment(ref count); done.Set(); return Encoding.UTF8.GetBytes("ok"); }))
            {
                new HttpRequest { URL = server.Url }.SendRequestAsync();
                // SendRequestAsync returns without waiting, so the test blocks for up to 10 s
                // until the handler has run.
                Assert.True(done.WaitOne(10000));

                // Each response is closed, so later requests to the server still complete.
                HttpRequest req = new HttpRequest { URL = server.Url, TimeOut = 5000 };
                req.SendRequestAsync(req.CreateRequest());
                req.SendRequestAsync(req.CreateRequest());
                // The expected count of 3 is the send above plus the two sends just made.
                Assert.True(SpinWait.SpinUntil(() => count == 3, 10000));
                Assert.Equal("ok", req.SendRequest());
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("gzip")]
        [InlineData("deflate")]
        public void DownloadFileDecodesGzipAndDeflate(string encoding)
        {
            // The 3000 bytes repeat the pattern 0 to 6, so they compress well and take three
            // 1000-byte buffers once decoded.
            byte[] content = Enumerable.Range(0, 3000).Select(i => (byte)(i % 7)).ToArray();
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true, so ms survives when z is disposed, and that disposal flushes the
            // compressed trailer into ms. With no encoding the write goes to a throwaway
            // MemoryStream and content is served unchanged.
            using (Stream z = encoding == "gzip" ? new GZipStream(ms, CompressionMode.Compress, true)
                : encoding == "deflate" ? new DeflateStream(ms, CompressionMode.Compress, true) : (Stream)new MemoryStream())
            {
                z.Write(content, 0, content.Length);
            }
            using (Server server = Recorder(encoding == null ? content : ms.ToArray(), encoding))
            {
                string file = Path.GetTempFileName();
                // DownloadFile must undo the Content-Encoding the server sent, so the file holds
                // the original 3000 bytes in every case.
                new HttpRequest { URL = server.Url, BufferSize = 1000 }.DownloadFile(file);
                Assert.Equal(content, File.ReadAllBytes(file));
                File.Delete(file);
            }
        }

        [Fact]
        public void UploadFilePutsBytesAndFiles()
        {
            // The cast wraps the values, so byte 256 is 0 again; 2500 bytes fill more than two
            // buffers of 1000.
            byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
            using (Server server = Recorder(Encoding.UTF8.GetBytes("ok")))
            {
                // The file is the whole body, whatever PostData holds.
                HttpRequest req = new HttpRequest { URL = server.Url, Method = "POST", PostData = "a=1", BufferSize = 1000, TimeOut = 5000 };
                // UploadFile returns "" here even though the server answers "ok". It sends PUT
                // although Method is POST.
                Assert.Equal("", req.UploadFile(data));
                Assert.Equal("PUT", method);
                Assert.Equal(data, received);

                string file = Path.GetTempFileName();
                File.WriteAllBytes(file, data.Reverse().ToArray());
                Assert.Equal("", req.UploadFile(file));
                // The file holds the bytes reversed, so it cannot pass by matching what the byte
                // upload left in received.
                Assert.Equal(data.Reverse(), received);
                File.Delete(file);

                // Each upload releases its connection, so later requests to the server still complete.
                Assert.Equal("", new HttpRequest { URL = server.Url, TimeOut = 5000 }.UploadFile(new byte[] { 7 }));
                Assert.Equal(new byte[] { 7 }, received);
                Assert.Equal("ok", new HttpRequest { URL = server.Url, TimeOut = 5000 }.SendRequest());
            }
            // An upload that the server refuses fails.
            using (Server server = new Server(ctx => { ctx.Response.StatusCode = 403; return new byte[0]; }))
            {
                // A 403 answer makes UploadFile throw WebException.
                Assert.Throws<WebException>(() => new HttpRequest { URL = server.Url }.UploadFile(data));
            }
        }
    }
}

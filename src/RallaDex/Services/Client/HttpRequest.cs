/*
 * Wraps HttpWebRequest so that one configured object can send text requests, download files and
 * upload files. The properties hold URL, method, headers, timeout, proxy, encodings and an
 * optional body, and every operation goes through CreateRequest, which builds the request and
 * already writes PostData into it. SendRequest turns the response into a string using
 * ResponseEncoding, and the async variants run the same calls on a pool thread and discard their
 * results. DownloadFile collects the whole body in memory, unpacks gzip or deflate, then writes it
 * to disk. Uploads send raw bytes with PUT. Each response replaces the shared ResponseHeaders
 * collection.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RallaDex.Services.Client
{
    /// <summary>
    /// Http请求类
    /// 提供http协议的GET、POST方式的请求，以及GET方式的文件下载，POST方式的文件上传
    /// 文件下载提供异步方式的下载
    /// </summary>
    public class HttpRequest
    {      
        private string _url;        
        private string _method = "GET";
        /// <summary>
        /// Zero by default, which CreateRequest treats as "not set" and leaves HttpWebRequest's own
        /// default timeout in place.
        /// </summary>
        private int _TimeOut;
        private string _contentType = "";
        private string _userAgent = "";
        private string _postData;
        /// <summary>
        /// Starts as the process default proxy object, and CreateRequest compares against it by
        /// reference to decide whether to assign a proxy at all.
        /// </summary>
        private IWebProxy _webProx = WebRequest.DefaultWebProxy;
        private Encoding _dataEncoding = Encoding.UTF8;
        private Encoding _recEncodeing = Encoding.UTF8;
        /// <summary>
        /// Copied into every request CreateRequest builds and never cleared here, so headers added
        /// once apply to all later requests from this object.
        /// </summary>
        private WebHeaderCollection requestHeaders = new WebHeaderCollection();//请求报头
        /// <summary>
        /// Replaced, not filled, by the last response's collection in SendRequest and getData, so a
        /// reference taken earlier keeps the old headers.
        /// </summary>
        private WebHeaderCollection responseHeaders = new WebHeaderCollection();//响应报头
        /// <summary>
        /// Chunk size in bytes for reading downloads in getData and for writing uploads in
        /// uploadData.
        /// </summary>
        private int bufferSize = 15240;
        #region Http请求属性
        /// <summary>
        /// 请求url地址
        /// </summary>
        public string URL { get { return _url; } set { _url = value; } }
        /// <summary>
        /// 请求方式，值为GET或者POST
        /// </summary>
        public string Method { get { return _method; } set { _method = value; } }
        /// <summary>
        /// Content-Type 标头的值。
        /// </summary>
        public string ContentType { get { return _contentType; } set { _contentType = value; } }
        /// <summary>
        /// User-Agent 标头的值。
        /// </summary>
        public string UserAgent { get { return _userAgent; } set { _userAgent = value; } }
        /// <summary>
        /// 请求的超时值（以毫秒为单位）。
        /// </summary>
        public int TimeOut { get { return _TimeOut; } set { _TimeOut = value; } }
        /// <summary>
        /// POST请求时的值。
        /// </summary>
        public string PostData { get { return _postData; } set { _postData = value; } }
        /// <summary>
        /// 请求时使用的代理信息。
        /// </summary>
        public IWebProxy WebProxy { get { return _webProx; } set { _webProx = value; } }
        /// <summary>
        /// Post数据编码
        /// </summary>
        public Encoding PostDataEncoding { get { return _dataEncoding; } set { _dataEncoding = value; } }
        /// <summary>
        /// 响应的编码
        /// </summary>
        public Encoding ResponseEncoding { get { return _recEncodeing; } set { _recEncodeing = value; } }
        /// <summary>
        /// 请求报头
        /// </summary>
        public WebHeaderCollection RequestHeaders { get { return requestHeaders; } }
        /// <summary>
        /// 响应报头
        /// </summary>
        public WebHeaderCollection ResponseHeaders { get { return responseHeaders; } }
        #endregion


        #region 发送和创建HttpWebRequest
        /// <summary>
        /// 发送http请求到服务端
        /// </summary>
        /// <returns>请求后的返回的字符串</returns>
        public string SendRequest()
        {
            // By the time this returns, any PostData body has already been written to the request
            // stream.
            HttpWebRequest request = this.CreateRequest();
            // Disposing the stream closes the response stream, which lets the connection be
            // reused.
            using (Stream stream = SendRequest(request))
            {
                using (StreamReader sr = new StreamReader(stream,ResponseEncoding))
                {
                    // Decodes the whole body with ResponseEncoding, which is UTF-8 unless changed;
                    // a charset named in the response headers is not consulted.
                    return sr.ReadToEnd();
                }
            }
        }


        /// <summary>
        /// 发送http请求到服务端
        /// </summary>
        /// <param name="request">HttpWebRequest对象</param>
        /// <returns>返回请求的流</returns>
        public Stream SendRequest(HttpWebRequest request)
        {
            // GetResponse throws WebException for error status codes, so those never reach the
            // stream or header steps below.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream s = response.GetResponseStream();
            // Overwrites the shared header collection, so concurrent calls on one instance see
            // whichever response finished last.
            responseHeaders = response.Headers;
            // The caller owns the stream and must close it, or the connection stays held.
            return s;
        }
        /// <summary>
        /// 创建HttpWebRequest
        /// </summary>
        /// <returns>创建完成的HttpWebRequest对象</returns>
        public HttpWebRequest CreateRequest()
        {
            // Checks the backing field, so a null or empty URL fails here with a named parameter
            // before WebRequest.Create sees it.
            if (String.IsNullOrEmpty(_url))
            {
                throw new System.ArgumentNullException("URL", "请求URL不能为空");
            }
            // WebRequest.Create picks a handler by scheme; a non-HTTP URL such as ftp gives a
            // different request type and the cast throws InvalidCastException.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.URL);
            request.Method = this.Method;
            if (!String.IsNullOrEmpty(UserAgent))
            {
                request.UserAgent = UserAgent;
            }
            // Zero or negative means unset; for example TimeOut = 5000 gives a 5 second limit on
            // getting the response.
            if (TimeOut > 0)
            {
                request.Timeout = TimeOut;
            }
            if (!String.IsNullOrEmpty(ContentType))
            {
                request.ContentType = ContentType;
            }
            else
            {
                // Lower-casing makes "POST" and "Post" both get the form content type; other
                // methods with no ContentType send none.
                if (Method.ToLower() == "post")
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                }
            }
            //增加Http请求头信息
            foreach (string key in requestHeaders.Keys)
            {
                // Headers.Add rejects restricted headers such as User-Agent or Content-Type with
                // ArgumentException, which is why those have their own properties above.
                request.Headers.Add(key, requestHeaders[key]);
            }
            //创建代理服务器对象 
            if (WebProxy != System.Net.WebRequest.DefaultWebProxy)
            {
                // Reference comparison: only a proxy object other than the default is assigned, so
                // setting WebProxy to null gives the request no proxy.
                request.Proxy = WebProxy;
            }
            //Post数据
            if (!String.IsNullOrEmpty(PostData))
            {
                // ContentLength must be a byte count, not a character count; "你好" is 2 characters
                // but 6 UTF-8 bytes.
                byte[] bytedata = PostDataEncoding.GetBytes(PostData);
                request.ContentLength = bytedata.Length;
                // Opening the request stream starts sending, so headers and length must all be set
                // above this point; uploadData clears PostData to keep this step from running.
                Stream sendStream = request.GetRequestStream();
                sendStream.Write(bytedata, 0, bytedata.Length);
                sendStream.Close();
            }
            return request;
        }
        #endregion

        #region 异步发送
        /// <summary>
        /// 异步发送请求
        /// </summary>
        public void SendRequestAsync()
        {
            // The delegate's parameterless, string-returning signature binds the SendRequest()
            // overload.
            InvokeMethodSendRequestEventHandle doSendWork = new InvokeMethodSendRequestEventHandle(this.SendRequest);
            // Runs on a thread-pool thread; the completion callback is empty, so the returned
            // string and any exception are not observed by any caller.
            doSendWork.BeginInvoke(new AsyncCallback(OnInvokeSendOperationCompleted), null);
        }

        /// <summary>
        /// Exists only to bind the parameterless SendRequest for BeginInvoke.
        /// </summary>
        private delegate string InvokeMethodSendRequestEventHandle();

        /// <summary>
        /// Receives the completed call and does nothing with it.
        /// </summary>
        private void OnInvokeSendOperationCompleted(IAsyncResult asyncResult)
        {
        }
        /// <summary>
        /// 异步发送请求
        /// </summary>
        /// <param name="request">HttpWebRequest对象</param>
        public void SendRequestAsync(HttpWebRequest request)
        {
            // The signature taking an HttpWebRequest and returning a Stream binds the
            // SendRequest(HttpWebRequest) overload.
            InvokeMethodEventHandle doWork = new InvokeMethodEventHandle(this.SendRequest);
            // The delegate itself is passed as the async state so OnInvokeOperationCompleted can
            // call EndInvoke on it.
            doWork.BeginInvoke(request, new AsyncCallback(OnInvokeOperationCompleted), doWork);
        }

        /// <summary>
        /// Exists only to bind the stream-returning SendRequest overload for BeginInvoke.
        /// </summary>
        private delegate Stream InvokeMethodEventHandle(HttpWebRequest request);

        private void OnInvokeOperationCompleted(IAsyncResult asyncResult)
        {
            // The response stream is closed, so the connection is free for later requests. A failed
            // request has no stream, and its exception reaches no caller.
            try
            {
                ((InvokeMethodEventHandle)asyncResult.AsyncState).EndInvoke(asyncResult).Close();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 下载文件
        /// <summary>
        /// 缓冲大小
        /// </summary>

        public int BufferSize
        {
            // The same value sets the read buffer in getData and the write chunk size in
            // uploadData.
            get { return bufferSize; }
            set { bufferSize = value; }
        }
        /// <summary>
        /// 验证证书
        /// </summary>
        private bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        { return errors == System.Net.Security.SslPolicyErrors.None; }

        /// <summary>
        /// 获取WebRequest
        /// </summary>
        /// <returns>返回WebRequest对象</returns>
        private HttpWebRequest getWebURLFileRequest()
        {
            // Reuses CreateRequest, so URL, headers, timeout, proxy and any PostData apply to
            // downloads too.
            HttpWebRequest request = CreateRequest();
            if (URL.StartsWith("https://",StringComparison.OrdinalIgnoreCase))
            {
                // ServicePointManager's callback is process-wide, so after the first https
                // download every TLS connection in the process uses CheckValidationResult, which
                // accepts a certificate only when there are no policy errors.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
            }
            // Redirects are not followed, so a 3xx reply is not chased to its new location.
            request.AllowAutoRedirect = false;
            // Data written to the request stream is not buffered in memory before sending.
            request.AllowWriteStreamBuffering = false;
            return request;
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="filename">文件下载到本地保存的文件名</param>
        public void DownloadFile(string filename)
        {
            // Stays null until the file is opened, so the finally block closes only a stream that
            // actually exists.
            FileStream fs = null;
            try
            {
                HttpWebRequest request = this.getWebURLFileRequest();
                // The whole body is fetched before the file is created, so a failed request leaves
                // any existing file untouched.
                Byte[] b = this.getData(request);
                // FileMode.Create truncates an existing file of the same name.
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                fs.Write(b, 0, b.Length);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="request">HttpWebRequest对象</param>
        /// <returns>返回值byte[] </returns>
        private byte[] getData(HttpWebRequest request)
        {
            // Sends the request; error status codes surface as WebException from here.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream s = response.GetResponseStream();
            responseHeaders = response.Headers;
            // Holds the raw body, still compressed if the server compressed it.
            MemoryStream memStream = new MemoryStream();
            int size = 0;
            Byte[] buffer = new Byte[bufferSize];
            // Read can return fewer bytes than the buffer holds, so only size bytes are copied;
            // zero means the end of the body.
            while((size = s.Read(buffer,0,buffer.Length)) > 0)
            {
                memStream.Write(buffer,0,size);
            }
            s.Close();
            // HttpWebRequest's AutomaticDecompression defaults to None, so the body arrives as the
            // server encoded it and is unpacked by hand here.
            if(ResponseHeaders[HttpResponseHeader.ContentEncoding] != null)
            {
                size = 0;
                // Rewinds the collected bytes so the decompressor reads from the start.
                memStream.Position = 0;
                // Lower-casing makes "GZIP" match; any other encoding leaves the switch and the
                // raw bytes are returned below.
                switch(ResponseHeaders[HttpResponseHeader.ContentEncoding].ToLower())
                {
                    case "gzip":
                        MemoryStream gzmemStream = new MemoryStream();
                        // Decompressed output is read in 100-byte pieces regardless of BufferSize.
                        buffer = new Byte[100];
                        System.IO.Compression.GZipStream gzs = new System.IO.Compression.GZipStream(memStream, System.IO.Compression.CompressionMode.Decompress);
                        while((size = gzs.Read(buffer,0,buffer.Length)) > 0)
                        {
                            gzmemStream.Write(buffer,0,size);
                        }
                        return gzmemStream.ToArray();
                    case "deflate":
                        MemoryStream dmemStream = new MemoryStream();
                        buffer = new Byte[100];
                        System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(memStream, System.IO.Compression.CompressionMode.Decompress);
                        while((size = ds.Read(buffer,0,buffer.Length)) > 0)
                        {
                            dmemStream.Write(buffer,0,size);
                        }
                        return dmemStream.ToArray();
                }
            }
            response.Close();
            // Uncompressed path: the bytes are returned exactly as received.
            return memStream.ToArray();
        }
        #endregion


        #region 上传文件
        /// <summary>
        /// 从字节数组上传文件到服务端
        /// </summary>
        /// <param name="fileData">从fileName获取的文件的字节数</param>
        /// <returns></returns>
        public string UploadFile(Byte[] fileData)
        {
            // The array is sent as it is, through the same PUT path as the file overload.
            return uploadData(fileData);
        }
        /// <summary>
        /// 从路径中获取需要上传的文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public string UploadFile(string fileName)
        {
            FileStream fs = null;
            BinaryReader r = null;
            try
            {
                // Opens the file for reading only; the finally block closes it whether or not the
                // upload succeeds.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                r = new BinaryReader(fs);
                // Reads the whole file into memory, so the upload body is a single array.
                Byte[] filedata = r.ReadBytes((int)fs.Length);
                // The finally block runs after uploadData returns, so the file stays open for the
                // whole upload.
                return uploadData(filedata);
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="fileData"></param>
        /// <returns></returns>
        private string uploadData(Byte[] fileData)
        {
            // The file is the whole body, so CreateRequest must not write PostData first.
            string postData = PostData;
            WebRequest request;
            try
            {
                // Cleared only for the CreateRequest call, and restored in finally even if
                // CreateRequest throws.
                PostData = null;
                request = CreateRequest();
            }
            finally
            {
                PostData = postData;
            }
            // Sends the credentials of the current security context.
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // Overrides whatever Method held; a content type already set from a POST method stays
            // on the request.
            request.Method = "PUT";
            // Must equal the number of bytes written below, which the loop guarantees by writing
            // the whole array.
            request.ContentLength = fileData.Length;
            int size = 0;
            int len = bufferSize;
            int index = 0;
            Stream upLoad = request.GetRequestStream();
            if (upLoad.CanWrite)
            {
                // index is the number of bytes still to send; for 40000 bytes with the default
                // 15240 the writes are 15240, 15240 and 9520.
                while ((index = fileData.Length - size) > 0)
                {
                    // Shrinks only the last chunk to what remains.
                    if (len > index)
                    {
                        len = index;
                    }
                    upLoad.Write(fileData, size, len);
                    size += len;
                }
                upLoad.Close();
                // Completes the PUT; an error status throws WebException, and the response body is
                // discarded.
                request.GetResponse().Close();
                // An empty string means the upload was accepted.
                return "";
            }
            // Returned only when the request stream cannot be written to; nothing is sent in that
            // case.
            return "服务器无写入权限";
        }
        #endregion
    }
}

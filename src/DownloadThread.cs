/*
 * Downloads one URL into a local file and resumes from whatever that file already holds. The
 * constructor only stores the path and URL. Run does all the work: it opens or creates the file,
 * sends a first request to learn the server's length and compares it with the local length, then
 * sends a second request for the remaining bytes and appends them. The status fields (hasStarted,
 * progress, complete, hasError, errorCode, threadException) are written during Run and exposed for
 * polling by other code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

public class DownloadThread
{
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(DownloadThread));
    /// <summary>
    /// Holds the exception caught by Run; stays null when no exception was thrown.
    /// </summary>
    public Exception threadException = null;
    /// <summary>
    /// Stays NONE on success and on the equal-length early exit; every failure path sets it before
    /// complete becomes true.
    /// </summary>
    public UpdateChecker.DownloadErrorCode errorCode = UpdateChecker.DownloadErrorCode.NONE;

	private string _filePath;
	private string _url;
	/// <summary>
	/// 下载是否完成
	/// </summary>
	private bool _complete;
	/// <summary>
	/// 下载进度
	/// </summary>
	private float _progress;
	/// <summary>
	/// 线程是否已启动
	/// </summary>
	private bool _hasStarted;
	/// <summary>
	/// 是否正在下载时发生了异常
	/// </summary>
	private bool _hasError;

	public string filePath
	{
		get { return _filePath; }
	}

	public string url
	{
		get { return _url; }
	}

	public bool complete
	{
		get { return _complete; }
	}

	public float progress
	{
		get { return _progress; }
	}

	public bool hasStarted
	{
		get { return _hasStarted; }
	}

	public bool hasError
	{
		get { return _hasError; }
	}

	/// <summary>
	/// 构造方法
	/// </summary>
	/// <param name="tempFilePath"></param>
	/// <param name="tempUrl"></param>
	public DownloadThread (string tempFilePath, string tempUrl)
	{
		_filePath = tempFilePath;
		_url = tempUrl;
		_complete = false;
		_hasStarted = false;
		_hasError = false;
	}

    public void Run()
    {
        _hasStarted = true;
        long oldLength = 0;
        long newLength = 0;

        System.IO.FileStream fs;
        if (System.IO.File.Exists(_filePath))
        {
            // OpenWrite starts at position 0, so the Seek below by the full length moves the
            // position to the end; new bytes are appended there rather than overwriting.
            fs = System.IO.File.OpenWrite(_filePath);
            oldLength = fs.Length;
            fs.Seek(oldLength, System.IO.SeekOrigin.Current);
            // newLength starts at the bytes already on disk and counts up as chunks are written;
            // for a new file it stays 0.
            newLength = fs.Length;
            log.Debug("文件初始已下载的大小 = " + newLength);
        }
        else
        {
            fs = new System.IO.FileStream(_filePath, System.IO.FileMode.Create);
            oldLength = 0;
        }

        System.IO.Stream ns = null;
        System.Net.HttpWebResponse response = null;
        long totalLenth = 0;
        try
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            System.Net.Cache.HttpRequestCachePolicy noCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            request.Timeout = 60000;
            request.CachePolicy = noCachePolicy;
            log.Debug("headers = " + request.Headers.ToString());
            log.Debug("start time ="+DateTime.Now);
            response = (System.Net.HttpWebResponse)request.GetResponse();//总长度
            // ContentLength is -1 when the server sends no length, so even an empty local file
            // then satisfies the next check.
            totalLenth = response.ContentLength;
            log.Debug("get response time ="+DateTime.Now);
            log.Debug("response.ContentLength = " + response.ContentLength);
            log.Debug("response.ContentType = " + response.ContentType);
            log.Debug("request headers = " + request.Headers.ToString()+ ";response headers = " + response.Headers.ToString());
            // The first response is used only for its length; an early return still reaches the
            // finally block, which closes the file and the response and sets complete.
            if (oldLength > totalLenth)
            {//说明本地文件大于服务器文件，服务器已更新版本
                _progress = 1;
                _complete = true;
                errorCode = UpdateChecker.DownloadErrorCode.NOTMATCH;
                _hasError = true;
                log.Error("发生错误：初始文件长度已大于服务器文件的长度！");
                return;
            }

            // Equal lengths count as finished without any download, and errorCode stays NONE.
            if (oldLength == totalLenth)
            {
                _progress = 1;
                _complete = true;
                log.Warn("初始文件长度已与服务器文件的长度相等！但这仍可能是个错误文件！！");
                return;
            }
            // Example: 300 bytes on disk and 1200 on the server give 0.25.
            _progress = (float)((double)oldLength / (double)totalLenth);//当前进度
            log.Debug("初始文件下载进度 =" + progress);

            //开始请求需要的片段
            response.Close();
            request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Timeout = 60000;
            request.CachePolicy = noCachePolicy;

            if (oldLength > 0)
            {
                // Requests bytes from oldLength to the end, so the stream continues exactly where
                // the local file stops.
                request.AddRange((int)oldLength);
            }

            response = (System.Net.HttpWebResponse)request.GetResponse();

            ns = response.GetResponseStream();
            byte[] nbytes = new byte[1024];
            int n = 0;
            // Reads in 1 KB chunks until Read returns 0 and recomputes progress after each write;
            // continuing the example, 900 more bytes bring newLength to 1200 and progress to 1.
            n = ns.Read(nbytes, 0, 1024);
            while (n > 0)
            {
                fs.Write(nbytes, 0, n);
                newLength += n;
                _progress = (float)((double)newLength / (double)totalLenth);
                n = ns.Read(nbytes, 0, 1024);
            }

            // After the stream ends, progress must equal exactly 1, that is, the file length must
            // equal the server length. Any shortfall or excess marks the file as not matching.
            if (_progress < 1)
            {
                errorCode = UpdateChecker.DownloadErrorCode.NOTMATCH;
                _hasError = true;
                log.Error("下载错误：文件下载流已经读完数据，但是下载的文件长度小于服务器，这可能是由于本地网络突然中断导致！！");
            }
            else if (_progress > 1)
            {
                errorCode = UpdateChecker.DownloadErrorCode.NOTMATCH;
                _hasError = true;
                log.Error("下载错误：文件下载流已经读完数据，但是下载的文件长度大于服务器，这已经是个错误文件！！");
            }

            log.Debug("Loading complete! & response.StatusCode = " + (int)response.StatusCode + " & progress = " + _progress);
        }
        catch (System.Net.WebException webEx)
        {
            threadException = webEx;
            errorCode = UpdateChecker.DownloadErrorCode.WebException;
            _hasError = true;
            log.Error(webEx.ToString());
            log.Error("webEx.Status = " + webEx.Status);
            // Only a protocol error carries an HTTP response, so the cast to read the status code
            // is limited to that case.
            if (webEx.Status == System.Net.WebExceptionStatus.ProtocolError) {
            log.Error("response.StatusCode = " + ((System.Net.HttpWebResponse)webEx.Response).StatusCode);
            log.Error("response.StatusDescription = " + ((System.Net.HttpWebResponse)webEx.Response).StatusDescription);
            }
        }
        catch (System.IO.IOException ioEx)
        {
            threadException = ioEx;
            errorCode = UpdateChecker.DownloadErrorCode.IOException;
            _hasError = true;
            log.Error(ioEx.ToString());
        }
        catch (Exception ex)
        {
            threadException = ex;
            errorCode = UpdateChecker.DownloadErrorCode.SystemException;
            _hasError = true;
            log.Error(ex.ToString());
        }
        finally
        {
            // Runs on every path, including the early returns and the catches, so complete always
            // ends up true; callers must read hasError and errorCode to tell success from failure.
            if (fs != null)
                fs.Close();
            if (ns != null)
                ns.Close();
            if (response != null)
                response.Close();
            _complete = true;
        }
    }
}

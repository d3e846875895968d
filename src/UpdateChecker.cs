/*
 * Checks a remote asset list and downloads any changed asset bundles into the persistent data
 * folder, then raises UpdateOverEvent when it finishes without errors. PrepareInit reads the
 * network type and starts MainCheckLogic. That coroutine runs CheckNewVersion, which fetches
 * MainSet.xml and fills newAssetList, then hands off to MainDownLoad. MainDownLoad runs
 * DownLoadAssetbundles, which downloads each asset on a background DownloadThread and verifies it
 * by MD5. Update watches the progress of the current transfer and stops it if it stalls. Prompts
 * use a single tip window whose Yes/No buttons call back by method name through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.IO;
using System;
using System.Net;

using Assets.Script.Lib.Log;
using Thread = System.Threading.Thread;

/// <summary>
/// update 控制
/// </summary>
public class UpdateChecker : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake. The property's setter discards any value given to it, so Awake is the
    /// only place that sets the instance.
    /// </summary>
    private static UpdateChecker _instance;
    public static UpdateChecker instance
    {
        get
        {
            return _instance;
        }
        set
        {
        }
    }

    /// <summary>
    /// Built from the integer code the Android SDK reports (0, 1, 2, 3) in CheckNetwork. Any other
    /// code maps to Unknown.
    /// </summary>
    public enum NetworkState{
        Unknown = -1,
        NONE,                //空状态
        WIFI,
        G2,
        G3,
    }

    /// <summary>
    /// Steps run in the order listed. Update uses CheckAsset and DownloadAsset to decide which
    /// transfer to watch, and GetTotalProgress reads the state.
    /// </summary>
    public enum UpdateState {
        BeforeInit,
        INIT,
        CheckAsset,
        CheckAssetOver,
        DownloadAsset,
        DownloadAssetOver,
        OVER,
    };

    /// <summary>
    /// Set from the WWW error text, from exceptions caught while handling MainSet.xml, or from
    /// DownloadThread.errorCode. UpdateOVerHandle turns it into the error message shown to the
    /// player.
    /// </summary>
    public enum DownloadErrorCode { 
        NONE = -1,
        Unknown,
        CannotConnect,
        NOTMATCH,                //返回状态非200 OK---表示可能服务器版本已变！
        OverTime,
        IOException,
        DiskFull,               //磁盘满了
        WebException,           //不常见的意外
        SystemException,        //不常见的意外
    }

    public delegate void UpdateOver();
    /// <summary>
    /// Raised only from UpdateOVerHandle, and only when neither the MainSet step nor the asset step
    /// recorded an error.
    /// </summary>
    public event UpdateOver UpdateOverEvent;           //更新结束委托

    /// <summary>
    /// Public, so other code can read the current step. It is reset to BeforeInit on every
    /// PrepareInit.
    /// </summary>
    public UpdateState _updateState;

    private string serverMainSetURL = "http://203.0.113.10:8080/ANDROID/Version_2/MainSet.xml";

    /// <summary>
    /// Yes/No prompt panel. ShowNetStateWin looks up its children by name, so they must exist under
    /// this transform.
    /// </summary>
    public Transform tipWindow;
    /// <summary>
    /// Shown by UpdateOVerHandle when any error is recorded. It has no retry path; its label tells
    /// the player to restart.
    /// </summary>
    public Transform errorWindow;

    public bool isFirstOpen;

    //************为获取更新总进度定义的
    public bool movingAssets;
    /// <summary>
    /// Reset in PrepareInit and MainCheckLogic. It becomes true only when CheckNewVersion queued at
    /// least one asset, and GetTotalProgress reports 0 while it is false.
    /// </summary>
    public bool newVersion;             //初始化时检测到有资源更新则为true
    public bool downloadingNewVersion;
    private bool downloadMainSetError;
    private bool downloadAssetError;
    //***************

    public static Assets.Script.Lib.Log.Logger log = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(UpdateChecker));

    public NetworkState netState = NetworkState.Unknown;

    DownloadErrorCode downloadErrorCode = DownloadErrorCode.NONE;

    private bool init;
    private WWW mainWWW;                            //主线程
    /// <summary>
    /// Holds NewAsset entries queued by CheckNewVersion and consumed in index order by
    /// DownLoadAssetbundles. It is cleared on each PrepareInit so a retry starts from an empty
    /// queue.
    /// </summary>
    private ArrayList newAssetList = new ArrayList();
    public int downTotalCount;                      //总共需要下载的数量
    /// <summary>
    /// Set to -1 while MainSet.xml is fetched, then to the list index of the asset being
    /// downloaded.
    /// </summary>
    public int downingIndex;                        //当前的下载项
    public int downingProgress;                     //当前下载项的进度
    /// <summary>
    /// Index last seen by the Update watchdog. PrepareInit sets it to -2, which never equals a real
    /// downingIndex (-1 or above), so the first watched frame always restarts the stall timer.
    /// </summary>
    private int oldDowningIndex=-1;                 //用于排查线程是否死
    private int oldDowningProgress;                 //用于排查线程是否死
    /// <summary>
    /// Seconds with no change in progress before a transfer is treated as stalled. For example, if
    /// progress sits at 37 from time 100 s onward, the retry prompt appears on the first frame
    /// after 120 s.
    /// </summary>
    private float deadTime=20f;                     //判定假死亡的时间(下载进度没有变为标准)
    private float downStartTime;                    //开始计时时间
    /// <summary>
    /// Once true, the watchdog stops sampling until PrepareInit clears it on retry.
    /// </summary>
    private bool WWWDead=false;                     //正在下载的文件超时，已经退出自动重试函数
    private DownloadThread tempThread=null;         //下载线程
    /// <summary>
    /// Background thread running tempThread.Run. OnApplicationQuit and the stall handler abort it.
    /// </summary>
    private Thread downLoadThread;                //上面线程的包装线程

    /// <summary>
    /// Method names that YesEvent and NOEvent pass to SendMessage. After use they are set to the
    /// text "null" so a second click does nothing until the next prompt.
    /// </summary>
    private string yesCallback=string.Empty;                 //主窗口回调函数
    private string noCallback=string.Empty;                  //主窗口回调函数
    private string firstOpenFlag = "isFirstOpen";            //是否是第一次开机标志

    /// <summary>
    /// Set when a downloaded file fails its MD5 check and the same index is fetched again. Because
    /// downingIndex does not change in that case, this flag is what makes Update restart the stall
    /// timer.
    /// </summary>
    private bool overDownload=false;                //下载一个文件结束，下载同一个文件需要重置为false

    private UILabel yesText;
    private UILabel noText;
    private UILabel textLabel;                      //提示面板上的文字
    private bool windowInit = false;

    /// <summary>
    /// Publishes the instance and routes Unity log messages to HandleLog before Start runs.
    /// </summary>
    void Awake()
    {
        _instance = this;
        Application.RegisterLogCallback(HandleLog);

        //启动日志
        LoggerView.GetInstance().DeleteFile();
        log.Debug("启动日志");
        Debug.Log("到达到第二个场景！！！！！！！！！！！");
    }

    /// <summary>
    /// PrepareInit is delayed by 0.1 s rather than called directly. On Android the SDK network
    /// query is also made here, before the check in CheckNetwork.
    /// </summary>
    void Start () {
        //开启SDK获取网络类型
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidElvolioSDK.Instance.CallAndroidNetwork();                //获取网络状态
        }

        Invoke("PrepareInit", 0.1f);
    }

    /// <summary>
    /// Stall watchdog. It runs only after Init and only while MainSet.xml or an asset is being
    /// transferred.
    /// </summary>
    void Update () {

        if (init)
        {
            if (_updateState==UpdateState.DownloadAsset || _updateState==UpdateState.CheckAsset)
            {
                if (WWWDead == false)
                {
                    downingProgress = _updateState == UpdateState.CheckAsset ? (int)(mainWWW.progress * 100) : (int)((tempThread == null) ? 0 : tempThread.progress * 100);

                    // A new file index, or a re-download of the same index, restarts the timer
                    // from the current progress.
                    if (oldDowningIndex != downingIndex || overDownload == true)     //overDownload为TRUE为下载一个文件结束，并且没有发生过文件被修改(触发了重新下载)
                    {
                        oldDowningIndex = downingIndex;
                        oldDowningProgress = downingProgress;
                        downStartTime = Time.time;       //如果这一帧进度变化，如果超过制定时间，也没有增加任何进度(那就有可能是死掉了)
                        overDownload = false;
                    }
                    //如果当前的时间大于开始的时间加上规定的时间，则认为线程可能死掉了(或者网络比较差...)
                    else if (Time.time > (downStartTime + deadTime))
                    {

                        // Past the deadline with no progress change, the transfer is treated as
                        // stalled. Otherwise the timer restarts from the newer progress value in
                        // the else branch.
                        if (downingProgress == oldDowningProgress)
                        {
                            //可能线程死掉了
                            //如果正在下载资源文件
                            if (UpdateState.DownloadAsset == _updateState)
                            {
                                // Both the outer and inner coroutines are stopped and the thread
                                // is aborted. This keeps a stalled download from finishing later
                                // and moving files after the retry has started.
                                StopCoroutine("MainDownLoad");
                                StopCoroutine("DownLoadAssetbundles");
                                KillThread(downLoadThread);
                                tempThread = null;
                            }
                            else
                            {
                                //正在下载主文档MainSet
                                StopCoroutine("MainCheckLogic");
                                StopCoroutine("CheckNewVersion");
                                mainWWW = null;
                            }

                            WWWDead = true;

                            // Yes calls PrepareInit, which resets all state and starts the whole
                            // check again. No calls QuiteGame.
                            ShowNetStateWin("网络异常，是否重试？", "PrepareInit", "QuiteGame");
                        }
                        else
                        {
                            downStartTime = Time.time;
                            oldDowningProgress = downingProgress;
                        }
                    }

                }
            }
        }
    }

    //安卓下返回键退出就到这儿
    void OnApplicationQuit()
    {
        //需要关闭线程！
        log.Debug("OnApplicationQuit");
        if (downLoadThread != null && downLoadThread.IsAlive)
        {
            log.Debug("On Quit downLoadThread's IsAlive = " + downLoadThread.IsAlive + " ;dThread complete = " + tempThread.complete + " ;download progress = " + tempThread.progress);
            downLoadThread.Abort();//释放后台线程 
            downLoadThread = null;
        }
    }

    //初始化前准备
    private void PrepareInit()
    {
        WWWDead = false;

        //每次检测网络都要初始化一个变量
        newAssetList.Clear();
        downloadErrorCode = DownloadErrorCode.NONE;

        downloadingNewVersion = false;
        downloadMainSetError = false;
        downloadAssetError = false;
        oldDowningIndex = -2;
        newVersion = false;
        init = false;

        _updateState = UpdateState.BeforeInit;

        netState = CheckNetwork();
        log.Debug("网络状态是 " + netState);
        if (netState == NetworkState.G2 || netState == NetworkState.G3 || netState == NetworkState.WIFI)
        {
            Init(serverMainSetURL);
        }
        else
        {
            ShowNetStateWin("网络异常，是否重试？", "PrepareInit", "QuiteGame");
        }
    }

    /// <summary>
    /// 获取网络类型
    /// </summary>
    /// <returns></returns>
    private NetworkState CheckNetwork()
    {
        AndroidElvolioSDK.Instance.CallAndroidNetwork();
        int networkState = AndroidElvolioSDK.networkState;            //网络状态
        switch (networkState)
        {
            case 0:
                log.Error("无网络连接！");
                return NetworkState.NONE;
            case 1:
                return NetworkState.WIFI;
            case 2:
                return NetworkState.G2;
            case 3:
                return NetworkState.G3;
            default:
                log.Error("未知的网络！");
                return NetworkState.Unknown;
        }
    }

    //初始化
    private void Init(string _url)
    {
        log.Debug(Application.persistentDataPath);

        log.Debug("mainSet.xml url =" + _url);
        serverMainSetURL = _url;

        _updateState = UpdateState.INIT;
        init = true;
        StartCoroutine("MainCheckLogic");
    }

    //主检测逻辑
    private IEnumerator MainCheckLogic()
    {
        //重置是否需要玩家移动文件的标识位
        isFirstOpen = false;
        movingAssets = false;
        newVersion = false;
        downloadingNewVersion = false;
        //检查是否有资源更新
        _updateState = UpdateState.CheckAsset;
        yield return StartCoroutine("CheckNewVersion");
        _updateState = UpdateState.CheckAssetOver;           //新文件对比完毕(有更新内容或者没有更新内容时会赋值此值)

        if(newAssetList.Count > 0){
            newVersion = true;
            PrepareMainDownLoad();
        }else{
            //没有需要更新的内容
            UpdateOVerHandle();
        }
    }

    //当网络状态为wifi时允许直接进行下载
    private void PrepareMainDownLoad()
    {
        switch (netState)
        {
            case NetworkState.WIFI:
                _MainDownLoad();
                break;
            case NetworkState.G2:
            case NetworkState.G3:
                //需做出储存前的用户选择提示
                ShowNetStateWin("网络环境非WiFi，是否下载？", "_MainDownLoad", "QuiteGame");
                break;
            case NetworkState.NONE:
                //提示当前无网络
                ShowNetStateWin("无可用网络连接，是否重试？", "PrepareInit", "QuiteGame");
                break;
            case NetworkState.Unknown:
                //错误处理
                ShowNetStateWin("网络异常，是否重试？", "PrepareInit", "QuiteGame");
                break;
        }
    }
    //需要这么一个包装函数，因为这里如果传入Invoke("_MainDownLoad,0.01")，出现奇怪问题...
    private void _MainDownLoad()
    {
        StartCoroutine("MainDownLoad");
    }

    //主下载线程
    private IEnumerator MainDownLoad()
    {
        if (newAssetList.Count <= 0)
        {
            UpdateOVerHandle();
            yield break;
        }

        _updateState = UpdateState.DownloadAsset;        //正在下载新的资源文件 

        downloadingNewVersion = true;
        downTotalCount = newAssetList.Count;

        yield return StartCoroutine("DownLoadAssetbundles");

        downloadingNewVersion = false;

        _updateState = UpdateState.DownloadAssetOver;
        mainWWW = null;
        System.GC.Collect();

        if (downloadAssetError)
        {
            log.Error("download over,but errors has happened! errorcode = " + downloadErrorCode);
        }

        UpdateOVerHandle();
    }

    /// <summary>
    /// 处理返回状态
    /// </summary>
    private void UpdateOVerHandle()
    {
        //存在错误
        if (downloadAssetError || downloadMainSetError)
        {
            string downloadErrorInfo = string.Empty;
            log.Error("downloadMainSetError = " + downloadMainSetError + "; downloadAssetError = " + downloadAssetError +
                " ; errorcode = " + downloadErrorCode);
            switch (downloadErrorCode)
            {
                case DownloadErrorCode.NONE:
                    downloadErrorInfo = string.Empty;
                    break;
                case DownloadErrorCode.CannotConnect:
                    downloadErrorInfo = "无法连接到服务器\n";
                    break;
                case DownloadErrorCode.IOException:
                    downloadErrorInfo = "读写文件异常\n";
                    break;
                case DownloadErrorCode.OverTime:
                    downloadErrorInfo = "连接超时\n";
                    break;
                case DownloadErrorCode.NOTMATCH:
                    downloadErrorInfo = "下载的文件不匹配\n";
                    break;
                case DownloadErrorCode.Unknown:
                    downloadErrorInfo = string.Empty;
                    break;
                case DownloadErrorCode.DiskFull:
                    downloadErrorInfo = "存储空间不足\n";
                    break;
                case DownloadErrorCode.SystemException:
                    downloadErrorInfo = "系统发生异常\n";
                    break;
                case DownloadErrorCode.WebException:
                    downloadErrorInfo = "网络访问异常\n";
                    break;
                default:
                    downloadErrorInfo = string.Empty;
                    break;
            }
            errorWindow.FindChild("ChooseTipPanel_Label").GetComponent<UILabel>().text = downloadErrorInfo + "更新发生错误，请重新启动游戏";
            errorWindow.gameObject.SetActive(true);
            errorWindow.localPosition = new Vector3(0, 0, -20);
            //退出
            return;
        }

        _updateState = UpdateState.OVER;
        if (UpdateOverEvent!=null)
        {
            UpdateOverEvent();
        }
    }


    //退出游戏
    private void QuiteGame()
    {
        Application.Quit();
    }

    // 返回更新总体进度
    public int GetTotalProgress() {

        int ret = 0;
  
        switch(_updateState) {
            case UpdateState.BeforeInit:
            case UpdateState.INIT:
            case UpdateState.CheckAsset:
                ret = 0;
                break;
            case UpdateState.DownloadAsset:
                if (newVersion)
                    ret = (int)((((float)downingIndex) + (mainWWW != null ? mainWWW.progress : 1.0f))/ newAssetList.Count * 100);
                else
                    ret = 0;
                break;
            case UpdateState.OVER:
                if (newVersion)
                    ret = (int)((((float)downingIndex) + (mainWWW != null ? mainWWW.progress : 1.0f)) / newAssetList.Count * 100);
                else
                    ret = 0;
                break;
        }
        
        return ret;
    }

    /// <summary>
    /// 过程是否抛出异常
    /// </summary>
    /// <returns></returns>
    public bool GetDownloadResult()
    {
        return downloadAssetError || downloadMainSetError;
    }

    // 对比Bundle版本,遍历新的文件
    private IEnumerator CheckNewVersion()
    {
        //获取主Document的路径
        string mainSetPath = GetMainSetXMLPath();

        Hashtable header=new Hashtable();
        header.Add("Cache-Control", "no-cache");

        mainWWW = new WWW(serverMainSetURL,null,header);
        // A value of -1 marks the MainSet fetch, so later indexes 0 and up count as new for the
        // watchdog.
        downingIndex = -1;
        yield return mainWWW;

        if (mainWWW.error != null)
        {
            downloadMainSetError = true;
            // The error text is matched exactly. Any other WWW error becomes Unknown.
            if (mainWWW.error == "couldn't connect to host")
            {
                downloadErrorCode = DownloadErrorCode.CannotConnect;
            }
            else
            {
                downloadErrorCode = DownloadErrorCode.Unknown;
            }
            {
                log.Error("mainWWW download MainSet.xml has an error: " + mainWWW.error);
            }

            yield break;
        }

        try
        {
            log.Debug("mainWWW.text =" + mainWWW.text);
            File.WriteAllText(mainSetPath, mainWWW.text);
            // Cleared before parsing. GetTotalProgress relies on this to use 1.0 for the WWW term
            // during downloads.
            mainWWW = null;

            XmlDocument newxmlDoc = new XmlDocument();
            log.Debug("load MainSet.xml begin!");
            newxmlDoc.Load(mainSetPath);
            log.Debug("load MainSet.xml over!");

            XmlNodeList nodeList = newxmlDoc.SelectSingleNode("mainXML").ChildNodes;

            MD5 md5Hash = MD5.Create();
            foreach (XmlNode node in nodeList)
            {
                bool isnew = true;
                // A child that is not an element, such as an XML comment, makes this cast throw.
                // The catch then records IOException and stops the scan.
                XmlElement xe = (XmlElement)node;

                string assetName = xe.GetAttribute("name");
                string assetVersion = xe.GetAttribute("version");

                // Each name is used in four file paths, and all four must resolve inside
                // AssetBundles. A name such as "../x" is skipped and never queued.
                if (!IsInAssetFolder(GetAssetPath(assetName)) || !IsInAssetFolder(GetVersionFilePath(assetName))
                    || !IsInAssetFolder(GetTempAssetPath(assetName)) || !IsInAssetFolder(GetTempVersionFilePath(assetName)))
                {
                    log.Error("资源名称无效，已忽略：" + assetName);
                    continue;
                }

                string MD5_Code = xe.GetAttribute("MD5");

                string oldAssetVersionPath = GetVersionFilePath(assetName);
                string oldAssetPath = GetAssetPath(assetName);


                if (File.Exists(oldAssetVersionPath))
                {
                    string oldContent = File.ReadAllText(oldAssetVersionPath);
                    if (oldContent == assetVersion)
                    {
                        if (File.Exists(oldAssetPath))
                        {
                            #region MD5比较
                            Stream stream = File.Open(oldAssetPath, FileMode.Open, FileAccess.Read);
                            string hash = GetMd5Hash(md5Hash, stream);
                            if (stream != null)
                            {
                                stream.Close();
                            }
                            if (CompareMD5(MD5_Code, hash))
                            {
                                isnew = false;
                                log.Debug(assetName + " 本地资源MD5值与服务器相同！");
                            }
                            else
                            {
                                log.Debug(assetName + " 本地资源MD5值与服务器不相同？？？");
                            }
                            #endregion
                        }
                    }
                }

                if (isnew)
                {
                    // Stale copies are deleted up front because the later File.Move into these
                    // paths fails if the destination already exists.
                    if (File.Exists(oldAssetVersionPath)) {
                        File.Delete(oldAssetVersionPath);
                    }
                    if (File.Exists(oldAssetPath)) {
                        File.Delete(oldAssetPath);
                    }

                    string assetURL = xe.GetAttribute("url");
                    NewAsset temp = new NewAsset(assetName, assetVersion, assetURL, MD5_Code);
                    newAssetList.Add(temp);
                }
            }
            md5Hash = null;
        }
        catch (Exception e)
        {
            downloadMainSetError = true;
            downloadErrorCode = DownloadErrorCode.IOException;
            // Disk-full is detected only by this text appearing in the exception.
            if (e.ToString().Contains("Disk full"))
            {
                downloadErrorCode = DownloadErrorCode.DiskFull;
            }
            log.Error("write mainset.xml from mainWWW.byte to localPath has a error: " + e);
        }
    }

    //比较版本
    private bool CompareVersion(string newxml, string oldxml)
    {

        XmlDocument document = new XmlDocument();   //新版本的  
        XmlDocument old = new XmlDocument();        //旧版本的  
        document.Load(newxml);          //要更新的节点  
        old.Load(oldxml);               //我们的电脑里面的当前版本的节点  

        XmlElement updatedElement = (XmlElement)document.SelectSingleNode("mainXML");
        XmlElement oldElement = (XmlElement)old.SelectSingleNode("mainXML");
        //比较两个节点的版本号属性
        //如果这个属性的值相同，则不需要更新，反之需要更新  
        if (updatedElement.GetAttribute("version") != oldElement.GetAttribute("version"))
        {
            //需要更新  
            return true;
        }
        else
        {
            return false;
        }
    }

    //下载线程
    private IEnumerator DownLoadAssetbundles()
    {
        downloadAssetError = false;
        overDownload = false;
        if (newAssetList.Count < 1)
        {
            yield break;
        }

        MD5 md5Hash = MD5.Create();
        //下载多个资源
        for (int i = 0; i < newAssetList.Count; i++)
        {
            downingIndex = i;
            NewAsset temp = (NewAsset)newAssetList[i];

            log.Warn("下载地址为：" + temp.url);
            //下载.temp文件

            bool isMacth = false;
            string tempVersionPath = GetTempVersionFilePath(temp.assetName);
            string tempAssetPath = GetTempAssetPath(temp.assetName);

            if (File.Exists(tempVersionPath))
            {
                string oldContent = File.ReadAllText(tempVersionPath);
                if (oldContent == temp.version)
                {
                    isMacth = true;
                }
            }

            //重写新版本号
            if (!isMacth)
            {
                if (File.Exists(tempAssetPath))
                {
                    File.Delete(tempAssetPath);
                }
                //如果之前已经有临时下载文件的话，删除临时文件，并重写version，缓存机制
                File.WriteAllText(tempVersionPath, temp.version, Encoding.UTF8);     //写版本
            }

            // The thread writes into the temp asset path. The final path is filled only by the
            // File.Move after the MD5 check.
            tempThread = new DownloadThread(tempAssetPath, temp.url);

            downLoadThread = new Thread(new System.Threading.ThreadStart(tempThread.Run));
            downLoadThread.Start();
            float tempTime=Time.realtimeSinceStartup;
            log.Warn("start time = " + tempTime);
            // The coroutine yields one frame at a time until the thread reports complete, so the
            // main thread is never blocked.
            while (!tempThread.complete)
            {
                yield return null;
            }

            //一个文件下载完成时，发现MD5值不符合(文件被误修)，所以将下载同一个文件的话有可能导致：已经下载结束了，但是重新下载时发现时间时间小
            if (overDownload)
            {
                overDownload = false;
            }
            log.Warn("over time = " + Time.realtimeSinceStartup);
            log.Warn("total time = " + (Time.realtimeSinceStartup - tempTime));

            if (tempThread.hasError)
            {
                //如果下载的是MD5文件，可能和配置表不一致
                if (tempThread.errorCode != DownloadErrorCode.NOTMATCH)
                {
                    downloadAssetError = true;
                    downloadErrorCode = tempThread.errorCode;
                    switch (tempThread.errorCode)
                    {
                        case DownloadErrorCode.WebException:
                            //处理特定异常
                            break;
                        case DownloadErrorCode.SystemException:
                            //处理特定异常
                            break;
                        case DownloadErrorCode.IOException:
                            if (tempThread.threadException.Message.ToString().Contains("Disk full"))
                            {
                                downloadErrorCode = DownloadErrorCode.DiskFull;
                            }
                            break;
                    }
                    // Leaves the for loop, not just the switch, so no further assets are
                    // downloaded.
                    break;
                }
                else
                {
                    log.Error("下载的文件长度与服务器文件长度不一致！！将比较MD5值，决定是否重新下载!!");
                }
            }

            bool MD5Macth = false;

            // Opening the file throws if no temp file exists. The thrown exception ends the
            // coroutine.
            Stream stream = File.Open(tempAssetPath, FileMode.Open, FileAccess.Read);

            string hash = GetMd5Hash(md5Hash, stream);        //Stream方式

            //清理内存资源
            if (stream != null)
            {
                stream.Close();
            }

            if (CompareMD5(temp.MD5_Value, hash))
            {
                MD5Macth = true;
                log.Debug("下载的资源MD5值与配置表中的值相同，AssetPath = " + tempAssetPath);
            }
            else
            {
                MD5Macth = false;
                log.Error("下载的资源MD5值与配置表中的值不同，AssetPath = " + tempAssetPath + " ; 将重新下载一份!");
                File.Delete(tempAssetPath);
                // i-- cancels the loop's increment, so the same asset is fetched again. The temp
                // version file still matches, so the next pass keeps it and only re-downloads the
                // asset.
                i--;
                overDownload = true;
                continue;
            }


            // The temp files are moved to their final names only after the hash matches. A partial
            // or corrupt file therefore never replaces a final asset.
            File.Move(tempAssetPath, GetAssetPath(temp.assetName));
            File.Move(tempVersionPath, GetVersionFilePath(temp.assetName));
        }

        md5Hash = null;
        tempThread = null;
        downLoadThread = null;
    }

    //检查是否是第一次开机
    private bool CheckFirstOpen()
    {
        if (PlayerPrefs.HasKey(firstOpenFlag))
        {
            //启动过
            return false;
        }
        else
        {
            //第一次启动游戏
            PlayerPrefs.SetInt(firstOpenFlag, 1);
            return true;
        }
    }

    //获取mainSetXML存储文件夹
    private string GetMainSetXMLPath()
    {
        if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "AssetBundles")))
        {
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "AssetBundles"));
        }
        return Path.Combine(Application.persistentDataPath, "AssetBundles/MainSet.xml");
    }

    //获取文件存储文件夹
    private string GetAssetPath(String _assetName)
    {
        log.Debug("文件保存路径：" + Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + ".unity3d"));

        return Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + ".unity3d");
    }

    //获取文件存储文件夹版本路径
    private string GetVersionFilePath(String _assetName)
    {
        return Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + "_version.txt");
    }

    //获取文件存储下载临时文件夹
    private string GetTempAssetPath(String _assetName)
    {
        log.Debug("文件保存路径：" + Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + ".temp"));

        return Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + ".temp");
    }

    //获取文件存储文件夹版本临时路径
    private string GetTempVersionFilePath(String _assetName)
    {
        return Path.Combine(Application.persistentDataPath, "AssetBundles/" + _assetName + "_version.temp");
    }

    //路径是否位于AssetBundles文件夹内
    private bool IsInAssetFolder(string _path)
    {
        string root = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "AssetBundles"))
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(_path).StartsWith(root, StringComparison.Ordinal);
    }

    //打印捕获的异常
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            log.Debug("产生异常:" + logString + "   堆栈信息:" + stackTrace);
        }
    }

    //显示网络提示窗口
    private void ShowNetStateWin(string strInfo, string yesCallBackFunction, string noCallBackFunction, string yesButton = "是", string noButton = "否")
    {
        if (tipWindow == null)
        {
            log.Error("未初始化网络提示面板！");
            return;
        }

        if (!windowInit)
        {
            tipWindow.FindChild("ChooseTipPanel_yes_btn").GetComponent<UIGameButtonMessage>().functionName = "YesEvent";
            tipWindow.FindChild("ChooseTipPanel_no_btn").GetComponent<UIGameButtonMessage>().functionName = "NOEvent";

            textLabel = tipWindow.FindChild("ChooseTipPanel_Label").GetComponent<UILabel>();
            noText = tipWindow.FindChild("ChooseTipPanel_no_btn/Label").GetComponent<UILabel>();
            yesText = tipWindow.FindChild("ChooseTipPanel_yes_btn/Label").GetComponent<UILabel>();
            windowInit = true;
        }
        //层级最高
        tipWindow.transform.localPosition = new Vector3(0, 0, -20);
        tipWindow.gameObject.SetActive(true);

        textLabel.text = strInfo;
        yesText.text = yesButton;
        noText.text = noButton;

        yesCallback = yesCallBackFunction;
        noCallback = noCallBackFunction;
    }

    /// <summary>
    /// 提示面板点击回调函数
    /// </summary>
    public void YesEvent()
    {
        if (null != tipWindow)
        {
            //隐藏窗口
            tipWindow.transform.localPosition = new Vector3(2000, 0, 0);
        }
        if ("null" != yesCallback)
        {
            string tempcallback=yesCallback;
            yesCallback = "null";
            SendMessage(tempcallback);
        }
    }

    /// <summary>
    /// 提示面板点击取消回调函数
    /// </summary>
    public void NOEvent()
    {
        if (null != tipWindow)
        {
            //隐藏窗口
            tipWindow.transform.localPosition = new Vector3(2000, 0, 0);
        }
        if ("null" != noCallback)
        {
            string tempcallback= noCallback;
            noCallback = "null";
            SendMessage(tempcallback);
        }
    }

    // 移动到persistentDataPath
    private void MoveOriginToPersistentDataPath()
    {

        string assetBundlePath = "AssetBundles";//在persistentDataPath下是否存在AssetBundles文件夹
        string sourceDir = Path.Combine(Application.streamingAssetsPath, assetBundlePath);
        string destDir = Path.Combine(Application.persistentDataPath, assetBundlePath);

        log.Debug("move begin!");
        try
        {
            Directory.Move(sourceDir, destDir);
        }
        catch (System.Exception e)
        {
            log.Error("a error has happened while moving files to persistentDataPath,exception=" + e);
        }
        log.Debug("move over!");
    }

    //必要时必须创建目录
    private void CopyOriginToPersistentDataPath()
    {
        string assetBundlePath = "AssetBundles";

        string from_DirPath = Application.streamingAssetsPath;

        string to_DirPath = Application.persistentDataPath;

        string from_path = Path.Combine(from_DirPath, assetBundlePath);
        string to_path = Path.Combine(to_DirPath, assetBundlePath);

        //必要情况下创建目标目录
        if (!Directory.Exists(to_path)) {
            Directory.CreateDirectory(to_path);
        }

        if (Directory.Exists(from_path))
        {
            string[] Files = Directory.GetFiles(from_path);
            foreach (string f in Files)
            {
                string filename = Path.GetFileName(f);

                string destPath = Path.Combine(to_path, filename);
                File.Copy(f, destPath, true);
            }
        }
        else
        {
            log.Error("Source path does not exist!");
        }
    }

    // Hash an input stream and return the hash as
    // a 32 character hexadecimal string.
    //使用Read方式读取文件
    private string GetMd5Hash(MD5 md5Hash, Stream input)
    {
        byte[] hash = md5Hash.ComputeHash(input);
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sBuilder.Append(hash[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    //使用byte[]方式读取文件
    private string GetMd5Hash(MD5 md5Hash, byte[] input)
    {
        byte[] hash = md5Hash.ComputeHash(input);
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sBuilder.Append(hash[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    /// <summary>
    /// Ignores case, so an uppercase MD5 from the server still matches the lowercase hex from
    /// GetMd5Hash.
    /// </summary>
    private bool CompareMD5(string source, string dest)
    {
        // 创建不区分大小写的字符串比较器.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        if (comparer.Compare(source, dest) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 程序正在等待线程结束，直接杀死线程
    /// </summary>
    /// <param name="_killThread"></param>
    private void KillThread(Thread _killThread)
    {
        if (_killThread != null && _killThread.IsAlive)
        {
            _killThread.Abort();
            _killThread = null;
        }
    }

    /// <summary>
    /// One queued download: the name used to build local paths, plus the version, URL and expected
    /// MD5 from MainSet.xml.
    /// </summary>
    private class NewAsset
    {
        public string assetName;
        public string version;
        public string url;
        public string MD5_Value;
        public NewAsset(string _assetName, string _version, string _assetURL, string _MD5_Value)
        {
            assetName = _assetName;
            version = _version;
            url = _assetURL;
            MD5_Value = _MD5_Value;
        }
    }
}

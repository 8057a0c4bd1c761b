/*
 * Checks a remote XML version manifest, then either continues to the main screen or downloads a
 * new package. DownLoadXml runs as a coroutine: it fetches and parses the XML and compares the
 * parsed version with Application.version. A mismatch starts LoadApk, whose request is kept in the
 * download field that Update polls each frame to drive the slider and percentage text. Every path
 * ends with Show(false) and MainUI.Instance.GoToMain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml;
using System.IO;
using Torrodex;

public class DetectVersion : UIBase
{
    [SerializeField]
    string XmlUrl = "http://updates.example/APP/vr/version.xml";
  
    public Slider loadSlider;
    public Text percent;
    /// <summary>
    /// Non-null only while LoadApk runs. LoadApk resets it to null when it finishes, which stops
    /// Update from driving the slider and label.
    /// </summary>
    WWW download;

    public DetectVersion() {}

    public override void OnPostAwake()
    {
        base.OnPostAwake();
    }

    public override void Dispose()
    {
        base.Dispose();
    }

     void Start()
    {
         
    }

    void Update()
    {
        if (download!=null)
        {
            loadSlider.value = download.progress;
           // A progress of 0.456 becomes Mathf.Round(45.6) = 46, shown as "46%".
           float num= Mathf.Round(download.progress * 100);
            percent.text = num.ToString()+"%";
        }
    }

    

    public IEnumerator DownLoadXml()
    {
        
        WWW www = new WWW(XmlUrl);
        yield return www;
        if(www.isDone)
        {
            if (www.error == null)
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities that the
                // downloaded text refers to.
                xdoc.XmlResolver = null;
                StringReader str = new StringReader(www.text);
                // Reads and discards the first character of the response, so LoadXml parses only
                // the text after it.
                str.Read();
                xdoc.LoadXml(str.ReadToEnd());
                VersionInfo versionInfo = GetVersionFromXml(xdoc);
                str.Close();
                str.Dispose();
                www.Dispose();
                // Any difference, whether older or newer, starts the download.
                if (versionInfo.version != Application.version)
                {
                    StartCoroutine(LoadApk(versionInfo.url));
                }
                else
                {
                    Show(false);
                    MainUI.Instance.GoToMain();
                }
            }
            else
            { 
                Debug.LogError(www.error);
                Debug.LogError("load fail!");
                www.Dispose();
                Show(false);
                MainUI.Instance.GoToMain();
            }
        }
    }
    

    VersionInfo GetVersionFromXml(XmlDocument xdoc)
    {
        VersionInfo versionInfo = new VersionInfo();
         // The document needs a root element named update; without it SelectSingleNode returns
         // null and ChildNodes throws.
         XmlNodeList xmlNodeList = xdoc.SelectSingleNode("update").ChildNodes;
         foreach (XmlElement xe in xmlNodeList)
         {
             switch (xe.Name)
             {
                 case "version":
                     break;
                 case "name":
                     string name = xe.InnerText;
                     string str = "示例学堂";
                     // Drops as many leading characters as the fixed prefix literal has (four). A
                     // name made of that prefix followed by 1.0.3 therefore yields version 1.0.3,
                     // and a name shorter than four characters makes Remove throw.
                     versionInfo.version = name.Remove(0, str.Length);
                      versionInfo.name = xe.InnerText; 
                     break;
                 case "url":
                     versionInfo.url = xe.InnerText;
                     break;
                 case "size":
                     versionInfo.size = xe.InnerText;
                     break;
                 case "content":
                     versionInfo.content = xe.InnerText; 
                     break;
                 default:
                     // Other elements whose names contain content also overwrite
                     // versionInfo.content, so the last one in document order wins.
                     if (xe.Name.Contains("content"))
                     {
                         versionInfo.content = xe.InnerText; 
                     }
                     break;
             }
         }
         return versionInfo;
     }

    IEnumerator LoadApk(string url)
    {
        download = new WWW(url);
        yield return download;

        if (download.isDone)
        {
            if (download.error == null)
            {
                // Takes the text after the last slash. For a/b.apk, LastIndexOf gives 1, so
                // Substring(2, 5) returns b.apk; a URL with no slash yields the whole URL.
                string name=url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
                string filePath = Application.persistentDataPath +"/"+ name;
                Debug.Log(filePath); 
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists)
                {
                    fileInfo.Delete(); 
                }
                FileStream fs = fileInfo.Create();
                fs.Write(download.bytes, 0, download.bytes.Length);
                fs.Close();
                fs.Dispose();

                // Only Android devices of the type checked here get an install, in the order bind,
                // a fixed 6-second wait, then install. On other platforms the file is only saved.
                if (Application.platform == RuntimePlatform.Android && VRCtrl.Instance.device.m_AIO_Type == VRDevice.VR_AIO_DeviceType.COOCAA)
                {
                    CCPmApi.bind();
                    yield return new WaitForSeconds(6f);
                    CCPmApi.install(name, filePath);
                }
            }
            else
            {
                Debug.LogError(download.error);
                Debug.LogError("down fail");
                MainUI.Instance.mLog(download.error);
            }
            // Runs after both success and failure, so the panel always closes and the main screen
            // opens once the request ends.
            download.Dispose();
            download = null;
            Show(false);
            MainUI.Instance.GoToMain();
        }
    }
}

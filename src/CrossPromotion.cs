/*
 * Builds the lists of promoted apps and their cover images by trying three sources in turn: a
 * remote XML feed, then files cached under persistentDataPath, then assets bundled in Resources.
 * Start reads the stored feed version and starts CheckAssetsAtPath, which resolves the feed URL
 * and then runs GetCrossPromotionData alongside the CheckTime countdown. Both coroutines share the
 * static timeToDownloadIcons budget and the loadingFinished flag, and when the budget runs out
 * before loading finishes, the cache path takes over. Each path fills crossPromotionData and
 * coversCrossPromotionData, sets loadingFinished and progress to 1, and sends a loading message
 * through the CMS binding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Linq;
using System.IO;
using System.Xml.Linq;

/// <summary>
/// Found through Instance and kept across scene loads, so other components read its lists once
/// loading has finished.
/// </summary>
public class CrossPromotion : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance after the first scene search.
    /// </summary>
    private static CrossPromotion instance;
    /// <summary>
    /// Cap on entries kept in crossPromotionData, and also the minimum number of other apps the
    /// remote feed must list. Together with numberOfCovers it sets the progress step to 1/13, about
    /// 0.077.
    /// </summary>
    private int numberOfApplications = 10;
    private int numberOfCovers = 3;

    /// <summary>
    /// Icon entries in feed order, skipping any entry whose link refers to this app.
    /// </summary>
    public List<CrossPromotionData> crossPromotionData;
    public List<CrossPromotionData> coversCrossPromotionData;

    /// <summary>
    /// Set by CheckAssetsAtPath from the path file plus
    /// "Android/&lt;applicationID&gt;/CrossPromotionData.xml". It keeps its earlier value if that
    /// file can't be read.
    /// </summary>
    public static string xmlURL;
    public static float timeToDownloadXML = 2f;
    /// <summary>
    /// Seconds left for the whole remote load. CheckTime decreases it each frame, and
    /// GetCrossPromotionData stops waiting on downloads once it reaches zero. It is static and
    /// never reset here, so the budget is spent once per process.
    /// </summary>
    public static float timeToDownloadIcons = 22f;
    /// <summary>
    /// Feed version last stored in PlayerPrefs; a remote feed with the same version makes the
    /// download path reuse the cache.
    /// </summary>
    public static int version;
    /// <summary>
    /// Set only when the remote or cached feed loads, not by the Resources fallback.
    /// </summary>
    public static bool crossPromotionLoaded = false;
    /// <summary>
    /// Set by every loading path; it stops CheckTime and keeps a late timeout from starting the
    /// cache load.
    /// </summary>
    public static bool loadingFinished = false;
    /// <summary>
    /// Fraction from 0 to 1, raised by progressStep for each loaded image and set to 1 at the end.
    /// </summary>
    public static float progress;

    private float progressStep = 0;
    public static string appleID;
    public static string testURL = "https://www.google.com/";
    public static string assetsPathXML = "http://content-host.example/content/ZenvirixHiddenObjectsV2/AssetbundlesPath.xml";


    /// <summary>
    /// Returns the cached instance, searching the scene the first time or after it was destroyed;
    /// the result is null if no such component exists.
    /// </summary>
    public static CrossPromotion Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(CrossPromotion)) as CrossPromotion;
            }
            return instance;
        }
    }

    /// <summary>
    /// Keeps the object, and with it the loaded lists, alive across scene changes.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Loads the stored version, or stores the current static value on first run, so the download
    /// path always has a version to compare against.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("CrossPromotionVersion"))
        {
            version = PlayerPrefs.GetInt("CrossPromotionVersion");
        }
        else
        {
            PlayerPrefs.SetInt("CrossPromotionVersion", version);
            PlayerPrefs.Save();
        }

        StartCoroutine("CheckAssetsAtPath");
    }

    /// <summary>
    /// Timeout watchdog that counts timeToDownloadIcons down each frame until it reaches zero or
    /// loading finishes. If time runs out first, it starts the cache load; for example, with 22 s
    /// left at 60 fps, about 1320 frames pass before that happens.
    /// </summary>
    private IEnumerator CheckTime()
    {
        while(timeToDownloadIcons > 0 && !loadingFinished)
        {
            timeToDownloadIcons -= Time.deltaTime;
            yield return null;
        }

        if(!loadingFinished)
        {
            StartCoroutine("LoadCrossPromotionDataFromCache");
        }
    }

    /// <summary>
    /// Downloads a small XML file whose first child element must be named path, and uses its text
    /// as the base for xmlURL. On a network error or unparsable XML, xmlURL keeps whatever value it
    /// had. The feed download and the timeout watchdog start in either case.
    /// </summary>
    private IEnumerator CheckAssetsAtPath()
    {
        WWW www = new WWW(assetsPathXML);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (www.error == null && www.isDone)
        {
            string xmlAsset = www.text;

            // A malformed file is swallowed here, so the load continues with the current xmlURL.
            try
            {
                XElement root = XElement.Parse(xmlAsset);
                IEnumerable<XElement> elements = root.Elements();

                // Only the first element is checked. For example, a path of "base/" with
                // applicationID "abc" gives "base/Android/abc/CrossPromotionData.xml".
                if(elements.Any() && elements.ElementAt(0).Name.ToString().Equals("path"))
                {
                    CrossPromotion.xmlURL = elements.ElementAt(0).Value;

                    CrossPromotion.xmlURL = CrossPromotion.xmlURL + "Android/" + GlobalVariables.applicationID + "/CrossPromotionData.xml";
                }
            }
            catch (XmlException)
            {
            }
        }
        
        StartCoroutine("GetCrossPromotionData");
        StartCoroutine("CheckTime");
    }

    /// <summary>
    /// Downloads the feed and builds both lists from it, caching images and the feed itself on
    /// disk. It switches to the cache when the request fails, the version matches the stored one, a
    /// file name leaves its folder, an image fails, or the time budget runs out. It switches to
    /// Resources when the feed lists too few apps.
    /// </summary>
    private IEnumerator GetCrossPromotionData()
    {
        // Fresh lists are created here, and the cache and Resources paths call Clear on them, so
        // those paths depend on this having run first.
        crossPromotionData = new List<CrossPromotionData>();
        coversCrossPromotionData = new List<CrossPromotionData>();

        WWW www = new WWW(CrossPromotion.xmlURL);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string xmlAsset = www.text;
            XmlDocument xml = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the downloaded XML are
            // not fetched.
            xml.XmlResolver = null;
            xml.LoadXml(xmlAsset);

            // Reads the version attribute of the root xml element. The stored PlayerPrefs version
            // changes only after a full successful download.
            int xmlVersion = int.Parse(xml.SelectSingleNode("xml").Attributes["version"].Value);

            if (version == xmlVersion)
            {
                StartCoroutine("LoadCrossPromotionDataFromCache");
                yield break;
            }

            string iconFolderPath = xml.SelectSingleNode("xml").Attributes["icon_path"].Value;
            string coverFolderPath = xml.SelectSingleNode("xml").Attributes["cover_path"].Value;

            XmlNodeList appNodes = xml.SelectNodes("/xml/app");

            // Fewer app nodes than the cap means the feed can't fill the list, so the bundled data
            // is used instead.
            if(appNodes.Count < this.numberOfApplications)
            {
                LoadFromResources();
                yield break;
            }
            // Each of up to 10 icons and 3 covers adds 1/13 to progress.
            this.progressStep = 1f / (this.numberOfApplications + this.numberOfCovers);

            int countOfValidApplications = 0;
            // Counts entries that promote other apps. The app ID is the link's text after '?'
            // minus its first three characters; for example, "...?k1=abc" gives "abc".
            for (int i = 0; i < appNodes.Count; i++)
            {
                XmlNode node = appNodes[i];
                string xmlAppID = node.SelectSingleNode("link_android").InnerText.Split('?')[1].Substring(3);
                if (!xmlAppID.Contains(GlobalVariables.applicationID))
                {
                    countOfValidApplications++;
                }
            }

            if (countOfValidApplications < this.numberOfApplications)
            {
                LoadFromResources();
                yield break;
            }

            // For each entry: skip this app, check that both file names stay inside their folders,
            // then take each image from disk if present or download and save it.
            for (int i = 0; i < appNodes.Count; i++)
            {
                
                        CrossPromotionData currentData = new CrossPromotionData();
                        CrossPromotionData currentCoverData = new CrossPromotionData();
                        currentData.appNameTranslations = new Dictionary<string, string>();
                        currentCoverData.appNameTranslations = new Dictionary<string, string>();

                        XmlNode node = appNodes[i];
                        string iconName = node.SelectSingleNode("icon").InnerText;
                        string coverName = node.SelectSingleNode("cover").InnerText;
                        
                        currentData.link = node.SelectSingleNode("link_android").InnerText;
                        currentCoverData.link = node.SelectSingleNode("link_android").InnerText;
                        
                        string iconPath = iconFolderPath + "Android/" + iconName + ".png";
                        
                        string coverPath = coverFolderPath + "Android/" + coverName + ".jpg";
                        
                        // Entries for this app are skipped before any image work, so they add
                        // nothing to progress.
                        string xmlAppID = currentData.link.Split('?')[1].Substring(3);
                        if(xmlAppID.Contains(GlobalVariables.applicationID))
                        {
                            continue;
                        }

                        // Feed names are joined into paths. One that resolves outside Icons or
                        // Covers, such as "../x", aborts the whole download and switches to the
                        // cache.
                        if (!StaysInFolder(Application.persistentDataPath + "/Icons", Application.persistentDataPath + "/Icons/" + iconName + ".png") ||
                            (coverName != string.Empty && !StaysInFolder(Application.persistentDataPath + "/Covers", Application.persistentDataPath + "/Covers/" + coverName + ".jpg")))
                        {
                            StartCoroutine("LoadCrossPromotionDataFromCache");
                            yield break;
                        }

                        //Icon

                        if (!File.Exists(Application.persistentDataPath + "/Icons/" + iconName + ".png"))
                        {
                            // Waits on the request only while time remains. If the budget ran out
                            // before or during the wait, the cache load starts unless another path
                            // has already finished.
                            WWW wwwIcon = new WWW(Uri.EscapeUriString(iconPath));

                            if (CrossPromotion.timeToDownloadIcons > 0)
                            {
                                yield return wwwIcon;
                            }

                            if (CrossPromotion.timeToDownloadIcons <= 0)
                            {
                                if (!CrossPromotion.loadingFinished)
                                {
                                    StartCoroutine("LoadCrossPromotionDataFromCache");
                                }
                                yield break;
                            }

                            // A failed image aborts this path; the cache or Resources path that
                            // follows clears and rebuilds both lists.
                            if (string.IsNullOrEmpty(wwwIcon.error))
                            {
                                currentData.appIcon = wwwIcon.texture;
                                progress += this.progressStep;
                            }
                            else
                            {
                                StartCoroutine("LoadCrossPromotionDataFromCache");
                                yield break;
                            }

                            if (!Directory.Exists(Application.persistentDataPath + "/Icons"))
                            {
                                Directory.CreateDirectory(Application.persistentDataPath + "/Icons");
                            }
                            // Saved under the feed's icon name, so later runs read it from disk
                            // instead of downloading it.
                            File.WriteAllBytes(Application.persistentDataPath + "/Icons/" + iconName + ".png", wwwIcon.bytes);
                        }
                        else
                        {
                            byte[] iconBytes = File.ReadAllBytes(Application.persistentDataPath + "/Icons/" + iconName + ".png");
                            // LoadImage replaces the 2x2 placeholder with the image's own size and
                            // pixels.
                            Texture2D tex = new Texture2D(2, 2);
                            tex.LoadImage(iconBytes);
                            currentData.appIcon = tex;
                            progress += this.progressStep;
                        }

                        //Cover
                        if(coverName != string.Empty)
                        {
                            if (!File.Exists(Application.persistentDataPath + "/Covers/" + coverName + ".jpg"))
                            {
                                WWW wwwCover = new WWW(Uri.EscapeUriString(coverPath));

                                if (CrossPromotion.timeToDownloadIcons > 0)
                                {
                                    yield return wwwCover;
                                }

                                if (CrossPromotion.timeToDownloadIcons <= 0)
                                {
                                    if (!CrossPromotion.loadingFinished)
                                    {
                                        StartCoroutine("LoadCrossPromotionDataFromCache");
                                    }
                                    yield break;
                                }

                                if (string.IsNullOrEmpty(wwwCover.error))
                                {
                                    currentCoverData.appIcon = wwwCover.texture;
                                    progress += this.progressStep;
                                }
                                else
                                {
                                    StartCoroutine("LoadCrossPromotionDataFromCache");
                                    yield break;
                                }

                                if (!Directory.Exists(Application.persistentDataPath + "/Covers"))
                                {
                                    Directory.CreateDirectory(Application.persistentDataPath + "/Covers");
                                }
                                File.WriteAllBytes(Application.persistentDataPath + "/Covers/" + coverName + ".jpg", wwwCover.bytes);
                            }
                            else
                            {
                                byte[] coverBytes = File.ReadAllBytes(Application.persistentDataPath + "/Covers/" + coverName + ".jpg");
                                Texture2D tex = new Texture2D(2, 2);
                                tex.LoadImage(coverBytes);
                                currentCoverData.appIcon = tex;
                                progress += this.progressStep;
                            }
                        }


                        // Each language node's id attribute maps to its title; a repeated id makes
                        // Dictionary.Add throw.
                        XmlNodeList languageNodes = node.SelectNodes("gameTitle/language");

                        for (int j = 0; j < languageNodes.Count; j++)
                        {
                            XmlNode languageNode = languageNodes[j];
                            currentData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);

                            currentCoverData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);
                        }

                        // Icons stop at numberOfApplications, but a cover is added for every entry
                        // that names one.
                        if (this.crossPromotionData.Count < this.numberOfApplications)
                        {
                            this.crossPromotionData.Add(currentData);
                        }
                        if (coverName != string.Empty)
                        {
                            this.coversCrossPromotionData.Add(currentCoverData);
                        }
            }

            //Save XML version to Prefs and XML in DataXML
            if (!Directory.Exists(Application.persistentDataPath + "/DataXML"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/DataXML");
            }
            // Stores the raw feed bytes so LoadCrossPromotionDataFromCache can rebuild the lists
            // offline; the version is saved only after this write succeeds.
            File.WriteAllBytes(Application.persistentDataPath + "/DataXML/CrossPromotionData.xml", www.bytes);

            PlayerPrefs.SetInt("CrossPromotionVersion", xmlVersion);
            PlayerPrefs.Save();

            CrossPromotion.crossPromotionLoaded = true;
            CrossPromotion.loadingFinished = true;
            CrossPromotion.progress = 1f;

            // Signals that loading is done: it shows the start interstitial if fake loading is
            // already ready, and otherwise hides the loading screen.
            if (ZenvirixCMS.Instance.fakeLoadingReady)
            {
                ZenvirixCMSBinding.sendMessage("ShowStartInterstitial###" + "1");
            }
            else
            {
                ZenvirixCMSBinding.sendMessage("HideLoading");
            }
        }
        else
        {
            StartCoroutine("LoadCrossPromotionDataFromCache");
        }
    }

    /// <summary>
    /// Rebuilds both lists from the feed saved at the last successful download and the images
    /// stored beside it. A missing feed file, a missing image or an out-of-folder name drops to the
    /// Resources data. This path detects this app by searching the whole link for applicationID.
    /// </summary>
    private IEnumerator LoadCrossPromotionDataFromCache()
    {
        if (File.Exists(Application.persistentDataPath + "/DataXML/CrossPromotionData.xml"))
        {
            this.crossPromotionData.Clear();
            this.coversCrossPromotionData.Clear();
            
            string xmlAsset = File.ReadAllText(Application.persistentDataPath + "/DataXML/CrossPromotionData.xml");
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(xmlAsset);

            XmlNodeList appNodes = xml.SelectNodes("/xml/app");

            // progress is not reset here, so amounts added by an interrupted download remain until
            // the final assignment sets it to 1.
            this.progressStep = 1f / (this.numberOfApplications + this.numberOfCovers);

            for (int i = 0; i < appNodes.Count; i++)
            {
                CrossPromotionData currentData = new CrossPromotionData();
                CrossPromotionData currentCoverData = new CrossPromotionData();
                currentData.appNameTranslations = new Dictionary<string, string>();
                currentCoverData.appNameTranslations = new Dictionary<string, string>();

                XmlNode node = appNodes[i];
                currentData.link = node.SelectSingleNode("link_android").InnerText;
                currentCoverData.link = node.SelectSingleNode("link_android").InnerText;
                if (currentData.link.Contains(GlobalVariables.applicationID))
                {
                    continue;
                }
                string iconName = node.SelectSingleNode("icon").InnerText;
                string coverName = node.SelectSingleNode("cover").InnerText;

                if (!StaysInFolder(Application.persistentDataPath + "/Icons", Application.persistentDataPath + "/Icons/" + iconName + ".png") ||
                    (coverName != string.Empty && !StaysInFolder(Application.persistentDataPath + "/Covers", Application.persistentDataPath + "/Covers/" + coverName + ".jpg")))
                {
                    LoadFromResources();
                    yield break;
                }

                if (File.Exists(Application.persistentDataPath + "/Icons/" + iconName + ".png"))
                {
                    byte[] iconBytes = File.ReadAllBytes(Application.persistentDataPath + "/Icons/" + iconName + ".png");
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(iconBytes);
                    currentData.appIcon = tex;
                    progress += this.progressStep;
                }
                else
                {
                    LoadFromResources();
                    yield break;
                }

                if (coverName != string.Empty)
                {
                    if (File.Exists(Application.persistentDataPath + "/Covers/" + coverName + ".jpg"))
                    {
                        byte[] coverBytes = File.ReadAllBytes(Application.persistentDataPath + "/Covers/" + coverName + ".jpg");
                        Texture2D tex = new Texture2D(2, 2);
                        tex.LoadImage(coverBytes);
                        currentCoverData.appIcon = tex;
                        progress += this.progressStep;
                    }
                    else
                    {
                        LoadFromResources();
                        yield break;
                    }
                }
                

                XmlNodeList languageNodes = node.SelectNodes("gameTitle/language");

                for (int j = 0; j < languageNodes.Count; j++)
                {
                    XmlNode languageNode = languageNodes[j];
                    currentData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);
                    currentCoverData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);
                }

                if (this.crossPromotionData.Count < this.numberOfApplications)
                {
                    this.crossPromotionData.Add(currentData);
                }
                if (coverName != string.Empty)
                {
                    this.coversCrossPromotionData.Add(currentCoverData);
                }
            }
            
            CrossPromotion.crossPromotionLoaded = true;
            CrossPromotion.loadingFinished = true;
            CrossPromotion.progress = 1f;

            if (ZenvirixCMS.Instance.fakeLoadingReady)
            {
                ZenvirixCMSBinding.sendMessage("ShowStartInterstitial###" + "1");
            }
            else
            {
                ZenvirixCMSBinding.sendMessage("HideLoading");
            }
        }
        else
        {
            LoadFromResources();
        }

        yield return null;
    }

    /// <summary>
    /// Returns true when filePath, fully resolved, lies under folder. A separator is appended to
    /// the folder so "/data/IconsX/a.png" doesn't match "/data/Icons", while "/data/Icons/../a.png"
    /// resolves to "/data/a.png" and fails. The comparison is ordinal and case-sensitive, and an
    /// ArgumentException from GetFullPath counts as outside.
    /// </summary>
    private static bool StaysInFolder(string folder, string filePath)
    {
        try
        {
            string folderPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(folderPath, StringComparison.Ordinal);
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Last fallback, which builds both lists from the XML and textures bundled under
    /// Resources/CrossPromotion. It applies no icon cap, spreads progress across all app nodes, and
    /// leaves crossPromotionLoaded unchanged.
    /// </summary>
    private void LoadFromResources()
    {
        this.crossPromotionData.Clear();
        this.coversCrossPromotionData.Clear();
        
        TextAsset xmlAsset = (TextAsset)Resources.Load("CrossPromotion/CrossPromotionData");
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(xmlAsset.text);
        
        XmlNodeList appNodes = xml.SelectNodes("/xml/app");
        
        this.progressStep = 1f / appNodes.Count;

        for (int i = 0; i < appNodes.Count; i++)
        {
            CrossPromotionData currentData = new CrossPromotionData();
            CrossPromotionData currentCoverData = new CrossPromotionData();
            currentData.appNameTranslations = new Dictionary<string, string>();
            currentCoverData.appNameTranslations = new Dictionary<string, string>();

            XmlNode node = appNodes[i];
            currentData.link = node.SelectSingleNode("link_android").InnerText;
            currentCoverData.link = node.SelectSingleNode("link_android").InnerText;
            
            if(currentData.link.Contains(GlobalVariables.applicationID))
            {
                continue;
            }
            if (currentCoverData.link.Contains(GlobalVariables.applicationID))
            {
                continue;
            }
            
            string iconName = node.SelectSingleNode("icon").InnerText;
            string coverName = node.SelectSingleNode("cover").InnerText;
            
            Texture2D icon = (Texture2D)Resources.Load("CrossPromotion/OfflineIcons/" + iconName);
            // Entries without a cover name keep this empty texture, but they are never added to
            // the cover list.
            Texture2D cover = new Texture2D(0, 0);

            if (coverName != string.Empty)
            {
                cover = (Texture2D)Resources.Load("CrossPromotion/OfflineCovers/" + coverName);
            }
            
            currentData.appIcon = icon;
            currentCoverData.appIcon = cover;

            XmlNodeList languageNodes = node.SelectNodes("gameTitle/language");

            for (int j = 0; j < languageNodes.Count; j++)
            {
                XmlNode languageNode = languageNodes[j];
                currentData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);
                currentCoverData.appNameTranslations.Add(languageNode.Attributes["id"].Value, languageNode.InnerText);
            }
            
            this.crossPromotionData.Add(currentData);
            if (coverName != string.Empty)
            {
                this.coversCrossPromotionData.Add(currentCoverData);
            }
            progress += this.progressStep;
        }
        

        CrossPromotion.loadingFinished = true;
        CrossPromotion.progress = 1f;

        if (ZenvirixCMS.Instance.fakeLoadingReady)
        {
            ZenvirixCMSBinding.sendMessage("ShowStartInterstitial###" + "1");
        }
        else
        {
            ZenvirixCMSBinding.sendMessage("HideLoading");
        }
    }
}

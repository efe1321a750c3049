/*
 * A persistent singleton that, unless the device is offline or a stored ad-removal key matches,
 * fetches a locale-specific text file describing up to three promoted apps and downloads their
 * banner images, and separately fetches a dialog file that may trigger a one-off promotional
 * dialog with three images. Start launches both chains, each after a five second wait; results
 * land in public textures, names and links. Other scripts poll the ready flags and call
 * changeBanner to rotate activeTexture and GooglePlayOrAppStoreLink. The dialog images are fetched
 * only when the dialog file carries a promote code that differs from the one last stored in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;

public class ImageDownloader : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static ImageDownloader instance = null;

    //This is the serverURL for the ".txt and image files"
    string serverURL = string.Empty;
    /// <summary>
    /// Base URL for the dialog text file and its three images, assigned in Start.
    /// </summary>
    string serverDialogURL = string.Empty;
    //This is the active activeBanner
    public int activeBanner = 1;
    public Texture2D app1Texture;
    public Texture2D app2Texture;
    public Texture2D app3Texture;
    public Texture2D activeTexture;

    public string GooglePlayOrAppStoreLink;
    public string GooglePlayOrAppStoreLinkForDialog;
    public string devStoreURI;
    //This file prefix
    string filePrefix = "wordtravelturkish_";
    /// <summary>
    /// Fallback used when the HEAD request for the locale-specific file reports any error.
    /// </summary>
    string defaultFileName = "wordtravelturkish_tr.txt";
    string app1Name;
    string app2Name;
    string app3Name;
    string app1Link;
    string app2Link;
    string app3Link;
    //This is the duration for each activeBanner
    public float bannerDuration = 10f;

    /// <summary>
    /// Language code read from PlayerPrefs key "language" (default "en"), so the requested file is
    /// e.g. wordtravelturkish_en.txt.
    /// </summary>
    string localeLanguage = "";

    /// <summary>
    /// Set once the banner file is parsed and the banner downloads have been attempted, even if
    /// some of them failed and left their texture null.
    /// </summary>
    public bool isReadyToSetImages = false;
    public bool isShownDialogImage = false;
    public bool isReadyToSetDialogImages = false;
    public bool isBannerFileDownLoadCompleted = false;
    /// <summary>
    /// True only after a new promote code was seen and the dialog app id was read.
    /// </summary>
    public bool isDialogFileDownLoadCompleted = false;
    public string promoteAppName;

    public Texture2D promoteMain;
    public Texture2D promoteYes;
    public Texture2D promoteCancel;
    /// <summary>
    /// Parsed from the first line of the dialog file and compared with the value stored under
    /// "promoteNumber".
    /// </summary>
    public int promoteCode = 0;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        Debug.Log("Awake of image downloader...");
    }

    public void Start()
    {
        // When offline or ads are removed, no URLs are set and no coroutine runs, so every ready
        // flag stays false.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        if (isAdsRemoved())
            return;

        serverURL = "https://downloads.example/android/";
        serverDialogURL = "https://downloads.example/android/endDialog/";
        localeLanguage = PlayerPrefs.GetString("language", "en");
        StartCoroutine(SetBannerImage());
        StartCoroutine(SetDialogImage());
    }
    /// <summary>
    /// SHA-256 hashes "OpenAds" followed by the salt and SystemInfo.deviceUniqueIdentifier, renders
    /// the 32 bytes as 64 lowercase hex characters, and compares them with PlayerPrefs "noads"; an
    /// unset key returns an empty string and so never matches.
    /// </summary>
    public bool isAdsRemoved()
    {
        string hashString = "YOUR_NOADS_SALT" + SystemInfo.deviceUniqueIdentifier;
        SHA256Managed hm = new SHA256Managed();
        string hashvalue = string.Empty;
        byte[] hashValue = hm.ComputeHash(
        System.Text.Encoding.UTF8.GetBytes("OpenAds" + hashString),
        0,
        System.Text.Encoding.UTF8.GetByteCount("OpenAds" + hashString));
        foreach (byte hex in hashValue)
        {
            hashvalue += hex.ToString("x2");
        }

        string currentKey = PlayerPrefs.GetString("noads", string.Empty);
        if (currentKey == hashvalue)
        {
            return true;
        }
        return false;
    }


    private void PrintFileInfo()
    {
        Debug.Log("app1Name" + app1Name);
        Debug.Log("app2Name" + app2Name);
        Debug.Log("app3Name" + app3Name);
        Debug.Log("bannerCount" + bannerCount);
        Debug.Log("bannerDuration" + bannerDuration);
    }
    public IEnumerator SetBannerImage()
    {
        yield return new WaitForSeconds(5f);
        // Started by name, so this relies on a method literally named readGameFile on this
        // MonoBehaviour.
        yield return StartCoroutine("readGameFile");
    }

    public IEnumerator SetDialogImage()
    {
        yield return new WaitForSeconds(5f);

        yield return StartCoroutine("readDialogGameFile");
        // isShownDialogImage comes from checkPromoteNumber, while the completed flag also requires
        // the app id line to have been read.
        if (isShownDialogImage && isDialogFileDownLoadCompleted)
        {
            yield return StartCoroutine("downloadDialogImages");
            // A failed image download leaves its field null, so one failure keeps the dialog from
            // being marked ready.
            isReadyToSetDialogImages = promoteMain != null && promoteYes != null && promoteCancel != null;
        }
    }


    //It changes activeBanner by turn
    public void changeBanner()
    {
        // If the selected slot has no texture, activeTexture and the link keep their previous
        // values but activeBanner still advances.
        if (activeBanner == 1 && app1Texture != null)
        {
            activeTexture = app1Texture;
            GooglePlayOrAppStoreLink = "market://details?id=" + app1Name;
        }
        else if (activeBanner == 2 && app2Texture != null)
        {
            activeTexture = app2Texture;
            GooglePlayOrAppStoreLink = "market://details?id=" + app2Name;
        }
        else if (activeBanner == 3 && app3Texture != null)
        {
            activeTexture = app3Texture;
            GooglePlayOrAppStoreLink = "market://details?id=" + app3Name;
        }
        // Wraps after bannerCount: with bannerCount 3, activeBanner 3 becomes 4, which equals 3 +
        // 1, so it resets to 1; with bannerCount 2 it goes 1, 2, 1.
        activeBanner = ++activeBanner == bannerCount + 1 ? 1 : activeBanner;
        bannerDurationCounter = this.bannerDuration;
    }
    /// <summary>
    /// Read from the fourth line of the banner file; only values 1 to 3 lead to banner downloads.
    /// </summary>
    public int bannerCount;
    public float bannerDurationCounter;


    /// <summary>
    /// Expected format after removing blank lines: three app ids, banner count, banner duration,
    /// then optionally three links.
    /// </summary>
    IEnumerator readGameFile()
    {
        string filename = filePrefix + localeLanguage + ".txt";
        string fullPath = serverURL + filename;
        UnityWebRequest uwr = UnityWebRequest.Head(fullPath);
        yield return uwr.SendWebRequest();
        // An HTTP error such as 404 on the HEAD request also fills uwr.error, so any failure falls
        // back to the default file.
        if (uwr.isNetworkError || !string.IsNullOrEmpty(uwr.error))
        {
            fullPath = serverURL + defaultFileName;
        }
        uwr.Dispose();
        UnityWebRequest www = UnityWebRequest.Get(fullPath);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            www.Dispose();
            yield break;
        }
        var longStringFromFile = www.downloadHandler.text;
        www.Dispose();
        if (!string.IsNullOrEmpty(longStringFromFile))
        {
            yield return null;
            // Splitting on both "\r" and "\n" with RemoveEmptyEntries means CRLF files yield no
            // blank entries.
            List<string> lines = new List<string>(longStringFromFile.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            if (lines.Count == 0)
            {
                Debug.Log("lines count o :" + lines.Count);
                yield break;
            }
            // With five or fewer lines, names and count keep their previous values (bannerCount
            // starts at 0), so nothing is downloaded, yet isReadyToSetImages is still set.
            if (lines.Count > 4)
            {

                app1Name = lines[0];
                app2Name = lines[1];
                app3Name = lines[2];
                // A non-numeric count ends the coroutine here, leaving isReadyToSetImages false.
                if (!int.TryParse(lines[3], out bannerCount))
                {
                    Debug.Log(lines[3]);
                    yield break;
                }
                Debug.Log("banner count " + bannerCount);
                if (bannerCount > 0)
                {
                    // Duration is only parsed when at least one banner exists; a parse failure
                    // also stops before any download.
                    if (!float.TryParse(lines[4], out bannerDuration))
                    {
                        yield break;
                    }
                }
            }
            Debug.Log("bannerDuration " + bannerDuration);
            if (lines.Count > 7 && lines[5] != null)
            {
                app1Link = lines[5];
                app2Link = lines[6];
                app3Link = lines[7];
            }
            // Downloads are awaited one after another; app1Name "abc" gives serverURL +
            // "abc_banner.png".
            if (bannerCount > 0)
            {
                yield return StartCoroutine(downloadBannerImage(1, serverURL + app1Name + "_banner.png"));
            }
            if (bannerCount > 1)
            {
                yield return StartCoroutine(downloadBannerImage(2, serverURL + app2Name + "_banner.png"));
            }
            if (bannerCount > 2)
            {
                yield return StartCoroutine(downloadBannerImage(3, serverURL + app3Name + "_banner.png"));
            }
            isReadyToSetImages = true;
        }
        else
        {
            Debug.Log("long string is null or empty");
        }
    }

    /// <summary>
    /// Same HEAD-then-GET fallback as readGameFile, against the dialog URL; needs at least two
    /// lines: an integer promote code and an app id.
    /// </summary>
    private IEnumerator readDialogGameFile()
    {
        string filename = filePrefix + localeLanguage + ".txt";
        string fullPath = serverDialogURL + filename;
        UnityWebRequest uwr = UnityWebRequest.Head(fullPath);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || !string.IsNullOrEmpty(uwr.error))
        {
            fullPath = serverDialogURL + defaultFileName;
        }
        uwr.Dispose();

        UnityWebRequest www = UnityWebRequest.Get(fullPath);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            www.Dispose();
            yield break;
        }
        var longStringFromFile = www.downloadHandler.text;
        www.Dispose();
        Debug.Log("file :" + longStringFromFile);
        if (!string.IsNullOrEmpty(longStringFromFile))
        {
            yield return null;
            List<string> lines = new List<string>(longStringFromFile.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            foreach (string str in lines)
            {
            }
            if (lines.Count > 1)
            {
                // An unparseable code leaves isShownDialogImage false, so no dialog images are
                // fetched.
                if (int.TryParse(lines[0], out promoteCode))
                {
                    isShownDialogImage = checkPromoteNumber(promoteCode);
                }

                if (isShownDialogImage)
                {
                    promoteAppName = lines[1];
                    GooglePlayOrAppStoreLinkForDialog = "market://details?id=" + promoteAppName;

                    isDialogFileDownLoadCompleted = true;
                }
            }
        }
    }

    /// <summary>
    /// First run stores the number and returns true; afterwards true only when the number changed,
    /// which is then stored. Stored 5 with file 5 gives false; file 6 stores 6 and gives true, so
    /// each code shows the dialog once.
    /// </summary>
    private bool checkPromoteNumber(int promoteNumber)
    {
        bool isShownPromote = false;
        if (!PlayerPrefs.HasKey("promoteNumber"))
        {
            PlayerPrefs.SetInt("promoteNumber", promoteNumber);
            isShownPromote = true;
        }
        else
        {
            int promoteNumberLocal = PlayerPrefs.GetInt("promoteNumber", 1);
            if (promoteNumberLocal == promoteNumber)
            {
                isShownPromote = false;
            }
            else
            {
                PlayerPrefs.SetInt("promoteNumber", promoteNumber);
                isShownPromote = true;
            }

        }
        return isShownPromote;
    }
    /// <summary>
    /// Same count-gated sequence of three banner downloads that readGameFile performs inline.
    /// </summary>
    private IEnumerator downloadBannerImages()
    {
        if (bannerCount > 0)
        {
            yield return StartCoroutine(downloadBannerImage(1, serverURL + app1Name + "_banner.png"));
        }
        if (bannerCount > 1)
        {
            yield return StartCoroutine(downloadBannerImage(2, serverURL + app2Name + "_banner.png"));
        }
        if (bannerCount > 2)
        {
            yield return StartCoroutine(downloadBannerImage(3, serverURL + app3Name + "_banner.png"));
        }
    }

    /// <summary>
    /// Suffixes _main, _yes and _no map to slots 1 to 3, i.e. promoteMain, promoteYes and
    /// promoteCancel.
    /// </summary>
    private IEnumerator downloadDialogImages()
    {
        yield return StartCoroutine(downloadDialogImage(1, serverDialogURL + promoteAppName + "_main.png"));
        yield return StartCoroutine(downloadDialogImage(2, serverDialogURL + promoteAppName + "_yes.png"));
        yield return StartCoroutine(downloadDialogImage(3, serverDialogURL + promoteAppName + "_no.png"));
    }

    private IEnumerator downloadBannerImage(int textureNumber, string url)
    {
        // The 4x4 texture is a placeholder; LoadImageIntoTexture replaces its size and format with
        // the downloaded image's.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);

        Dictionary<string, string> ht = new Dictionary<string, string>();
        ht["Accept"] = "*/*";
        ht["Accept-Encoding"] = "gzip, deflate";
        ht["User-Agent"] = "runscope/0.1";

        // The using block disposes the request on every exit, including the yield break paths.
        using (WWW www = new WWW(url, null, ht))
        {
            yield return www;

            // On error or a load exception the slot's texture field keeps its previous value.
            if (www.error != null)
            {
                Debug.Log("hata var hata " + www.error);
                yield break;
            }

            try
            {
                www.LoadImageIntoTexture(texture);
            }
            catch (Exception ex)
            {
                Debug.Log("hata  " + ex.Message);
                yield break;
            }
            Debug.Log("oldu  " + url);
            if (textureNumber == 1)
            {
                app1Texture = texture;
            }
            else if (textureNumber == 2)
            {
                app2Texture = texture;
            }
            else if (textureNumber == 3)
            {
                app3Texture = texture;
            }
        }
    }

    /// <summary>
    /// Unlike downloadBannerImage, this sends no custom headers and does not catch exceptions from
    /// LoadImageIntoTexture.
    /// </summary>
    private IEnumerator downloadDialogImage(int textureNumber, string url)
    {
        Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);

        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("hata var hata " + www.error);
            www.Dispose();
            yield break;
        }

        www.LoadImageIntoTexture(texture);
        www.Dispose();
        if (textureNumber == 1)
        {
            promoteMain = texture;
        }
        else if (textureNumber == 2)
        {
            promoteYes = texture;
        }
        else if (textureNumber == 3)
        {
            promoteCancel = texture;
        }

    }

}

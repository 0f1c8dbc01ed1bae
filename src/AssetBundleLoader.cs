/*
 * Brings the on-disk asset bundles in line with the server's and reports the result through the
 * success or failure callback passed to Initialize. Initialize compares a saved version text file
 * with the version it is given. A match ends at once in success. A mismatch compares a local
 * manifest with the web manifest and downloads what differs or is missing. With no local platform
 * data, every bundle in the web manifest is downloaded. Every successful route ends in
 * OnDownloadFileSuccess, which rewrites the version file so the next matching launch skips all
 * checks, while Update mirrors the manager's download progress on screen.
 */
using FENRARIX.AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleLoader : FENRARIXBase
{
    /// <summary>
    /// Set by Initialize and written to the version file once bundles load, so it must hold the
    /// target version before any download finishes.
    /// </summary>
    public static string version = string.Empty;

    public GameObject content;
    public Image lost_internet_connection_img;
    public Image proress_bar_img;
    public Text progress_txt;
    public Text first_download_warnig_txt;

    /// <summary>
    /// Static and replaced on each directory load, so the list is shared by all instances and holds
    /// only the latest set of requests.
    /// </summary>
    private static List<RequestLoadAssetBundle> m_loadAssetBundleList = new List<RequestLoadAssetBundle>();

    public AssetBundleManifest assetBundleManifestDirectory;
    public AssetBundleManifest assetBundleManifestWeb;

    private float start_time;
    private float current_time;

    private System.Action m_callbackSuccess;
    private System.Action m_callbackFail;

    /// <summary>
    /// Collects bundles queued for web download across the manifest callbacks. It is cleared only
    /// in OnDownloadFileSuccess.
    /// </summary>
    private List<RequestLoadAssetBundle> m_downloadAssetBundleList = new List<RequestLoadAssetBundle>();
    private string file_version = "/version.txt";
    private string m_absoluteURL = string.Empty;

    /// <summary>
    /// One cached ten-second wait, reused each time the first-download warning is shown.
    /// </summary>
    private WaitForSeconds first_download_warning_time = new WaitForSeconds(10f);

    private StringBuilder m_stringBuilder = new StringBuilder();

    protected override void Awake()
    {
        base.Awake();

        // Hooks OnConnectionFail so the loader panel is hidden when the connection fails.
        CM.AddLobbyConnectionFail(OnConnectionFail);
        // The panel stays hidden until a verify or first download begins, and the warning text
        // stays off until ShowFirstDownloadWarningText runs.
        FENRARIXHelper.SetActive(content, false);

        first_download_warnig_txt.enabled = false;
    }
    protected override void Start()
    {
        // Builds "<persistentDataPath>/<Platform>/" as the local bundle root. Initialize and the
        // verify steps read AssetBundleDirectoryPath, so this must run before them.
        m_stringBuilder = new StringBuilder();
        m_stringBuilder.Append(Application.persistentDataPath);
        m_stringBuilder.Append("/");
        m_stringBuilder.Append(FENRARIXAssetBundleManager.Platform);
        m_stringBuilder.Append("/");
        FENRARIXAssetBundleManager.SetSourceAssetBundleDirectory(m_stringBuilder.ToString());
        FENRARIXUnityDebug.Log("DIRECTORY : " + FENRARIXAssetBundleManager.AssetBundleDirectoryPath);
    }

    void Update()
    {
        // The UI updates only while the manager reports an active download.
        if(FENRARIXAssetBundleManager.DownloadingAssetBundle != null)
        {
            lost_internet_connection_img.enabled = !CNM.IsConnectivityInternet;
            proress_bar_img.fillAmount = FENRARIXAssetBundleManager.Progress;
            // For example, Current 3 and Total 10 show "( 3 of 10 )" next to the bundle name and
            // the percentage from Progress.
            progress_txt.text = "DOWNLOADING PROGRESS : " + FENRARIXHelper.ConvertRateToPercent(FENRARIXAssetBundleManager.Progress) + "% "+
                "patch " + FENRARIXAssetBundleManager.DownloadingAssetBundle.assetName + 
                "  ( " + FENRARIXAssetBundleManager.DownloadingAssetBundle.Current + " of " + FENRARIXAssetBundleManager.DownloadingAssetBundle.Total + " )";

            // Once the current download reports done, the completion text replaces the progress
            // line for that frame.
            if (FENRARIXAssetBundleManager.DownloadingAssetBundle.IsDone())
            {
                progress_txt.text = "DOWNLOAD PACTH COMPELETE.";
            }
        }
    }

    public void Initialize(string version, string absoluteURL, System.Action callbackSuccess, System.Action callbackFaill = null)
    {
        m_absoluteURL = absoluteURL;
        m_callbackSuccess = callbackSuccess;
        m_callbackFail = callbackFaill;

        // Kept in the static field so OnDownloadFileSuccess can later save it as the on-disk
        // version.
        AssetBundleLoader.version = version;
        string directoryVersionPath = Application.persistentDataPath+file_version;

        FENRARIXAssetBundleManager.SetSourceAssetBundleURL(m_absoluteURL);
        // No local platform data means a first install. Otherwise the saved version file decides
        // between the fast path and a verify.
        if(FENRARIXAssetBundleManager.HaveAssetInDirectory(FENRARIXAssetBundleManager.AssetBundleDirectoryPath+FENRARIXAssetBundleManager.Platform))
        {
            if (FENRARIXAssetBundleManager.HaveAssetInDirectory(directoryVersionPath))
            {
                string directoryVersion = File.ReadAllText(directoryVersionPath);
                // Plain string comparison: with "1.2" passed in and "1.1" in the file, the verify
                // path runs; with "1.2" in both, success is called with no network work.
                if (directoryVersion != version)
                {
                    FENRARIXUnityDebug.Log("old version.");
                    VeriflyAssetBundle();
                }
                else
                {
                    FENRARIXUnityDebug.Log("Game have lastest version.");
                    m_callbackSuccess();
                }
            }
            else
            {
                // Platform data present but no version file, so the saved state cannot be trusted
                // and a full verify runs.
                VeriflyAssetBundle();
            }
        }
        else
        {
            FENRARIXUnityDebug.Log("first download.");
            FirstDownloadFormServer();
        }
    }

    private void VeriflyAssetBundle()
    {
        // Without a local platform manifest, the web one fills the "directory" slot, so the later
        // comparison runs web against web.
        if (!FENRARIXAssetBundleManager.HaveAssetInDirectory(FENRARIXAssetBundleManager.AssetBundleDirectoryPath + "/" + FENRARIXAssetBundleManager.Platform))
        {
            FENRARIXAssetBundleManager.LoadManifest("Web", FENRARIXAssetBundleManager.Platform, "AssetBundleManifest", OnLoadedManifestDirectory, m_callbackFail);
        }
        else
        {
            // Either source continues in OnLoadedManifestDirectory, which then fetches the web
            // manifest for comparison.
            FENRARIXAssetBundleManager.LoadManifest("Directory", FENRARIXAssetBundleManager.Platform, "AssetBundleManifest", OnLoadedManifestDirectory, m_callbackFail);
        }

        FENRARIXHelper.SetActive(content, true);
        // Once the verify starts, the loading page's timeout check is turned off.
        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.SetCheckingTimeout(false);
        }
    }

    private void VeriflyAssetBundleFormDirectory(AssetBundleManifest assetBundleDirectoryManifest)
    {
        // Points the manager back at the local folder so the bundles listed below are loaded from
        // disk, not from the web.
        FENRARIXAssetBundleManager.SetSourceAssetBundleDirectory(FENRARIXAssetBundleManager.AssetBundleDirectoryPath);

        m_loadAssetBundleList = new List<RequestLoadAssetBundle>();
        RequestLoadAssetBundle request;
        string[] assetBundleList = assetBundleDirectoryManifest.GetAllAssetBundles();
        // Requests every bundle named in the local manifest. Completion goes to
        // OnDownloadFileSuccess, which saves the version and unloads them.
        foreach (string assetBundle in assetBundleList)
        {
            request = new RequestLoadAssetBundle(assetBundle);
            m_loadAssetBundleList.Add(request);
        }
        FENRARIXAssetBundleManager.LoadAssetBundlesAsync(m_loadAssetBundleList.ToArray(), OnDownloadFileSuccess, m_callbackFail);
    }

    private void FirstDownloadFormServer()
    {
        FENRARIXAssetBundleManager.LoadWebAssetBundleAsync(FENRARIXAssetBundleManager.Platform, OnFirstLoadedFormServer, true, m_callbackFail);

        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.SetCheckingTimeout(false);
        }

        // The warning shows for ten seconds or until OnDownloadFileSuccess hides it, whichever
        // comes first.
        StartCoroutine(ShowFirstDownloadWarningText());
    }

    IEnumerator ShowFirstDownloadWarningText()
    {
        first_download_warnig_txt.text = TextManager.GetText("first_download_warning_text");
        first_download_warnig_txt.enabled = true;

        yield return first_download_warning_time;

        first_download_warnig_txt.enabled = false;
    }

    private void OnLoadedManifestDirectory(AssetBundleManifest assetBundleManifest)
    {
        assetBundleManifestDirectory = assetBundleManifest;

        FENRARIXUnityDebug.Log("assetBundleManifestDirectory :  name : " + assetBundleManifestDirectory.name + "  hash : " + assetBundleManifestDirectory.GetAssetBundleHash(assetBundleManifestDirectory.name));

        // Marks when the web manifest request begins.
        start_time = Time.realtimeSinceStartup;
        FENRARIXAssetBundleManager.LoadManifest("Web", FENRARIXAssetBundleManager.Platform, "AssetBundleManifest", OnLoadedManifestFormUrl, m_callbackFail);
    }

    private void OnLoadedManifestFormUrl(AssetBundleManifest assetBundleManifest)
    {
        float loadingTime = Time.realtimeSinceStartup - start_time;
        assetBundleManifestWeb = assetBundleManifest;

        RequestLoadAssetBundle request;
        bool updateAssetBundle = false;
        string[] assetBundleList = assetBundleManifestWeb.GetAllAssetBundles();
        foreach (string assetBundle in assetBundleList)
        {
            // Queues each bundle the helper reports as differing between the local and web
            // manifests.
            if (FENRARIXAssetBundleManager.IsAssetBundleManifestDefferentVersion(assetBundle, assetBundleManifestDirectory, assetBundleManifestWeb))
            {
                updateAssetBundle = true;
                request = new RequestLoadAssetBundle(assetBundle);
                m_downloadAssetBundleList.Add(request);
            }
        }

        if (updateAssetBundle)
        {
            // When anything changed, the platform manifest bundle is downloaded again first. Its
            // data is ignored and the queue is processed after.
            FENRARIXAssetBundleManager.LoadWebAssetBundleAsync(FENRARIXAssetBundleManager.Platform, (AssetBundle bundle, byte[] fileData) => { UpdateDownloadFile(); }, true, m_callbackFail);
        }
        else
        {
            // With no version differences, only bundles listed locally but missing on disk are
            // queued.
            assetBundleList = assetBundleManifestDirectory.GetAllAssetBundles();
            foreach (string assetBundle in assetBundleList)
            {
                if (!FENRARIXAssetBundleManager.HaveAssetInDirectory(FENRARIXAssetBundleManager.AssetBundleDirectoryPath + "/" + assetBundle))
                {
                    request = new RequestLoadAssetBundle(assetBundle);
                    m_downloadAssetBundleList.Add(request);
                }
            }
            UpdateDownloadFile();
        }
    }

    private void UpdateDownloadFile()
    {
        // An empty queue means the disk is already complete, so bundles load straight from the
        // directory.
        if (m_downloadAssetBundleList.Count > 0)
        {
            FENRARIXAssetBundleManager.LoadWebAssetBundlesAsync(m_downloadAssetBundleList.ToArray(), OnDownloadFileSuccess, true, m_callbackFail);
        }
        else
        {
            VeriflyAssetBundleFormDirectory(assetBundleManifestDirectory);
        }
    }

    private void OnFirstLoadedFormServer(AssetBundle assetBundle, byte[] fileData)
    {
        RequestLoadAssetBundle request;
        List<RequestLoadAssetBundle> requestLoadAssetBundleList = new List<RequestLoadAssetBundle>();

        FENRARIXHelper.SetActive(content, true);
        // Unloading with false frees the bundle but keeps any objects already loaded from it,
        // before the manifest is fetched again.
        assetBundle.Unload(false);
        FENRARIXAssetBundleManager.LoadManifest("Web", FENRARIXAssetBundleManager.Platform, "AssetBundleManifest", (AssetBundleManifest assetManifest) =>
        {
            requestLoadAssetBundleList = new List<RequestLoadAssetBundle>();
            string[] assetBundleNames = assetManifest.GetAllAssetBundles();
            foreach (string assetBundleName in assetBundleNames)
            {
                request = new RequestLoadAssetBundle(assetBundleName);
                requestLoadAssetBundleList.Add(request);
            }
            // A failure in the bundle download on first launch is reported through
            // m_callbackFail.
            FENRARIXAssetBundleManager.LoadWebAssetBundlesAsync(requestLoadAssetBundleList.ToArray(), OnDownloadFileSuccess, true, m_callbackFail);
        }, m_callbackFail);
    }

    private void OnDownloadFileSuccess(List<AssetBundle> assetBundleList)
    {
        string directoryVersionPath = Application.persistentDataPath + file_version;
        // Saving the version only after every bundle loads means an interrupted download leaves
        // the old or missing version, so the next launch checks again.
        File.WriteAllText(directoryVersionPath, version);

        // Emptying the queue keeps bundles from this run out of the next update.
        m_downloadAssetBundleList.Clear();
        FENRARIXUnityDebug.Log("Download all file success.");

        foreach (AssetBundle assetBundle in assetBundleList)
        {
            // Unloading with true also frees assets loaded from these bundles, so this pass only
            // confirms they load.
            assetBundle.Unload(true);
        }
        first_download_warnig_txt.enabled = false;
        m_callbackSuccess();
    }

    private void OnConnectionFail()
    {
        // Hides the download panel; callbacks and any running download are left as they are.
        FENRARIXHelper.SetActive(content, false);
    }
}

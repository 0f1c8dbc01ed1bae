using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

namespace FENRARIX.AssetBundles {
    public class LoadedAssetBundle {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle) {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }

        internal event Action unload;
        internal void OnUnload() {
            m_AssetBundle.Unload(false);

            if (unload != null) {
                unload();
            }
        }
    }

    public class RequestLoadAssetBundle {
        public string assetName;
        public Action <AssetBundle, byte[]> callback;

        public RequestLoadAssetBundle(string assetName, Action<AssetBundle, byte[]> callback = null) {
            this.assetName = assetName;
            this.callback = callback;
        }
    }

    public class DownloadingAssetBundle {
        public string assetName;
        private int currentDownload;
        private int totalDownload;

        public DownloadingAssetBundle(string assetName, int totalDownload) {
            this.currentDownload = 0;
            this.assetName = assetName;
            this.totalDownload = totalDownload;
        }

        public int Current {
            get {
                return this.currentDownload;
            }
        }

        public int Total {
            get {
                return this.totalDownload;
            }
        }

        public int Next() {
            this.currentDownload++;

            if (this.currentDownload > totalDownload) {
                this.currentDownload = totalDownload;
            }

            return currentDownload;
        }

        public bool IsDone() {
            if (this.currentDownload == this.totalDownload) {
                return true;
            }

            return false;
        }

        public void SetDownloadingAssetName(string assetName) {
            this.assetName = assetName;
        }
    }

    public abstract class LoadAssetBundleOperation : IEnumerator {
		private float delay = 0;
        public abstract bool MoveNext();

        /// <summary>
        /// Operation state.
        /// </summary>
        public abstract bool Update();

        public abstract bool IsDone();

        protected LoadAssetBundleOperation() {
        }

        // IEnumerator
        public object Current {
            get {
                return null;
            }
        }

        public void Reset() {

        }

		public float Delay {
			get { return delay; }
			set { delay = value; }
		}
	}

	public class AssetBundleLoadDirectoryOperation : LoadAssetBundleOperation {
        private string m_assetBundleName;
        private string m_baseAbsolutePath;
        private string m_ManifestName;
        private AssetBundleCreateRequest m_request;

        private bool done;
        public AssetBundleLoadDirectoryOperation(string baseAbsolutePath, string assetBundleName, string manifestName) {
            this.m_baseAbsolutePath = baseAbsolutePath;
            this.m_assetBundleName = assetBundleName;
            this.m_ManifestName = manifestName;
        }

        public override bool MoveNext() {
            Update();
            return !IsDone();
        }

        public override bool Update() {
            if (m_request == null) {
                m_request = AssetBundle.LoadFromFileAsync(m_baseAbsolutePath + m_assetBundleName);
            }
            AssetBundleCreateRequest request = m_request;

            if (request == null) {
                done = false;
                return done;
            }

            AssetBundleManifest manifest = request.assetBundle.LoadAsset<AssetBundleManifest>(m_ManifestName);
            if (manifest == null) {
                done = false;
                return done;
            }

            request.assetBundle.Unload(false);
            done = true;
            return done;
        }

        public override bool IsDone() {
            return done;
        }
    }

    public class TimedAction : IEnumerator {
        private float delay;
        private Action action;

        private bool startedDelay = false;
        private DateTime endTime;

        public TimedAction(float delay, Action action) {
            this.delay = delay;
            this.action = action;
        }

        public void Reset() {
            startedDelay = false;
        }

        public bool MoveNext() {
            if (!startedDelay) {
                endTime = DateTime.Now.AddSeconds(delay);
                return true;
            }

            action();
            return false;
        }

        public object Current {
            get {
                if (!startedDelay) {
                    startedDelay = true;
                    return new WaitForSeconds(delay);
                }

                return null;
            }
        }

        public DateTime EndTime { get { return endTime; } }

        public TimeSpan TimeRemaining {
            get {
                TimeSpan result = endTime - DateTime.Now;

                if (result < TimeSpan.Zero) {
                    result = TimeSpan.Zero;
                }

                return result;
            }
        }

        public float Percentage {
            get {
                TimeSpan result = endTime - DateTime.Now;

                if (result < TimeSpan.Zero) {
                    result = TimeSpan.Zero;
                }

                return (float) ( 1 - (result.TotalSeconds / delay) );
            }
        }
    }

    public class FENRARIXAssetBundleManager : FENRARIXBase {
		#region - Instance -

		private static FENRARIXAssetBundleManager instance = null;

        public static FENRARIXAssetBundleManager Instance {
            get { return GetInstance(); }
        }
        #endregion

        #region - Private Variable -
        static private string m_assetBundleUrl = "https://assets.example:443/PokdengLive/test/AssetBundles/0.0.1/";
        static private string m_assetBundleDirectoryPath = string.Empty;
        static private string platform;
        static private float m_progress = 0;
        static private bool m_isLoading = false;
        static private DownloadingAssetBundle m_downloadingAssetBundle;
        #endregion

        #region - Getter and Setter -
        public static string AssetBundleUrl {
            get { return m_assetBundleUrl; }
            set { m_assetBundleUrl = value; }
        }

        public static string AssetBundleDirectoryPath {
            get { return m_assetBundleDirectoryPath; }
            set { m_assetBundleDirectoryPath = value; }
        }

        public static string Platform {
            get { return platform; }
        }

        public static DownloadingAssetBundle DownloadingAssetBundle {
            get { return m_downloadingAssetBundle; }
        }
        public static float Progress {
            get { return m_progress; }
        }

        public static bool IsLoading {
            get { return m_isLoading; }
        }
        #endregion

        static private string m_baseAbsolutePath;
        static private string m_baseAbsoluteType;
        static private Dictionary<string, AssetBundleManifest> assetBundleManifests;
        static private Dictionary<string, string> bundleVariants;

        static private List<RequestLoadAssetBundle> m_downloadAssetBundleList = new List<RequestLoadAssetBundle>();
        static private List<AssetBundle> m_downloadedAssetBundleList = new List<AssetBundle>();

        static private Action<List<AssetBundle>> m_callbackDownloadWebSuccess;
        static private Action m_callbackDownloadWebFail;
        static private bool m_downloadSaveQueue;

        static private int continue_count =  0;
        static private int limit_continue = 3;

        static private StringBuilder m_stringBuilder;
        static private AssetBundleManifest m_manifest;

        public static FENRARIXAssetBundleManager GetInstance() {
            if(instance == null) {
                instance = FindObjectOfType<FENRARIXAssetBundleManager>();
            }

            if(instance == null) {
                GameObject container = new GameObject("FENRARIXAssetBundleManager");
                instance = container.AddComponent<FENRARIXAssetBundleManager>();

                DontDestroyOnLoad(container);
            }

            return instance;
        }

        void Awake() {
            if (instance != null && instance != this) {
                Destroy (this.gameObject);
            } else {
                GetInstance ();

                DontDestroyOnLoad (this.gameObject);
            }

            assetBundleManifests = new Dictionary<string, AssetBundleManifest> ();
            bundleVariants = new Dictionary<string, string> ();
            m_downloadSaveQueue = false;

            platform = string.Empty;
            #if UNITY_EDITOR
            platform = "Android";
            #elif UNITY_ANDROID
            platform = "Android";
            #elif UNITY_IOS
            platform = "iOS";
            #else
            platform = "Windows";
            #endif
        }

        void Start() {
            
        }
        void Update() {
            if (m_downloadAssetBundleList.Count > 0 && !IsLoading) {
                instance.StartCoroutine(LoadAssetBundleAsyncFormWebURL(m_downloadAssetBundleList[0].assetName, m_downloadAssetBundleList[0].callback, m_callbackDownloadWebFail));
                m_downloadAssetBundleList.RemoveAt(0);
            }
        }

        public static void SetSourceAssetBundleDirectory(string absolutePath) {
            m_stringBuilder = new StringBuilder ();
            m_stringBuilder.Append (absolutePath);

            if (absolutePath.Length > 1 && !absolutePath.Substring (absolutePath.Length - 1).Equals ("/")) {
                m_stringBuilder.Append ("/");
            }
            m_assetBundleDirectoryPath = m_stringBuilder.ToString ();
        }

        public static void SetSourceAssetBundleURL(string absolutePath) {
            m_stringBuilder = new StringBuilder ();
            m_stringBuilder.Append (absolutePath);

            if (absolutePath.Length > 1 && !absolutePath.Substring (absolutePath.Length - 1).Equals ("/")) {
                m_stringBuilder.Append ("/");
            }

            m_stringBuilder.Append(Platform);
            m_stringBuilder.Append ("/");

            m_assetBundleUrl = m_stringBuilder.ToString ();
        }

		public static void LoadManifest(string absoluteType, string assetBundleName, string assetManifestName, Action<AssetBundleManifest> callback_success, Action callback_fail = null) {
            m_baseAbsoluteType = absoluteType;

            if (m_baseAbsoluteType == "Directory") {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(m_assetBundleDirectoryPath + assetBundleName);

                if (request == null) {
                    if (callback_fail != null) {
                        callback_fail();
                    }

                    return;
                }

                m_progress = request.progress;

                AssetBundleManifest assetBundleManifest = request.assetBundle.LoadAsset<AssetBundleManifest>(assetManifestName);
                if (assetBundleManifest == null) {
                    if (callback_fail != null) {
                        callback_fail();
                    }

                    return;
                }

                request.assetBundle.Unload(false);
                callback_success(assetBundleManifest);

                return;
            } else if (m_baseAbsoluteType == "Web") {
                instance.StartCoroutine(LoadManifestFormURL(assetBundleName, assetManifestName, (manifest) => {
                    m_manifest = manifest;
                    callback_success(manifest);
                }, () => {
                    if (callback_fail != null) {
                        callback_fail();
                    }
                    FENRARIXUnityDebug.LogErrorWithLevel("Error : LoadManifest");
                }));
            }
        }

        public static void LoadAssetBundleAsync(string assetBundleName, Action<AssetBundle> callback_success, Action callback_fail = null) {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(m_assetBundleDirectoryPath + assetBundleName);
            m_progress = request.progress;

            if (request == null) {
                if (callback_fail != null) {
                    callback_fail();
                }

                FENRARIXUnityDebug.LogErrorWithLevel("Error : LoadAssetBundleAsync");
                return;
            }

            callback_success(request.assetBundle);
        }

        public static void LoadAssetBundlesAsync(RequestLoadAssetBundle[] requestAssetBundles, Action<List<AssetBundle>> callback_success, Action callback_fail = null) {
            List<AssetBundle> assetBundleList = new List<AssetBundle>();
            AssetBundleCreateRequest request;
            foreach (RequestLoadAssetBundle requestAssetBundle in requestAssetBundles) {
                request = AssetBundle.LoadFromFileAsync(m_assetBundleDirectoryPath + requestAssetBundle.assetName);

                if (requestAssetBundle == null) {
                    if (callback_fail != null) {
                        callback_fail();
                    }

                    FENRARIXUnityDebug.LogErrorWithLevel("Error : LoadAssetBundlesAsync");
                    return;
                }

                m_progress = request.progress;

                assetBundleList.Add(request.assetBundle);
            }

            callback_success(assetBundleList);
        }

        public static void LoadWebAssetBundleAsync(string assetBundleName, Action<AssetBundle, byte[]> callback_success, bool onSaveFile = false, Action callback_fail = null) {
            m_downloadingAssetBundle = new DownloadingAssetBundle(assetBundleName, 1);
            instance.StartCoroutine(LoadAssetBundleAsyncFormWebURL(assetBundleName, (assetBundle, fileData) => {
                if (onSaveFile) {
                    SaveFile(assetBundleName, fileData);
                }

                callback_success(assetBundle, fileData);
            }, () => {
                if (callback_fail != null) {
                    callback_fail();
                }
                FENRARIXUnityDebug.LogErrorWithLevel("Error : LoadWebAssetBundleAsync");
            }));

        }

        public static void LoadWebAssetBundlesAsync(RequestLoadAssetBundle[] requestLoadAssetBundle, Action<List<AssetBundle>> callback_success, bool onSaveFile = false, Action callback_fail = null) {
            m_downloadingAssetBundle = new DownloadingAssetBundle(requestLoadAssetBundle[0].assetName, requestLoadAssetBundle.Length);
            m_callbackDownloadWebSuccess = callback_success;
            // A failed download ends its batch: the rest is not fetched and no success is reported.
            m_callbackDownloadWebFail = () => {
                m_downloadAssetBundleList.Clear();
                foreach (AssetBundle b in m_downloadedAssetBundleList) {
                    b.Unload(true);
                }
                m_downloadedAssetBundleList = new List<AssetBundle>();
                if (callback_fail != null) {
                    callback_fail();
                }
            };
            m_downloadSaveQueue = onSaveFile;

            foreach (RequestLoadAssetBundle r in requestLoadAssetBundle) {
                r.callback = OnCallbackLoadedAssetBundleQueueScuccess;
                m_downloadAssetBundleList.Add(r);
            }
        }

        protected static string RemapVariantName(string assetBundleName) {
            string[] split = assetBundleName.Split('.');

            string bestBundleVariant;
            if (!bundleVariants.TryGetValue(split[0], out bestBundleVariant)) {
                return assetBundleName;
            }

            string[] alternatives = m_manifest.GetAllAssetBundlesWithVariant();
            string fullName = split[0] + "." + bestBundleVariant;
            if (Array.IndexOf(alternatives, fullName) < 0) {
                return assetBundleName;
            }

            return fullName;
        }

        public static bool AddAssetManifest (string manifestName, AssetBundleManifest assetBundleManifest) {
            if (!assetBundleManifests.ContainsKey (manifestName)) {
                assetBundleManifests.Add (manifestName, assetBundleManifest);
                return true;
            }
            return false;
        }

        public static bool IsAssetBundleManifestDefferentVersion (string nameBundle, AssetBundleManifest oldManifest, AssetBundleManifest newManifest) {
            FENRARIXUnityDebug.Log ("nameBundle : " + nameBundle);
            var htOld = oldManifest.GetAssetBundleHash (nameBundle);
            FENRARIXUnityDebug.Log ("htOld : " + htOld);
            var htNew = newManifest.GetAssetBundleHash (nameBundle);
            FENRARIXUnityDebug.Log ("htNew : " + htNew);

            if (htOld == htNew) {
                return false;
            }

            return true;
        }

        public static bool HaveAssetInDirectory(string filePath) {
            string path = string.Empty;
            m_stringBuilder = new StringBuilder();
            m_stringBuilder.Append(path);
            m_stringBuilder.Append(filePath);

            path = m_stringBuilder.ToString();

            if (File.Exists(path)) {
                return true;
            }

            return false;
        }

        static private string GetFileSize(long byteLength) {
            double size = Convert.ToDouble(byteLength);
            return GetFileSize(size);
        }

        static private string GetFileSize(double byteLength) {
            string resultSize = "0 Bytes";
            if (byteLength >= 1073741824.0) {
                resultSize = String.Format("{0:##.##}", byteLength / 1073741824.0) + " GB";
            } else if (byteLength >= 1048576.0) {
                resultSize = String.Format("{0:##.##}", byteLength / 1048576.0) + " MB";
            } else if (byteLength >= 1024.0) {
                resultSize = String.Format("{0:##.##}", byteLength / 1024.0) + "KB";
            } else {
                resultSize = String.Format("{0:##.##}", byteLength) + "B";
            }

            return resultSize;
        }

        //www
        static private IEnumerator LoadManifestFormURL(string assetBundleName, string assetManifestName,Action<AssetBundleManifest> callback_success, Action callback_fail = null) {
            FENRARIXUnityDebug.Log ("Load Manifest URL :  " + m_assetBundleUrl + assetBundleName);
            WWW www = new WWW(m_assetBundleUrl + assetBundleName);
            while (!www.isDone) {
                m_isLoading = true;
                m_progress = www.progress;
                yield return null;
            }

            yield return www;
            if (string.IsNullOrEmpty (www.error)) {
                AssetBundle assetBundle = www.assetBundle;

                AssetBundleManifest assetBundleManifest = assetBundle.LoadAsset<AssetBundleManifest>(assetManifestName);

                assetBundle.Unload(false);
                www.Dispose();

                m_progress = 1.0f;
                continue_count = 0;
                callback_success(assetBundleManifest);
                m_isLoading = false;
            } else {
                if (continue_count >= limit_continue) {
                    if (callback_fail != null) {
                        callback_fail();
                    }

                    continue_count = 0;
                    m_isLoading = false;
                    throw new System.Exception("WWW error : " + www.error);
                }

                continue_count++;

                while (!instance.CNM.IsConnectivityInternet) {
                    yield return null;
                }

                instance.StopCoroutine(LoadManifestFormURL(assetBundleName, assetManifestName, callback_success, callback_fail));
                instance.StartCoroutine(LoadManifestFormURL(assetBundleName, assetManifestName, callback_success, callback_fail));
            }
        }

        static private IEnumerator LoadAssetBundleAsyncFormWebURL(string assetBundleName, Action<AssetBundle, byte[]> action, Action callback_fail = null) {
            FENRARIXUnityDebug.Log("Load Asset bundle URL :  " + m_assetBundleUrl + assetBundleName);

            WWW www = new WWW(m_assetBundleUrl + assetBundleName);
            while (!www.isDone) {
                m_isLoading = true;

                if (m_downloadingAssetBundle != null) {
                    m_downloadingAssetBundle.SetDownloadingAssetName(assetBundleName);
                }

                m_progress = www.progress;
                yield return null;
            }

            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                if (m_downloadingAssetBundle != null) {
                    m_downloadingAssetBundle.Next();
                }

                m_progress = 1.0f;
                continue_count = 0;
                action(www.assetBundle, www.bytes);
                www.Dispose();
                m_isLoading = false;
            } else {
                if (continue_count >= limit_continue) {
                    if (callback_fail != null) {
                        callback_fail();
                    }

                    continue_count = 0;
                    m_isLoading = false;
                    throw new System.Exception("WWW error : " + www.error);
                }

                continue_count++;

                while (!instance.CNM.IsConnectivityInternet) {
                    yield return null;
                }

                instance.StopCoroutine(LoadAssetBundleAsyncFormWebURL(assetBundleName, action, callback_fail));
                instance.StartCoroutine(LoadAssetBundleAsyncFormWebURL(assetBundleName, action, callback_fail));
            }
        }

        static private void OnCallbackLoadedAssetBundleQueueScuccess(AssetBundle assetBundle, byte[] fileData) {
            if (m_downloadSaveQueue) {
                SaveFile(assetBundle.name, fileData);
            }
            m_downloadedAssetBundleList.Add(assetBundle);
            if (m_downloadAssetBundleList.Count <= 0) {
                m_callbackDownloadWebSuccess(m_downloadedAssetBundleList);
                m_downloadedAssetBundleList = new List<AssetBundle>();
                m_downloadAssetBundleList.Clear();
            }
        }

        static public void SaveFile(string fileName, byte[] fileData) {
            string folderPath = string.Empty;
            string absoluteFilePath = string.Empty;

            char[] delimiters = new char[] { '/', '\\' };
            string[] parts = fileName.Split(delimiters);

            if (parts.Length > 1) {
                for (int i = 0; i < parts.Length; ++i) {
                    if (i < parts.Length - 1) {
                        folderPath += (i > 0 ? "/" : "") + parts[i];
                    } else {
                        fileName = parts[i];
                    }
                }
            }

            if (!Directory.Exists(AssetBundleDirectoryPath + folderPath)) {
                Directory.CreateDirectory(AssetBundleDirectoryPath + folderPath);
            }

            absoluteFilePath = AssetBundleDirectoryPath + folderPath + "/" + fileName;
            File.WriteAllBytes(absoluteFilePath, fileData);
        }
	}
}

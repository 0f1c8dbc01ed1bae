/*
 * Acts as a scene-persistent singleton that loads and serves game assets. It parses the room
 * configuration JSON into GM and turns an encoded avatar string into a cached player texture. It
 * also starts eleven local asset-bundle loads at once and reports when all of them are done.
 * Bundles and sprite atlases live in static dictionaries keyed by bundle name, and the Get methods
 * read from them, returning null when an entry is absent. The bundle loaders are tied together by
 * a shared state counter that fires the success callback once every loader has checked in, while
 * any failure clears the bundle dictionary and calls the failure callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using FENRARIX.AssetBundles;
using UnityEngine.U2D;
using LitJson;

public class AssetGameManager : FENRARIXBase
{
	public static readonly string RESOURCES_PATH = "/Resources";
	/// <summary>
	/// Guest avatars are loaded from Resources under this folder, so a guest avatar id of "3"
	/// becomes "Texture/Guest/3"; the default guest image is "Texture/Guest/1".
	/// </summary>
	private static readonly string GUEST_IMG_PATH = "Texture/Guest/";
	private static readonly string BOT_IMG_PATH = "Texture/All/bot";
	private static readonly string CONFIG_PATH = "Config";
	/*LOAD RESOURCES OBJECT PATH*/
	public static readonly string ACTION_PATH = "Action/";
	/// <summary>
	/// These folders are combined with a "Prefab/" prefix by the GetResource prefab methods, so a
	/// theme file "Blue" resolves to "Prefab/Threme/Background/Blue".
	/// </summary>
	public static readonly string SPECIAL_LABEL_PATH = "SpecialLabel/";
	public static readonly string THREME_PATH = "Threme/Background/";
	public static readonly string WHEEL_OF_FORTUNE_PATH = "Threme/WheelofFortune/";
	/*END LOAD RESOURCCES OBJECT PATH*/

	#region Persistent AssetBundle

	private static Dictionary<string, AssetBundle> assetBundles = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Keyed like assetBundles for the chip, seat, item and achievement bundles, plus
	/// "resourcetexture" and "alltexture" for atlases taken from Resources. Both dictionaries are
	/// static, so their entries outlive a destroyed duplicate instance and scene changes.
	/// </summary>
	private static Dictionary<string, SpriteAtlas> spriteAtlas = new Dictionary<string, SpriteAtlas>();

	#endregion

	/// <summary>
	/// Assigned in the Inspector, and read only by LoadRoomGroupConfig, so it must be set before
	/// that method runs.
	/// </summary>
	[SerializeField]
	private TextAsset asset_RoomConfigData;

	#region DATA TEXT VALUE
	/// <summary>
	/// Created fresh for each full load with a target of eleven, one check-in per coroutine started
	/// in LoadAssetComeinGame. It stays null until the first full load begins, and
	/// CallBackLoadedAssetComeinGame ignores check-ins while it is null.
	/// </summary>
	private FENRARIXStateCounter _stateLoadAssetInGame = null;

	/// <summary>
	/// Held in fields rather than passed down, so a second LoadAssetComeinGame call made before the
	/// first finishes replaces the callbacks the first call would have used.
	/// </summary>
	Action m_assetBundleCallback = null;
	private Action m_assetBundleCallbackFail = null;

	/// <summary>
	/// When true, LoadTextManager skips text loading and only checks in.
	/// </summary>
	private bool m_isLoadTextmanager = false;
	#endregion

	#region DATA READER
	/// <summary>
	/// PERSISTENT_DATA reads from Application.persistentDataPath. GUEST is set only by GetPicture's
	/// fallback branch and is never read.
	/// </summary>
	public enum DataPathType { RESOURCES = 0, PERSISTENT_DATA, WEB_URL, GUEST };
	/// <summary>
	/// Set by GetDataTextAsset from its argument before it is tested, so it only ever holds the
	/// type of the last read.
	/// </summary>
	private DataPathType dataPathType;
	#endregion

	public static AssetGameManager Instance {
		get {
			return GetInstance ();
		}
	}

	private static AssetGameManager instance;

	/// <summary>
	/// Looks for an existing component in the scene before creating one, so an instance placed in a
	/// scene is reused. Either way the object is marked to survive scene loads. For a found
	/// component, DontDestroyOnLoad applies to its root GameObject.
	/// </summary>
	public static AssetGameManager GetInstance ()
	{
		if (instance == null) {
			instance = FindObjectOfType (typeof(AssetGameManager)) as AssetGameManager;
			if (instance == null) {
				GameObject container = new GameObject ("AssetGameManager");
				instance = container.AddComponent<AssetGameManager> ();
				DontDestroyOnLoad (container);
			} else {
				DontDestroyOnLoad (instance);
			}
		}
		return instance;
	}

	/// <summary>
	/// GetInstance runs first so the static field is filled. If another instance already holds it,
	/// this component's whole GameObject is destroyed, which leaves one live manager.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		GetInstance ();

		if (this != instance) {
			Destroy (this.gameObject);
		} 
	}

	/*LOAD ROOM CONFIG DATA*/
	public void LoadRoomGroupConfig ()
	{
		// Expects a top-level "ROOM_GROUP_CONFIG" array whose groups carry GROUP_ID,
		// GROUP_LIMIT_PLAYER_CHIP, GROUP_TITLE and a "GROUP" array of rooms. The explicit LitJson
		// casts require those fields to hold integers or a string of matching type.
		string json = asset_RoomConfigData.text;
		int count = 0;
		RoomGroupConfig roomgroupconfig = new RoomGroupConfig ();
		RoomConfig roomconfig = new RoomConfig ();
		JsonData data = JsonMapper.ToObject (json);
		// The list is replaced rather than cleared, so each call rebuilds GM.roomGroupConfigList
		// from scratch, and calling the method twice does not duplicate groups.
		GM.roomGroupConfigList = new List<RoomGroupConfig> ();
		for (int i = 0; i < data ["ROOM_GROUP_CONFIG"].Count; i++) {
			roomgroupconfig = new RoomGroupConfig ();
			roomgroupconfig.groupId = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP_ID"];
			roomgroupconfig.group_limit_player_chip = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP_LIMIT_PLAYER_CHIP"];
			roomgroupconfig.group_title = (string)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP_TITLE"];
			// The inner loop bound is the size of this group's "GROUP" array; an empty array gives
			// a group with an empty roomConfig list.
			count = data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"].Count;
			roomgroupconfig.roomConfig = new List<RoomConfig> ();
			for (int j = 0; j < count; j++) {
				roomconfig = new RoomConfig ();
				roomconfig.id = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"] [j] ["ID"];
				roomconfig.limit_player_chip = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"] [j] ["LIMIT_PLAYER_CHIP"];
                roomconfig.min_buyin = (int)data["ROOM_GROUP_CONFIG"][i]["GROUP"][j]["MIN_BUYIN"];
				roomconfig.max_buyin = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"] [j] ["MAX_BUYIN"];
				roomconfig.min_bet = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"] [j] ["MIN_BET_CHIP"];
				roomconfig.max_bet = (int)data ["ROOM_GROUP_CONFIG"] [i] ["GROUP"] [j] ["MAX_BET_CHIP"];
				roomgroupconfig.roomConfig.Add (roomconfig);
			}
            GM.roomGroupConfigList.Add(roomgroupconfig);
		}

		string json_arr = JsonMapper.ToJson (GM.roomGroupConfigList);
	}

	/*FACEBOOK PICTURE PROFILE*/
	public void GetFBPicture (string uid, int width, int height, System.Action<Texture2D> callback)
	{
		// The cache key includes the size, so the same user at 128x128 and at 50x50 is cached as
		// two entries, "123_128_128" and "123_50_50".
		string key = string.Empty;
		key = uid + "_" + width + "_" + height;
		if (GM.FacebookImgs.ContainsKey (key)) {
			if (callback != null) {				
				callback (GM.FacebookImgs [key]);
			}
		} else {
			// "Me" is a placeholder uid that is swapped for the current player's Facebook id
			// before downloading, while the cache key keeps "Me" in it.
			if (uid == "Me") {
				StartCoroutine (FENRARIXFacebookController.LoadFBPictureFormUrl (GM.Me.facebook_uid, width, height, (string fb_uid, Texture2D tx2d) => {
					// On a null texture the method calls itself with the current player's Facebook
					// uid. The retry therefore caches under that uid's key and hands the player's
					// own picture to the callback.
					if (tx2d == null) {
						GetFBPicture (GM.Me.facebook_uid, width, height, callback);
						return;
					}
					tx2d.name = key;
					// This re-check is needed because two requests for the same key can both be in
					// flight, and the second to finish must not Add a duplicate key.
					if (!GM.FacebookImgs.ContainsKey (key)) {
						GM.FacebookImgs.Add (key, tx2d);
						GM.facebookTx2dList.Add (tx2d);
					}
					if (callback != null) {
						callback (GM.FacebookImgs [key]);
					}
				}));
			} else {
				StartCoroutine (FENRARIXFacebookController.LoadFBPictureFormUrl (uid, width, height, (string fb_uid, Texture2D tx2d) => {
					if (tx2d == null) {
						// Same fallback as the "Me" branch: a failed download for another user
						// retries with the current player's uid.
						GetFBPicture (GM.Me.facebook_uid, width, height, callback);
						return;
					}
					tx2d.name = key;
					if (!GM.FacebookImgs.ContainsKey (key)) {
						GM.FacebookImgs.Add (key, tx2d);
						GM.facebookTx2dList.Add (tx2d);
					}
					if (callback != null) {
						callback (GM.FacebookImgs [key]);
					}
				}));
			}
		}
	}

	/*ACTION USER AVATAR*/
	public void GetPicture (string uid, string avatar, System.Action<Texture2D> callback)
	{
		// The overload without a size defaults to 128x128.
		GetPicture(uid,128,128, avatar,(Texture2D tx2d)=>
			{
				callback(tx2d);
			});
	}

	/*ACTION USER AVATAR*/
	public void GetPicture (string uid, int width,int height, string avatar, System.Action<Texture2D> callback)
	{
		// The avatar string is split on '@' as platform@kind@location, with kind "Url" or "Path".
		// "FB@12345" splits to two parts and gives platform "FB". An avatar of three characters or
		// fewer gives no platform, uses uid as the url, and falls through to the default guest
		// image.
		string platform_type = string.Empty;
		string url = string.Empty;
		string path = string.Empty;
		DataPathType type = DataPathType.RESOURCES;

		string[] avatar_split;

		if (avatar.Length > 3) {
			avatar_split = avatar.Split (new Char[] { '@' });

			if (avatar_split.Length > 2) {
				platform_type = avatar_split [0];
				if (avatar_split [1] == "Url") {
					type = DataPathType.WEB_URL;
				} else if (avatar_split [1] == "Path") {
					type = DataPathType.PERSISTENT_DATA;
				} else {
					type = DataPathType.RESOURCES;
				}

				url = avatar_split [2];
			} else {
				platform_type = avatar_split [0];
			}
		} else {
			platform_type = string.Empty;
			url = uid;
			avatar_split = null;
		}

		if (platform_type == "FB") {
			if (uid == "Me") {
				url = "Me";
			} else {
				// For another Facebook user the id is the second '@' part, so "FB@12345" requests
				// uid "12345". The picture is then cached both under "12345" and under
				// GetFBPicture's sized key.
				url = avatar_split [1];
			}
			if (!GM.FacebookImgs.ContainsKey (url)) {
				GetFBPicture (url, width, height, (Texture2D tx2d) => {
					if (callback != null) {
						// The entry is added only when a non-null callback was given, so a call
						// without a callback does not fill this unsized key.
						if (!GM.FacebookImgs.ContainsKey (url)) {
							GM.FacebookImgs.Add (url, tx2d);
						}
						callback (tx2d);
					}
				});
			} else {
				if (callback != null) {
					callback (GM.FacebookImgs [url]);
				}
			}
		} else if (platform_type == "VJ") {
			// VJ avatars are cached in PlayerImgs by the URL itself, so two players sharing one
			// URL share one texture.
			if (!GM.PlayerImgs.ContainsKey (url)) {
				LoadImgFromURL (url, (Texture2D tx2d) => {
					if (!GM.PlayerImgs.ContainsKey (url)) {
						GM.PlayerImgs.Add (url, tx2d);
					}
					if (callback != null) {
						callback (tx2d);
					}
				});
			} else {
				if (callback != null) {
					callback (GM.PlayerImgs [url]);
				}
			}
		} else if (platform_type == "GU") {
			// A guest texture is loaded from Resources at once, with no download, under key
			// "GU"+uid. Its file name is the second '@' part, so "GU@4" loads "Texture/Guest/4".
			if (avatar_split != null) {
				if (GM.PlayerImgs.ContainsKey ("GU" + uid)) {
					callback (GM.PlayerImgs ["GU" + uid]);
				} else {
					path = GUEST_IMG_PATH + avatar_split [1];
					GM.PlayerImgs.Add ("GU" + uid, FENRARIXResourcesManager.Instance.GetTextureImage (path) as Texture2D);
					if (callback != null) {
						callback (GM.PlayerImgs ["GU" + uid]);
					}
				}
			}
		} else if (avatar_split != null && avatar_split.Length >= 3) {
			url = avatar_split [2];
			// The type chosen from the "Url"/"Path" marker earlier is replaced here. Only whether
			// the location parses as an absolute URI decides between a web download and a
			// Resources load, so a relative "Path" location is loaded from Resources.
			Uri myUri = new Uri (url, UriKind.RelativeOrAbsolute);
			if (myUri.IsAbsoluteUri) {
				type = DataPathType.WEB_URL;
			} else {
				type = DataPathType.RESOURCES;
			}
			if (type == DataPathType.WEB_URL) {
				// Cached by platform plus uid rather than by URL, so a player whose avatar URL
				// changes keeps the first texture stored under that key.
				if (!GM.PlayerImgs.ContainsKey (platform_type + uid)) {
					LoadImgFromURL (url, (Texture2D tx2d) => {
						if (!GM.PlayerImgs.ContainsKey (platform_type + uid)) {
							GM.PlayerImgs.Add (platform_type + uid, tx2d);
						}
						if (callback != null) {
							callback (tx2d);
						}
					});
				} else {
					if (callback != null) {
						callback (GM.PlayerImgs [platform_type + uid]);
					}
				}
			} else if (type == DataPathType.RESOURCES) {
				if (!GM.PlayerImgs.ContainsKey (platform_type + uid)) {
					GM.PlayerImgs.Add (platform_type + uid, FENRARIXResourcesManager.Instance.GetTextureImage (url) as Texture2D);
				}
				if (callback != null) {
					callback (GM.PlayerImgs [platform_type + uid]);
				}
			}
		} else {
			// Any other avatar shape, including an unknown platform with fewer than three parts,
			// gets guest image 1. It is cached under platform+uid, which is just uid when the
			// avatar was too short.
			type = DataPathType.GUEST;
			if (!GM.PlayerImgs.ContainsKey (platform_type + uid)) {
				path = GUEST_IMG_PATH + "1";
				GM.PlayerImgs.Add (platform_type + uid, FENRARIXResourcesManager.Instance.GetTextureImage (path) as Texture2D);
			}
			if (callback != null) {
				callback (GM.PlayerImgs [platform_type + uid]);
			}
		}
	}

	public void LoadImgFromURL (string imgURL, System.Action<Texture2D> callback)
	{
		StartCoroutine (LoadImgEnumerator (imgURL, callback));
	}

	/// <summary>
	/// Calls back with null when the request reports an error. Callers in GetPicture store that
	/// null in PlayerImgs as well.
	/// </summary>
	public IEnumerator LoadImgEnumerator (string imgURL, System.Action<Texture2D> callback)
	{
		WWW www = new WWW (imgURL);
		yield return www;
		if (www.error != null) {
			callback (null);
		} else {
			callback (www.texture);
		}
	}


	/*LOAD ASSETBUNDLE*/
	public void LoadAssetComeinGame (Action callbackSuccess, Action callbackFail = null)
	{
		// When the bundles were already loaded in an earlier run, the stored success callback is
		// invoked directly and no loader starts.
		m_assetBundleCallback = callbackSuccess;
		m_assetBundleCallbackFail = callbackFail;

        if (!GM.haveLoadedAssetBundle)
        {
            // The target of 11 matches the coroutines started below: text, sound, music, item,
            // chip, special label, action, chair, achievement and the two themes. Adding or
            // removing a loader requires changing this number, or the success callback never
            // fires.
            _stateLoadAssetInGame = new FENRARIXStateCounter(11, OnFinishedLoadAssetCominGame);
            StartCoroutine(LoadTextManager(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetSoundInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetMusicInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetItemInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetChipInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetSpecialLabelInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetActionInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetChairInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetAchievementInGame(CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetThremeInGame("1", CallBackLoadedAssetComeinGame));
            StartCoroutine(LoadAssetThremeInGame("2", CallBackLoadedAssetComeinGame));
        }
        else
        {
            m_assetBundleCallback();
        }
	}

	private void CallBackLoadedAssetComeinGame ()
	{
		// Loaders call this only on success, so one failed bundle keeps the counter below its
		// target and OnFinishedLoadAssetCominGame never runs for that attempt.
		if (_stateLoadAssetInGame != null) {
			_stateLoadAssetInGame.CheckPoint ();
		}
	}

	private void OnFinishedLoadAssetCominGame ()
	{
		// Setting this flag makes later LoadAssetComeinGame calls skip every loader.
		GM.haveLoadedAssetBundle = true;
		m_assetBundleCallback ();
	}

	private void OnLoadFail ()
	{
		// Replaces the dictionary without unloading the bundles it held, so the next load attempt
		// fetches every bundle again. Each failing loader calls this, so two failed bundles invoke
		// the failure callback twice.
		assetBundles = new Dictionary<string, AssetBundle> ();
		if (m_assetBundleCallbackFail != null){
			m_assetBundleCallbackFail ();
		}
	}

	private IEnumerator LoadTextManager (Action callback)
	{
		if (m_isLoadTextmanager) {
			callback ();
			yield break;
		}
		// Waits for the text bundle before building scene texts, so scene text loading follows the
		// bundle load.
		yield return TextManager.LoadAssetBundleText ();
		TextManager.LoadAllSceneText ();
		callback ();
	}

	/*LOAD CHIP IN GAME*/
	private IEnumerator LoadAssetChipInGame (Action callback)
	{
		// Each bundle is read from the platform folder under persistent data, such as
		// persistentDataPath + "/Android/chip" when the platform name is "Android". The dictionary
		// key is the bundle's file name.
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/chip";
		// An already cached bundle checks in at once, so a repeated load still counts toward the
		// eleven.
		if (assetBundles.ContainsKey ("chip")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		// The callback is reached only when the bundle loaded. The else branch logs the error and reports the failure.
		if (www.error == null && www.assetBundle != null) {
			// The atlas is extracted only when the bundle is first added, and the asset path
			// inside the bundle must match the editor path exactly. A missing atlas leaves no
			// "chip" entry, and GetAssetChipGame then returns null.
			if (!assetBundles.ContainsKey ("chip")) {
				assetBundles.Add ("chip", www.assetBundle);
				if (!spriteAtlas.ContainsKey ("chip")) {
					string pathToAsset = "assets/editor/assetbundle/chipspriteatlas.spriteatlas";
					SpriteAtlas atla = www.assetBundle.LoadAsset<SpriteAtlas> (pathToAsset);
					if (atla != null) {
						spriteAtlas.Add ("chip", atla);
					}
				}
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD SPECIAL LABEL IN GAME*/
	private IEnumerator LoadAssetSpecialLabelInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/speciallabel";
		if (assetBundles.ContainsKey ("speciallabel")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("speciallabel")) {
				assetBundles.Add ("speciallabel", www.assetBundle);
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();	
	}

	/*LOAD ACTION IN GAME*/
	private IEnumerator LoadAssetActionInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/action";
		if (assetBundles.ContainsKey ("action")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("action")) {
				assetBundles.Add ("action", www.assetBundle);
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD CHAIR IN GAME*/
	private IEnumerator LoadAssetChairInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/seat";
		if (assetBundles.ContainsKey ("seat")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("seat")) {
				assetBundles.Add ("seat", www.assetBundle);
				if (!spriteAtlas.ContainsKey ("seat")) {
					string pathToAsset = "assets/editor/assetbundle/seatspriteatlas.spriteatlas";
					SpriteAtlas atla = www.assetBundle.LoadAsset<SpriteAtlas> (pathToAsset);
					if (atla != null) {
						spriteAtlas.Add ("seat", atla);
					}
				}
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD THREME IN GAME*/
	private IEnumerator LoadAssetThremeInGame (string stage_threme, Action callback)
	{
		// Theme bundles are keyed "threme" plus the stage, so stage "2" is file and key "threme2".
		// GetAssetBackgroundGame and GetAssetWheelOfFortuneGame build the same key.
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/threme" + stage_threme;
		if (assetBundles.ContainsKey ("threme" + stage_threme)) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("threme" + stage_threme)) {
				assetBundles.Add ("threme" + stage_threme, www.assetBundle);
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD ITEM IN GAME*/
	private IEnumerator LoadAssetItemInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/item";

		if (assetBundles.ContainsKey ("item")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("item")) {
				assetBundles.Add ("item", www.assetBundle);
				if (!spriteAtlas.ContainsKey ("item")) {
					string pathToAsset = "assets/editor/assetbundle/itemspriteatlas.spriteatlas";
					SpriteAtlas atla = www.assetBundle.LoadAsset<SpriteAtlas> (pathToAsset);
					if (atla != null) {
						spriteAtlas.Add ("item", atla);
					}
				}
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();		
	}

	/*LOAD ACHIEVEMENT IN GAME*/
	private IEnumerator LoadAssetAchievementInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/achievement";
		if (assetBundles.ContainsKey ("achievement")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);

		yield return www;

		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("achievement")) {
				assetBundles.Add ("achievement", www.assetBundle);
				if (!spriteAtlas.ContainsKey ("achievement")) {
					string pathToAsset = "assets/editor/assetbundle/achievementiconatlas.spriteatlas";
					SpriteAtlas atla = www.assetBundle.LoadAsset<SpriteAtlas> (pathToAsset);
					if (atla != null) {
						spriteAtlas.Add ("achievement", atla);
					}
				}
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD SOUND IN GAME*/
	private IEnumerator LoadAssetSoundInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/soundsfx";
		if (assetBundles.ContainsKey ("soundsfx")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;
		if (www.error == null && www.assetBundle != null) {
			if (!assetBundles.ContainsKey ("soundsfx")) {
				assetBundles.Add ("soundsfx", www.assetBundle);
				// Every AudioClip in the bundle is registered with the sound manager under its
				// asset name, so two clips with one name depend on how AddSound handles
				// duplicates.
				for (int i = 0; i < www.assetBundle.LoadAllAssets (typeof(AudioClip)).Length; i++) {
					if (www.assetBundle.LoadAllAssets (typeof(AudioClip)) [i].GetType () == typeof(AudioClip)) {
						AudioClip clip = www.assetBundle.LoadAllAssets (typeof(AudioClip)) [i] as AudioClip;
						if (clip != null) {
							FENRARIXSoundManager.Instance.AddSound (clip.name, clip);
						}
					}
				}
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	/*LOAD MUSIC IN GAME*/
	private IEnumerator LoadAssetMusicInGame (Action callback)
	{
		string path = Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/soundmusic";
		if (assetBundles.ContainsKey ("soundmusic")) {
			callback ();
			yield break;
		}
		WWW www = new WWW ("file://" + path);
		yield return www;

		if (www.error == null && www.assetBundle != null) {
			// Music clips are registered before the bundle is recorded, so a retried load
			// registers them again.
			for (int i = 0; i < www.assetBundle.LoadAllAssets (typeof(AudioClip)).Length; i++) {
				if (www.assetBundle.LoadAllAssets (typeof(AudioClip)) [i].GetType () == typeof(AudioClip)) {
					AudioClip clip = www.assetBundle.LoadAllAssets (typeof(AudioClip)) [i] as AudioClip;
					if (clip != null) {
						FENRARIXSoundManager.Instance.AddMusic (clip.name, clip);
					}
				}
			}
			if (!assetBundles.ContainsKey ("soundmusic")) {
				assetBundles.Add ("soundmusic", www.assetBundle);
			}
			callback ();
		} else {
			Debug.LogError ("error : " + www.error);
			OnLoadFail ();
		}
		www.Dispose ();
	}

	public void UnloadAssetThreme (string stage_threme, bool unloadAllObject = false)
	{
		string threme = "threme" + stage_threme;
		if (assetBundles.ContainsKey (threme)) {
			// Unload(false) keeps the objects already loaded from the bundle. Unload(true)
			// destroys them too. Either way the key is removed from assetBundles, so the theme
			// loader will fetch the bundle again when next asked.
			assetBundles [threme].Unload (unloadAllObject);
			assetBundles.Remove (threme);
		}
	}

	/// <summary>
	/// Unlike UnloadAssetThreme, the "action" key stays in the dictionary. The loader then treats
	/// the bundle as present and does not fetch it again, and GetAssetActionGame still looks it up
	/// in the unloaded bundle.
	/// </summary>
	public void UnloadAssetAction (bool unloadAllObject = false)
	{
		string action = "action";
		if (assetBundles.ContainsKey (action)) {
			assetBundles [action].Unload (unloadAllObject);
		}
	}

	/*GET ASSET CHAIR*/
	public Sprite GetAssetMyChairGame (string chair_name)
	{
		// The player's own seat uses a "me_" prefixed sprite, so "gold" looks up "me_gold" in the
		// seat atlas.
		chair_name = "me_" + chair_name;
		if (spriteAtlas.ContainsKey ("seat")) {
			return spriteAtlas ["seat"].GetSprite (chair_name);
		}
		return null;
	}

	/*GET ASSET CHAIR*/
	public Sprite GetAssetChairGame (string chair_name)
	{
		if (spriteAtlas.ContainsKey ("seat")) {
			return spriteAtlas ["seat"].GetSprite (chair_name);
		}
		return null;
	}

	/*GET ASSET CHIP*/
	public Sprite GetAssetChipGame (string chip_name, int chip_rate)
	{
		if (spriteAtlas.ContainsKey ("chip")) {
			// The rate is appended after a literal "_0": chip "red" with rate 5 gives "red_05",
			// while rate 12 gives "red_012".
			return spriteAtlas ["chip"].GetSprite (string.Format ("{0}_0{1}", chip_name, chip_rate));
		}
		return null;
	}

	/*GET ASSET SPECIAL LABEL*/
	public GameObject GetAssetSpecialLabelGame (string special_label_name)
	{
		if (assetBundles.ContainsKey ("speciallabel")) {
			GameObject specialLabel = assetBundles ["speciallabel"].LoadAsset<GameObject> (special_label_name);
			return specialLabel;
		}
		return null;
	}

	/*GET ACTION IN GAME*/
	public GameObject GetAssetActionGame (string action_name)
	{
		if (assetBundles.ContainsKey ("action")) {
			GameObject action = assetBundles ["action"].LoadAsset<GameObject> (action_name);
			return action;
		}
		return null;
	}

	/*GET BACKGROUND THREME IN GAME*/
	public GameObject GetAssetBackgroundGame (string stage_threme)
	{
		// For stage "1" this loads the prefab "Background_1" from bundle "threme1".
		string name_threme = "threme" + stage_threme;
		string background_name = "Background_" + stage_threme;

		if (assetBundles.ContainsKey (name_threme)) {
			GameObject background_threme = assetBundles [name_threme].LoadAsset<GameObject> (background_name);
			return background_threme;
		}
		return null;
	}

	/*GET WHEEL OF FORTUNE GAME*/
	public GameObject GetAssetWheelOfFortuneGame (string stage_threme)
	{
		string name_threme = "threme" + stage_threme;
		string wheel_of_fortune = "WheelofFortune_" + stage_threme;
		if (assetBundles.ContainsKey (name_threme)) {
			GameObject wheel = assetBundles [name_threme].LoadAsset<GameObject> (wheel_of_fortune);
			return wheel;
		}
		// When the theme bundle is absent, a load is started in the background and null is
		// returned at once. The caller must ask again after the bundle arrives, and a failed load
		// here still goes through OnLoadFail.
		StartCoroutine (LoadAssetThremeInGame (stage_threme, () => {
			
		}));
		return null;
	}

	/*GET ITEM SPRITE IN GAME*/
	public Sprite GetAssetSpriteItemIcon (string namefile)
	{
		if (spriteAtlas.ContainsKey ("item")) {
			return spriteAtlas ["item"].GetSprite (namefile);
		}
		return null;
	}

	/*GET ACHIEVEMENT ICON IN GAME*/
	public Sprite GetAssetAchievementIcon (string namefile)
	{
		if (spriteAtlas.ContainsKey ("achievement")) {
			return spriteAtlas ["achievement"].GetSprite (namefile);
		}
		return null;
	}

	/*PLAY SOUND EFX*/
	public void PlaySoundSFX (string sound_sfx)
	{
		FENRARIXSoundManager.Instance.PlaySFX (sound_sfx, false);
	}

	/*PLAY SOUND EFX*/
	public void PlayReuseSoundSFX (string sound_sfx)
	{
		FENRARIXSoundManager.Instance.PlayReuseSFX (sound_sfx);
	}

	/*READ FROM DATA TEXT*/
	public string GetDataTextAsset (string path, DataPathType dataPathType)
	{
		string filePath = string.Empty;
		string result = string.Empty;
		// Any type other than RESOURCES or PERSISTENT_DATA returns the empty string.
		this.dataPathType = dataPathType;
		if (this.dataPathType == DataPathType.RESOURCES) {
			// The path must name a TextAsset under a Resources folder.
			result = (Resources.Load (path) as TextAsset).text;
		} else if (this.dataPathType == DataPathType.PERSISTENT_DATA) {
			// The ".txt" extension is added here, so "save/profile" reads persistentDataPath +
			// "/save/profile.txt". A missing file yields an empty string rather than an error.
			filePath = "" + Application.persistentDataPath + "/" + path + ".txt";
			if (File.Exists (filePath)) {
				result = File.ReadAllText (filePath);
			} else {
				result = string.Empty;
			}
		}
		return result;
	}

	/*LOAD COINGAME UNITY RESOURCES*/
	public Sprite GetResourceSpriteMyChair (string namefile)
	{
		// The Resources atlas is loaded on first use and cached under "resourcetexture". That
		// cache is shared with GetResourceSpritePlayerChair and GetResourceChip, so whichever runs
		// first loads it for all three.
		if (spriteAtlas.ContainsKey ("resourcetexture")) {
			return spriteAtlas ["resourcetexture"].GetSprite ("me_" + namefile);
		} else {
			SpriteAtlas atla = FENRARIXResourcesManager.Instance.GetSpriteAtlas ("Atlas/ResourceTextureAtlas");
			if (atla != null) {
				spriteAtlas.Add ("resourcetexture", atla);
				return atla.GetSprite ("me_" + namefile);
			}
		}
		return null;
	}

	public Sprite GetResourceSpritePlayerChair (string namefile)
	{
		if (spriteAtlas.ContainsKey ("resourcetexture")) {
			return spriteAtlas ["resourcetexture"].GetSprite (namefile);
		} else {
			SpriteAtlas atla = FENRARIXResourcesManager.Instance.GetSpriteAtlas ("Atlas/ResourceTextureAtlas");
			if (atla != null) {
				spriteAtlas.Add ("resourcetexture", atla);
				return atla.GetSprite (namefile);
			}
		}
		return null;
	}

	public Texture2D GetResourceItemIcon (string namefile)
	{
		// Loaded from Resources each call with no caching here; the result is null when the asset
		// is not a Texture2D.
		Texture2D tx2d = FENRARIXResourcesManager.Instance.GetTextureImage ("Texture/Item/" + namefile) as Texture2D;
		return tx2d;
	}

	public Sprite GetResourceSpriteItemIcon (string namefile)
	{
		// Cached under "alltexture" on first successful load; a missing atlas is retried on every
		// call.
		if (spriteAtlas.ContainsKey ("alltexture")) {
			return spriteAtlas ["alltexture"].GetSprite (namefile);
		} else {
			SpriteAtlas atla = FENRARIXResourcesManager.Instance.GetSpriteAtlas ("Atlas/AllTextureAtlas");
			if (atla != null) {
				spriteAtlas.Add ("alltexture", atla);
				return atla.GetSprite (namefile);
			}
		}
		return null;
	}

	public GameObject GetResourceActionPrefab (string namefile)
	{
		GameObject action = FENRARIXResourcesManager.Instance.GetPrefab ("Prefab/"+ ACTION_PATH + namefile);
		return action;
	}

	public GameObject GetResourceSpecialLabelPrefab (string nameFile)
	{
		GameObject special_labe = FENRARIXResourcesManager.Instance.GetPrefab ("Prefab/"+ SPECIAL_LABEL_PATH + nameFile);
		return special_labe;
	}

	public RuntimeAnimatorController GetResourceSpecialLabel (string namefile)
	{
		// Expects the controller inside a folder of the same name, so "Flush" loads
		// "Animation/Flush/Flush".
		RuntimeAnimatorController rac = FENRARIXResourcesManager.Instance.GetAnimatorController ("Animation/" + namefile+"/"+namefile);
		return rac;
	}

	public Sprite GetResourceChip (string namefile, int rate)
	{
		if (spriteAtlas.ContainsKey ("resourcetexture")) {
			// Uses the same "{name}_0{rate}" naming as GetAssetChipGame, but reads from the
			// Resources atlas instead of the chip bundle.
			return spriteAtlas ["resourcetexture"].GetSprite (string.Format ("{0}_0{1}", namefile, rate));
		} else {
			SpriteAtlas atla = FENRARIXResourcesManager.Instance.GetSpriteAtlas ("Atlas/ResourceTextureAtlas");
			if (atla != null) {
				spriteAtlas.Add ("resourcetexture", atla);
				return atla.GetSprite (string.Format ("{0}_0{1}", namefile, rate));
			}
		}
		return null;
	}

	public GameObject GetResourceThreme (string nameFile)
	{
		GameObject threme = FENRARIXResourcesManager.Instance.GetPrefab ("Prefab/"+ THREME_PATH + nameFile);
		return threme;
	}

	public GameObject GetResourceWheelofFortune (string nameFile)
	{
		GameObject wheel = FENRARIXResourcesManager.Instance.GetPrefab ("Prefab/"+ WHEEL_OF_FORTUNE_PATH + nameFile);
		return wheel;
	}

	private void TestFindAssetInEditorPath ()
	{

	}

	private IEnumerator Example (string filePath)
	{
		string result = string.Empty;
		// A path containing "://" is read as a URL through WWW, and anything else is read from
		// disk directly. A failed request leaves the result empty.
		if (filePath.Contains ("://")) {
			WWW www = new WWW (filePath);
			yield return www;
			if (www.isDone) {
				if (string.IsNullOrEmpty (www.error)) {
					result = www.text;
				}
			}
		} else {
			result = File.ReadAllText (filePath);
		}
	}
}

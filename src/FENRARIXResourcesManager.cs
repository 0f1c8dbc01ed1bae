/*
 * Keeps one shared cache of assets loaded through Unity's Resources API, keyed by path relative to
 * a Resources folder. Every getter goes through a Load overload, which checks the dictionary first
 * and calls Resources only on a miss. GetSpriteFromAtlas loads all sprites at a path at once and
 * caches each one. Unload drops an entry and frees any asset that is not a GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class FENRARIXResourcesManager
{
    /// <summary>
    /// Built by the static initializer, so the private constructor and Initialize have run before
    /// the first GetInstance or Instance access.
    /// </summary>
    static private readonly FENRARIXResourcesManager instance = new FENRARIXResourcesManager();

    //singleton pattern
    private FENRARIXResourcesManager()
    {
        Initialize();
    }

    static public FENRARIXResourcesManager GetInstance()
    {
        return FENRARIXResourcesManager.instance;
    }

    public static FENRARIXResourcesManager Instance
    {
        get
        {
            return instance;
        }
    }

    private Dictionary<string, Object> m_resourcesCache;
    /// <summary>
    /// Calling this again replaces the dictionary and forgets every cached entry without unloading
    /// those assets.
    /// </summary>
    public void Initialize()
    {
        m_resourcesCache = new Dictionary<string, Object>();
    }

    //cache file resources from Resources class
    //fullpath : respect with Resources folder
    private Object Load(string fullpath)
    {
        Object obj = LoadObjectFromCache(fullpath);
        // A missing asset is cached as null, which reads back as a miss, so it is retried on every
        // call.
        if (obj == null)
        {
            obj = Resources.Load(fullpath);
            PushObjectToCache(fullpath, obj);
        }
        return obj;
    }

    /// <summary>
    /// The type is not part of the cache key. If a path was first cached as another type, a
    /// typed load of it goes to Resources without replacing the cached entry.
    /// </summary>
    private object Load(string fullpath, System.Type type)
    {
        Object obj = LoadObjectFromCache(fullpath);
        // Example: if "UI/Icon" was cached as a Texture2D by GetTextureImage, GetSprite("UI/Icon")
        // fails this check and does a fresh typed load on each call, leaving the Texture2D cached.
        if (obj != null && !type.IsInstanceOfType(obj))
            return Resources.Load(fullpath, type);
        if (obj == null)
        {
            obj = Resources.Load(fullpath, type);
            PushObjectToCache(fullpath, obj);
        }
        return obj;
    }

    public void Unload(string fullpath)
    {
        if (m_resourcesCache.ContainsKey(fullpath))
        {
            Object obj = m_resourcesCache[fullpath];

            m_resourcesCache.Remove(fullpath);
            // Prefabs are only removed from the cache; Resources.UnloadAsset is used only for
            // assets that are not GameObjects.
            if (!(obj is GameObject))
                Resources.UnloadAsset(obj);
        }
    }

    //이펙트갖고있는 prefab 오브젝트
    public GameObject GetParticleEffectPrefab(string fullpath)
    {
        object obj = Load(fullpath);
        return obj as GameObject;
    }

    public GameObject GetPrefab(string fullpath)
    {
        return Load(fullpath) as GameObject;
    }

    public AnimationClip GetAnimationClip(string fullpath)
    {
        return Load(fullpath) as AnimationClip;
    }

    public RuntimeAnimatorController GetAnimatorController(string fullpath)
    {
        return Load(fullpath) as RuntimeAnimatorController;
    }

    public UnityEngine.AudioClip GetAudioClip(string fullpath)
    {
        return Load(fullpath) as AudioClip;
    }

    public Texture GetTextureImage(string fullpath)
    {
        return Load(fullpath) as Texture;
    }

    public Sprite GetSprite(string fullpath)
    {
        return Load(fullpath, typeof(Sprite)) as Sprite;
    }

    public UnityEngine.U2D.SpriteAtlas GetSpriteAtlas(string fullpath)
    {
        return Load(fullpath, typeof(UnityEngine.U2D.SpriteAtlas)) as UnityEngine.U2D.SpriteAtlas;
    }

    public Sprite GetSpriteFromAtlas(string atlasPath, string spriteName)
    {
        // The key joins the two strings with no separator, so atlas "UI/Icons" and sprite "Sword"
        // give "UI/IconsSword".
        Object obj = LoadObjectFromCache(atlasPath + spriteName);
        if (obj == null)
        {
            Sprite[] list = Resources.LoadAll<Sprite>(atlasPath);
            foreach (Sprite sprite in list)
            {
                PushObjectToCache(atlasPath + sprite.name, sprite);
                // Every sprite is cached, not just the one asked for, so later lookups of its
                // siblings skip LoadAll; if no name matches, the result stays null.
                if (sprite.name.Equals(spriteName))
                    obj = sprite;
            }
        }
        return obj as Sprite;
    }

	#region cache
    private Object LoadObjectFromCache(string fullpath)
    {
        if (m_resourcesCache.ContainsKey(fullpath))
            return m_resourcesCache[fullpath];
        return null;
    }

    private void PushObjectToCache(string fullpath, Object o)
    {
        m_resourcesCache[fullpath] = o;
    }
    #endregion

}

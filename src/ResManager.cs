/*
 * Loads images, sounds and prefabs from Resources and caches them by path.
 * Paths: images "Images/<ResourceType>/<id>" (for example "Images/ITEM_IMG/3"), the undefined icon
 * "Images/UndefineIcon", sounds "Sounds/<name>", prefabs "Prefabs/<name>".
 */
using UnityEngine;
using System.Collections.Generic;

public class ResManager : SingletonMono<ResManager>
{
    private Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public Sprite LoadSprite(ResourceType type, long id)
    {
        return Load(ImagePath(type, id), typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// The icon of a locked entry; the same instance on every call while it is cached.
    /// </summary>
    public Sprite UndefineIcon()
    {
        return Load("Images/UndefineIcon", typeof(Sprite)) as Sprite;
    }

    public AudioClip LoadSound(string name)
    {
        return Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
    }

    public GameObject LoadPrefab(string name)
    {
        return Load("Prefabs/" + name, typeof(GameObject)) as GameObject;
    }

    public void ClearCacheByType(ResourceType type, long id)
    {
        cache.Remove(ImagePath(type, id));
    }

    static string ImagePath(ResourceType type, long id)
    {
        return "Images/" + type + "/" + id;
    }

    Object Load(string path, System.Type type)
    {
        Object res;
        if (!cache.TryGetValue(path, out res) || res == null)
        {
            res = Resources.Load(path, type);
            cache[path] = res;
        }
        return res;
    }
}

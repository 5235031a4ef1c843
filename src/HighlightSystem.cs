/*
 * Dims every active NGUI sprite and label in the scene except those under the given objects or
 * under the UIManager, and disables the colliders on the dimmed sprites so only the highlighted
 * objects stay clickable. Original colors go into cache and original collider states into
 * colliders, and Unhighlight and EnableColliders put both back and empty them. Highlight must be
 * undone with Unhighlight before it is called again, because cache.Add throws on a component that
 * is already cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighlightSystem : SingletonMono<HighlightSystem>
{
    /// <summary>
    /// Original color of each dimmed sprite or label, filled only when ChangeColor is called with
    /// isCache true.
    /// </summary>
    private Dictionary<Object, Color> cache = new Dictionary<Object, Color>();
    /// <summary>
    /// Enabled state each collider had before it was first disabled here; a collider already listed
    /// keeps its first recorded state.
    /// </summary>
    private Dictionary<Collider, bool> colliders = new Dictionary<Collider, bool>();

    public void Highlight(params GameObject[] objs)
    {
        // Components inside the highlighted objects, including their children, which stay
        // untouched.
        var exceptObjs = new List<Object>();
        foreach(var obj in objs)
        {
            var sprites = obj.GetComponentsInChildren<UI2DSprite>();
            foreach(var sprite in sprites)
            {
                exceptObjs.Add(sprite);
            }

            var uiSprites = obj.GetComponentsInChildren<UISprite>();
            foreach(var sprite in uiSprites)
            {
                exceptObjs.Add(sprite);
            }

            var labels = obj.GetComponentsInChildren<UILabel>();
            foreach(var label in labels)
            {
                exceptObjs.Add(label);
            }
        }

        // FindObjectsOfType returns only active objects, so inactive UI is neither dimmed nor
        // restored.
        var spritesInScene = FindObjectsOfType<UI2DSprite>();
        var uiSpritesInScene = FindObjectsOfType<UISprite>();
        var labelsInScene = FindObjectsOfType<UILabel>();

        var unhighlightObjs = new List<Object>();
        foreach (var sprite in spritesInScene)
        {
            if (!exceptObjs.Contains(sprite) && !sprite.transform.IsChildOf(UIManager.Instance.transform))
            {
                unhighlightObjs.Add(sprite);
            }
        }

        foreach (var sprite in uiSpritesInScene)
        {
            if (!exceptObjs.Contains(sprite) && !sprite.transform.IsChildOf(UIManager.Instance.transform))
            {
                unhighlightObjs.Add(sprite);
            }
        }

        foreach (var label in labelsInScene)
        {
            if (!exceptObjs.Contains(label) && !label.transform.IsChildOf(UIManager.Instance.transform))
            {
                unhighlightObjs.Add(label);
            }
        }

        //add or change color and disable
        foreach(var obj in unhighlightObjs)
        {
            // Labels are dimmed but keep their colliders, since Disable returns early for any type
            // but GameObject, UI2DSprite and UISprite.
            ChangeColor(obj, new Color(.5f, .5f, .5f), true);
            Disable(obj);
        }
    }

    public void Unhighlight()
    {
        EnableColliders();
        foreach(var item in cache)
        {
            ChangeColor(item.Key, item.Value, false);
        }
        cache.Clear();
    }

    /// <summary>
    /// Matches exact runtime types, so subclasses of these components are skipped. Fully
    /// transparent sprites and black labels keep their color and are not cached, so Unhighlight
    /// leaves them alone.
    /// </summary>
    private void ChangeColor(Object obj, Color newColor, bool isCache)
    {
        if (obj.GetType() == typeof(UI2DSprite))
        {
            var sprite = obj as UI2DSprite;
			if(sprite.color.a == 0)
			{
				return;
			}
			
            if(isCache)
            {
                cache.Add(sprite, sprite.color);
            }
            sprite.color = newColor;
        }
        else if (obj.GetType() == typeof(UISprite))
        {
            var sprite = obj as UISprite;
			if(sprite.color.a == 0)
			{
				return;
			}
			
            if(isCache)
            {
                cache.Add(sprite, sprite.color);
            }
            sprite.color = newColor;
        }
        else if(obj.GetType() == typeof(UILabel))
        {
            var label = obj as UILabel;
            if(label.color != Color.black)
            {
                if(isCache)
                {
                    cache.Add(label, label.color);
                }
                label.color = newColor;
            }
        }
    }

    public void Disable(GameObject[] objs)
    {
        foreach(var obj in objs)
        {
            Disable((Object)obj);
        }
    }

    private void Disable(Object obj)
    {
        GameObject gameObj = null;
        if(obj.GetType() == typeof(GameObject))
        {
            gameObj = obj as GameObject;
        }
        else if (obj.GetType() == typeof(UI2DSprite))
        {
            var uiObj = obj as UI2DSprite;
            gameObj = uiObj.gameObject;
        }
        else if (obj.GetType() == typeof(UISprite))
        {
            var uiObj = obj as UISprite;
            gameObj = uiObj.gameObject;
        }
        else
        {
            return;
        }

        // Passing true also collects colliders on inactive children, so they are recorded and
        // restored too.
        var colliders = gameObj.GetComponentsInChildren<Collider>(true);
        if (colliders != null)
        {
            foreach (var collider in colliders)
            {
                if (!this.colliders.ContainsKey(collider))
                {
                    this.colliders.Add(collider, collider.enabled);
                    collider.enabled = false;
                }
            }
        }
    }
    
    public void EnableColliders()
    {
        foreach (var item in colliders)
        {
                // A collider destroyed since it was recorded compares equal to null in Unity and
                // is skipped.
                if (item.Key != null)
            {
                item.Key.enabled = item.Value;
            }
        }

        colliders.Clear();
    }
}

/*
 * Drives the animator effect of a soldier leaving the castle. Reset hides the widget at a fixed
 * depth, and Show fades it to white. The animation pauses while MypageAnimator is busy. DestroyMe
 * spawns a pooled left or right soldier at this position and then destroys the effect.
 */
using UnityEngine;

public class SoldierAppearFromCastleAnim : MonoBehaviour {

    public const int DEFAULT_DEPTH = -998;
    public bool right;

    public UIWidget wid;
    Animator anim;

    public void Reset()
    {
        wid.depth = DEFAULT_DEPTH;
        wid.color = Color.clear;
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void IncreaseDepth()
    {
        wid.depth++;
    }

    public void Show()
    {
        TweenColor.Begin(gameObject, 1, Color.white);
    }

    public void DestroyMe()
    {
        anim.Play("None");
        if (right)
            MypageAnimator.Instance.showSol(PoolType.SOLDIER_RIGHT, transform.position);
        else
            MypageAnimator.Instance.showSol(PoolType.SOLDIER_LEFT, transform.position);

        Destroy(gameObject);
    }

    public void OnLevelWasLoaded()
    {
        Reset();
        DestroyMe();
    }

    void Update()
    {
        if (MypageAnimator.Instance.Busy)
        {
            // A speed of 0 freezes the animation. It is set back to 1 only when it was 0, so other
            // speeds set elsewhere survive.
            anim.speed = 0;
        }
        else if (anim.speed == 0)
        {
            anim.speed = 1;
        }
    }
}

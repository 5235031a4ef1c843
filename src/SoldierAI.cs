/*
 * Moves one wandering soldier sprite around the Mypage area and runs its entry, exit and death
 * animations. Appear builds a loop of 20 random waypoints and may turn the soldier into a boss
 * registered in MypageAnimator.Instance.Boss by id. It then sets a facing sprite and tweens the
 * soldier to the nearer horizontal bound. getNextPos is meant to be called repeatedly, but it
 * starts a new tween only while Moving is true, and moveComplete sets Moving again when that tween
 * ends. FadeOut cancels tweens, waits while the animator is busy, then walks to a target and
 * destroys the object, with a falling, fading variant for dead soldiers. UpdateImage picks among
 * eight sprites by direction, cat time and castle boost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierAI : MonoBehaviour
{
    public Transform mtransform;
    public Transform rtransform;
    public SpriteRenderer srenderer;
    public Sprite sakuraImg_L;
    public Sprite sakuraImg_R;
    public Sprite normalImg_L;
    public Sprite normalImg_R;
    public Sprite catImg_L;
    public Sprite catImg_R;
    public Sprite catSakuraImg_L;
    public Sprite catSakuraImg_R;
    public float z;
    public bool isBoss;

    /// <summary>
    /// Waypoints cycled by getNextPos; null until GenerateRandomChange runs from Appear.
    /// </summary>
    public List<RandomChange> changes;

    public float moveSpeed = 0.03f;

    public bool isEnable = true;

    private Vector3 curPos;

    private Vector3 newPos;

    private Vector3 dir;

    private float newTime;

    private long bossId;

    private bool moving;

    /// <summary>
    /// Index of the current waypoint. -1 means none has been visited yet, so the first move keeps
    /// the sprite set by Appear.
    /// </summary>
    private int curPoint = -1;

    /// <summary>
    /// Each waypoint gets a random X and Y inside the animator bounds and a 5 to 7 second duration.
    /// Direction starts at (1,1,1), and its x becomes -1 when the waypoint lies right of the
    /// previous one. For example, a previous X of 0.2 and a new X of 0.5 give a difference of 0.3,
    /// so x becomes -1.
    /// </summary>
    public void GenerateRandomChange()
    {
        //--set character random location change every 5 to 7 seconds, 20 sets
        changes = new List<RandomChange>(20);
        for (int i = 0; i < 20; i++)
        {
            float randomX = UnityEngine.Random.Range(MypageAnimator.Instance.leftBound, MypageAnimator.Instance.rightBound);
            float randomY = UnityEngine.Random.Range(MypageAnimator.Instance.topBound, MypageAnimator.Instance.bottomBound);
            float randomT = UnityEngine.Random.Range(5f, 7f);
            Vector3 direction = Vector3.one;
            RandomChange change = new RandomChange(randomX, randomY, randomT, direction);
            if (i > 0)
            {
                RandomChange prevChange = changes[i - 1];
                if (change.RandomX - prevChange.RandomX > 0f)
                {
                    change.Direction.x = -1f;
                }
            }
            // The list loops from the last waypoint back to the first, so waypoint 0's direction
            // is set against waypoint 19. At this point the list holds 19 entries, and index 0 is
            // read and written back.
            if (i == 19)
            {
                RandomChange firstChange = changes[0];
                if (firstChange.RandomX - change.RandomX > 0f)
                {
                    firstChange.Direction.x = -1f;
                    changes[0] = firstChange;
                }
            }
            changes.Add(change);
        }
    }

	void Awake()
	{
		// cache transform
		mtransform = transform;
        rtransform = srenderer.transform;
	}

    void OnDestroy()
    {
        if (changes != null)
        {
            changes.Clear();
            changes = null;
        }
    }

    // update the next position of the character
    public void getNextPos()
    {
        // Does nothing outside Mypage, while the animator is busy, or during the entry animation,
        // when isEnable is false.
        if (Navigator.CurrentScene != Scene.Mypage || MypageAnimator.Instance.Busy || !isEnable)
            return;

        if (Moving)
        {
            // Cleared before the tween starts, so later calls return until moveComplete sets it
            // again.
            Moving = false;	// allow bounce only once for each location change

            // 猫フェスの時間で降臨ボスがいたら、通常サムライにする
            // Change whale to ordinary samurais.
            if (isBoss && TimeManager.Instance.isCatTime)
            {
                mtransform.localScale = new Vector3(0.2f, 0.2f, 1);
                MypageAnimator.Instance.Boss.Remove(bossId);
                isBoss = false;
                UpdateImage(1);
            }

            bool directionExist = false;
            if (curPoint > -1)
                directionExist = true;

            // Wraps the index from 19 back to 0. The first call moves it from -1 to 0.
            if (curPoint < changes.Count - 1)
                curPoint++;
            else
                curPoint = 0;

            RandomChange rc = changes[curPoint];
            curPos = mtransform.localPosition;
            newPos = new Vector3(rc.RandomX, rc.RandomY, curPos.z);
            dir = Vector3.zero;

            if (directionExist)
            {
                // Direction.x is +1 or -1. UpdateImage(1) picks an _L sprite, and -1 picks an _R
                // sprite, used when the waypoint is to the right of the previous one.
                UpdateImage((int)rc.Direction.x);
            }

            if (isBoss)
            {
                // Bosses are skipped by UpdateImage, so they face their direction through this
                // scale: an x of -1 mirrors the sprite horizontally.
                rtransform.localScale = rc.Direction;
            }
            newTime = rc.RandomT;

            if (gameObject != null)
            {
                // The tween runs for the waypoint's 5 to 7 seconds. onUpdate rewrites each step's
                // position with a depth z, and moveComplete re-arms the next move.
                LeanTween.move(gameObject, newPos, newTime).setOnComplete(moveComplete).setOnUpdate(onUpdate);
            }
        }
    }

    public void stopTween()
    {
        LeanTween.cancel(gameObject);
    }

    public void moveComplete()
    {
        Moving = true;
    }

    public void onUpdate(Vector3 v)
    {
        // z follows y: y = 0.65 gives z = (0.65 + 0.35) / 50 = 0.02, so depth tracks vertical
        // position.
        mtransform.localPosition = new Vector3(v.x, v.y, (v.y + 0.35f) / 50);
    }

    // Setting the values of the zSort it takes in the values of the the Y cord and Sets the value between 0 and 1 to the Z cord.

    void UpdateZ()
    { 
        transform.localPosition = new Vector3(
            transform.localPosition.x,
            transform.localPosition.y,
            (transform.localPosition.y + 0.35f) / 50
        );
    }

    // The flag is check during character movement on which the bounce is activate
    public bool Moving
    {
        get { return moving; }
        set { moving = value; }
    }

    // (value, Minimum, Maximum)
    float Clamp(float value, float min, float max)
    {
        if (value < min)
            value = min;
        if (value > max)
            value = max;
        return value;
    }

    /// <summary>
    /// Places the soldier at a world position and immediately sends it walking off toward a random
    /// fade-out target, with no death animation.
    /// </summary>
    public void AppearAt(Vector3 pos,bool right)
    {
        mtransform.position = pos;
        mtransform.localRotation = Quaternion.Euler(0,0,0);
        FadeOut(MypageAnimator.Instance.GetRandomFadeOutTarget(), false);
    }

    public void Appear(Vector3 pos)
    {
        GenerateRandomChange();

        // Range over ints excludes 1000, so the roll is 0 to 999. Values 476 through 524 pass,
        // which is 49 of 1000, or 4.9%.
        int whaleRoll = UnityEngine.Random.Range(0, 1000);
        bossId = UserInfoService.RandomGetUnlockedBoss();
        // 今サムライ一匹がクジラ確率は5%だ
		if (bossId > -1 && whaleRoll > 475 && whaleRoll < 525 && !TimeManager.Instance.isCatTime
		    && UserInfoService.GetUserInfo().UnlockedBoss.Count > 0 && MypageAnimator.Instance.Boss.Count < 10 && !MypageAnimator.Instance.Boss.ContainsKey(bossId))
        {
            isBoss = true;
            srenderer.sprite = ResManager.Instance.LoadSprite(ResourceType.BOSS_IMG, bossId);
            // Boss sprites use a much smaller scale (0.052) than normal soldiers (0.2).
            mtransform.localScale = new Vector3(0.052f, 0.052f, 1);
            MypageAnimator.Instance.Boss.Add(bossId, gameObject);
        }
        else
        {
            isBoss = false;
            mtransform.localScale = Vector3.one;
            mtransform.localScale = new Vector3(0.2f, 0.2f, 1);
        }

		mtransform.localPosition = pos;
		mtransform.localRotation = Quaternion.Euler(0,0,0);
		srenderer.color = new Color(1, 1, 1, 1);

		// The entry target keeps the spawn y but moves x to the bound on the spawn's side. A
		// negative x faces the _R sprite and heads to leftBound; zero or more heads to rightBound.
		if (pos.x < 0)
		{
            UpdateImage(-1);

			pos.x = MypageAnimator.Instance.leftBound;
		}
		else if (pos.x >= 0)
		{
            UpdateImage(1);

            pos.x = MypageAnimator.Instance.rightBound;
        }

        StartCoroutine(AppearAnim(pos));
    }

    /// <summary>
    /// Blocks getNextPos for the 1.25 second entry tween. Setting Moving to true lets the first
    /// call after that start the waypoint loop.
    /// </summary>
    IEnumerator AppearAnim(Vector3 target)
    {
        isEnable = false;

        Moving = true;

        LeanTween.moveLocal(gameObject, target, 1.25f);

        yield return new WaitForSeconds(1.25f);

        isEnable = true;
    }

    /// <summary>
    /// Faces the target, or away from it when rotate is true. An equal x leaves the sprite
    /// unchanged.
    /// </summary>
    public void FadeOut(Vector3 target, bool dead, bool rotate = false)
    {
        if (target.x > mtransform.localPosition.x)
        {
            if (rotate)
                UpdateImage(1);
            else
                UpdateImage(-1);
        }
        else if (target.x < mtransform.localPosition.x)
        {
            if(rotate)
                UpdateImage(-1);
            else
                UpdateImage(1);
        }

        if (dead)
        {
            StartCoroutine(DeadAnim(target));
        }
        else
        {
            StartCoroutine(FadeOutAnim(target));
        }
    }

    IEnumerator FadeOutAnim(Vector3 target)
    {
        // Cancels any running waypoint tween so the exit move is the only one controlling the
        // position.
        LeanTween.cancel(gameObject);

        while (MypageAnimator.Instance.Busy)
        {
            yield return null;
        }

        // Speed is fixed at 0.2 units per second, so a distance of 1.0 takes 5 seconds.
        float time = Distance(target, mtransform.localPosition) / 0.2f;
        LeanTween.moveLocal(gameObject, target, time).setOnUpdate(onUpdate);
        yield return new WaitForSeconds(time);
        UnloadImage();
        Destroy(gameObject);
    }

    IEnumerator DeadAnim(Vector3 target)
    {
        LeanTween.cancel(gameObject);

        while (MypageAnimator.Instance.Busy)
        {
            yield return null;
        }

        if (isBoss)
        {
            // Frees the boss's registry slot before the death animation, so a new boss can appear
            // while this one falls.
            MypageAnimator.Instance.Boss.Remove(bossId);
        }

        // 動画
        float time = Distance(target, mtransform.localPosition) / 0.2f;
        LeanTween.moveLocal(gameObject, target, time);

        yield return new WaitForSeconds(time);
        // 動画終了

        var fallTarget = mtransform.localPosition;
        if (UnityEngine.Random.value > 0.5f)
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 0, -160), 0.3f);
        }
        else
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 0, 160), 0.3f);
        }

        yield return new WaitForSeconds(0.1f);

        // After tipping about 160 degrees either way, the soldier drops to 0.4 below the target y,
        // with z set to 0, over 0.6 seconds.
        LeanTween.moveLocal(gameObject, new Vector3(fallTarget.x, target.y - 0.4f, 0), 0.6f);

        // Fades in 21 steps from alpha 1 to 0, 0.04 seconds apart, about 0.84 seconds in total.
        for (int alpha = 20; alpha >= 0; alpha--)
        {
            srenderer.color = new Color(srenderer.color.r, srenderer.color.g, srenderer.color.b, alpha / 20f);
            yield return new WaitForSeconds(0.04f);
        }

        UnloadImage();
        Destroy(gameObject);
    }

    /// <summary>
    /// Euclidean distance: (3,4,0) against the origin gives 5.
    /// </summary>
    float Distance(Vector3 v1, Vector3 v2)
    {
        Vector3 delta = new Vector3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
        float dist = (float)Math.Sqrt(Math.Pow(delta.x, 2) + Math.Pow(delta.y, 2) + Math.Pow(delta.z, 2));
        return dist;
    }

    public void Render(bool render)
    {
        if (srenderer.enabled != render)
        {
            srenderer.enabled = render;
        }
    }

    /// <summary>
    /// Unity calls this after a scene load. Soldiers that outlive Mypage are hidden, and they show
    /// again on return.
    /// </summary>
    void OnLevelWasLoaded()
    {
        CheckRender();
    }

    public void CheckRender()
    {
        if (Navigator.CurrentScene != Scene.Mypage)
        {
            Render(false);
        }
        else
        {
            Render(true);
        }
    }

    /// <summary>
    /// Bosses keep the sprite loaded in Appear. A dir of 1 picks an _L sprite and any other value
    /// an _R sprite. Cat time takes precedence, and castle boost selects the sakura variant. The
    /// sprite is assigned only when it differs.
    /// </summary>
    public void UpdateImage(int dir)
    {
        if (isBoss)
        {
            return;
        }

        if (dir == 1)
        {
            //猫祭りのエリアでサムライのイメージを猫イメージに変更する
            if (TimeManager.Instance.IsCatTime())
            {
                if (UserInfoService.IsBoostingCastle())
                {
                    if (srenderer.sprite != catSakuraImg_L)
                    {
                        srenderer.sprite = catSakuraImg_L;
                    }
                }
                else
                {
                    if (srenderer.sprite != catImg_L)
                    {
                        srenderer.sprite = catImg_L;
                    }
                }
            }
            else
            {
                if (UserInfoService.IsBoostingCastle())
                {
                    if (srenderer.sprite != sakuraImg_L)
                    {
                        srenderer.sprite = sakuraImg_L;
                    }
                }
                else
                {
                    if (srenderer.sprite != normalImg_L)
                    {
                        srenderer.sprite = normalImg_L;
                    }
                }
            }
        }
        else
        {
            //猫祭りの時間設定範囲内
            if (TimeManager.Instance.IsCatTime())
            {
                //サムライのイメージを猫イメージに変更する
                if (UserInfoService.IsBoostingCastle())
                {
                    if (srenderer.sprite != catSakuraImg_R)
                    {
                        srenderer.sprite = catSakuraImg_R;
                    }
                }
                else
                {
                    if (srenderer.sprite != catImg_R)
                    {
                        srenderer.sprite = catImg_R;
                    }
                }
            }
            //通常の時間設定範囲内
            else
            {
                if (UserInfoService.IsBoostingCastle())
                {
                    if (srenderer.sprite != sakuraImg_R)
                    {
                        srenderer.sprite = sakuraImg_R;
                    }
                }
                else
                {
                    if (srenderer.sprite != normalImg_R)
                    {
                        srenderer.sprite = normalImg_R;
                    }
                }
            }
        }
    }

    public void destroyAll()
    {
        if (changes != null)
        {
            changes.Clear();
            changes = null;
        }

        UnloadImage();
    }

    /// <summary>
    /// Only boss sprites are unloaded, and only in Mypage while CollectionHandler's frame is
    /// inactive. The renderer is cleared before Resources.UnloadAsset is called.
    /// </summary>
    private void UnloadImage()
    {
        if (Navigator.CurrentScene == Scene.Mypage && isBoss && !CollectionHandler.Instance.frame.activeSelf)
        {
            var sprite = srenderer.sprite;
            srenderer.sprite = null;

            Resources.UnloadAsset(sprite);
            Resources.UnloadUnusedAssets();
        }
    }
}

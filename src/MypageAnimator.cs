/*
 * Drives the background of the Mypage scene: a crowd of wandering soldiers sized from the user's
 * soldier total, soldiers marching out of the castle at a pace set by castle level, and
 * blink-and-fade swaps of the town and castle sprites on upgrade. Scene loads start the whole
 * system through initSol or tear it down through destroySoldierRoot. Two self-restarting
 * coroutines, started and stopped by name, keep it alive: one spawns castle walkers every
 * generateRate seconds, and the other adds or removes one crowd soldier per tick to track
 * GetLimit. listSol is the roster both consult, and Busy, raised by the upgrade animations, pauses
 * both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MypageAnimator : SingletonMono<MypageAnimator> {
    public GameObject soldierPrefab;
    public Transform soldierRoot;
    public Transform castleRoot;
    public GameObject mypageBGRoot;
    public GameObject soldierCastlePrefLeft;
    public GameObject soldierCastlePrefRight;
    public UI2DSprite castle;
    public UI2DSprite castleLv10;
    public UI2DSprite town;
    public GameObject sunShine;
    public GameObject confettiFX;

    public float leftBound = -0.55f;
    public float rightBound = 0.55f;
    public float topBound = 0.16f;
    public float bottomBound = -0.38f;
    public List<SoldierAI> soldiers = new List<SoldierAI>();
    private List<SoldierAI> demoSoldiers = new List<SoldierAI>();
    public List<Transform> spawnPoint;
    public List<Transform> deadPoint;
    private Dictionary<long, GameObject> boss = new Dictionary<long, GameObject>();
    /// <summary>
    /// Off-screen spot where a crowd soldier is created, before SoldierAI.Appear moves it to a
    /// spawn point.
    /// </summary>
    private Vector3 defPos = new Vector3(-1000, -1000, 0);
    /// <summary>
    /// Seconds between castle walkers in autoGenerateSoldier; 0 stops new walkers, and that
    /// coroutine then only polls every 3 seconds.
    /// </summary>
    private float generateRate;
    private float updateRate;
    public Dictionary<long, GameObject> Boss { get { return boss; } set { boss = value; } }

    /// <summary>
    /// Set to true for the length of UpTownAnim and UpCastleAnim; while it is true both auto
    /// coroutines skip their work and retry after 3 seconds.
    /// </summary>
    private bool busy;
    public bool Busy { get { return busy; } set { busy = value; } }

    /// <summary>
    /// Holds the GameObjects of crowd soldiers spawned as PoolType.SOLDIER; its Count is compared
    /// with GetLimit to decide spawning and killing. It is null between reset and the next
    /// initListSol.
    /// </summary>
    private System.Collections.ArrayList listSol;

    /// <summary>
    /// Unity calls this after each scene load. Entering Mypage builds the crowd; any other scene
    /// destroys it and, after 0.3 s, disables LeanTween's tweenEmpty object, which activeLeanTween
    /// turns back on 0.5 s after returning.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (mypageBGRoot != null)
        {
            if (Navigator.CurrentScene == Scene.Mypage)
            {
                mypageBGRoot.SetActive(true);
                StartCoroutine (activeLeanTween());
                initSol();
            }
            else
            {
                mypageBGRoot.SetActive (false);
                destroySoldierRoot ();
                StartCoroutine (deactiveLeanTween ());
            }
        }
    }

    private IEnumerator activeLeanTween ()
    {
        yield return new WaitForSeconds (0.5f);
        if (!LeanTween.tweenEmpty.activeSelf)
        {
            LeanTween.tweenEmpty.SetActive (true);
        }
    }

    private IEnumerator deactiveLeanTween ()
    {
        yield return new WaitForSeconds (0.3f);
        LeanTween.tweenEmpty.SetActive (false);
    }

    private IEnumerator Start()
    {
        yield return null;
    }

    public void Demo()
    {
        showFullSolForTut();
    }

    public void OffDemo()
    {
        hideFullSolForTut();
    }

    /// <summary>
    /// Kills random crowd soldiers until listSol.Count is down to the limit for the current soldier
    /// total. When the list is already at or under the limit, length is zero or negative and the
    /// loop does nothing.
    /// </summary>
    public void DescreaseSoldier()
    {
        if (listSol != null)
        {
            long limit = GetLimit (UserInfoService.GetUserInfo ().Soldiers);
            long length = listSol.Count - limit;
            for (int _i = 0; _i < length; _i++)
            {
                killSol ();
            }
        }
    }

    /// <summary>
    /// Maps castle level to seconds between walkers: 10 s at level 1, falling to 1.2 s at level 9,
    /// then 0.1 s less per ten levels, down to 0.2 s for levels 90–99. Levels below 0 or above 99
    /// match no branch and leave the previous rate in place.
    /// </summary>
    public void UpdateGenerateRate()
    {
        int lv = UserInfoService.GetUserInfo().CastleLv;
        if (lv < 10)
        {
            switch (lv)
            {
                case 0: 
                    generateRate = 0;
                    break;

                case 1:
                    generateRate = 10;
                    break;

                case 2:
                    generateRate = 5;
                    break;

                case 3:
                    generateRate = 4;
                    break;

                case 4:
                    generateRate = 3;
                    break;

                case 5:
                    generateRate = 2;
                    break;

                case 6:
                    generateRate = 1.8f;
                    break;

                case 7:
                    generateRate = 1.6f;
                    break;

                case 8:
                    generateRate = 1.4f;
                    break;

                case 9:
                    generateRate = 1.2f;
                    break;
            }
        }
        else if (lv <= 19)
        {
            generateRate = 1f;
        }
        else if (lv <= 29)
        {
            generateRate = 0.9f;
        }
        else if (lv <= 39)
        {
            generateRate = 0.8f;
        }
        else if (lv <= 49)
        {
            generateRate = 0.7f;
        }
        else if (lv <= 59)
        {
            generateRate = 0.6f;
        }
        else if (lv <= 69)
        {
            generateRate = 0.5f;
        }
        else if (lv <= 79)
        {
            generateRate = 0.4f;
        }
        else if (lv <= 89)
        {
            generateRate = 0.3f;
        }
        else if (lv <= 99)
        {
            generateRate = 0.2f;
        }
    }

    // 병졸 퇴장
    public void FadeOut(SoldierAI ai)
    {
        if (ai == null)
        {
            return;
        }
        // Random.Range(int, int) excludes the upper bound, so upDown is 0 or 1 with equal odds,
        // and both point lists must be non-empty.
        int targetNum = 0;
        int upDown = Random.Range(0, 2);

        // 뒷문(쉔)
        if (upDown == 0)
        {
            targetNum = Random.Range(0, spawnPoint.Count);
            Vector3 target = spawnPoint[targetNum].localPosition;
            ai.FadeOut(target, false);

        }

        // 땅(쥬금)
        else
        {
            targetNum = Random.Range(0, deadPoint.Count);
            Vector3 target = deadPoint[targetNum].localPosition;
            ai.FadeOut(target, true);
        }
    }

    /// <summary>
    /// Turns a soldier total into the crowd size. It maps the total onto an angle x between 0 and
    /// 90 degrees along joined linear segments, then returns round(sin(x) × 320). Example: 50 gives
    /// x = 2.5 and 320 × 0.0436 ≈ 14. Example: 100000 gives x = 37 and 320 × 0.602 ≈ 193. Totals
    /// above 90000000, or any negative value other than -1, take x = 90, which gives the maximum of
    /// 320. The default of -1 means the current user total is read instead.
    /// </summary>
    private long GetLimit(long sol = -1)
    {
        long limit = 0;

        if (sol == -1)
        {
            sol = UserInfoService.GetUserInfo().Soldiers;
        }

        float x = 0;

        if (sol == 0)
        {
            x = 0f;
        }
        else if (0 < sol && sol <= 100)
        {
            x = (float)sol / 20.0f;
        }
        else if (100 < sol && sol <= 1000)
        {
            x = (float)sol / 200.0f + 5.0f;
        }
        else if (1000 < sol && sol <= 10000)
        {
            x = (float)sol / 1000.0f + 9.0f;
        }
        else if (10000 < sol && sol <= 100000)
        {
            x = (float)sol / 5000.0f + 17.0f;
        }
        else if (100000f < sol && sol <= 1000000)
        {
            x = (float)sol / 50000.0f + 35.0f;
        }
        else if (1000000 < sol && sol <= 10000000)
        {
            x = (float)sol / 500000.0f + 53.0f;
        }
        else if (10000000 < sol && sol <= 90000000)
        {
            x = (float)sol / 5000000.0f + 71.0f;
        }
        else
        {
            x = 90f;
        }

        // The sine makes the crowd grow fast for small totals and flatten toward 320 as x nears
        // 90.
        float lm = Mathf.Sin(Mathf.Deg2Rad * x);
        limit = Mathf.RoundToInt(lm * 320);

        return limit;
    }

    public Vector3 GetRandomFadeOutTarget()
    {
        int targetNum = Random.Range(0, spawnPoint.Count);
        return spawnPoint[targetNum].localPosition;
    }

    /// <summary>
    /// Blinks the town between white and clear 12 times, with each half shortening from 11/40 s
    /// down to 0, which takes 3.3 s in total. It then swaps in the new sprite and fades it in over
    /// one second. If no sprite is set yet, the new one is shown first so the blinking is visible.
    /// </summary>
    public IEnumerator UpTownAnim(Sprite newLvSprite)
    {
        Busy = true;

        if (town.sprite2D == null)
        {
            SetTownImage(newLvSprite);
        }

        // 마을 애니
        for (int j = 11; j >= 0; --j)
        {
            TweenColor.Begin(town.gameObject, 0.0f, Color.white);
            yield return new WaitForSeconds(j / 40.0f);

            TweenColor.Begin(town.gameObject, 0.0f, Color.clear);
            yield return new WaitForSeconds(j / 40.0f);
        }

        SetTownImage(newLvSprite);

        TweenColor.Begin(town.gameObject, 1.0f, Color.white);

        yield return new WaitForSeconds(1.0f);
        Busy = false;
    }

    /// <summary>
    /// Same 3.3 s blink and 1 s fade as UpTownAnim, but for the castle; lv and id are passed
    /// through to SetCastleImage.
    /// </summary>
    public IEnumerator UpCastleAnim(int lv, int id, Sprite newLvSprite)
    {
        Busy = true;

        // 캐슬 애니
        for (int i = 11; i >= 0; --i)
        {
            TweenColor.Begin(castle.gameObject, 0.0f, Color.white);
            yield return new WaitForSeconds(i / 40.0f);

            TweenColor.Begin(castle.gameObject, 0.0f, Color.clear);
            yield return new WaitForSeconds(i / 40.0f);
        }

        SetCastleImage(lv, id, newLvSprite);

        TweenColor.Begin(castle.gameObject, 1.0f, Color.white);

        yield return new WaitForSeconds(1.0f);
        Busy = false;
    }

    public void BoostBGAnim()
    {
        if (UserInfoService.IsBoostingCastle())
        {
            confettiFX.SetActive(true);
            sunShine.SetActive(true);
        }
        else
        {
            confettiFX.SetActive(false);
            sunShine.SetActive(false);
        }
    }

    /// <summary>
    /// MakePixelPerfect resizes the sprite to its native size, so the position is set again
    /// afterwards at a fixed point.
    /// </summary>
    public void SetTownImage(Sprite img)
    {
        town.sprite2D = img;
        town.MakePixelPerfect();
        town.transform.localPosition = new Vector3(0, 164, 0);
    }

    /// <summary>
    /// An id of 10 hides the regular castle sprite and shows the separate castleLv10 sprite
    /// instead. Only levels below 10 move the regular castle to its fixed position.
    /// </summary>
    public void SetCastleImage(int lv, int id, Sprite img)
    {
        if (id == 10)
        {
            SingletonMono<MypageAnimator>.Instance.castle.gameObject.SetActive(false);
            SingletonMono<MypageAnimator>.Instance.castleLv10.gameObject.SetActive(true);

            SingletonMono<MypageAnimator>.Instance.castleLv10.sprite2D = img;
            SingletonMono<MypageAnimator>.Instance.castleLv10.MakePixelPerfect();
        }
        else
        { 
            SingletonMono<MypageAnimator>.Instance.castle.sprite2D = img;
            SingletonMono<MypageAnimator>.Instance.castle.MakePixelPerfect();
        }

        if (lv < 10)
        {
            SingletonMono<MypageAnimator>.Instance.castle.transform.localPosition = new Vector3(0, 162, 0);
        }
    }

    public Sprite GetTownImage()
    {
        return town.sprite2D;
    }

    public Sprite GetCastleImage()
    {
        return castle.sprite2D;
    }

    /// <summary>
    /// Creates the roster if it is missing and, unless isTut is set, spawns GetLimit() soldiers.
    /// The list is not cleared first, so a second call adds a full limit on top of the existing
    /// soldiers.
    /// </summary>
    private void initListSol (bool isTut)
    {
        if (listSol == null)
        {
            listSol = new System.Collections.ArrayList ();
        }
        if (!isTut)
        {
            for (int _i = 0; _i < GetLimit (); _i++)
            {
                showSol (PoolType.SOLDIER, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Each run waits and then restarts itself by name, so StopCoroutine("autoGenerateSoldier") in
    /// destroySoldierRoot can end the chain.
    /// </summary>
    private IEnumerator autoGenerateSoldier ()
    {
        if ((Navigator.CurrentScene == Scene.Mypage) && (!Busy) && (generateRate != 0))
        {
            yield return new WaitForSeconds (generateRate);
            startGenerateSoldier ();
            StartCoroutine ("autoGenerateSoldier");
        }
        else
        {
            yield return new WaitForSeconds (3f);
            StartCoroutine ("autoGenerateSoldier");
        }
    }

    /// <summary>
    /// Random.Range(1, 3) yields 1 or 2, so each walker plays one of two clips on a randomly chosen
    /// side. The instance is not parented or tracked here.
    /// </summary>
    public void startGenerateSoldier()
    {
        if (Navigator.CurrentScene == Scene.Mypage)
        {
            GameObject solObj = null;
            Animator ani = null;
            string aniName = string.Empty;

            if (Random.value > .5f)
            {
                solObj = Instantiate(soldierCastlePrefLeft) as GameObject;
                ani = solObj.GetComponent<Animator>();
                aniName = "SoldierLeft" + Random.Range(1, 3).ToString();
            }
            else
            {
                solObj = Instantiate(soldierCastlePrefRight) as GameObject;
                ani = solObj.GetComponent<Animator>();
                aniName = "SoldierRight" + Random.Range(1, 3).ToString();
            }

            ani.Play(aniName);
        } 
    }

    /// <summary>
    /// Only PoolType.SOLDIER soldiers are placed at a random spawn point and added to listSol. Left
    /// and right soldiers appear at pos and never count toward the limit or get picked by killSol.
    /// </summary>
    public void showSol (PoolType type, Vector3 pos)
    {
        GameObject soldier = Instantiate (soldierPrefab, defPos, Quaternion.Euler (0, 0, 0)) as GameObject;
        soldier.transform.parent = soldierRoot;
        int spawnIndex = Random.Range (0, spawnPoint.Count);

        SoldierAI ai = soldier.GetComponent<SoldierAI> ();
        if (ai != null)
        {
            if (type == PoolType.SOLDIER)
            {
                Transform trans = spawnPoint [spawnIndex];
                ai.Appear (trans.localPosition);
                listSol.Add (soldier);
            }
            else if (type == PoolType.SOLDIER_LEFT)
            {
                ai.AppearAt (pos, false);
            }
            else if (type == PoolType.SOLDIER_RIGHT)
            {
                ai.AppearAt (pos, true);
            }
        }
    }

    /// <summary>
    /// Each tick adds one crowd soldier while the count is at or below the limit and the user has
    /// soldiers; otherwise it removes one. The crowd therefore settles around the limit, reaching
    /// limit + 1 before a kill. Level 0 fails the first test and gets the 1 s rate.
    /// </summary>
    private IEnumerator autoBornDeathSol ()
    {
        if ((Navigator.CurrentScene == Scene.Mypage) && (!Busy))
        {
            int castleLv = UserInfoService.GetUserInfo ().CastleLv;
            long soldier = UserInfoService.GetUserInfo ().Soldiers;

            if (castleLv <= 10 && castleLv > 0)
            {
                updateRate = 2f;
            }
            else if (castleLv <= 20)
            {
                updateRate = 1f;
                }
            else if (castleLv <= 30)
            {
                updateRate = 0.5f;
            }
            else if (castleLv <= 50)
            {
                updateRate = 0.34f;
            }
            else
            {
                updateRate = 0.34f;
            }

            if (listSol.Count <= GetLimit () && soldier > 0)
            {
                showSol (PoolType.SOLDIER, Vector3.zero);
            }
            else
            {
                killSol ();
            }
            yield return new WaitForSeconds (updateRate);
            StartCoroutine ("autoBornDeathSol");
        }
        else
        {
            yield return new WaitForSeconds (3f);
            StartCoroutine ("autoBornDeathSol");
        }
    }

    /// <summary>
    /// Removes a random soldier from the roster so it stops counting at once, then hands it to
    /// FadeOut. The object is not destroyed here.
    /// </summary>
    private void killSol ()
    {
        if (listSol.Count == 0)
        {
            return;
        }
        int randomSel = Random.Range (0, listSol.Count);
        GameObject soldier = listSol [randomSel] as GameObject;
        if (soldier != null)
        {
            listSol.Remove (soldier);
            SoldierAI ai = soldier.GetComponent <SoldierAI> ();
            if (ai != null)
            {
                FadeOut (ai);
            }
        }
    }

    /// <summary>
    /// Empties and nulls the roster, then calls destroyAll on every child of soldierRoot and
    /// destroys it. This requires every child to carry SoldierAI.
    /// </summary>
    private void reset ()
    {
        if (listSol != null)
        {
            listSol.Clear ();
            listSol = null;
        }
        Transform root = soldierRoot;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform obj = root.GetChild (i);
            SoldierAI ai = obj.gameObject.GetComponent <SoldierAI> ();
            ai.destroyAll ();
            ai = null;
            Destroy (obj.gameObject);
        }
    }

    /// <summary>
    /// Spawns 350 soldiers, which is above GetLimit's maximum of 320. While autoBornDeathSol runs,
    /// it removes them again one per tick.
    /// </summary>
    private void showFullSolForTut ()
    {
        for (int _i = 0; _i < 350; _i++)
        {
            showSol (PoolType.SOLDIER, Vector3.zero);
        }
    }

    /// <summary>
    /// Rebuilds the crowd at the normal limit after the tutorial overfill.
    /// </summary>
    private void hideFullSolForTut ()
    {
        reset ();
        initListSol (false);
    }

    /// <summary>
    /// Nulling soldierRoot makes the next initSol build a fresh "Soldiers" object. The coroutines
    /// are stopped by name, which only works because they were started by name.
    /// </summary>
    public void destroySoldierRoot ()
    {
        if (soldierRoot != null)
        {
            reset();
            LeanTween.cancelAll (false);

            for (int i = 0; i < LeanTween.maxSearch; ++i)
            {
                LeanTween.removeTween (i);
            }

            Destroy (soldierRoot.gameObject);

            soldierRoot = null;
        }

        StopCoroutine ("autoGenerateSoldier");
        StopCoroutine ("autoBornDeathSol");
    }

    /// <summary>
    /// Must run with Mypage active for the coroutines to do work; calling it again without
    /// destroySoldierRoot starts a second pair of coroutines.
    /// </summary>
    public void initSol ()
    {
        if (soldierRoot == null)
        {
            GameObject root = new GameObject ();
            root.name = "Soldiers";
            root.transform.parent = transform;
            soldierRoot = root.transform;
        }
        initListSol (false);
        UpdateGenerateRate ();
        StartCoroutine ("autoGenerateSoldier");
        StartCoroutine ("autoBornDeathSol");
    }

    /// <summary>
    /// Advances every moving soldier under soldierRoot once per physics step; every child must have
    /// SoldierAI.
    /// </summary>
    private void FixedUpdate()
    {
        if (soldierRoot != null)
        {
            Transform root = soldierRoot;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform obj = root.GetChild (i);
                SoldierAI ai = obj.gameObject.GetComponent <SoldierAI> ();
                if (ai.Moving)
                {
                    ai.getNextPos ();
                }
            }
        }
    }
}

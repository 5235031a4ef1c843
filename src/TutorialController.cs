/*
 * Singleton that picks which Tutorial in the scene runs and exposes it to the other tutorial
 * classes. Awake chooses a tutorial from the current scene and the "tutorial" config value, or
 * destroys itself on Mypage when tutorials are off. Active looks the Tutorial up by type and
 * advances it to its next step. CurrentType and CurrentData give static access to the running
 * tutorial, and CurrentType reports NONE once GameConfig.isFinishTut is set. Disable stays raised
 * while the fade coroutine runs, and TutorialPopup checks it to ignore taps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : SingletonMono<TutorialController>
{
	public const string FINISH_TUT = "finish_tutorial";
	public const string FINISH = "true";

    public static TutorialType CurrentType
    {
        get
        {
            if(SingletonMono<GameConfig>.Instance.isFinishTut) {
                return TutorialType.NONE;
            }
            if(TutorialController.Instance != null && TutorialController.Instance.current != null) {
                return TutorialController.Instance.current.type;
            }
            return TutorialType.NONE;
        }
    }

    public static Tutorial CurrentData
    {
        get {
            if(TutorialController.Instance != null && TutorialController.Instance.current != null) {
                return TutorialController.Instance.current;
            }
            return null;
        }
    }

	public bool Disable{ get; set; }

    /// <summary>
    /// Filled lazily on the first lookup from every Tutorial object in the scene. Two objects of
    /// the same type make Add throw, and a type with no object makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<TutorialType, Tutorial> tutData = new Dictionary<TutorialType, Tutorial>();

    private Tutorial GetTutorial(TutorialType type) {
        if(tutData == null || tutData.Count == 0) {
            Tutorial[] tuts = GameObject.FindObjectsOfType<Tutorial>();
            foreach(Tutorial t in tuts) {
                tutData.Add(t.type, t);
            }
        }
        return tutData[type];
    }

	void Awake ()
	{
        // On Mypage, a finish_tutorial parameter of "true" takes precedence and starts OPTION.
        // Otherwise UP_CASTLE_LV runs unless the config value is "off", in which case the
        // controller removes itself.
        if(Navigator.CurrentScene == Scene.Mypage) {
            if((string)Navigator.GetParams(FINISH_TUT, true) == FINISH) {
                ArtSDK.SendLtv(1244);
                TutorialController.Instance.Active(TutorialType.OPTION);
            } else if(SingletonMono<GameConfig>.Instance.Get("tutorial") != "off") {
                Active(TutorialType.UP_CASTLE_LV);
            } else {
                Destroy(gameObject);
            }
        } else if(Navigator.CurrentScene == Scene.Battle) {
            if(SingletonMono<GameConfig>.Instance.Get("tutorial") != "off") {
                TutorialController.Instance.Active(TutorialType.SOLDIER_BATTLE);
            }
        } else if(Navigator.CurrentScene == Scene.BossBattle) {
            if(SingletonMono<GameConfig>.Instance.Get("tutorial") != "off") {
                TutorialController.Instance.Active(TutorialType.BOSS_BATTLE);
            }
        }
	}

    public UI2DSprite cover;

    void ActiveCurrent() {
        // Goes through CurrentType so nothing advances once isFinishTut is set. A non-NONE type
        // implies current is set, so CurrentData is not null here.
        if(CurrentType != TutorialType.NONE) {
            CurrentData.MoveNext();
        }
    }
	
    Tutorial current;
    /// <summary>
    /// Calling this again for a tutorial that has already partly run continues from its curStep
    /// rather than restarting it.
    /// </summary>
    public void Active(TutorialType type) {
        current = GetTutorial(type);
        ActiveCurrent();
		switch (type) 
		{
		case TutorialType.UP_CASTLE_LV:
			ArtSDK.SendLtv(1243);
			break;
		case TutorialType.SCENARIO:
			break;
		}
    }

    public IEnumerator FadeInFadeOutAnim() {
        Disable = true;
        cover.transform.parent.gameObject.SetActive(true);
        TweenColor.Begin(cover.gameObject, 0.5f, Color.black);
        // MoveNext increments curStep before it calls FadeInFadeOut. So CurStep 0 and 1 of
        // DEMO_MYPAGE start and stop the demo while the cover turns black.
        if(CurrentType == TutorialType.DEMO_MYPAGE && CurrentData.CurStep == 0) {
            MypageAnimator.Instance.Demo();
        } else if(CurrentType == TutorialType.DEMO_MYPAGE && CurrentData.CurStep == 1) {
            MypageAnimator.Instance.OffDemo();
        }
        // Timeline: 2 s from the fade start, a 0.5 s fade back to clear, then 1.5 s more. Taps
        // stay blocked for about 4 s in total.
        yield return new WaitForSeconds(2);
        TweenColor.Begin(cover.gameObject, 0.5f, Color.clear);
        yield return new WaitForSeconds(0.5f);
        cover.transform.parent.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        Disable = false;
    }

    public void FadeInFadeOut() {
        StartCoroutine(FadeInFadeOutAnim());
    }

    /// <summary>
    /// With current cleared, CurrentType is NONE, so TutorialPopup.TapToHide returns immediately.
    /// </summary>
    public void Clear() {
        current = null;
    }
}

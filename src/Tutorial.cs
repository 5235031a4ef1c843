/*
 * Holds an ordered list of tutorial steps and walks through them one at a time. MoveNext hides the
 * popup and the current highlight, advances curStep, and then Active shows that step's popup,
 * arrow, highlights and disabled objects. A step with a non-empty finishTut marks the tutorial
 * finished, and after that MoveNext returns null. Once the last step has been passed, MoveNext
 * hands over to that step's NextTut through TutorialController. curStep starts at -1, so the
 * members that index tutSteps need MoveNext to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    public TutorialType type;
    public List<TutorialStep> tutSteps;

    /// <summary>
    /// -1 means no step has been shown yet, and HideCurArrow returns early in that state.
    /// </summary>
    private int curStep = -1;

	public bool IsFinish{get; set;}

	public bool TapToHide {
		get {
			return tutSteps[curStep].tapToHide;
		}
	}

    public TutorialStep MoveNext(bool active = true)
    {
		if (IsFinish) {
			return null;
		}
		if(TutorialPopup.Instance.IsShow) {
			TutorialPopup.Instance.Hide();
		}
        Unhighlight();
        // With 3 steps, curStep goes -1→0→1→2. A fourth call takes the else branch with curStep
        // still 2 and starts that step's NextTut if it is not NONE.
        if (curStep < tutSteps.Count - 1)
        {
            curStep ++;
            if(tutSteps[curStep].fadeInFadeOut) {
                TutorialController.Instance.FadeInFadeOut();
            }
            if(active) {
                Active();
            }
			// This is set after Active, so the finishing step is still shown. TutorialPopup.Hide
			// later reads IsFinish to run the end-of-tutorial work.
			if (!string.IsNullOrEmpty(tutSteps[curStep].finishTut)) {
				IsFinish = true;
			}
            return tutSteps[curStep];
        } else {
            if(tutSteps[curStep].NextTut != TutorialType.NONE) {
                TutorialController.Instance.Active(tutSteps[curStep].NextTut);
            }
            return null;
        }
    }

    public void Active() {
        if(!string.IsNullOrEmpty(tutSteps[curStep].messages)) {
            TutorialPopup.Instance.Show(tutSteps[curStep]);
        }
        if(tutSteps[curStep].arrow != null) {
            tutSteps[curStep].arrow.SetActive(true);
        }
        HighlightSystem.Instance.Highlight(tutSteps[curStep].listHighlight);
        HighlightSystem.Instance.Disable(tutSteps[curStep].listDisable);
        // This recurses into MoveNext, which immediately hides this step's popup and highlights
        // and shows the next step, so a chain of such steps runs within one call.
        if(tutSteps[curStep].autoMoveNext) {
            MoveNext();
        }
    }

    public void Unhighlight() {
        HighlightSystem.Instance.Unhighlight();
        HideCurArrow();
    }

    public void HideCurArrow() {
        if(curStep == -1) {
            return;
        }
        if(tutSteps[curStep].arrow != null) {
            tutSteps[curStep].arrow.SetActive(false);
        }
    }

    /// <summary>
    /// Compares by reference against the current step's listHighlight only.
    /// </summary>
    public bool IsHighlight(GameObject obj) {
        foreach(GameObject go in tutSteps[curStep].listHighlight) {
            if(go == obj) {
                return true;
            }
        }
        return false;
    }

    public int CurStep {
        get { return curStep; }
        set { curStep = value; }
    }
}

[System.Serializable]
public class TutorialStep {
	public string messages;
	public GameObject arrow;
	public bool fadeInFadeOut;
	public TutorialPopup.Position pos;
    public GameObject[] listDisable;
    public GameObject[] listHighlight;         
	public int face;
	public TutorialType NextTut;
	public bool tapToHide;
    public bool autoMoveNext;
	public string finishTut = string.Empty;
}

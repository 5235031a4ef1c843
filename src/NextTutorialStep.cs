/*
 * On click, advances the current tutorial only when its type matches activeType.
 */
using UnityEngine;

public class NextTutorialStep : MonoBehaviour
{
    public TutorialType activeType;
    void OnClick()
    {
        if(TutorialController.CurrentType == activeType)
        {
            TutorialController.CurrentData.MoveNext(true);
        }
    }

}

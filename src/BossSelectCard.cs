/*
 * Two small MonoBehaviours forward UI events to the BossBattleManager singleton. BossImage relays
 * show and hide requests for the boss picture. SelectCard, when clicked, may advance the boss
 * battle tutorial, then reports its index as the player's card choice.
 */
using UnityEngine;
using System.Collections;

public class BossImage : MonoBehaviour {
    public void ShowBoss()
    {
        ManualSingletonMono<BossBattleManager>.Instance.ShowBoss();
    }

    public void HideBoss()
    {
        ManualSingletonMono<BossBattleManager>.Instance.HideBoss();
    }
}

public class SelectCard : MonoBehaviour {

    private void OnClick()
    {
        if (!ManualSingletonMono<BossBattleManager>.Instance.Busy &&TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
        {    
            StartCoroutine(DelayShowTut());  
        }
        // A card with no sprite is never passed on as a choice, though the tutorial step above can
        // still start on the same click.
        if (GetComponent<UI2DSprite>().sprite2D != null)
            ManualSingletonMono<BossBattleManager>.Instance.UserSelectCard(index);
    }

    private IEnumerator DelayShowTut()
    {
        TutorialController.CurrentData.HideCurArrow();
        SingletonMono<TutorialPopup>.Instance.Hide();
        yield return new WaitForSeconds(2f);
        TutorialController.CurrentData.MoveNext(true);
    }

    public int index;
}

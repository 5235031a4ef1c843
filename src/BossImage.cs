using UnityEngine;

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

/*
 * Plays the boss attack and user attack sound effects through the shared AudioManager singleton.
 */
using UnityEngine;

public class BossBattleSFX : MonoBehaviour {

	public void PlayBossAttackSFX () {
        SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BOSS_ATTACK);
	
	}
	
	public void PlayUserAttackSFX () {
        SingletonMono<AudioManager>.Instance.PlaySFX(Audio.USER_ATTACK);
	}
}

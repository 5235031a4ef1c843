/*
 * Plays background music on one looping AudioSource and each sound effect on its own short-lived
 * AudioSource. Clips are loaded by Audio enum name through ResManager. After a scene load it picks
 * that scene's music, and the mute methods apply, and optionally save, the settings held in
 * GameConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : SingletonMono<AudioManager>
{
    private AudioSource bgmSource;
    private Audio curBGM;
    /// <summary>
    /// Effect sources that are still playing, so MuteSFX can reach them. Each entry is removed and
    /// destroyed once its clip's length has passed.
    /// </summary>
    private Dictionary<AudioSource, AudioClip> sfxs = new Dictionary<AudioSource, AudioClip>();

    void Start()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.playOnAwake = false;
        bgmSource.loop = true;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
	}

    void OnLevelWasLoaded ()
    {
        // Scenes not listed keep their current music. On Mypage, cat time plus a castle boost
        // gives SUPPER_NANKO_TIME, cat time alone NANKO_TIME, boost alone BOOST, and otherwise
        // COMMON_BGM.
        switch (Navigator.CurrentScene) {
            case Scene.Mypage:
                if (SingletonMono<TimeManager>.Instance.IsCatTime () && UserInfoService.IsBoostingCastle ()) {
                    PlayBGM (Audio.SUPPER_NANKO_TIME);
                } else if (SingletonMono<TimeManager>.Instance.IsCatTime () && !UserInfoService.IsBoostingCastle ()) {
                    PlayBGM (Audio.NANKO_TIME);
                } else if (UserInfoService.IsBoostingCastle ()) {
                    PlayBGM (Audio.BOOST);
                } else {
                    PlayBGM (Audio.COMMON_BGM);
                }
                break;
            case Scene.BossBattle:
                PlayBGM (Audio.BOSS_BATTLE);
                break;
            case Scene.Battle:
                PlayBGM (Audio.SOLDIER_BATTLE);
                break;
            default:
                break;
        }
	}

    public void PlayBGM(Audio id)
    {
        AudioClip clip = GetClip(id);
        PlayBGM(id, clip);
    }

    public void PlaySFX(Audio id)
    {
        AudioClip clip = GetClip(id);
        PlaySFX(clip);
    }

    public void PlayBGM(Audio id, AudioClip clip)

    {

        if (clip == null)
        {
            return;
        }

        bgmSource.mute = (!SingletonMono<GameConfig>.Instance.bgmOn);
        // A different clip is swapped in and started from the beginning. The same clip is
        // restarted only if it has stopped, so music shared between scenes carries on without a
        // break.
        if ((bgmSource.clip == null)||(bgmSource.clip != clip))
        {
            bgmSource.clip = clip;
            bgmSource.Play();
            curBGM = id;
        }
        else if (bgmSource.clip == clip && !bgmSource.isPlaying)
        {
            bgmSource.Play();
            curBGM = id;
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.loop = false;
        // A new effect takes its mute state from the saved "sfx" setting, not from the last
        // MuteSFX argument.
        source.mute = !SingletonMono<GameConfig>.Instance.GetBool("sfx");

        source.Play();
        sfxs.Add(source, clip);
        StartCoroutine(DelayRemoveSource(source, clip.length));
    }

    IEnumerator DelayRemoveSource(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        sfxs.Remove(source);
        Destroy(source);
    }

    public AudioClip GetClip(Audio id)
    {
        // The enum member name is used as the resource name, so Audio.BOSS_BATTLE loads
        // "BOSS_BATTLE".
        return SingletonMono<ResManager>.Instance.LoadSound(id.ToString());
    }

    public void MuteSFX(bool mute, bool save = true)
    {
        foreach (KeyValuePair<AudioSource, AudioClip> pair in sfxs)
        {
            pair.Key.mute = mute;
        }

        if (save)
        {
            SingletonMono<GameConfig>.Instance.Save("sfx", (!mute).ToString());
        }
    }

    public void MuteBGM(bool mute, bool save = true)
    {
        if (save)
        {
            SingletonMono<GameConfig>.Instance.bgmOn = !mute;
            SingletonMono<GameConfig>.Instance.Save("bgm", (!mute).ToString());
        }
        // PlayBGM sets mute from the saved setting and restarts a stopped track. The next line
        // then overrides mute, so with save false the argument still decides.
        PlayBGM(curBGM, bgmSource.clip);
        bgmSource.mute = mute;
    }
}

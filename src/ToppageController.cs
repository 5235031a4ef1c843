/*
 * Drives the title screen: the screen flashes continuously, and after a half-second guard a tap
 * leads to the opening movie on first launch or to the Mypage scene after a screenshot.
 */
using UnityEngine;
using System.Collections;

public class ToppageController : MonoBehaviour {
    public GameObject btnPlayOpening;
    private bool isChangeMyPage = false;
	// Use this for initialization
	IEnumerator Start () {
	    // It is started by name so that StopCoroutine("FlashEffect") in Mypage can stop it.
	    StartCoroutine("FlashEffect");
        UIIndicator.Hide();
        if(!GameConfig.Instance.playedOpening)
        {
            this.btnPlayOpening.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        isChangeMyPage = true;
	}

    IEnumerator FlashEffect()
    {
        while(true)
        {
            // Each cycle fades to 75% alpha over 0.5 s and back, one cycle per second.
            TweenColor.Begin(this.gameObject, 0.5f, new Color(1, 1, 1, 0.75f));
            yield return new WaitForSeconds(0.5f);
            TweenColor.Begin(this.gameObject, 0.5f, Color.white);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Mypage()
    {
        // Taps in the first 0.5 s after Start are ignored.
        if(!isChangeMyPage) return;
        UIIndicator.Init();
        UIIndicator.Show();
        ScreenShot.Capture(() =>
        {
            StopCoroutine("FlashEffect");
			if(isChangeMyPage)
			{
				Navigator.LoadScene(Scene.Mypage);
			}
		});
    }

    public void PlayOpenning()
    {
        Navigator.LoadScene(Scene.OpeningMovie);
    }

    public void ToMyPage()
    {
        //Check first uses
        if(!GameConfig.Instance.playedOpening)
        {
            Navigator.LoadScene(Scene.OpeningMovie);
            GameConfig.Instance.Save("opening", "off");
		}
		else
		{
			Mypage();
		}
    }
}

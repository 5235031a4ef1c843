using UnityEngine;
using System.Collections;
using LWF;
using System;

public class OpeningMovie : MonoBehaviour {

	public Camera OPCamera; 
	
	private string resourcePath_s1 = "LWF/OpeningMovie/OP_S1/";
	private string resourcePath_s2 = "LWF/OpeningMovie/OP_S2/";
	private string soundPath = "LWF/OpeningMovie/Sounds/";
	private LWFObject startSceneLWF,endSceneLWF;
    private GameObject startScene, endScene;
	private LWF.Button btnStageHit;
	private ButtonEventHandlers btnStageEvent;
	private Hashtable sounds;
	private ArrayList soundListGO;
	private int defaultW = 640;
	private int defaultH = 1136;
    void Start ()
    {
		sounds = new Hashtable();
		soundListGO = new ArrayList();

		loadAllSound();

        startScene = GameObject.Find("startScene");
        endScene = GameObject.Find("endScene");


        startSceneLWF = startScene.GetComponent<LWFObject>();
		endSceneLWF = endScene.GetComponent<LWFObject>();
		
		startSceneLWF.Load(resourcePath_s1 + "OP_S1", resourcePath_s1, string.Empty, 0.0f, 1.0f, 0, OPCamera,true);

		
		if(Screen.height > defaultH)
		{
			startSceneLWF.FitForHeight(1136);
		}
		else
		{
			startSceneLWF.FitForHeight(Screen.height);
		}

		startSceneLWF.AddLoadCallback(l => {
			startSceneLWF.lwf.AddEventHandler("StartAnimation", startAnimation);});

	}
	void startAnimation(LWF.Movie m , LWF.Button b)
	{
		if(m.SearchMovieInstance ("stageHit", true)!=null)
		{
			btnStageHit = m.SearchMovieInstance ("stageHit", true).SearchButtonInstance ("btnStageOverLay", true);
			initStageHandle();
			btnStageHit.SetHandlers (btnStageEvent);
		}

		if(m.SearchMovieInstance ("btn", true)!=null)
		{

		}

		//背景音
		startSceneLWF.lwf.SetEventHandler("playSoundBg", (movie, button) => {
			playSound(true,"bgm");
		});

		startSceneLWF.lwf.SetEventHandler("playSoundEf_s1",(movie,button) => {
			int a = movie.currentFrame;
			string b = "s1_"+a.ToString();
			playSound(false,b);
		});
		 

	}

	
	void initStageHandle()
	{
		btnStageEvent = new ButtonEventHandlers();
		btnStageEvent.Add(null, null, null, null, null, null, b => {
			int a = startSceneLWF.lwf.rootMovie.currentFrame;
			if(a < startSceneLWF.lwf.rootMovie.SearchFrame("end_s1") && startSceneLWF.isAlive)
			{
				startSceneLWF.lwf.rootMovie.GotoAndStop("end_s1");
			}
			else if(a == startSceneLWF.lwf.rootMovie.SearchFrame("end_s1") && startSceneLWF.isAlive)
			{
				startSceneLWF.lwf.rootMovie.NextFrame();
				startSceneLWF.lwf.rootMovie.Play();
			}
		});
		startSceneLWF.lwf.AddMovieEventHandler(startSceneLWF.lwf.rootMovie.name,null,null,null, movie => {
			
			int a =	startSceneLWF.lwf.rootMovie.currentFrame;
			if(a == startSceneLWF.lwf.rootMovie.totalFrames)
			{
				startSceneLWF.isAlive = false;
				startScene.SetActive(false);
			}		
		});
		startSceneLWF.lwf.AddEventHandler("showNextScene",showNextScene);
	}
	void showNextScene(LWF.Movie m ,LWF.Button b)
	{
		loadEndScene();
	}
	void loadEndScene()
	{
		foreach (GameObject go in soundListGO) {
			UnityEngine.Object.Destroy(go);
		}

		endSceneLWF.Load(resourcePath_s2 + "OP_S2", resourcePath_s2, string.Empty, 0.0f, 1.0f, 0, OPCamera,true);
		if(Screen.height > defaultH)
		{
			endSceneLWF.FitForHeight(1136);
		}
		else
		{
			endSceneLWF.FitForHeight(Screen.height);
		}
		endSceneLWF.AddLoadCallback (l => {endSceneLWF.lwf.AddEventHandler("StartAnimation",endAnimation);});
	}

	void endAnimation(LWF.Movie m,LWF.Button b)
	{
		endSceneLWF.lwf.AddMovieEventHandler(endSceneLWF.lwf.rootMovie.name,null,null,null, movie => {
			
			int a =	endSceneLWF.lwf.rootMovie.currentFrame;
			if(a == endSceneLWF.lwf.rootMovie.totalFrames - 1 && endSceneLWF.isAlive)
			{
				endSceneLWF.isAlive = false;
				endSceneLWF.lwf.rootMovie.Stop();
				changeEndScene();
			}		
		});
		
		endSceneLWF.lwf.SetEventHandler("playSoundEf_s2",(movie,button) => {
			int a = movie.currentFrame;
			string b = "s2_"+a.ToString();
			playSound(false,b);
		});
	}
	void changeEndScene()
	{
		ScreenShot.Capture(() => {
			UIIndicator.Init();
			UIIndicator.Show();
			Navigator.LoadScene(Scene.Mypage);
			endScene.SetActive(false);

			startSceneLWF = null;
			endSceneLWF = null;
			btnStageHit = null;
			btnStageEvent = null;
			LWFObject.SetLoader(null,null,null);
			UnityEngine.Object.Destroy(startScene);
			UnityEngine.Object.Destroy(endScene);

			foreach (string k in sounds.Keys)
			{
				AudioClip ac = (AudioClip)sounds[k];
				if(ac!=null)
				{
					Resources.UnloadAsset(ac);
					ac = null;
				}
			}
			sounds = null;

			foreach (GameObject go in soundListGO) {
				UnityEngine.Object.Destroy(go);
			}
			soundListGO = null;
		});
	}

	void loadAllSound()
	{
		UnityEngine.Object[] audios = Resources.LoadAll(soundPath,typeof(AudioClip));
		for (int n = 0; n < audios.Length; n++) {
			
			AudioClip audio = audios[n] as AudioClip;
			sounds.Add(audio.name, audio);		
			
		}
		audios = null;
	}
	
	void playSound(bool isBGM, string name)
	{
		GameObject aTemp = new GameObject("sound");

		AudioSource aS = aTemp.AddComponent<AudioSource>();

		AudioClip clip = (AudioClip)sounds[name];

		if(isBGM)
		{
			if(GameConfig.Instance.GetBool("bgm"))
			{
				aS.loop = true;
				aS.clip = clip;
				aS.Play();
			}
		}
		else
		{
			if(GameConfig.Instance.GetBool("sfx"))
			{
				aS.PlayOneShot(clip);
			}
		}
		
		soundListGO.Add(aTemp);
	}
	
    void scaleScreen(GameObject go)
    {

        float height = Screen.height;
        float width = Screen.width;
        float s1 = 9f / 16f;

        float s2 = width / height;
        float s3 = 0;
        float s4 = 0;

        s3 = s2 - s1;
        if (s3 > 0)
        {
            if (s2 > 0.6f)
            {
                s3 += 0.08f;
            }
        }
        else if (s3 < 0)
        {
        }


    }
}

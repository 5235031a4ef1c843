/*
 * Plays a two-part LWF opening animation and then moves to the Mypage scene. Start preloads the
 * AudioClips under the sounds folder into a name-keyed table and loads the first movie, scaled to
 * the screen height. The first movie's "StartAnimation" event wires a skip button, background
 * music and per-frame sound effects. Its "showNextScene" event destroys the spawned sound objects
 * and loads the second movie. Near the end of the second movie, a screenshot capture callback
 * loads Mypage and tears down both scenes, the clips and the sound objects. Sound effects are
 * looked up by a part prefix plus the current frame number, so clip names must follow that
 * pattern.
 */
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
	/// <summary>
	/// Caps the height each movie is fitted to: a 1334-pixel-high screen fits to 1136, while a
	/// 960-pixel screen fits to 960.
	/// </summary>
	private int defaultH = 1136;
    void Start ()
    {
		sounds = new Hashtable();
		soundListGO = new ArrayList();

		// Must run after sounds is created on the line above, because loadAllSound adds straight
		// into it.
		loadAllSound();

        startScene = GameObject.Find("startScene");
        endScene = GameObject.Find("endScene");


        startSceneLWF = startScene.GetComponent<LWFObject>();
		endSceneLWF = endScene.GetComponent<LWFObject>();
		
		startSceneLWF.Load(resourcePath_s1 + "OP_S1", resourcePath_s1, string.Empty, 0.0f, 1.0f, 0, OPCamera,true);

		
		if(Screen.height > defaultH)
		{
			startSceneLWF.FitForHeight(defaultH);
		}
		else
		{
			startSceneLWF.FitForHeight(Screen.height);
		}

		// The handler is attached inside the load callback because it is registered through
		// startSceneLWF.lwf, the loaded instance.
		startSceneLWF.AddLoadCallback(l => {
			startSceneLWF.lwf.AddEventHandler("StartAnimation", startAnimation);});

	}
	/// <summary>
	/// Runs when the first movie fires "StartAnimation". The skip button, end-of-movie check and
	/// "showNextScene" handler are set up only when a "stageHit" instance exists.
	/// </summary>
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
			// The clip is chosen by the frame the event fires on, e.g. frame 42 plays the clip
			// named "s1_42".
			int frame = movie.currentFrame;
			string soundName = "s1_"+frame.ToString();
			playSound(false,soundName);
		});
		 

	}

	
	/// <summary>
	/// The tap callback skips ahead: before the "end_s1" label it jumps there and stops, and on
	/// that label it steps one frame and resumes play. Taps after that label, or after the movie is
	/// marked not alive, do nothing.
	/// </summary>
	void initStageHandle()
	{
		btnStageEvent = new ButtonEventHandlers();
		btnStageEvent.Add(null, null, null, null, null, null, b => {
			int frame = startSceneLWF.lwf.rootMovie.currentFrame;
			if(frame < startSceneLWF.lwf.rootMovie.SearchFrame("end_s1") && startSceneLWF.isAlive)
			{
				startSceneLWF.lwf.rootMovie.GotoAndStop("end_s1");
			}
			else if(frame == startSceneLWF.lwf.rootMovie.SearchFrame("end_s1") && startSceneLWF.isAlive)
			{
				startSceneLWF.lwf.rootMovie.NextFrame();
				startSceneLWF.lwf.rootMovie.Play();
			}
		});
		// The root-movie handler hides the start scene once the current frame equals totalFrames.
		// It also clears isAlive, which switches off the tap handling above.
		startSceneLWF.lwf.AddMovieEventHandler(startSceneLWF.lwf.rootMovie.name,null,null,null, movie => {
			
			int frame =	startSceneLWF.lwf.rootMovie.currentFrame;
			if(frame == startSceneLWF.lwf.rootMovie.totalFrames)
			{
				startSceneLWF.isAlive = false;
				startScene.SetActive(false);
			}		
		});
		// Registered here, so the second part is reachable only when the "stageHit" instance was
		// found in startAnimation.
		startSceneLWF.lwf.AddEventHandler("showNextScene",showNextScene);
	}
	void showNextScene(LWF.Movie m ,LWF.Button b)
	{
		loadEndScene();
	}
	void loadEndScene()
	{
		// Destroying the first part's sound objects stops its looping music and any effects before
		// the second movie loads.
		foreach (GameObject go in soundListGO) {
			UnityEngine.Object.Destroy(go);
		}

		endSceneLWF.Load(resourcePath_s2 + "OP_S2", resourcePath_s2, string.Empty, 0.0f, 1.0f, 0, OPCamera,true);
		if(Screen.height > defaultH)
		{
			endSceneLWF.FitForHeight(defaultH);
		}
		else
		{
			endSceneLWF.FitForHeight(Screen.height);
		}
		endSceneLWF.AddLoadCallback (l => {endSceneLWF.lwf.AddEventHandler("StartAnimation",endAnimation);});
	}

	/// <summary>
	/// The end check fires at totalFrames - 1. The isAlive guard, cleared at once, makes
	/// changeEndScene run a single time.
	/// </summary>
	void endAnimation(LWF.Movie m,LWF.Button b)
	{
		endSceneLWF.lwf.AddMovieEventHandler(endSceneLWF.lwf.rootMovie.name,null,null,null, movie => {
			
			int frame =	endSceneLWF.lwf.rootMovie.currentFrame;
			if(frame == endSceneLWF.lwf.rootMovie.totalFrames - 1 && endSceneLWF.isAlive)
			{
				endSceneLWF.isAlive = false;
				endSceneLWF.lwf.rootMovie.Stop();
				changeEndScene();
			}		
		});
		
		endSceneLWF.lwf.SetEventHandler("playSoundEf_s2",(movie,button) => {
			int frame = movie.currentFrame;
			// Same naming rule as the first part, with an "s2_" prefix, e.g. frame 10 plays
			// "s2_10".
			string soundName = "s2_"+frame.ToString();
			playSound(false,soundName);
		});
	}
	void changeEndScene()
	{
		// All teardown runs inside the capture callback, after the screenshot is taken. It loads
		// Mypage first, then drops references, clears the LWF loader, destroys both scene objects,
		// unloads every preloaded clip and destroys the remaining sound objects.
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
				AudioClip clip = (AudioClip)sounds[k];
				if(clip!=null)
				{
					Resources.UnloadAsset(clip);
					clip = null;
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
		// Loads every AudioClip in the sounds folder, keyed by clip name. Two clips with the same
		// name would make Hashtable.Add throw.
		UnityEngine.Object[] audios = Resources.LoadAll(soundPath,typeof(AudioClip));
		for (int n = 0; n < audios.Length; n++) {
			
			AudioClip audio = audios[n] as AudioClip;
			sounds.Add(audio.name, audio);		
			
		}
		audios = null;
	}
	
	/// <summary>
	/// Creates a new GameObject per call, even when the bgm or sfx setting blocks playback, and
	/// records it in soundListGO so it can be destroyed later. Music loops on the source's clip,
	/// while effects use PlayOneShot.
	/// </summary>
	void playSound(bool isBGM, string name)
	{
		GameObject soundObj = new GameObject("sound");

		AudioSource source = soundObj.AddComponent<AudioSource>();

		AudioClip clip = (AudioClip)sounds[name];

		if(isBGM)
		{
			if(GameConfig.Instance.GetBool("bgm"))
			{
				source.loop = true;
				source.clip = clip;
				source.Play();
			}
		}
		else
		{
			if(GameConfig.Instance.GetBool("sfx"))
			{
				source.PlayOneShot(clip);
			}
		}
		
		soundListGO.Add(soundObj);
	}
	
    void scaleScreen(GameObject go)
    {

        float height = Screen.height;
        float width = Screen.width;
        // Compares the screen's aspect with 9:16 (0.5625). For example, 768x1024 gives ratio 0.75
        // and difference 0.1875, which gets an extra 0.08 because the ratio is above 0.6.
        float baseRatio = 9f / 16f;

        float ratio = width / height;
        float ratioDiff = 0;

        ratioDiff = ratio - baseRatio;
        if (ratioDiff > 0)
        {
            if (ratio > 0.6f)
            {
                ratioDiff += 0.08f;
            }
        }
        else if (ratioDiff < 0)
        {
        }


    }
}

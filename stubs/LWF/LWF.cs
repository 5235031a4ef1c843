// Stand-in for the LWF animation runtime (LWF, Movie, Button, ButtonEventHandlers and the LWFObject component):
// a stand-in that plays a blank movie. Once loaded it runs the load callbacks, raises "StartAnimation", plays
// the root movie a frame per Update up to its last frame raising the registered enterFrame handlers, and
// raises "showNextScene" at the end of the first movie (a path with "OP_S1"). Its frame scripts: each other
// event the game handles is raised once, on the first frame played after the handler was set. Its buttons
// keep their handlers; the host taps one by its instance name (LWF.PressButton).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
	public class Button
	{
		ButtonEventHandlers handlers;

		internal Button() { }

		public void SetHandlers(ButtonEventHandlers handler) { handlers = handler; }

		internal void Tap() { if (handlers != null) handlers.Tap(this); }
	}

	// Of the handlers, a tap calls press, then release.
	public class ButtonEventHandlers
	{
		Action<Button> press, release;

		public void Add(Action<Button> l = null, Action<Button> u = null, Action<Button> e = null, Action<Button> up = null, Action<Button> r = null, Action<Button> p = null, Action<Button> rl = null, Action<Button> rOver = null, Action<Button> rOut = null, Action<Button, int> k = null)
		{
			press += p;
			release += rl;
		}

		internal void Tap(Button b)
		{
			if (press != null) press(b);
			if (release != null) release(b);
		}
	}

	public class Movie
	{
		readonly Dictionary<string, Movie> movies = new Dictionary<string, Movie>();
		readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
		internal bool playing = true;

		public string name { get; private set; }
		public int currentFrame { get; private set; }
		public int totalFrames { get; private set; }

		internal Movie(string name, int totalFrames)
		{
			this.name = name;
			this.totalFrames = totalFrames;
			currentFrame = 1;
		}

		// Child movies and buttons are made on demand: a blank movie has any instance asked for.
		public Movie SearchMovieInstance(string instanceName, bool recursive = true)
		{
			Movie m;
			if (!movies.TryGetValue(instanceName, out m)) movies[instanceName] = m = new Movie(instanceName, totalFrames);
			return m;
		}

		public Button SearchButtonInstance(string instanceName, bool recursive = true)
		{
			Button b;
			if (!buttons.TryGetValue(instanceName, out b)) buttons[instanceName] = b = new Button();
			return b;
		}

		// A button asked for before, here or in a child movie; null when there is none.
		internal Button FindButton(string instanceName)
		{
			Button b;
			if (buttons.TryGetValue(instanceName, out b)) return b;
			foreach (Movie m in movies.Values) if ((b = m.FindButton(instanceName)) != null) return b;
			return null;
		}

		// A blank movie's labels all stand at its next-to-last frame: a jump to one stops short of the end.
		public int SearchFrame(string label) { return totalFrames - 1; }

		public Movie GotoAndStop(string label) { currentFrame = SearchFrame(label); playing = false; return this; }

		public Movie NextFrame() { if (currentFrame < totalFrames) currentFrame++; return this; }

		public Movie Play() { playing = true; return this; }

		public Movie Stop() { playing = false; return this; }
	}

	public class LWF
	{
		public const int Frames = 30;
		readonly Dictionary<string, List<Action<Movie, Button>>> events = new Dictionary<string, List<Action<Movie, Button>>>();
		readonly List<KeyValuePair<string, Action<Movie>>> enterFrames = new List<KeyValuePair<string, Action<Movie>>>();
		int handlerId;
		readonly HashSet<string> raised = new HashSet<string> { "StartAnimation", "showNextScene" };

		public Movie rootMovie { get; private set; }

		internal LWF() { rootMovie = new Movie("_root", Frames); }

		public int AddEventHandler(string eventName, Action<Movie, Button> eventHandler)
		{
			List<Action<Movie, Button>> list;
			if (!events.TryGetValue(eventName, out list)) events[eventName] = list = new List<Action<Movie, Button>>();
			list.Add(eventHandler);
			return ++handlerId;
		}

		public int SetEventHandler(string eventName, Action<Movie, Button> eventHandler)
		{
			events.Remove(eventName);
			return AddEventHandler(eventName, eventHandler);
		}

		public int AddMovieEventHandler(string instanceName, Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null, Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
		{
			if (enterFrame != null) enterFrames.Add(new KeyValuePair<string, Action<Movie>>(instanceName, enterFrame));
			return ++handlerId;
		}

		/// <summary>Taps the movie's button of that instance name (the host's "click"); false when it has none.</summary>
		public bool PressButton(string instanceName)
		{
			Button b = rootMovie.FindButton(instanceName);
			if (b == null) return false;
			b.Tap();
			return true;
		}

		internal void DispatchEvent(string eventName)
		{
			List<Action<Movie, Button>> list;
			if (!events.TryGetValue(eventName, out list)) return;
			foreach (Action<Movie, Button> h in list.ToArray()) h(rootMovie, null);
		}

		internal void RaiseFrameEvents()
		{
			foreach (string e in new List<string>(events.Keys)) if (raised.Add(e)) DispatchEvent(e);
		}

		internal void EnterFrame()
		{
			foreach (KeyValuePair<string, Action<Movie>> h in enterFrames.ToArray())
				h.Value(h.Key == rootMovie.name ? rootMovie : rootMovie.SearchMovieInstance(h.Key));
		}
	}
}

public class LWFObject : MonoBehaviour
{
	public LWF.LWF lwf;
	public bool isAlive;
	readonly List<Action<LWFObject>> loadCallbacks = new List<Action<LWFObject>>();
	string path;
	bool started, nextSceneRaised;

	// A blank movie loads no data or textures: the loaders are never called.
	public static void SetLoader(Func<string, byte[]> lwfDataLoader = null, Func<string, Texture2D> textureLoader = null, Action<Texture2D> textureUnloader = null) { }

	public virtual bool Load(string path, string texturePrefix = "", string fontPrefix = "", float zOffset = 0, float zRate = 1, int renderQueueOffset = 0, Camera camera = null, bool autoUpdate = true)
	{
		this.path = path;
		lwf = new LWF.LWF();
		isAlive = true;
		started = nextSceneRaised = false;
		return true;
	}

	// Runs at once when the movie has already started, else on its first Update.
	public void AddLoadCallback(Action<LWFObject> lwfLoadCallback)
	{
		if (started) lwfLoadCallback(this);
		else loadCallbacks.Add(lwfLoadCallback);
	}

	public virtual void FitForHeight(int stageHeight) { }

	void Update()
	{
		if (lwf == null) return;
		LWF.Movie root = lwf.rootMovie;
		if (!started)
		{
			started = true;
			foreach (Action<LWFObject> cb in loadCallbacks.ToArray()) cb(this);
			loadCallbacks.Clear();
			lwf.DispatchEvent("StartAnimation");
		}
		else if (root.playing)
		{
			root.NextFrame();
			lwf.RaiseFrameEvents();
		}
		lwf.EnterFrame();
		if (root.currentFrame == root.totalFrames && !nextSceneRaised && path.Contains("OP_S1"))
		{
			nextSceneRaised = true;
			lwf.DispatchEvent("showNextScene");
		}
	}
}

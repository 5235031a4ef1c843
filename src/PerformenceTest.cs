/*
 * Restores a text input from the PlayerPrefs key "limit" at start; Save writes it back and
 * flushes.
 */
using UnityEngine;

public class PerformenceTest : MonoBehaviour {
	public UIInput input;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("limit")) {
			input.value = PlayerPrefs.GetString ("limit");
		}
	}

	public void Save() {
		PlayerPrefs.SetString ("limit", input.value);
		PlayerPrefs.Save ();
	}
}

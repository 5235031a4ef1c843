/*
 * Fades a cover out on scene start when the navigator's fadeanim parameter is the string "true",
 * and otherwise hides the cover at once.
 */
using UnityEngine;
using System.Collections;

public class FadeAnim : MonoBehaviour
{
		public GameObject cover;

		// Use this for initialization
		void Start ()
		{
				if ((string)Navigator.GetParams ("fadeanim",true) == "true") {
						StartCoroutine (Anim (cover));
				} else {
						cover.SetActive (false);
				}
		}

		IEnumerator Anim (GameObject cover)
		{


				GameObject img = cover.transform.GetChild (0).gameObject;
		
		
				// A zero-length tween snaps the first child to full alpha before the 0.75 second
				// fade.
				TweenAlpha.Begin (img, 0, 1);
				yield return new WaitForSeconds (0.1f);
		
				TweenAlpha.Begin (img, 0.75f, 0);

				yield return new WaitForSeconds (0.75f);
		
				cover.SetActive (false);
		}
}

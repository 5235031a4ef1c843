/*
 * Shows an up or down arrow beside a parameter icon for 0.7 seconds to signal a change.
 */
using UnityEngine;
using System.Collections;

public class FooterHandler : SingletonMono<FooterHandler> {

	public GameObject[] parameterIcons;

	public GameObject arrowIncrease;

	public GameObject arrowDescrease;


	public void ChangeEffect(ParameterType type, bool up) {

		// The enum value indexes parameterIcons, so the array order must follow ParameterType.
		Vector3 pos = parameterIcons[(int)type].transform.localPosition;
		pos.x += 15;

		if(up) {
			arrowIncrease.transform.localPosition = pos;
			arrowIncrease.SetActive(true);
		}else {
			arrowDescrease.transform.localPosition = pos;
			arrowDescrease.SetActive(true);
		}

		StartCoroutine(DelayArrow());

	}

	IEnumerator DelayArrow() {
		yield return new WaitForSeconds(0.7f);
		// Both arrows are hidden, whichever one this call showed.
		arrowIncrease.SetActive(false);
		arrowDescrease.SetActive(false);
	}


}

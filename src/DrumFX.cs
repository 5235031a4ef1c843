/*
 * Plays tap feedback for a drum: each click spawns a hit burst at the touch point and a glow at a
 * fixed anchor under fxRoot, plus a rising count label when generateSoldier is set. Each effect
 * runs in its own coroutine. The coroutine picks a sprite or colour by boost or cat-time state,
 * starts fade and scale or move tweens, waits the same duration and then destroys the instance.
 */
using UnityEngine;
using System.Collections;

public class DrumFX : SingletonMono<DrumFX> {

	public GameObject fxRoot;
	public Transform glowPos;
	public GameObject hitFXPrefab;
	public GameObject glowFXPrefab;
	public GameObject textFXPrefab;

	/// <summary>
	/// When true, each click also shows the floating number label from TextFX.
	/// </summary>
	public bool generateSoldier = false;

	void OnClick () {

		GameObject hitFX = NGUITools.AddChild(fxRoot, hitFXPrefab);
		GameObject glowFX = NGUITools.AddChild(fxRoot, glowFXPrefab);



		StartCoroutine(PlayHitFX(hitFX));
		StartCoroutine(PlayGlowFX(glowFX));


		if(generateSoldier) {
			GameObject textFX = NGUITools.AddChild(fxRoot, textFXPrefab);
			StartCoroutine(TextFX(textFX));
		}
	
	}

	IEnumerator PlayHitFX(GameObject fx) {
		// UICamera.lastWorldPosition is the world point of the latest NGUI touch, so the burst
		// appears where the player tapped.
		fx.transform.position = UICamera.lastWorldPosition;

		bool isBoosting = UserInfoService.IsBoostingCastle();
		
		bool isCattime = TimeManager.Instance.IsCatTime();

		if(isBoosting || isCattime) {
			fx.GetComponent<UISprite>().spriteName = "sakura-firework";
		}else {
			fx.GetComponent<UISprite>().spriteName = "effect";

		}

		
		TweenAlpha.Begin(fx, 0.4f, 0);
		TweenScale.Begin(fx, 0.4f, new Vector3(2.5f, 2.5f, 2.5f));

		// The wait matches the 0.4 second tweens, so the object is destroyed just as it reaches
		// zero alpha.
		yield return new WaitForSeconds(0.4f);
		Destroy(fx);
	}

	IEnumerator PlayGlowFX(GameObject fx) {
		fx.transform.localPosition = glowPos.localPosition;


		//ぶーStしている場合
		bool isBoosting = UserInfoService.IsBoostingCastle();
		
		bool isCattime = TimeManager.Instance.IsCatTime();
		//色を変更する
		if(isBoosting || isCattime) {
			fx.GetComponent<UISprite>().color = Color.yellow;
		}else {
			fx.GetComponent<UISprite>().color = Color.white;
		}

		
		TweenAlpha.Begin(fx,  0.55f, 0);
		TweenScale.Begin(fx, 0.55f, new Vector3(1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds(0.55f);
		Destroy(fx);
	}

	IEnumerator TextFX(GameObject fx) {
		// The label starts 50 units above the glow anchor.
		fx.transform.localPosition = new Vector3(glowPos.localPosition.x, glowPos.localPosition.y + 50, glowPos.localPosition.z);
		UILabel lbl = fx.GetComponent<UILabel>();
		lbl.text = "+" + MypageManager.Instance.GenerateNum();
		//ぶーStしている場合
		bool isBoosting = UserInfoService.IsBoostingCastle();
		
		bool isCattime = TimeManager.Instance.IsCatTime();
		//色を変更する
		if(isBoosting || isCattime) {
			lbl.color = Color.yellow;
			if(lbl.effectStyle != UILabel.Effect.Outline) {
				lbl.effectStyle = UILabel.Effect.Outline;
			}
			lbl.effectColor = Color.red;
			
		}else {
			lbl.color = Color.white;
			if(lbl.effectStyle != UILabel.Effect.None) {
				lbl.effectStyle = UILabel.Effect.None;
			}
		}
		TweenAlpha.Begin(fx, 1.25f, 0);
		Vector3 newPos = fx.transform.localPosition;
		newPos.y += 250;
		// The integer overload of Random.Range excludes its upper bound, so the sideways drift is
		// -100 to 99 units, while the label rises to 300 units above the anchor.
		newPos.x += Random.Range(-100, 100);
		TweenPosition.Begin(fx, 1.25f, newPos);

		yield return new WaitForSeconds(1.25f);
		Destroy(fx);
	}
}

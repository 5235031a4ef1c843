/*
 * Spawned hit effect that picks a random starting angle, size and lifetime, then over that
 * lifetime turns, grows and fades its sprite to transparent before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class AttackFX : MonoBehaviour {
  public UI2DSprite spr;

  private IEnumerator Start() {
    float rndRotate = Random.Range(-360, 360);
    float rndScale = Random.Range(0.25f, 1.0f);
    float rndTime = Random.Range(0.75f, 1.25f);
    // Growth is added to the starting scale, so the sprite always ends larger than it began.
    float rndScaleAfter = rndScale + Random.Range(0.25f, 0.75f);
    float rndRotateAfter = rndRotate + Random.Range(-10, -30);

    spr.color = Color.white;
    transform.localScale = new Vector3(rndScale, rndScale, 1);
    transform.localRotation = Quaternion.Euler(0, 0, rndRotate);
    TweenRotation.Begin(gameObject, rndTime, Quaternion.Euler(0, 0, rndRotateAfter));
    TweenScale.Begin(gameObject, rndTime, new Vector3(rndScaleAfter, rndScaleAfter, 1));
    TweenColor.Begin(gameObject, rndTime, new Color(1, 1, 1, 0));

    yield return new WaitForSeconds(rndTime);
    Destroy(gameObject);
  }
}

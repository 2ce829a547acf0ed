/*
 * Swings the object endlessly about its local up axis between +angle and -angle, with each full
 * swing lasting period seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Rotater : MonoBehaviour
{
	public float period = 4f;

	public float angle = 90f;

	private void Start()
	{
		transform.SetLocalEulerAngles(angle * Vector3.up);
		Sequence sequence = DOTween.Sequence();
		// With the default angle of 90, this goes from +90 to -90, then back.
		sequence.Append(transform.DORotate(-2f * angle * Vector3.up, period * 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
		sequence.Append(transform.DORotate(2f * angle * Vector3.up, period * 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
		sequence.SetLoops(-1);
	}
}

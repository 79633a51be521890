// Stand-in for the iTween tweening library, which no registry serves: MoveTo really moves the object
// to the target over the given seconds, frame by frame, eased by Defaults.easeType.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBack, easeInBack }

	public static class Defaults
	{
		public static EaseType easeType;
	}

	Vector3 from, to;
	float duration, elapsed;
	EaseType ease;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.duration = time;
		tween.elapsed = 0;
		tween.ease = Defaults.easeType;
	}

	void Update()
	{
		elapsed = Math.Min(elapsed + Time.deltaTime, duration);
		float t = elapsed / duration, s = 1.70158f;
		float eased = ease == EaseType.easeInBack ? t * t * ((s + 1) * t - s) : 1 + (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s);
		transform.position = from + (to - from) * eased;
	}
}

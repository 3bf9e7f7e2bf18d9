// Stand-in for the tweening library (LeanTween, LTDescr, LeanTweenType): tweens that run in scaled time inside the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only this ease exists here; LeanTween offers many other ease types.
/// </summary>
public enum LeanTweenType { easeOutQuad }

public class LTDescr
{
	internal GameObject target;
	internal float time, delay, elapsed;
	internal bool pingPong, orientToPath, easeOutQuad;
	// captures the start value when the tween begins and gives the setter for a fraction of the way
	internal Func<LTDescr, Action<float>> begin;
	internal Action<float> apply;

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		easeOutQuad = easeType == LeanTweenType.easeOutQuad;
		return this;
	}

	public LTDescr setOrientToPath(bool doesOrient)
	{
		orientToPath = doesOrient;
		return this;
	}

	// false once the tween has ended
	internal bool Step(float dt)
	{
		elapsed += dt;
		if (elapsed < delay)
			return true;
		if (apply == null)
			apply = begin(this);
		float p = time <= 0f ? 1f : (elapsed - delay) / time;
		bool ended = !pingPong && p >= 1f;
		if (pingPong)
			p = (int)p % 2 == 0 ? p % 1f : 1f - p % 1f;
		p = Math.Min(p, 1f);
		apply(easeOutQuad ? 1f - (1f - p) * (1f - p) : p);
		return !ended;
	}
}

public static class LeanTween
{
	internal static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Push(GameObject target, float time, Func<LTDescr, Action<float>> begin)
	{
		LTDescr tween = new LTDescr { target = target, time = time, begin = begin };
		tweens.Add(tween);
		return tween;
	}

	internal static void Step(float dt)
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			bool running = false;
			if (tween.target != null)
				Host.Run(tween.target.transform, "LeanTween", () => running = tween.Step(dt));
			if (!running)
				tweens.Remove(tween);
		}
	}

	public static bool isTweening(GameObject gameObject) { return tweens.Any(t => t.target == gameObject); }

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, time, d =>
		{
			Vector3 from = gameObject.transform.position;
			return p => gameObject.transform.position = Vector3.Lerp(from, to, p);
		});
	}

	public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
	{
		return Push(rectTransform.gameObject, time, d =>
		{
			Vector3 from = rectTransform.anchoredPosition;
			return p => rectTransform.anchoredPosition = Vector3.Lerp(from, to, p);
		});
	}

	public static LTDescr rotateX(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, time, d =>
		{
			Vector3 from = gameObject.transform.eulerAngles;
			return p => gameObject.transform.rotation = Quaternion.Euler(from.x + (to - from.x) * p, from.y, from.z);
		});
	}

	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		return Push(gameObject, time, d =>
		{
			Quaternion from = gameObject.transform.localRotation;
			return p => gameObject.transform.localRotation = from * Quaternion.AngleAxis(add * p, axis);
		});
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, time, d =>
		{
			Vector3 from = gameObject.transform.localScale;
			return p => gameObject.transform.localScale = Vector3.Lerp(from, to, p);
		});
	}

	public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) { return scale(rectTransform.gameObject, to, time); }

	static LTDescr Fade(Graphic graphic, float to, float time)
	{
		return Push(graphic.gameObject, time, d =>
		{
			float from = graphic.color.a;
			return p =>
			{
				Color c = graphic.color;
				c.a = from + (to - from) * p;
				graphic.color = c;
			};
		});
	}

	public static LTDescr alpha(RectTransform rectTransform, float to, float time) { return Fade(rectTransform.GetComponent<Image>(), to, time); }

	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time) { return Fade(rectTransform.GetComponent<Text>(), to, time); }

	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		return Push(gameObject, time, d =>
		{
			Material material = gameObject.GetComponent<Renderer>().material;
			Color from = material.color;
			return p => material.color = Color.Lerp(from, to, p);
		});
	}

	// through the inner points; the first and last only steer the curve's ends
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
	{
		return Push(gameObject, time, d => p =>
		{
			int segments = to.Length - 3;
			float u = p * segments;
			int i = Math.Min((int)u, segments - 1);
			float s = u - i;
			Vector3 p0 = to[i], p1 = to[i + 1], p2 = to[i + 2], p3 = to[i + 3];
			Vector3 point = 0.5f * (2f * p1 + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (s * s) + (3f * p1 - p0 - 3f * p2 + p3) * (s * s * s));
			if (d.orientToPath && point != gameObject.transform.position)
				gameObject.transform.rotation = Quaternion.LookRotation(point - gameObject.transform.position);
			gameObject.transform.position = point;
		});
	}
}

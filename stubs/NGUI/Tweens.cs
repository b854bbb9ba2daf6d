// Small working stand-in for NGUI's tweens, written from the calls that the exhibit's scripts make:
// each advances in Update by Time.deltaTime, raises onFinished once at the end, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public OnFinished onFinished;
	float mFactor;

	/// <summary>Reuses the object's tween of this type or adds one, restarting it without the last run's handlers.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.method = Method.Linear;
		tween.onFinished = null;
		tween.mFactor = 0;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// Every run plays once and stops: this stub has none of NGUI's loop or ping-pong styles, so
	/// the tween disables itself as soon as the factor reaches 1.
	/// </summary>
	void Update()
	{
		mFactor = duration > 0 ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1;
		float t = mFactor;
		if (method == Method.EaseIn) t = 1 - Mathf.Cos(t * Mathf.PI / 2);
		else if (method == Method.EaseOut) t = Mathf.Sin(t * Mathf.PI / 2);
		else if (method == Method.EaseInOut) t = t - Mathf.Sin(t * 2 * Mathf.PI) / (2 * Mathf.PI);
		Sample(t);
		if (mFactor >= 1) {
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenRotation : UITweener
{
	public Quaternion from, to;
	protected override void Sample(float t) { transform.localRotation = Quaternion.Lerp(from, to, t); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = Begin<TweenRotation>(go, duration);
		tween.from = go.transform.localRotation;
		tween.to = rot;
		return tween;
	}
}

/// <summary>Tweens a UIWidget's color, else the renderer's material colour, else the light's.</summary>
public class TweenColor : UITweener
{
	public Color from, to;

	public Color value
	{
		get {
			UIWidget w = GetComponent<UIWidget>();
			if (w) return w.color;
			return renderer ? renderer.material.color : light ? light.color : Color.white;
		}
		set {
			UIWidget w = GetComponent<UIWidget>();
			if (w) w.color = value;
			else if (renderer) renderer.material.color = value;
			else if (light) light.color = value;
		}
	}

	protected override void Sample(float t) { value = Color.Lerp(from, to, t); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		return tween;
	}
}

/// <summary>A tween of one float, from its current value.</summary>
public abstract class FloatTween : UITweener
{
	public float from, to;
	protected abstract float value { get; set; }
	protected override void Sample(float t) { value = Mathf.Lerp(from, to, t); }

	protected static T Begin<T>(GameObject go, float duration, float to) where T : FloatTween, new()
	{
		T tween = Begin<T>(go, duration);
		tween.from = tween.value;
		tween.to = to;
		return tween;
	}
}

public class TweenAlpha : FloatTween
{
	/// <summary>
	/// Only a UIPanel's alpha is read and written here, so on an object without one the access
	/// throws; NGUI's TweenAlpha also fades a widget.
	/// </summary>
	protected override float value { get { return GetComponent<UIPanel>().alpha; } set { GetComponent<UIPanel>().alpha = value; } }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, alpha); }
}

public class TweenFOV : FloatTween
{
	protected override float value { get { return camera.fov; } set { camera.fov = value; } }
	public static TweenFOV Begin(GameObject go, float duration, float fov) { return Begin<TweenFOV>(go, duration, fov); }
}

public class TweenVolume : FloatTween
{
	protected override float value { get { return audio.volume; } set { audio.volume = value; } }
	public static TweenVolume Begin(GameObject go, float duration, float volume) { return Begin<TweenVolume>(go, duration, volume); }
}

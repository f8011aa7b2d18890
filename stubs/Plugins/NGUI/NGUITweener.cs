// Stand-in for NGUI (UI kit; UITweener renamed NGUITweener) and its TweenPosition: a tween runs over the
// engine's virtual time in Update, from 0 to 1 across duration seconds, and disables itself when done.
using UnityEngine;

public class NGUITweener : MonoBehaviour
{
	public enum Method { Linear }

	public Method method = Method.Linear;
	public float duration = 1f;
	float mFactor;

	void Update()
	{
		mFactor += (duration > 0f) ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f);
			enabled = false;
		}
		else Sample(mFactor);
	}

	public void Sample(float factor) { OnUpdate(Mathf.Clamp01(factor)); }

	protected virtual void OnUpdate(float factor) { }

	// Gets or adds the tween on go and restarts it.
	static public T Begin<T>(GameObject go, float duration) where T : NGUITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : NGUITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }

	// Moves go's local position from where it is to pos in duration seconds.
	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = NGUITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

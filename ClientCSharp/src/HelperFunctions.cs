using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers for agents' models. A model can carry several tints at once (freeze, poison,
/// zombie ...), each under its own key; the newest active one colours every material of the model,
/// and the original colours come back when no tint is left.
/// </summary>
public static class HelperFunctions
{
	/// <summary>
	/// Tints the model under key, starting after delay seconds and lasting duration seconds (a huge
	/// duration lasts until SetColorBack). Setting a key again replaces its tint.
	/// </summary>
	public static void SetColor(Transform model, Color color, string key, int delay, int duration)
	{
		if (model == null)
		{
			return;
		}
		ModelTint tint = model.GetComponent<ModelTint>();
		if (tint == null)
		{
			tint = model.gameObject.AddComponent<ModelTint>();
		}
		tint.Add(key, color, delay, duration);
	}

	/// <summary>
	/// Removes the tint set under key.
	/// </summary>
	public static void SetColorBack(Transform model, string key)
	{
		if (model == null)
		{
			return;
		}
		ModelTint tint = model.GetComponent<ModelTint>();
		if (tint != null)
		{
			tint.Remove(key);
		}
	}

	private class ModelTint : MonoBehaviour
	{
		private class Layer
		{
			public string key;
			public Color color;
			public float start;
			public float end;
		}

		private List<Layer> m_Layers = new List<Layer>();
		private Dictionary<Material, Color> m_Original = new Dictionary<Material, Color>();
		private Layer m_Shown;

		public void Add(string key, Color color, int delay, int duration)
		{
			m_Layers.RemoveAll(l => l.key == key);
			Layer layer = new Layer();
			layer.key = key;
			layer.color = color;
			layer.start = Time.time + delay;
			layer.end = layer.start + duration;
			m_Layers.Add(layer);
			Refresh(true);
		}

		public void Remove(string key)
		{
			if (m_Layers.RemoveAll(l => l.key == key) > 0)
			{
				Refresh(true);
			}
		}

		void Update()
		{
			m_Layers.RemoveAll(l => Time.time >= l.end);
			Refresh(false);
		}

		private void Refresh(bool force)
		{
			Layer top = null;
			float now = Time.time;
			for (int i = m_Layers.Count - 1; i >= 0; i--)
			{
				if (m_Layers[i].start <= now && now < m_Layers[i].end)
				{
					top = m_Layers[i];
					break;
				}
			}
			if (top == m_Shown && !force)
			{
				return;
			}
			m_Shown = top;
			foreach (Renderer rd in GetComponentsInChildren<Renderer>())
			{
				foreach (Material mat in rd.materials)
				{
					if (!m_Original.ContainsKey(mat))
					{
						m_Original[mat] = mat.color;
					}
					mat.color = top != null ? top.color : m_Original[mat];
				}
			}
		}
	}
}

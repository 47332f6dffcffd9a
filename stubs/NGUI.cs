// Stand-in for NGUI, the UI kit: the widgets, button, input, grid, table, scroll view, tweens,
// NGUITools, UICamera's current touch and Localization, with only the members the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Math.Clamp(value, 0f, 1f); } }
	public int depth;
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;

	// Atlas sizes are not modelled, so the widget keeps its size.
	public void MakePixelPerfect() { }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get { return enabled; } set { enabled = value; } }
	public string normalSprite;
	public Sprite normalSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;
	public GameObject tweenTarget;
}

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose value changed last.</summary>
	public static UIInput current;
	public UILabel label;
	public string defaultText;
	/// <summary>The message sent to this object when the value changes (NGUI's onChange list).</summary>
	public string onChange;
	string mValue = "";

	public string value {
		get { return mValue; }
		set {
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			current = this;
			if (label != null) label.text = value;
			if (!string.IsNullOrEmpty(onChange)) SendMessage(onChange);
		}
	}
}

/// <summary>Lays the active children out in rows of maxPerLine (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf)) {
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, 0f);
			i++;
		}
	}
}

/// <summary>Lays the active children out one under another, so hidden rows leave no gap.</summary>
public class UITable : MonoBehaviour
{
	public float rowHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf)) {
			child.localPosition = new Vector3(0f, -i * rowHeight, 0f);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	// Scrolling is not modelled: the view always shows its contents from the top.
	public void ResetPosition() { }
}

/// <summary>Runs from its start to its end (forward) or back (reverse) over duration while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.3f;
	float factor;
	int direction = 1;

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int dir)
	{
		direction = dir;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
	}

	void Update()
	{
		factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
		Sample(factor);
		if (factor == (direction > 0 ? 1f : 0f)) enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f)
	{
		Vector3 e = Vector3.Lerp(from, to, f);
		transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

public static class UICamera
{
	public class MouseOrTouch
	{
		/// <summary>The object under the finger.</summary>
		public GameObject current;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

/// <summary>Texts from Resources/Localization.csv (header KEY,English,Japanese), by language.</summary>
public static class Localization
{
	public static string language = "English";
	static List<string[]> rows;

	public static string Get(string key)
	{
		if (rows == null) {
			TextAsset asset = (TextAsset)Resources.Load("Localization");
			rows = asset.text.Split('\n').Select(l => l.TrimEnd('\r').Split(',')).ToList();
		}
		int col = Array.IndexOf(rows[0], language);
		string[] row = rows.FirstOrDefault(r => r[0] == key);
		return row != null && col > 0 && col < row.Length ? row[col] : key;
	}
}

// Small working stand-in for the NGUI toolkit's widgets, buttons and input, written from the calls
// that the exhibit's scripts make. Nothing is drawn; the state is kept for the scripts and the host.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget { public string text = ""; }

public class UITexture : UIWidget { public Texture mainTexture; }

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public string spriteName;
	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIPanel : MonoBehaviour { public float alpha = 1; }

/// <summary>A disabled button's collider is off, so it takes no click.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider c = collider; return c && c.enabled; }
		set { Collider c = collider; if (c) c.enabled = value; }
	}
}

/// <summary>A click on this object sends functionName to target (this object when none is set).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Text input; the host's submit sets text and raises onSubmit.</summary>
public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);
	public string text = "";
	public bool selected;
	public OnSubmit onSubmit;

	public void Submit(string value)
	{
		text = value;
		if (onSubmit != null) onSubmit(value);
	}
}

public static class NGUITools
{
	/// <summary>The object's path from the root, e.g. "Calculator/Column3/Key3_5".</summary>
	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}
}

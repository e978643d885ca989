// Stand-in for the NGUI UI package's widgets: anchored rectangles with a colour, the UI root, and labels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public struct AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint bottomAnchor, topAnchor;
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UITexture : UIWidget
{
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class LocalizedUILabel : UIWidget
{
	public int fontSize = 16;
}

// Stand-in for the game engine's UI components (UnityEngine.UI); names the engine's other namespaces that scripts import.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public void SetAllDirty() { }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1f;
		float current;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class AspectRatioFitter : Behaviour { public float aspectRatio = 1f; }
}

namespace UnityEngine.Networking { internal class Empty { } }
namespace UnityEngine.Serialization { internal class Empty { } }

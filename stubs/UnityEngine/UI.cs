// Stand-in for the Unity engine (not Unity's code): the UI components as plain state.
namespace UnityEngine.UI {
	public class Text : Component { public string text; }
	public class Toggle : Component { public bool isOn; }
	public class Button : Component { public bool interactable = true; }
	public class Image : Component { public Sprite sprite; }
	public class ScrollRect : Component { public float horizontalNormalizedPosition; }
}

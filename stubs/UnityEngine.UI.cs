// Stand-in for the Unity engine's UI, not the engine itself: the widget values that the scripts set.
// It leaves out rendering, layout, UI events, animation playback and the editor.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Button : MonoBehaviour { }
}

// Named in a using line only.
namespace UnityEngine.EventSystems { }

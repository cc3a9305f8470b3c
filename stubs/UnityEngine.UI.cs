// Stand-in for the engine's UnityEngine.UI: a text and an image that hold what they show.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

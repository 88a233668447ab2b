// A stand-in for the Unity engine, which is not rebuilt: the UI text and image.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Material material = new Material();
	}
}

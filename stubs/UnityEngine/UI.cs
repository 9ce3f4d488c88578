// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.EventSystems): canvas scaler, text,
// image, and the layout interfaces that the Host calls once a frame.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public float referencePixelsPerUnit = 100f;
	}

	public class Graphic : UIBehaviour
	{
		[SerializeField]
		Color _color = Color.white;

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		string _text = string.Empty;
		public int fontSize = 40;

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public interface ILayoutSelfController : ILayoutController
	{
	}

	public static class LayoutUtility
	{
		/// <summary>
		/// The width of the object's text: half its font size for each character.
		/// </summary>
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text text = rect.GetComponent<Text>();
			return text == null ? 0f : text.text.Length * text.fontSize * 0.5f;
		}
	}
}

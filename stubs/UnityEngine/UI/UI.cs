// Stand-in for Unity's uGUI (namespace UnityEngine.UI): Graphic with its mesh building hook,
// VertexHelper, Image, Text, InputField, ScrollRect and Scrollbar. Nothing is drawn; what the
// callers set is kept.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// The vertices a Graphic hands to the canvas.
	public class VertexHelper
	{
		internal readonly List<Vector3> vertices = new List<Vector3>();

		public void Clear() => vertices.Clear();
	}

	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Transform rectTransform => transform;

		/// Fills the mesh of the graphic: a quad over its rect (a unit rect here, as there is no layout).
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			vh.vertices.AddRange(new[] { new Vector3(-0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f), new Vector3(0.5f, -0.5f) });
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public class InputField : MonoBehaviour
	{
		public enum CharacterValidation { None, Integer }

		/// The content type set in the inspector: an Integer field keeps only digits and a leading minus of what it is given.
		public CharacterValidation characterValidation;
		string m_Text = "";

		public string text
		{
			get => m_Text;
			set
			{
				m_Text = "";
				foreach (char c in value ?? "")
					if (characterValidation == CharacterValidation.None || (c >= '0' && c <= '9') || (c == '-' && m_Text.Length == 0)) m_Text += c;
			}
		}
	}

	/// Nothing drags or flings the content here, so there is no movement to stop.
	public class ScrollRect : MonoBehaviour
	{
		public float decelerationRate { get; set; } = 0.135f;

		public void StopMovement() { }
	}

	public class Scrollbar : MonoBehaviour { }
}

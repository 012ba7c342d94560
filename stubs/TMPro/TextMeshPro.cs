// Stand-in for TextMesh Pro's text components (TextMeshPro in the world, TextMeshProUGUI on a
// canvas): the text, its colour, size and font material are kept; preferredWidth is measured from
// the text as shown (half an em per character, a full em for full-width characters, widest line;
// rich-text tags take no room).
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float fontSize { get; set; } = 36f;
		public Material fontMaterial { get; set; } = new Material();

		public float preferredWidth
		{
			get
			{
				float width = 0;
				foreach (string line in TextMesh.StripRichText(text).Split('\n'))
				{
					float w = 0;
					foreach (char ch in line) w += fontSize * (ch >= 0x1100 && !(ch >= 0xFF61 && ch <= 0xFFDC) ? 1f : 0.5f);
					width = Mathf.Max(width, w);
				}
				return width;
			}
		}
	}

	public class TextMeshPro : TMP_Text { }

	public class TextMeshProUGUI : TMP_Text { }
}

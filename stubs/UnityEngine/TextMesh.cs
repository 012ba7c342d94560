// Stand-in for UnityEngine.TextMesh with its Font, CharacterInfo and TextAnchor. The stand-in's
// font is fixed-width (full-width characters take two cells). A TextMesh is shown by a MeshRenderer
// on its object in Unity; here the TextMesh is that renderer itself, so GetComponent<Renderer>()
// finds it and its bounds follow the text, its size and anchor.
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct CharacterInfo
	{
		public int width;
	}

	public class Font : Object
	{
		internal const int CELL = 10;

		/// Every character has a glyph here: one cell wide, two for full-width characters.
		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			info = new CharacterInfo { width = ch >= 0x1100 && !(ch >= 0xFF61 && ch <= 0xFFDC) ? CELL * 2 : CELL };
			return true;
		}
	}

	public class TextMesh : Renderer
	{
		Font m_font;

		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; }
		public float characterSize { get; set; } = 1f;
		public Font font { get => m_font ?? (m_font = new Font { name = "Arial" }); set => m_font = value; }

		/// Width of the widest line and the height of the lines, in glyph units x characterSize x 0.1,
		/// placed around the object's origin by the anchor.
		internal override Bounds LocalBounds()
		{
			string[] lines = StripRichText(text).Split('\n');
			float w = 0;
			foreach (string line in lines)
			{
				float lw = 0;
				foreach (char ch in line)
					if (font.GetCharacterInfo(ch, out CharacterInfo info)) lw += info.width;
				w = Mathf.Max(w, lw);
			}
			float unit = characterSize * 0.1f;
			w *= unit;
			float h = lines.Length * Font.CELL * 2 * unit;
			int column = (int)anchor % 3, row = (int)anchor / 3;
			return new Bounds(new Vector3((0.5f - column * 0.5f) * w, (row * 0.5f - 0.5f) * h, 0), new Vector3(w, h, 0));
		}

		/// The text as shown: rich-text tags (<color=…>, </b>…) take no room.
		internal static string StripRichText(string s) => Regex.Replace(s ?? "", "</?[a-z]+(=[^>]*)?>", "");
	}
}

// Stand-in for the TextMeshPro text plug-in: only what the game calls, written from its callers. State only.
using UnityEngine;

namespace TMPro {

	public class TextMeshProFont : Object {
	}

	public struct VertexGradient {
		public Color topLeft, topRight, bottomLeft, bottomRight;
	}

	public struct TMP_LineInfo {
		public float lineLength;
	}

	public class TMP_TextInfo {
		public TMP_LineInfo[] lineInfo;
	}

	public class TextMeshPro : MonoBehaviour, ITextComponent {
		public float fontSize = 36;

		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public TextMeshProFont font { get; set; }
		public Material fontMaterial { get; set; }
		public VertexGradient colorGradient { get; set; }
		public Color32 outlineColor { get; set; }

		/// <summary>No glyphs are measured: a line is fontSize * 0.5 wide per character.</summary>
		public TMP_TextInfo GetTextInfo(string text) {
			var lines = (text ?? "").Split('\n');
			var info = new TMP_TextInfo { lineInfo = new TMP_LineInfo[lines.Length] };
			for (int i = 0; i < lines.Length; i++) info.lineInfo[i].lineLength = lines[i].Length * fontSize * 0.5f;
			return info;
		}
	}
}

// Stand-in for TextMesh Pro (TMPro): a UI text component that keeps its text.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public string text { get; set; }
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}

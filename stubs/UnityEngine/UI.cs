// Stand-in for Unity's uGUI text components, which a few debug screens use: they hold their text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}

	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = "";
	}
}

// Stand-in for Unity's UI: Text and Image hold what the screen would show; SceneManagement is only named by src/.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Image : Behaviour {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float fillAmount = 1f;
	}
}

namespace UnityEngine.SceneManagement {
}

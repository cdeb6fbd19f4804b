// Stand-in for Unity's UI (UnityEngine.UI): the text and the image fill that the scripts set.
using System;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Math.Clamp (value, 0f, 1f); } }
	}
}

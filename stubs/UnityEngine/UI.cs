// A plain stand-in for the Unity engine's UI: the text and slider members the scripts in src/ call.
using System;

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Slider : MonoBehaviour {
		public float maxValue = 1;
		private float current;

		/// <summary>Held within 0..maxValue.</summary>
		public float value {
			get { return current; }
			set { current = Math.Clamp (value, 0, maxValue); }
		}
	}
}

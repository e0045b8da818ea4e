// Stand-in for Unity 4.6's UI (UnityEngine.UI): the widgets hold their values, nothing is drawn;
// the renderer's listing (Engine.Screen) shows them.
using System;
using System.Globalization;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";

		internal override string Show() {
			return "\"" + text + "\"";
		}
	}

	public class Image : Behaviour {
		float fill = 1;

		/// <summary>Kept within 0..1.</summary>
		public float fillAmount {
			get { return fill; }
			set { fill = Math.Max(0, Math.Min(1, value)); }
		}

		internal override string Show() {
			return "fill " + fill.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	public class Slider : Behaviour {
		public float value;

		internal override string Show() {
			return "value " + value.ToString("0.0", CultureInfo.InvariantCulture);
		}
	}

	public class Toggle : Behaviour {
		public bool isOn;

		internal override string Show() {
			return isOn ? "on" : "off";
		}
	}

	public class Button : Behaviour {
		public bool interactable = true;

		internal override string Show() {
			return interactable ? "enabled" : "disabled";
		}
	}
}

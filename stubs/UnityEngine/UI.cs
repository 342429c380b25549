// Stand-in for Unity's uGUI: Graphic, Text, Image, Selectable, Button, Toggle, InputField, ScrollRect (values held only).
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class InputField : Selectable
	{
		string value = "";
		int limit;

		// The Text that shows what is typed.
		public Text textComponent;

		// Setting text keeps at most characterLimit characters when the limit is above 0.
		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; Trim(); }
		}

		public int characterLimit { get { return limit; } set { limit = value; Trim(); } }

		void Trim()
		{
			if (limit > 0 && value.Length > limit) value = value.Substring(0, limit);
			if (textComponent != null) textComponent.text = value;
		}
	}

	public class ScrollRect : Behaviour
	{
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
	}
}

// Stand-in for Unity's uGUI (UnityEngine.UI) and TextMeshPro (TMPro), so the game's scripts build
// and run without them. The widgets keep the values the scripts and the host set. Left out: layout,
// drawing, events and every member the scripts do not call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = Color.white;
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Button : Component { }
}

namespace TMPro
{
	public class TMP_Text : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TMP_InputField : Component
	{
		public string text = "";
	}

	public class TMP_Dropdown : Component
	{
		public class OptionData
		{
			public string text;
		}

		public List<OptionData> options = new List<OptionData>();
		public int value;

		public void ClearOptions() => options.Clear();
		public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData { text = o }));
	}
}

namespace Sirenix.OdinInspector
{
	// Stand-in for Odin Inspector's attributes: plain attributes with no inspector behind them.
	public class ValueDropdownAttribute : System.Attribute
	{
		public ValueDropdownAttribute(string valuesGetter) { }
	}

	public class ShowIfAttribute : System.Attribute
	{
		public ShowIfAttribute(string condition) { }
	}

	public class HideIfAttribute : System.Attribute
	{
		public HideIfAttribute(string condition) { }
	}
}

// Stand-in of Unity's UI and events (part of the Unity engine stand-in): Text, InputField and
// Button, whose onClick is a UnityEvent of UnityActions.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}

		internal UnityEvent Copy()
		{
			return new UnityEvent { listeners = new List<UnityAction>(listeners) };
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();

		/// <summary>A copied button has its own listeners.</summary>
		internal override Component Copy()
		{
			Button copy = (Button)base.Copy();
			copy.onClick = onClick.Copy();
			return copy;
		}
	}
}

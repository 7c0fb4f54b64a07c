// Stand-in for Unity's UI, event and scene-management modules (not Unity's code), with only the
// members the game's scripts call.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = string.Empty; }
	public class Image : Behaviour { public Color color = Color.white; }

	public struct Navigation
	{
		public enum Mode { None, Automatic = 3 }
		public Mode mode;
	}

	public class Selectable : Behaviour
	{
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action calls;
		public void AddListener(Action call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject { get; private set; }
		void Awake() { current = this; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

// The scripts name this namespace but call nothing in it.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

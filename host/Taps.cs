using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A tap as a user gives it, for the host and the tests: a handler that a live button's click calls is reached only
/// through such a button that is shown and interactable, and the click runs all its listeners; a handler that no
/// button calls is called as the button gives it. Each returns null when the tap is taken, else why it is refused.
/// </summary>
public static class Taps
{
	/// <summary>The public handler of that name with that many int, bool or string arguments; null when there is none.</summary>
	public static MethodInfo Handler(Type type, string name, int arguments)
	{
		return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == name && m.ReturnType == typeof(void)
			&& m.GetParameters().Length == arguments
			&& m.GetParameters().All(p => p.ParameterType == typeof(int) || p.ParameterType == typeof(bool) || p.ParameterType == typeof(string)));
	}

	public static string Tap(Component c, string handler, params object[] args)
	{
		return Tap(c, Handler(c.GetType(), handler, args.Length), args);
	}

	public static string Tap(Component c, MethodInfo handler, object[] args)
	{
		Button[] buttons = Buttons()
			.Where(b => StandIn.Listeners(b.onClick).Any(d => d.Target == (object)c && d.Method.MethodHandle == handler.MethodHandle)).ToArray();
		if (buttons.Length == 0) {
			handler.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return null;
		}
		return Click(buttons.FirstOrDefault(Ready) ?? buttons[0]);
	}

	/// <summary>Clicks the button: all its listeners run, when it is shown and interactable.</summary>
	public static string Click(Button button)
	{
		if (!Ready(button)) { return "its button " + button.name + " is hidden or not interactable"; }
		button.onClick.Invoke();
		return null;
	}

	static bool Ready(Button button) { return button.gameObject.activeInHierarchy && button.enabled && button.interactable; }

	/// <summary>The buttons of the loaded scenes, hidden ones too.</summary>
	static IEnumerable<Button> Buttons()
	{
		return Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
			.SelectMany(r => r.GetComponentsInChildren<Button>(true));
	}
}

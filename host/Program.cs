// The start: does the engine's part. Sets the stand-in's settings, registers the scene table, loads SplashScene
// and runs the player loop. Steps: N (frames) | Type.Method (a tap on the button calling that public method of the
// live Type) | Type.field=text (types into the InputField in that serialized field). No steps: up to tap-to-start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

string repo = AppContext.BaseDirectory;
while (!File.Exists(Path.Combine(repo, "Pribetor.sln"))) { repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar)); }
string data = Path.Combine(Path.GetTempPath(), "pribetor-host");
StandIn.PersistentDataPath = Path.Combine(data, "persistent");
StandIn.TemporaryCachePath = Path.Combine(data, "cache");
string cdn = new Uri(Path.Combine(repo, "stubs", "cdn") + "/").AbsoluteUri;
StandIn.MapUrl("https://cdn.example/", cdn);
StandIn.MapUrl("https://patch-cdn.example/", cdn);
SceneTable.Register();

var changes = new List<string>();
StandIn.SceneLoaded += (name, mode) => changes.Add(name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
SceneManager.LoadScene("SplashScene");

if (args.Length == 0) {
	const int limit = 20000;
	bool shown = StandIn.StepUntil(TapToStart, limit);
	Print(shown ? "tap-to-start shown at frame " + Time.frameCount : "tap-to-start not shown within " + limit + " frames");
}
foreach (string step in args) {
	int frames;
	if (int.TryParse(step, out frames)) {
		StandIn.Step(frames);
	} else if (step.Contains('=')) {
		string[] target = step.Substring(0, step.IndexOf('=')).Split('.');
		Component c = Live(target[0]);
		((InputField)Field(c.GetType(), target[1]).GetValue(c)).text = step.Substring(step.IndexOf('=') + 1);
	} else {
		string[] target = step.Split('.');
		Component c = Live(target[0]);
		try {
			c.GetType().GetMethod(target[1], BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(c, null);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine("[tap] " + e.InnerException);
		}
	}
	Print(step + " (frame " + Time.frameCount + ")");
}
return 0;

bool TapToStart()
{
	var title = (UITitleScene)UnityEngine.Object.FindObjectOfType(typeof(UITitleScene));
	return GlobalInitializer.IsInited && title != null && ((GameObject)Field(typeof(UITitleScene), "tapStartObj").GetValue(title)).activeSelf;
}

Component Live(string typeName)
{
	Type type = typeof(SplashScene).Assembly.GetType(typeName) ?? typeof(SplashScene).Assembly.GetTypes().First(t => t.Name == typeName);
	var c = (Component)UnityEngine.Object.FindObjectOfType(type);
	if (c == null) { throw new InvalidOperationException("no live " + typeName); }
	return c;
}

FieldInfo Field(Type type, string name)
{
	for (; type != null; type = type.BaseType) {
		FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null) { return f; }
	}
	throw new MissingFieldException(name);
}

void Print(string title)
{
	Console.WriteLine("== " + title);
	foreach (string s in changes) { Console.WriteLine("scene loaded: " + s); }
	changes.Clear();
	for (int i = 0; i < SceneManager.sceneCount; i++) {
		Scene scene = SceneManager.GetSceneAt(i);
		foreach (GameObject root in scene.GetRootGameObjects()) {
			foreach (Text t in root.GetComponentsInChildren<Text>()) {
				if (t.text != "") { Console.WriteLine("[" + scene.name + "] " + t.name + ": " + t.text); }
			}
		}
	}
}

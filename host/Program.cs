// The start: does the engine's part. Sets the stand-in's settings, registers the scene table, loads SplashScene (or
// the developer screen named first; for TestServer, it starts the game-server stand-in) and runs the player loop.
// --offline starts without a network; --seed N starts the engine's random numbers from N, so a run repeats (the
// blocks too). Steps: N (frames) |
// Type.Method or Type.Method(arg,...) (a tap on that public handler of the live Type, with the int, bool or string
// the button gives, through a shown, interactable button where a button calls it; Type[N] is the Nth live one) |
// Type[N].field (clicks the button in that field) | Type.field=text (types into the InputField in that serialized
// field; for a page selector, swipes it to that page) |
// touch:x,y;x,y;... (a finger down at the first point, moved through the others, lifted; a frame each) | key:Name (a
// key pressed for a frame and released the next). No steps: up to tap-to-start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cloud = Pribetor.CloudOnce.Cloud;

string data = Path.Combine(Path.GetTempPath(), "pribetor-host");
StandIn.PersistentDataPath = Path.Combine(data, "persistent");
StandIn.TemporaryCachePath = Path.Combine(data, "cache");
Servers.Map();
SceneTable.Register();

var steps = args.ToList();
if (steps.Remove("--offline")) { StandIn.Reachability = NetworkReachability.NotReachable; }
int seedAt = steps.IndexOf("--seed");
if (seedAt >= 0) {
	UnityEngine.Random.InitState(int.Parse(steps[seedAt + 1]));
	steps.RemoveRange(seedAt, 2);
}
// The developer screens a first argument may load; any other name is a step.
string[] screens = { "BgmTest", "SkinTest01", "CpkTest", "AssetBundleTest", "TestNewAssetBundle", "SceneManagerTest1",
	"SceneManagerTest2", "TestEP", "TestMetaps", "TestOutGameScene", "CloudOneceTest", "TestServer", "TestSingleSkinMode" };
string first = steps.Count > 0 && screens.Contains(steps[0]) ? steps[0] : null;
if (first != null) { steps.RemoveAt(0); }
GameServerStandIn server = null;
if (first == "TestServer") {
	server = new GameServerStandIn();
	server.Start();
	SceneTable.GameServerUrl = server.Url;
	// Its answers take real time: frames keep it too.
	StandIn.Frame += () => System.Threading.Thread.Sleep((int)(StandIn.FrameTime * 1000));
}

var changes = new List<string>();
int unlocked = 0;
var scores = new Dictionary<string, long>();
StandIn.SceneLoaded += (name, mode) => changes.Add(name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
SceneManager.LoadScene(first ?? "SplashScene");

if (steps.Count == 0 && first == null) {
	const int limit = 20000;
	bool shown = StandIn.StepUntil(TapToStart, limit);
	Print(shown ? "tap-to-start shown at frame " + Time.frameCount : "tap-to-start not shown within " + limit + " frames");
}
foreach (string step in steps) {
	int frames;
	if (int.TryParse(step, out frames)) {
		StandIn.Step(frames);
	} else if (step.StartsWith("touch:")) {
		Vector2[] path = step.Substring(6).Split(';').Select(p => p.Split(','))
			.Select(p => new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture))).ToArray();
		StandIn.Touch(path);
	} else if (step.StartsWith("key:")) {
		KeyCode key;
		if (!Enum.TryParse(step.Substring(4), out key)) { return Refuse(step, "no such key"); }
		StandIn.PressKey(key);
	} else if (step.Contains('=')) {
		string[] target = step.Substring(0, step.IndexOf('=')).Split('.');
		Component c = target.Length == 2 ? Live(target[0]) : null;
		FieldInfo field = c == null ? null : SceneTable.Field(c.GetType(), target[1]);
		string value = step.Substring(step.IndexOf('=') + 1);
		int page;
		if (field != null && field.FieldType == typeof(InputField)) {
			((InputField)field.GetValue(c)).text = value;
		} else if (field != null && field.FieldType == typeof(Mobcast.Coffee.UI.ScrollSnap) && int.TryParse(value, out page)) {
			((Mobcast.Coffee.UI.ScrollSnap)field.GetValue(c)).snapIndex = page;
		} else {
			return Refuse(step, c == null ? "no live " + target[0] : "no input field or page selector " + target[1]);
		}
	} else {
		int open = step.IndexOf('(');
		string[] target = (open < 0 ? step : step.Substring(0, open)).Split('.');
		object[] values = open < 0 ? new object[0] : step.Substring(open + 1).TrimEnd(')').Split(',', StringSplitOptions.RemoveEmptyEntries);
		Component c = target.Length == 2 ? Live(target[0]) : null;
		// The billing manager's handlers are the store's, not a button's: no tap reaches them.
		if (c == null || c is PurchaseManager) { return Refuse(step, "no live screen, popup or button handler " + target[0]); }
		MethodInfo handler = Taps.Handler(c.GetType(), target[1], values.Length);
		FieldInfo field = handler == null && open < 0 ? SceneTable.Field(c.GetType(), target[1]) : null;
		object held = field == null ? null : field.GetValue(c);
		Button button = held is GameObject ? ((GameObject)held).GetComponent<Button>() : held is Component ? ((Component)held).GetComponent<Button>() : null;
		if (handler == null && button == null) {
			return Refuse(step, "no handler " + target[1] + " with " + values.Length + " int, bool or string arguments, nor a button in that field");
		}
		string refused;
		try {
			values = handler == null ? values : handler.GetParameters()
				.Select((p, i) => Convert.ChangeType(((string)values[i]).Trim(), p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		} catch (FormatException) {
			return Refuse(step, "arguments not of the handler's types");
		}
		try {
			refused = handler == null ? Taps.Click(button) : Taps.Tap(c, handler, values);
		} catch (Exception e) {
			Console.Error.WriteLine("[tap] " + e);
			refused = null;
		}
		if (refused != null) { return Refuse(step, refused); }
	}
	Print(step + " (frame " + Time.frameCount + ")");
}
return 0;

int Refuse(string step, string why)
{
	Console.WriteLine("== " + step + ": refused (" + why + ")");
	return 1;
}

char Cell(Block block)
{
	if (block == null) { return '.'; }
	if (block.blockStatus == Block.Status.Selected) { return '#'; }
	char c = block.blockType == Block.Type.NormalA ? 'A' : 'B';
	return block.blockStatus == Block.Status.Normal ? c : char.ToLower(c);
}

bool TapToStart()
{
	var title = (UITitleScene)UnityEngine.Object.FindObjectOfType(typeof(UITitleScene));
	return GlobalInitializer.IsInited && title != null && ((GameObject)SceneTable.Field(typeof(UITitleScene), "tapStartObj").GetValue(title)).activeSelf;
}

// Type, or Type[N]: the Nth live component of that type, from 0, in the order the host prints them.
Component Live(string target)
{
	int index = 0;
	int open = target.IndexOf('[');
	if (open >= 0 && !int.TryParse(target.Substring(open + 1).TrimEnd(']'), out index)) { return null; }
	string typeName = open < 0 ? target : target.Substring(0, open);
	Type type = typeof(SplashScene).Assembly.GetType(typeName) ?? typeof(SplashScene).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
	return type == null ? null : UnityEngine.Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType).ElementAtOrDefault(index);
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
			foreach (InputField input in root.GetComponentsInChildren<InputField>().Where(input => input.text != "")) {
				Console.WriteLine("[" + scene.name + "] " + input.name + ": input " + input.text);
			}
			foreach (Image image in root.GetComponentsInChildren<Image>()
				.Where(image => image.enabled && image.sprite != null && image.GetComponentInParent<Block>() == null)) {
				Console.WriteLine("[" + scene.name + "] " + image.name + ": image " + image.sprite.name);
			}
			foreach (RawImage picture in root.GetComponentsInChildren<RawImage>().Where(picture => picture.texture != null)) {
				Console.WriteLine("[" + scene.name + "] " + picture.name + ": picture");
			}
			foreach (Mobcast.Coffee.UI.CompositeToggle t in root.GetComponentsInChildren<Mobcast.Coffee.UI.CompositeToggle>()) {
				Console.WriteLine("[" + scene.name + "] " + t.name + ": state " + t.indexValue);
			}
			// The in-game windows show by their scale.
			foreach (GameObject w in root.GetComponentsInChildren<MonoBehaviour>()
				.Where(w => w.GetType().Name.EndsWith("Window") && w.transform.localScale != Vector3.zero).Select(w => w.gameObject).Distinct()) {
				Console.WriteLine("[" + scene.name + "] " + w.name + ": shown");
			}
			foreach (UniWebView view in root.GetComponentsInChildren<UniWebView>()) { Console.WriteLine("[web view] " + view.url); }
		}
	}
	// The labels the developer screens' OnGUI drew in the last frame.
	foreach (string label in StandIn.GuiLabels.Where(l => l != "")) { Console.WriteLine("[gui] " + label); }
	if (PopupMenuLoader.Instance != null) {
		var popups = (IEnumerable<GameObject>)SceneTable.Field(typeof(PopupMenuLoader), "popupMenuStack").GetValue(PopupMenuLoader.Instance);
		foreach (GameObject popup in popups.Reverse()) { Console.WriteLine("[popup] " + popup.name); }
	}
	// The play field, its rows from the top (the two hidden rows first): A and B are the blocks' colours, lower case while
	// they move or fall, # in a square the time line will clear; the blocks' own images are not listed.
	var player = (PlayerBlock)UnityEngine.Object.FindObjectOfType(typeof(PlayerBlock));
	var field = player == null ? null : (LoadedBlock)SceneTable.Field(typeof(PlayerBlock), "loadedBlock").GetValue(player);
	if (field != null) {
		Console.WriteLine("[field] " + string.Join("/", Enumerable.Range(0, field.Height).Reverse()
			.Select(y => string.Concat(Enumerable.Range(0, field.Width).Select(x => Cell(field[x, y]))))));
	}
	// What reached the cloud stand-in since the last step: achievements unlocked and leaderboards' best scores.
	foreach (string id in Cloud.Achievements.Unlocked.Skip(unlocked)) { Console.WriteLine("[cloud] achievement " + id + " unlocked"); }
	foreach (var score in Cloud.Leaderboards.Scores.Where(s => !scores.ContainsKey(s.Key) || scores[s.Key] != s.Value)) {
		Console.WriteLine("[cloud] leaderboard " + score.Key + ": " + score.Value);
	}
	unlocked = Cloud.Achievements.Unlocked.Count;
	scores = Cloud.Leaderboards.Scores.ToDictionary(s => s.Key, s => s.Value);
	if (StandIn.LastOpenedUrl != null) { Console.WriteLine("[browser] " + StandIn.LastOpenedUrl); }
	StandIn.LastOpenedUrl = null;
	if (server != null) {
		lock (server.Forms) { Console.WriteLine("[game server] requests answered: " + string.Join(", ", server.Forms.Select(f => "id " + f["id"]))); }
	}
}

/*
 * Keeps at most one intro prefab under the canvas. StartIntro creates it in Download mode unless
 * one exists, SetActiveTaps lets it be dismissed, and EndIntro destroys it. Each call is ignored
 * when the intro is not in the state it expects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class IntroDownload : SingletonMonoBehaviour<IntroDownload> {

    [SerializeField] GameObject introPrefab;
    [SerializeField] GameObject canvas;

    GameObject introGo;

	public static void StartIntro() {
		if (Instance.introGo != null) { return; }
		Instance.introGo = PrefabTools.LoadPrefab(Instance.introPrefab, Instance.canvas);
		Instance.introGo.GetComponent<IntroPrefab>().Mode = IntroPrefab.eMode.Download;
	}

	public static void EndIntro() {
		if (Instance.introGo == null) { return; }
		GameObject.Destroy(Instance.introGo);
		Instance.introGo = null;
	}

	public static void SetActiveTaps() {
		if (Instance.introGo == null) { return; }
		Instance.introGo.GetComponent<IntroPrefab>().ActiveTaps = true;
	}
}

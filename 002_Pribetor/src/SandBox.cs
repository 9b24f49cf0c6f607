/*
 * Lets a test base score be typed in and keeps it in the static testBaseScore, so it survives
 * scene changes. Both buttons return to the previous scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スコア調整用SandBoxシーン
/// </summary>
public class SandBox : MonoBehaviour
{
    [SerializeField]
    private InputField baseScore;

	public static int testBaseScore;

	void Start()
	{
		baseScore.text = testBaseScore.ToString ();
	}

	public void OnInValue(string score)
	{
		if (score.Length <= 0) {
			return;
		}
		// Non-numeric text makes int.Parse throw; empty text is ignored above.
		testBaseScore = int.Parse (score);
	}

	public void OnApplyButton()
	{
		SceneChanger.ChangeScene(SceneChanger.PrevScene);
    }



	public void OnBackButton()
	{
	    SceneChanger.ChangeScene(SceneChanger.PrevScene);
	}

}

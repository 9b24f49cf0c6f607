/*
 * Switches between the scenes SceneManagerTest1 and SceneManagerTest2, either by replacing the
 * active scene or by adding and unloading the second one additively. Each button handler first
 * checks the active scene's name, so a press in the wrong scene does nothing, and the add and
 * delete handlers swap which buttons are visible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestSM : MonoBehaviour {

	public GameObject SceneManagerTest1Object;
	public GameObject SceneManagerTest2Object;
	public GameObject AddSceneManagerTest2Object;
	public GameObject DelSceneManagerTest2Object;

	void Start()
	{
		// When more than one scene is loaded at the moment this component starts, the Test1 button
		// is hidden.
		if (SceneManager.sceneCount > 1)
		{
			SceneManagerTest1Object.SetActive(false);
		}
	}

	void OnGUI()
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			// The Test1 scene's name is drawn at the top and any other scene's name at y 50, so
			// with both scenes loaded their names appear on separate lines.
			if (scene.name == "SceneManagerTest1")
			{
				GUI.Label(new Rect(0.0f, 0.0f, 200.0f, 50.0f), 
				"SceneName : " + SceneManager.GetSceneAt(i).name);
			}
			else
			{
				GUI.Label(new Rect(0.0f, 50.0f, 200.0f, 50.0f), 
				"SceneName : " + SceneManager.GetSceneAt(i).name);
			}
		}
	}

	public void OnClickSceneManagerTest1()
	{
		Scene scene = SceneManager.GetActiveScene();
		if (scene.name == "SceneManagerTest2")
		{
        	SceneManager.LoadSceneAsync("SceneManagerTest1");
		}
	}

	public void OnClickSceneManagerTest2()
	{
		Scene scene = SceneManager.GetActiveScene();
		if (scene.name == "SceneManagerTest1")
		{
        	SceneManager.LoadSceneAsync("SceneManagerTest2");
        }
	}

	public void OnClickAddSceneManagerTest2()
	{
		Scene scene = SceneManager.GetActiveScene();
		if (scene.name == "SceneManagerTest1")
		{
			SceneManagerTest2Object.SetActive(false);
			AddSceneManagerTest2Object.SetActive(false);
			DelSceneManagerTest2Object.SetActive(true);
			// Additive mode loads Test2 beside Test1, and Test1 stays the active scene, so the
			// delete handler's check still passes.
			SceneManager.LoadSceneAsync("SceneManagerTest2", LoadSceneMode.Additive);
		}
	}

	public void OnClickDeleteSceneManagerTest2()
	{
		Scene scene = SceneManager.GetActiveScene();
		if (scene.name == "SceneManagerTest1")
		{
			SceneManagerTest2Object.SetActive(true);
			AddSceneManagerTest2Object.SetActive(true);
			DelSceneManagerTest2Object.SetActive(false);
			// The button states set above restore the layout that existed before the add.
			SceneManager.UnloadScene("SceneManagerTest2");
		}
	}

	public void OnClickHome()
	{
        SceneManager.LoadSceneAsync("InputName");
	}
}

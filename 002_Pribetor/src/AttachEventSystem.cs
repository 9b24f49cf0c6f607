/*
 * On Start, instantiates the EventSystem prefab unless an object named EventSystem already exists.
 */
using UnityEngine;

public class AttachEventSystem : MonoBehaviour
{
	[SerializeField]
	private GameObject eventSystemPrefab;

	void Start ()
	{
		GameObject go = GameObject.Find ("EventSystem");
		if(go != null) {return;}

		GameObject.Instantiate(eventSystemPrefab);
	}
}

using UnityEngine;

/// <summary>
/// One persistent handler for the Escape (back) key; any later copy destroys itself in Awake.
/// </summary>
public class AndroidBackButton : MonoBehaviour
{
	static private bool     isEnable;
	static private System.Action backButtonAction;
	static private System.Action oneShotBackAction;

	void Awake()
	{
		if( AndroidBackButton.isEnable )
		{
			GameObject.Destroy( base.gameObject );

			return;
		}
		
		AndroidBackButton.isEnable = true;

		GameObject.DontDestroyOnLoad( base.gameObject );
	}
	
	void Update()
	{
		if( Input.GetKeyUp(KeyCode.Escape) )
		{
			// A one-shot action takes precedence and is cleared before it runs, which brings the
			// standing action back unless it sets another one-shot action.
			if( oneShotBackAction != null )
			{
				System.Action action = oneShotBackAction;
				oneShotBackAction = null;
				action();
			}
			else if( backButtonAction != null )
			{
				backButtonAction();
			}
		}
	}
	
	/// <summary>
	/// Replaces any earlier action; passing null turns the back key off.
	/// </summary>
	static public void SetBackButtonAction(System.Action action)
	{
		AndroidBackButton.backButtonAction = action;
	}

	static public void SetOneShotBackButtonAction(System.Action action)
	{
		AndroidBackButton.oneShotBackAction = action;
	}

	static public void DeleteOneShotAction()
	{
		oneShotBackAction = null;
	}
}

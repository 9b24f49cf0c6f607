/*
 * Shows the full-screen start, clear and game-over effects under gameUITranform. The start effect
 * comes from the StateEffectSet and hands control to InGame after 3.3 seconds. Clear and game-over
 * come from AssetBundlePackageResouces and turn on touchBlocker.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StateEffectManager : SingletonMonoBehaviour<StateEffectManager>
{
	[SerializeField] Transform gameUITranform;
	[SerializeField] StateEffectSet stateEffectSet;
	[SerializeField] RectTransform touchBlocker;

	public void InstantiateStartEffect()
	{

		GameObject go = Instantiate(stateEffectSet[StateEffectSet.eStateEffectId.Start].effectObject);
		InitalizeEffect(go.GetComponent<RectTransform>());

		AnimationLifeTime life  = go.AddComponent<AnimationLifeTime>();
		life.DestroyObjectByAnimationTime();
		StartCoroutine(GameStart());
	}

        IEnumerator GameStart()
        {
            yield return new WaitForSeconds(3.3f);
            GameStateManager.ChangeGameState(GameStateManager.eState.InGame);
        }

	public void InstantiateGameClearEffect()
	{
		GameObject go = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.GameClear);
		InitalizeEffect(go.GetComponent<RectTransform>());
		touchBlocker.gameObject.SetActive(true);
		// SetAsLastSibling moves the blocker after its siblings, so it draws above them.
		touchBlocker.SetAsLastSibling();
	}

	public void InstantiateGameOverEffect()
	{
		GameObject go = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.GameOver);
		InitalizeEffect(go.GetComponent<RectTransform>());
		touchBlocker.gameObject.SetActive(true);
		touchBlocker.SetAsLastSibling();
	}

        private void InitalizeEffect(RectTransform rectTransform)
        {
                rectTransform.transform.SetParent(this.gameUITranform);
                rectTransform.localPosition = Vector3.zero;
                rectTransform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);
                Canvas canvas = rectTransform.GetComponent<Canvas>();
                // Only effects that carry a Canvas get overrideSorting; the others draw in their
                // parent's order.
                if (canvas)
                        canvas.overrideSorting = true;
        }
}

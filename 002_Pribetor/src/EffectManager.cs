/*
 * Spawns short-lived visual effects through static methods that reach the scene's single Instance
 * for its EffectSet and its two parents. Block effects come from the EffectSet by EffectId and go
 * under blockEffectParent at a given anchored position. Banner effects for bonus, combo and clear
 * come from AssetBundlePackageResouces and are centered under uiBaseParent. Most effects get a
 * lifetime component, and the methods that return the GameObject leave its removal to the caller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
    /// <summary>
    /// Each member's int value is the key given to the EffectSet indexer: Conform is 0, DisBlock1
    /// is 1, DisBlcok2 is 2, and so on up to Stop at 9, so inserting or reordering members shifts
    /// every later key.
    /// </summary>
    enum EffectId
    {
        /// <summary>
        /// These values are used as keys into EffectSet, so they must match the effectId of each
        /// preset.
        /// </summary>
        Conform = 0,
        DisBlock1,
        DisBlcok2,
        SquareConform,
        LvUp,
        SkillCutIn,
        Chain,
        Shuffle,
        Slow,
        Stop
    }

    /// <summary>
    /// Preset table looked up by (int)EffectId; an id with no preset makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    [SerializeField] EffectSet     effect;
    [SerializeField] Transform     uiBaseParent;
    /// <summary>
    /// Parent for effects placed over blocks; the break, connect and conform effects copy its
    /// localScale.
    /// </summary>
    [SerializeField] Transform     blockEffectParent;

    /// <summary>
    /// Uses the DisBlcok2 preset (key 2). The position becomes the anchored position with z lowered
    /// by 10, so a block at (120, -40, 0) gets its effect at (120, -40, -10).
    /// </summary>
    public static void PlayBreakEffect(Vector3 position)
    {
        EffectData effect     = Instance.effect[(int)EffectId.DisBlcok2];
        GameObject effectinfo = Instantiate(effect.prefab, Vector3.zero, Quaternion.identity);
        // SetParent keeps the world position by default, which is why the anchored position and
        // scale are set after parenting.
        effectinfo.transform.SetParent(Instance.blockEffectParent);

        RectTransform rect = effectinfo.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(position.x,position.y,position.z - 10);
        effectinfo.transform.localScale = Instance.blockEffectParent.localScale;
        effectinfo.AddComponent<EffectParticleLifeTime>();
    }

    /// <summary>
    /// Same placement as PlayBreakEffect with the Conform preset (key 0), but no lifetime component
    /// is added here.
    /// </summary>
    public static void PlayBlockConnectEffect(Vector3 position)
    {

        GameObject ob = Instantiate(Instance.effect[(int)EffectId.Conform].prefab, Vector3.zero, Quaternion.identity);
        ob.transform.SetParent(Instance.blockEffectParent);

        RectTransform rect = ob.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(position.x,position.y,position.z - 10);
        ob.transform.localScale = Instance.blockEffectParent.transform.localScale;
    }

    /// <summary>
    /// SquareConform preset (key 3) with its Image sprite replaced by the given one; it is returned
    /// without a lifetime component, so the caller owns its removal.
    /// </summary>
    public static GameObject PlayConformEffect(Vector3 position , Sprite sprite)
    {
        GameObject ob = Instantiate(Instance.effect[(int)EffectId.SquareConform].prefab, Vector3.zero, Quaternion.identity);
        ob.transform.SetParent(Instance.blockEffectParent);

        RectTransform rect  = ob.GetComponent<RectTransform>();
        Image image         = ob.GetComponent<Image>();
        image.sprite        = sprite;
        rect.anchoredPosition3D = new Vector3(position.x,position.y,position.z - 10);
        ob.transform.localScale = Instance.blockEffectParent.transform.localScale;

        return ob;
    }

    /// <summary>
    /// A null parent makes the call do nothing; otherwise the effect is attached to uiBaseParent,
    /// not to parent. Any tier without a case falls back to the plain Bonus prefab.
    /// </summary>
    public static void PlayBonusEffect(Transform parent , Bonus.Type type)
    {
        if(parent != null)
        {
            GameObject createObject;
            switch (type) 
            {
                case Bonus.Type.Bonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.BonusEffect);
                    break;
                case Bonus.Type.SuperBonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.SuperBonusEffect);
                    break;
                case Bonus.Type.UltraBonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.UltraBonusEffect);
                    break;
                default :
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.BonusEffect);
                    break;
            }

            // Scale and position are reset after parenting, so the banner sits at the center of
            // uiBaseParent at unit scale.
            createObject.transform.SetParent(Instance.uiBaseParent);
            createObject.transform.localScale = new Vector3(1 , 1 , 1);
            createObject.transform.localPosition = new Vector3(0 , 0 , 0);
            // The added Canvas with overrideSorting draws this at order 30, below combo effects at
            // 40 and chain or shuffle effects at 200.
            Canvas canvas = createObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 30;
            AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
            lifeTime.DestroyObjectByAnimationClipTime();
        }
    }

    /// <summary>
    /// Like PlayBonusEffect but chosen by combo size. Each of the three named combos also plays its
    /// own combo sound; the default case shows the double-combo prefab with no sound.
    /// </summary>
    public static void PlayComboEffect(Transform parent , Bonus.Combo combo)
    {

       if(parent != null)
        {
            GameObject createObject;
            switch (combo) 
            {
                case Bonus.Combo.DoubleBonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.ComboEffect);
                    PlaySoundManager.PlayInGameSe(SeType.eInGameId.combo1, Beat.Type.Beat8);

                    break;
                case Bonus.Combo.TripleBonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.TripleComboEffect);
                    PlaySoundManager.PlayInGameSe(SeType.eInGameId.combo2, Beat.Type.Beat8);
                    break;
                case Bonus.Combo.QuadrupleBonus:
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.QuadrupleComboEffect);
                    PlaySoundManager.PlayInGameSe(SeType.eInGameId.combo3, Beat.Type.Beat8);

                    break;
                default :
                    createObject = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.ComboEffect);
                    break;
            }

            createObject.transform.SetParent(Instance.uiBaseParent);
            createObject.transform.localScale = new Vector3(1 , 1 , 1);
            createObject.transform.localPosition = new Vector3(0 , 0 , 0);
            Canvas canvas = createObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 40;
            AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
            lifeTime.DestroyObjectByAnimationClipTime();
        }
    }

    /// <summary>
    /// This gets no Canvas of its own, so it draws in its parent's sorting order. It ends through
    /// DestroyObjectByAnimationTime, while bonus and combo effects use the clip-time variant.
    /// </summary>
    public static void PlayAllClearBonusEffect()
    {
        GameObject createObject =Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.AllClearBonusEffect);
        createObject.transform.SetParent(Instance.uiBaseParent);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0 , 0);
        AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
        lifeTime.DestroyObjectByAnimationTime();
    }

    public static void PlayOnlyColorBonusEffect()
    {
        GameObject createObject =Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.OnlyColorBonusEffect);
        createObject.transform.SetParent(Instance.uiBaseParent);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0 , 0);
        AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
        lifeTime.DestroyObjectByAnimationTime();
    }

    /// <summary>
    /// Level-up banner from the LvUp preset (key 4), placed 200 units below the center of
    /// uiBaseParent.
    /// </summary>
    public static void PlaySequenceLvUpEffect()
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.LvUp].prefab);
        createObject.transform.SetParent(Instance.uiBaseParent);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , -200  , 0);
        AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
        lifeTime.DestroyObjectByAnimationTime();
    }

    /// <summary>
    /// SkillCutIn preset (key 5), 200 units above center; the first child Text shows skillName, so
    /// a prefab with no Text makes the assignment throw.
    /// </summary>
    public static void PlaySkillCuiInEffect(string skillName)
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.SkillCutIn].prefab);
        createObject.transform.SetParent(Instance.uiBaseParent);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 200  , 0);
        Text text = createObject.GetComponentInChildren<Text>();
        text.text = skillName;
        AnimationLifeTime lifeTime = createObject.AddComponent<AnimationLifeTime>();
        lifeTime.DestroyObjectByAnimationTime();
    }

    /// <summary>
    /// Chain and shuffle effects attach to the caller's transform, not to a manager parent. They
    /// sort at 200, so they draw above the other effects' Canvases.
    /// </summary>
    public static void PlayChainEffect(Transform transform)
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.Chain].prefab);
        createObject.transform.SetParent(transform);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0  , 0);
        Canvas canvas = createObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 200;
        createObject.AddComponent<AnimationLifeTime>().DestroyObjectByAnimationTime();
    }

    public static void PlayShuffleEffect(Transform transform)
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.Shuffle].prefab);
        createObject.transform.SetParent(transform);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0  , 0);
        Canvas canvas = createObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 200;
        createObject.AddComponent<AnimationLifeTime>().DestroyObjectByAnimationTime();

    }

    /// <summary>
    /// Stop preset (key 9). The anchored position (60, 190) replaces the zeroed local x and y, and
    /// the caller must remove the returned object.
    /// </summary>
    public static GameObject PlayStopTimeLineEffect(Transform transform)
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.Stop].prefab);
        createObject.transform.SetParent(transform);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0  , 0);
        RectTransform rectTransform = createObject.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(60 , 190);
        
        return createObject;
    }

    /// <summary>
    /// Slow preset (key 8). Unlike the block effects, position is used unchanged with no z offset,
    /// scale stays 1, and the caller removes the returned object.
    /// </summary>
    public static GameObject PlaySlowEffect(Vector3 position)
    {
        GameObject createObject = Instantiate(Instance.effect[(int)EffectId.Slow].prefab);
        createObject.transform.SetParent(Instance.blockEffectParent);
        createObject.transform.localScale = new Vector3(1 , 1 , 1);
        createObject.transform.localPosition = new Vector3(0 , 0  , 0);
        RectTransform rect = createObject.GetComponent<RectTransform>();
        rect.anchoredPosition3D = position;
       
        return createObject;
    }

    /// <summary>
    /// An instance coroutine that must be started with StartCoroutine on this component. It waits
    /// lifeTime seconds of scaled time, then destroys destroyObj.
    /// </summary>
    public IEnumerator DestroyEffect(GameObject destroyObj , float lifeTime)
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(destroyObj);
    }
}

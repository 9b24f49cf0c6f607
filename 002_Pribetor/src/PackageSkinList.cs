/*
 * Builds the package skin list, instantiating one row prefab per AddContents call and numbering
 * the rows from 1 in call order.
 */
using System.Collections.Generic;
using UnityEngine;
using Mobcast.Coffee.UI;

public class PackageSkinList : MonoBehaviour
{
    [SerializeField]
    private GameObject skinContentObj;

    /// <summary>
    /// Never reset, so the first row gets 1 and each later call gets the next number.
    /// </summary>
    private int listNum = 0;
    List<GameObject> skinList = new List<GameObject>();

    /// <summary>
    /// list情報を登録する
    /// </summary>
    /// <param name="skinId"></param>
    public void AddContents(int skinId)
    {
        listNum++;
        var content = Instantiate(skinContentObj);
        content.transform.SetParent(this.transform);
        // SetParent keeps world scale by default, so localScale is reset to 1 to follow the list's
        // own scale.
        content.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        content.GetComponent<PackageSkinDescription>().SetSkin(listNum, skinId);

        skinList.Add(content);
    }
}

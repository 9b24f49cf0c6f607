/*
 * Asset of id and word pairs for one language. Add appends pairs, and CreateDictionary builds the
 * lookup table that localization reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LangDictionary : ScriptableObject {

    [System.Serializable]
    public class Pair
    {
        public string id;
        public string word;
        public Pair(string id, string word)
        {
            this.id = id;
            this.word = word;
        }
    }

    [SerializeField]
    private SystemLanguage lang;
    public SystemLanguage Lang { set { lang = value; } }

    [SerializeField] 
    private List<Pair> Words = new List<Pair>();

    public void Add(string id, string word)
    {
        Words.Add(new Pair(id, word));
    }

    /// <summary>
    /// アセットに記述した辞書情報を、クラス内のDictionaryに設定する
    /// </summary>
    /// <returns></returns>
    public IDictionary<string, string> CreateDictionary()
    {
        IDictionary<string, string> dic = new Dictionary<string, string>();
        foreach (Pair pair in Words)
        {
            if( dic.ContainsKey( pair.id ) )  // リソースに重複して登録されていたら最後に見つけた方を採用する
            {
                dic[pair.id] = pair.word;
            }
            else
            {
                dic.Add(pair.id, pair.word);
            }
        }
        return dic;
    }
}

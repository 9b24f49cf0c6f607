using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class LocalizeManager {

    public const string prefsKey = "LANG";

    private static IDictionary<string, string> langDictionary = new Dictionary<string, string>();

    // ゲーム全体の言語設定
    public static bool Initialize()
    {
		return LoadDictionary(GetCurrentLang());
    }

    /// <summary>
    /// 指定した言語セット内からIDが一致する単語文字列を返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string Text(string id)
    {
        if (langDictionary.ContainsKey(id))
        {
            id = langDictionary[id];
            // Assets store line breaks as a literal backslash-n; this turns them into real
            // newlines.
            return id.Replace("\\n", "\n");
        }
        else
        {
            // A missing ID gives a visible marker string instead of throwing, so absent keys show
            // up on screen.
            return "ID doesn't exist :" + id;
        }
    }

    /// <summary>
    /// 置換処理
    /// </summary>
    /// <param name="str"></param>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    /// <returns></returns>
    public static string ReplaceText(string str, string oldValue, string newValue)
    {
        var tmpStr = str;

        // Repeats until oldValue no longer occurs. If newValue contains oldValue, it would occur
        // again after every pass, so one pass is made. An empty oldValue throws.
        while (true)
        {
            if (tmpStr.IndexOf(oldValue) != -1)
            {
                tmpStr = tmpStr.Replace(oldValue, newValue);
                if (newValue != null && newValue.Contains(oldValue)) break;
            }
            else
            {
                break;
            }
        }

        return tmpStr;
    }

    /// <summary>
    /// ID指定で単語を置換して返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string ReplaceIdText(string id, string oldValue, string newValue)
    {
        var str = Text(id);

        return ReplaceText(str, oldValue, newValue)  ;  
    }

    /// <summary>
    /// 現在のLangの値を返す
    /// </summary>
    /// <returns></returns>
    public static SystemLanguage GetCurrentLang()
    {
        SystemLanguage lang = SystemLanguage.English;
        int langValue = PlayerPrefs.GetInt(prefsKey, (int)lang);
        return (SystemLanguage)langValue;
    }

    // 使用する単語帳を読み込む
    public static bool LoadDictionary( SystemLanguage lang )
    {
        // Only Japanese and English dictionaries are loaded; any other language falls back to
        // English and is saved as the preference.
        if (lang != SystemLanguage.Japanese)
        {
            lang = SystemLanguage.English;
        }
        PlayerPrefs.SetInt(prefsKey, (int)lang);
        var dic = LoadLangDictionary("Common/LocalizeData/"+lang);
		// If the asset is missing, this becomes null, and Text will then throw on lookup.
		langDictionary = dic;
        return (dic != null);
    }

    /// <summary>
    /// 言語設定の単語帳となるDucitonaryをリソースから読み込みセットする
    /// </summary>
    /// <param name="lang"></param>
    /// <returns></returns>
    private static IDictionary<string, string> LoadLangDictionary( string assetPath  )
    {
        var asset = Resources.Load<LangDictionary>(assetPath);

        if (asset == null)
        {
            return null;
        }

        return asset.CreateDictionary();
    }

    /// <summary>
    /// 外部バンドルから辞書をロードして単語検索できるようにする
    /// </summary>
    /// <param name="dictionary"></param>
    public static bool LoadAdditionalLangDictionary(LangDictionary dic )
    {
        foreach (KeyValuePair<string, string> pair in dic.CreateDictionary())
        {
            // Bundle entries overwrite existing keys with the same ID.
            langDictionary[pair.Key] = pair.Value;
        }
        return true;
    }
}

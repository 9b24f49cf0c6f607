/*
 * ScriptableObject asset holding one character's id, name, spain data object, home name and detail
 * text.
 */
using UnityEngine;

public class CharaData : ScriptableObject
{
    public CharaDataSet.eId     id      ;
    public string               name    ;
    public GameObject           spainDataObject;
    public string               homeName;
    public string               detail  ;    
}

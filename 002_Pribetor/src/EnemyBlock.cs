/*
 * Creates a LoadedBlock sized by the serialized grid's width and height when the component awakes.
 */
using UnityEngine;

public class EnemyBlock : MonoBehaviour {

    LoadedBlock loadedBlock;

    [SerializeField]
    Grid grid;

    [SerializeField]
    CreateBlock createBlock;
	
	void Awake()
	{
		loadedBlock = new LoadedBlock(grid.Width, grid.Height);
	}

    public void DisplayBlock()
    {

    }
}

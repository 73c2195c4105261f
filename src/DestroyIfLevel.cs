/*
 * Destroys its GameObject at start when the current level's index equals LevelIndex. With
 * DestroyIfNot set, it destroys the object when the index differs instead.
 */
using UnityEngine;

public class DestroyIfLevel : MonoBehaviour {

	public int LevelIndex;
	public bool DestroyIfNot;
	// Use this for initialization
	void Start () {
	    if (DestroyIfNot)
	    {
	        if (Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex != LevelIndex)
	        {
	            Destroy(gameObject);
	        }
	    }
	    else
	    {
            if (Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex == LevelIndex)
            {
                Destroy(gameObject);
            }
        }
	}
}

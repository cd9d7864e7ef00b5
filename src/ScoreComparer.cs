/*
 * Sorts PlayerScoreData entries by score, highest first, through the non-generic IComparer
 * interface.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerScoreData
{
    public string player_name;
    public int score;
}

[System.Serializable]
public class ScoreComparer : IComparer
{
    virtual public int Compare(object trA, object trB)
    {
        int compareQuantity = (trA as PlayerScoreData).score - (trB as PlayerScoreData).score;
        // A negative difference means B scored more, so B goes first; e.g. 10 against 30 gives -20
        // and returns 1.
        if( compareQuantity < 0 )
            return 1;
        if( compareQuantity == 0 )
            return 0;
        return -1;
    }        
}

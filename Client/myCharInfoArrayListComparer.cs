/*
 * Orders boxed sCharacterInfo values by ascending iLevel for non-generic sorts like
 * ArrayList.Sort; other objects throw InvalidCastException.
 */
using UnityEngine;
using System.Collections;

public class myCharInfoArrayListComparer : IComparer
{
    public myCharInfoArrayListComparer()
    {
    }

    int IComparer.Compare(System.Object x, System.Object y)
    {
        sCharacterInfo tx = (sCharacterInfo)x;
        sCharacterInfo ty = (sCharacterInfo)y;

        return tx.iLevel.CompareTo(ty.iLevel);
    }
}

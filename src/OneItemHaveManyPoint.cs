/*
 * Holds a point value, 10 by default, for other scripts to read.
 */
using UnityEngine;

public class OneItemHaveManyPoint : MonoBehaviour
{
    public int havePoint = 10;
}

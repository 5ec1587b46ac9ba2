/*
 * One static count that scene loads leave untouched, since statics stay.
 */
using UnityEngine;

public class PlayerSelection : MonoBehaviour
{
    public static int SelectCount;
}

using UnityEngine;

public class GamePlay : MonoBehaviour
{
    // Job spots reached in the running level. MechanicPlay counts them and LookAt reads them.
    public static int reachCount;
}

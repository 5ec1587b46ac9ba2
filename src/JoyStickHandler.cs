using UnityEngine;

public class JoyStickHandler : MonoBehaviour
{
    // The mechanic carries a tyre.
    public static bool istyreinhand;
}

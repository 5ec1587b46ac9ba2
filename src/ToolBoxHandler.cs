using UnityEngine;

public class ToolBoxHandler : MonoBehaviour
{
    // The toolkit is open. MechanicPlay clears it when the mechanic leaves the tool spot.
    public static bool Toolkiton;
}

using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    // The selected level, raised by GameSetup.btn_next.
    public static int LevelSelect;
}

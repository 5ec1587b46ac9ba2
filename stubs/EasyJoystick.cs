// Stand-in for the EasyJoystick touch-joystick asset: the scripts only show, hide and switch it.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public bool visible = true;
}

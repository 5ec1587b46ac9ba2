// Stand-ins for the tween components of a UI asset: the scripts only switch them on and off.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
}

public class TweenColor : MonoBehaviour
{
}

public class TweenRotation : MonoBehaviour
{
}

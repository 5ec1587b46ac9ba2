using UnityEngine;

public class RagdollEffectHandling : MonoBehaviour
{
    /// <summary>
    /// true knocks the mechanic down: its animation stops and the limbs' rigidbodies go over to
    /// physics. false stands it up again.
    /// </summary>
    public void RagdollEffect(bool isRagdoll)
    {
        GetComponent<Animation>().enabled = !isRagdoll;
        foreach (Rigidbody limb in GetComponentsInChildren<Rigidbody>())
        {
            limb.isKinematic = !isRagdoll;
        }
    }
}

/*
 * Keeps the camera trailing a target every frame. It eases its yaw toward the target's yaw plus a
 * fixed offset, and its height toward the target's height plus an offset. It then sits a fixed
 * distance back along that eased yaw and turns to face the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

	public Transform target;
	
	public float distance = 6.4f;
	public float height = 1.4f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float zoomRatio = 0.5f;
	public float defaultFOV = 60;
	public bool topCamera;
	 
	public int angle;
	private Vector3 rotationVector;
 
	// Use this for initialization
	void Start () 
	{	
	}
	
	void Update () 
	{
	}
	
	void LateUpdate ()
	{
		// With angle 0 the camera settles directly behind the target; 180 would put it in front.
		float wantedAngle = target.eulerAngles.y + angle;
        float wantedHeight = target.position.y + height;
        float curAngle = transform.eulerAngles.y;
        float curHeight = transform.position.y;
        
        // Multiplying damping by deltaTime closes that fraction of the remaining gap each frame,
        // e.g. 3 × 0.02 s closes 6% per frame.
        curAngle = Mathf.LerpAngle (curAngle, wantedAngle, rotationDamping * Time.deltaTime);
        
        curHeight = Mathf.Lerp (curHeight, wantedHeight, heightDamping * Time.deltaTime);
       
        
		Quaternion currentRotation = Quaternion.Euler (0, curAngle, 0);

        transform.position = target.position;
        // Stepping back along the eased facing by distance (6.4 by default) puts the camera behind
        // the target; the next line then replaces y with the eased height.
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, curHeight, transform.position.z);

        transform.LookAt (target);
	}
}

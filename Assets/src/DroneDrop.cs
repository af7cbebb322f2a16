/*
 * Launches a dropped item once on Start with a random force between minForce and maxForce on each
 * axis; with useParameter set, a static sign shared by all instances flips on every launch, so
 * successive items alternate left and right.
 */
using UnityEngine;

public class DroneDrop : MonoBehaviour {
	public Vector3 minForce;
	public Vector3 maxForce;
	public ForceMode mode;
	public Rigidbody rigibody;

	public bool useParameter = true;

	static int nextXSign = 1;
	
	public void Start(){
		int p = useParameter ? nextXSign : 1;
		if (useParameter) {
			nextXSign *= -1;
		}

		Vector3 force = new Vector3( Random.Range(minForce.x, maxForce.x) * p, 
		                             Random.Range(minForce.y, maxForce.y),
		                             Random.Range(minForce.z, maxForce.z));
        if (rigibody != null)
        {
            rigibody.AddForce(force, mode);
        }
}
}

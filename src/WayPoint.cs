/*
 * Holds one Inspector-set Vector3 on a WayPoint component, with no behaviour.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {
	public Vector3 autoWayPoint; 

}

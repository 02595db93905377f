/*
 * Creates a CharacterJoint on its object once, at the first frame update. It first snaps the
 * object to the target transform's pose, then connects the joint to the given rigidbody with the
 * configured axis and anchor, and finally removes its own component. Gizmos compare the anchor
 * placed in the target's space with the anchor in this object's space.
 */
using UnityEngine;

public class HingeJointCreator : MonoBehaviour
{
    public Transform targetTransform = null;
    public Rigidbody connectedBody = null;
    public Vector3 axis = Vector3.zero;
    public Vector3 anchor = Vector3.zero;

    // Use this for initialization
    protected void Start()
    {
        useGUILayout = false;
    }
	
	// Update is called once per frame
	protected void Update()
    {
        createJoint();
        // Destroying only this component keeps the new joint and stops Update from adding a second
        // one.
        Destroy(this);
    }

    private void createJoint()
    {
        transform.position = targetTransform.position;
        transform.rotation = targetTransform.rotation;
        CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
        joint.connectedBody = connectedBody;
        joint.axis = axis;
        joint.anchor = anchor;
        // Twist is limited to ±20 degrees and both swing axes to 45 degrees.
        joint.lowTwistLimit = new SoftJointLimit { limit = -20 };
        joint.highTwistLimit = new SoftJointLimit { limit = 20 };
        joint.swing1Limit = new SoftJointLimit { limit = 45 };
        joint.swing2Limit = new SoftJointLimit { limit = 45 };
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Green marks the anchor in the target's space and yellow marks it in this object's space.
        Gizmos.DrawLine(targetTransform.position, targetTransform.TransformPoint(anchor));
        Gizmos.DrawSphere(targetTransform.TransformPoint(anchor), 0.03f);

        Gizmos.color = Color.yellow;
        Vector3 a = transform.TransformPoint(anchor);
        Gizmos.DrawSphere(a, 0.03f);
        Gizmos.DrawLine(targetTransform.position, a);
    }
}

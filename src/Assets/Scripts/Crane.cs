/*
 * Steers a crane toward a target point on each physics step. The arm swivel yaws toward the
 * target, the pulley slides along its local z toward the target's horizontal distance, and the
 * hook is asked to match the target's height. Yaw and pulley use the same motion scheme: the
 * remaining offset is the desired velocity, the change per step is capped by max acceleration
 * times deltaTime, reversals are boosted, and speed is capped. The target starts at the hook and
 * changes only through SetTarget.
 */
using UnityEngine;

[System.Serializable]
public class Crane : MonoBehaviour {
    [HideInInspector] public SiteHandler site;

	public 	string 	craneName 			= string.Empty;
	public 	EnumSide 	side 				= EnumSide.Union;

	public	Transform 	craneArmSwivel;
	public 	Transform 	pulley;
	public 	CraneHook 	hook;
	
	public 	float 	yawMaxSpeed 				= 40;
	public 	float 	yawMaxAcceleration 			= 20;
	public	float	yawDirectionChangeBoost		= 2;

 	[HideInInspector] public float 	angularVelocity 			= 0;
	
	public 	float 	pulleyMaxAcceleration 	= 15;
	public 	float 	pulleyDirectionChangeBoost = 1.5f;
	public 	float 	pulleyMaxSpeed 			= 10;

	public float 	minArmLength;
	public float 	maxArmLength;

	[HideInInspector] public float 	pulleyVelocity 			= 0;

	public 	float 	pitchAngularSpeed;
	
	public LayerMask terrainLayerMask;
	
	private Vector3 targetPoint;

	public bool debugWatch = false;


	/// <summary>
	/// Aims the first steps at where the hook already hangs, so the crane starts from a known
	/// target.
	/// </summary>
	public void Start () {
		
		// set target point
		targetPoint = hook.transform.position;
		
	}
	

    public void FixedUpdate ()
    {
        SwivelArmToTarget(targetPoint);
        MovePulleyOutIn(targetPoint);
        hook.MatchHeight(targetPoint);
    }

	/// <summary>
	/// While Gameplay.use.isIntro is true the call is ignored, so the crane keeps chasing its last
	/// target.
	/// </summary>
	public void SetTarget (Vector3 targetPoint) {
        if (Gameplay.use.isIntro)
            return;
        this.targetPoint = targetPoint;
	}



    void SwivelArmToTarget (Vector3 targetPoint) {

        Vector3 relativeTargetPoint = TransformPointIntoYawPlane(targetPoint);

        // Vector3.Angle gives only 0 to 180 degrees, so the dot with right adds the side: targets
        // on the +x side turn positive, the rest negative.
        float signOfUp = Mathf.Sign(Vector3.Dot(Vector3.right, relativeTargetPoint));

        float angleToTarget = Vector3.Angle(Vector3.forward, relativeTargetPoint.normalized);

        angleToTarget *= signOfUp;

        // The signed angle in degrees serves as the desired angular velocity. For example, with
        // the target at 30, velocity 0, yawMaxAcceleration 20 and deltaTime 0.02, the change is
        // capped at 0.4, so the velocity becomes 0.4.
        float angularChange = angleToTarget - angularVelocity;

        float sign = Mathf.Sign(angularChange);

        angularChange = Mathf.Clamp(Mathf.Abs(angularChange), 0, yawMaxAcceleration * Time.deltaTime);

        angularChange *= sign;

        // Mathf.Sign returns 1 for zero, so starting from rest toward the negative side also
        // counts as a reversal and gets the boost.
        if (Mathf.Sign(angularVelocity) != sign) // if moving differently
            angularChange *= yawDirectionChangeBoost; // go faster in opposite direction

        angularVelocity = Mathf.Clamp(angularVelocity + angularChange, yawMaxSpeed * -1f, yawMaxSpeed);

        craneArmSwivel.Rotate(Vector3.up, angularVelocity * Time.deltaTime);


        if (debugWatch)
        {
            DebugWatch.Add("Crane", "Angle to Target", angleToTarget);
            DebugWatch.Add("Crane", "Angular Velocity", angularVelocity);
            DebugWatch.Add("Crane", "Angular Change", angularChange);
        }
    }

	void MovePulleyOutIn (Vector3 targetPoint) {
		
        Vector3 relativeTargetPoint = TransformPointIntoYawPlane(targetPoint);

        float distanceTarget = relativeTargetPoint.magnitude;

        float distanceCurrent = pulley.localPosition.z;

        float pulleyChange = distanceTarget - distanceCurrent;

        // This is the same acceleration cap as the yaw, applied to reach. The desired speed is the
        // gap between the target's horizontal distance and the pulley's current local z.
        float pulleyChangeChange = pulleyChange - pulleyVelocity;

        float sign = Mathf.Sign(pulleyChangeChange);

        pulleyChangeChange = Mathf.Clamp(Mathf.Abs(pulleyChangeChange), 0, pulleyMaxAcceleration * Time.deltaTime);

        pulleyChangeChange *= sign;

        if (Mathf.Sign(pulleyVelocity) != sign) // if moving differently
            pulleyChangeChange *= pulleyDirectionChangeBoost; // go faster in opposite direction
        
        pulleyVelocity = Mathf.Clamp(pulleyVelocity + pulleyChangeChange, pulleyMaxSpeed * -1f, pulleyMaxSpeed);

        float distanceNew = pulley.localPosition.z + pulleyVelocity * Time.deltaTime;

        pulley.localPosition = new Vector3(
            pulley.localPosition.x,
            pulley.localPosition.y,
            distanceNew
        );

        // The clamp runs after the move, so the pulley never ends a step outside minArmLength to
        // maxArmLength.
        float distanceFinal = Mathf.Clamp(pulley.localPosition.z, minArmLength, maxArmLength);
        
        pulley.localPosition = new Vector3(
            pulley.localPosition.x,
            pulley.localPosition.y,
            distanceFinal
        );


        if (debugWatch)
        {
            DebugWatch.Add("Crane", "Pulley Distance", distanceCurrent);
            DebugWatch.Add("Crane", "Pulley Target", distanceTarget);
            DebugWatch.Add("Crane", "Pulley Velocity", pulleyVelocity);
            DebugWatch.Add("Crane", "Pulley Change", pulleyChangeChange);
        }
	}
    
    /// <summary>
    /// Works in swivel space with height removed, so yaw and reach ignore how high the target is.
    /// The hook handles height separately.
    /// </summary>
    Vector3 TransformPointIntoYawPlane (Vector3 worldPoint) {
        Vector3 relativePoint = craneArmSwivel.InverseTransformPoint(worldPoint);
        relativePoint.y = 0;
        return relativePoint;
    }

    public void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(targetPoint, 1);
    }

	
}

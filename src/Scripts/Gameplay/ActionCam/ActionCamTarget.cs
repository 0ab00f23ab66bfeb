/*
 * Tags a thrown piece so that its first collision after two seconds ends the action camera early;
 * otherwise the component removes itself once actionCamTime has passed.
 */
using UnityEngine;

[System.Serializable]
public class ActionCamTarget : MonoBehaviour {

private float startTime;

public ActionCamTarget()
{
	this.startTime = 0f;
}

public void Start()
{
				this.startTime = Time.time;
				Destroy(this, CameraManager.use.actionCamTime);
}

public void OnCollisionEnter()
{
					if ( Time.time - this.startTime < 2f )
						return;
					CameraManager.use.ActionCamTargetImpact();
					Destroy(this);
}

public void Main()
{
}

}

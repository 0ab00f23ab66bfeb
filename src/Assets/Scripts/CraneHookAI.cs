/*
 * When canConnect is set, collisions attach a Pickupable to this object's CraneHook, as long as
 * the hook is free and the piece can be picked up.
 */
using UnityEngine;

[System.Serializable]
public class CraneHookAI : MonoBehaviour {
    
    public bool canConnect = false;

    CraneHook hook;

	public void Start () {
		hook = (CraneHook) GetComponent(typeof(CraneHook));

        
	}

    public void OnCollisionEnter(Collision col)
    {
        if (!canConnect) return;

        Pickupable piece = (Pickupable) col.gameObject.GetComponent(typeof(Pickupable));
        if (hook.IsConnected() || !piece || !piece.canBePickedUp)
            return;

        hook.Attach(piece);
    }
}

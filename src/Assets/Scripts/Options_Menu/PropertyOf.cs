using UnityEngine;

public class PropertyOf : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		string buyerDetails = string.Empty;
		
		// If this is a standalone, get order information
		if (Global.use.build == EnumBuildTarget.EvvivanStandalone)
			buyerDetails = string.Format("Property of {0} <{1}>", EvvivanCookies.GetString("orderName"),
			EvvivanCookies.GetString("orderEmail"));
		
		if (buyerDetails.Length > 60)
			buyerDetails = buyerDetails.Substring(0, 60) + "...";
		
		// Try 3D Text
		TextMesh textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		if (textMesh)
			textMesh.text = buyerDetails;
	
	}
}

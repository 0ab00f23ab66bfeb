/*
 * Scene-wide holder of construction prefabs and the two site handlers, reached through the static
 * use set in Awake, plus a lookup from world position to owning side.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Construction/Construction Manager")]
public class ConstructionManager : MonoBehaviour
{
	public BuildCatcher prefabCatcher;
	public FinishGlow prefabFinishGlow;
	public ParticleGroup prefabFlameEffect;
	public ParticleGroup prefabSmokeEffect;
	public ParticleGroup prefabExplosionDust;
	public ParticleGroup prefabExplosionFlash;
	public ParticleGroup prefabExplosionSmoke;
	public ActionHighlight prefabHighlightPickup;
	public ActionHighlight prefabHighlightPickupFinished;
	public ActionHighlight prefabHighlightStack;
	public ActionHighlight prefabHighlightComplete;
	public Transform prefabBackgroundRubble;
	public Transform prefabFinishEffect;
	public Renderer prefabAwningPart;
	
	public SiteHandler unionSite;
	public SiteHandler scabSite;
	
	static public ConstructionManager use;

	/// <summary>
	/// The union box spans x -50..0, y -5..45, z 0..50, and the scab box is the same shifted to x
	/// 0..50. A point at x = 0 lies in both, and GetPositionOwner returns Union because it tests
	/// that box first. (10, 0, 10) gives Scab, and y = 50 gives Nobody.
	/// </summary>
	static public Bounds unionBounds = new Bounds(new Vector3(-25, 20, 25), new Vector3(50,50,50));
	static public Bounds scabBounds = new Bounds(new Vector3(25, 20, 25), new Vector3(50,50,50));
	
	public void Awake () {
		use = this;
	}
	
	static public EnumSide GetPositionOwner (Vector3 pos)
	{
		if (unionBounds.Contains(pos)) return EnumSide.Union;
		else if (scabBounds.Contains(pos)) return EnumSide.Scab;
		else return EnumSide.Nobody;
	}
	
}

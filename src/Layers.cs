using UnityEngine;


//CODE + update in Unity's Layer manager --- BE CAREFUL (internal vs. user)
public class Layers
{
	//built-in Unity
	public static int IgnoreRaycast = 2;
	public static int GUI = 8;//from unity's sorting guide http://unity3d.com/support/documentation/Manual/GUI%20Scripting%20Guide.html

	//custom user		
	public static int Terrain = 9;
	public static int BuildingParts = 10;
	public static int Crane = 11;
	public static int CraneHook = 12;
	public static int DestroyedBuildingParts = 13;
	
	
	
	//---------
	
	static public LayerMask CreateInclusiveMask(params int[] layers)
	{
		int mask = 1 << (layers[0] & 0x1f);
		for(int i = 1; i < layers.Length; ++i)
		{
			mask = mask | 1 << (layers[i] & 0x1f);
		}
		return mask;
	}
	
	//layers to EXCLUDE
	static public LayerMask CreateExclusiveMask(int[] layers)
	{
		int mask = 1 << (layers[0] & 0x1f);
		for(int i = 1; i < layers.Length; ++i)
		{
			mask = mask | 1 << (layers[i] & 0x1f);
		}
		return ~mask;//NOT for the rest
	}
	
	public void Main()
	{
	}
}

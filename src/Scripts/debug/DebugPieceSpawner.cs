/*
 * Pressing B spawns a buildable, non-background copy of the piece prefab at this object's position
 * and rotation.
 */
using UnityEngine;

public class DebugPieceSpawner : MonoBehaviour
{
	public BuildingPiece prefabBuildingPiece;
	
	public void Update()
	{
		if(Input.GetKeyDown("b")){					
			BuildingPiece p = (BuildingPiece)Instantiate(prefabBuildingPiece, transform.position, transform.rotation);
			p.isBackground = false;
			p.isBuildable = true;
		}	
	}
}

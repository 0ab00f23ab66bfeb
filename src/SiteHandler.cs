/*
 * Links a construction site's foundations, crane and owned properties to this handler and answers
 * queries about the buildings on it. Start collects the child foundations, points them and the
 * crane back here and stamps the site's side onto every Property below it. Each count walks the
 * foundations, skipping those without a building; the overloads taking isFinished keep only
 * buildings whose flag matches.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Construction/Site Handler")]
public class SiteHandler :MonoBehaviour {
	
	/// <summary>
	/// Replaced in Start by the foundations found among the children.
	/// </summary>
	public ArrayList foundations = new ArrayList(); //since they can be modified
	public Crane crane;
	public EnumSide side= EnumSide.Union;
	
	public void Start(){
		foundations = new ArrayList(GetComponentsInChildren(typeof(Foundation)));
		
		foreach(Foundation f in foundations){
			f.site = this;
		}
		
		crane.site = this;
		
		//copy over owner
		Component[] properties = GetComponentsInChildren(typeof(Property));
		foreach(Property p in properties){
			p.owner = side;
		}
	}
	
	public int CountBuildings(){
		
		
		//count buildings so we can show damage
		int totalBuildings = 0;
		
		foreach(Foundation f in foundations){
			if(f.building)totalBuildings++;
		}
		return totalBuildings;
	}
	
	public int CountBuildings(bool isFinished){
		int totalBuildings = 0;
		
		foreach(Foundation f in foundations){
			if(f.building && f.building.isFinished == isFinished)totalBuildings++;
		}
		return totalBuildings;
	}

	public int CountFloors(){
		int totalFloors = 0;
		
		foreach(Foundation f in foundations){
		
			if(f.building)totalFloors+= f.building.floors.Count;
		}
		return totalFloors;
	}
	
	public int CountFloors(bool isFinished){
		int totalFloors = 0;
		foreach(Foundation f in foundations){
			if(f.building && f.building.isFinished == isFinished){
			 	totalFloors+= f.building.floors.Count;
			}
		}
		return totalFloors;
	}
	
	public int TallestBuildingHeight(){
		Building b = GetTallestBuilding();
		// A site without any qualifying building reports a height of 0.
		if(b)return b.floors.Count;
		return 0;
	}
	
	public int TallestBuildingHeight(bool isFinished){
		Building b = GetTallestBuilding(isFinished);
		if(b)return b.floors.Count;
		return 0;
	}
	
	//returns the tallest building in the site, null otherwise
	public Building GetTallestBuilding(){
		// Strict comparison with a starting height of 0 means ties keep the earliest foundation
		// and a building with no floors is never returned, so a site of empty buildings gives
		// null.
		int tall = 0;
		Building tallest = null;
		
		foreach(Foundation f in foundations){
			if(f.building && f.building.floors.Count > tall){
				tall = f.building.floors.Count;
				tallest = f.building;
			}
		}
		return tallest;
	}
	
	//returns the tallest building in the site, null otherwise
	public Building GetTallestBuilding(bool isFinished){
		int tall = 0;
		Building tallest = null;
		
		foreach(Foundation f in foundations){
			if(f.building && f.building.isFinished == isFinished && f.building.floors.Count > tall){
				tall = f.building.floors.Count;
				tallest = f.building;
			}
		}
		return tallest;
	}
}

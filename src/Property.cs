/*
 * Tags an object with two sides, a fixed owner and the side that last touched it. The static
 * helpers find the Property on the given component's GameObject and read or write it there. When
 * there is no Property, they log a warning, and getters return Nobody while setters do nothing.
 * The editor gizmo shows the last side.
 */
using UnityEngine;

public class Property :MonoBehaviour {
	
	public EnumSide owner = EnumSide.Nobody; //which owns the item, does not change
	public EnumSide last = EnumSide.Nobody; //which side had last contact with the item, most important
	
	public static EnumSide GetOwner(Component component){
		Property p = (Property)component.GetComponent(typeof(Property));
		if(!p){ Debug.LogWarning("GetOwner couldn't find a Side component!", component); return EnumSide.Nobody; }
		return p.owner;
	}
	
	public static EnumSide GetLast(Component component){
		Property p = (Property)component.GetComponent(typeof(Property));
		if(!p){
			Debug.LogWarning("GetLast couldn't find a Side component!", component);
			 return EnumSide.Nobody;
		}
		return p.last;
	}
	
	public static void SetOwner(Component component, EnumSide owner){
		Property p = (Property)component.GetComponent(typeof(Property));
		if(!p)Debug.LogWarning("SetOwner couldn't find a Side component!", component);
		else p.owner = owner;
	}
	
	public static void SetLast(Component component, EnumSide last){
		Property p = (Property)component.GetComponent(typeof(Property));
		if(!p)Debug.LogWarning("SetLast couldn't find a Side component!", component);
		else p.last = last;
	}
	
	/// <summary>
	/// Copies both sides from one object to another and adds a Property to the target if it has
	/// none; when the source has no Property, the target is left unchanged.
	/// </summary>
	public static void CopySide(Component from, Component to){
		Property fp = (Property)from.GetComponent(typeof(Property));
		if(!fp){
			Debug.LogWarning("CopyFrom couldn't find a 'from' Property!", from);
		}else{
			
			Property tp = (Property)to.GetComponent(typeof(Property));
			if(!tp)tp = (Property)to.gameObject.AddComponent(typeof(Property)); //add one if necessary
			
			tp.owner = fp.owner;
			tp.last = fp.last;
		}
	}
	
	public void OnDrawGizmos(){
		// Only Union and Scab set a colour; any other side keeps whatever gizmo colour was set
		// before, and only its alpha changes.
		switch(last){
			case EnumSide.Union: Gizmos.color = Color.green; break;
			case EnumSide.Scab: Gizmos.color = Color.red; break;
			
		}
		Color color = Gizmos.color;
		color.a = 0.3f; //transparency
		Gizmos.color = color;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}

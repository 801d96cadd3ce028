/*
 * Finds the MonoBehaviour components whose runtime type implements interface T, either on one
 * GameObject or on it and its descendants. Each method throws a SystemException if T is not an
 * interface. The single-result methods return the first match from the array methods, or
 * default(T) when nothing matches.
 */
using System.Linq;
using System;
using UnityEngine;

public static class GameObjectExtensions {
	
	public static T[] GetInterfaces<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) 
			throw new SystemException("Specified type is not an interface!");
		
		var mObjs = gObj.GetComponents<MonoBehaviour>();
		// A type matches only if T appears in its list of implemented interfaces. The cast goes
		// through object because T has no constraint.
		return (from a in mObjs
		        where a.GetType().GetInterfaces().Any(k => k == typeof(T))
		        select (T)(object)a).ToArray();
	}
	
	public static T GetInterface<T> (this GameObject gObj) {
		if (!typeof(T).IsInterface )
			throw new SystemException("Specified type is not an interface!");
		
		return gObj.GetInterfaces<T> ().FirstOrDefault ();
	}
	
	
	
	public static T GetInterfaceInChildren <T> (this GameObject gObj) {
		if (!typeof(T).IsInterface )
			throw new SystemException("Specified type is not an interface!");
		
		return gObj.GetInterfacesInChildren<T> ().FirstOrDefault ();
	}
	
	public static T[] GetInterfacesInChildren <T> (this GameObject gObj) {
		if (!typeof(T).IsInterface )
			throw new SystemException("Specified type is not an interface!");
		
		// GetComponentsInChildren also includes the components on gObj itself.
		var mObjs = gObj.GetComponentsInChildren<MonoBehaviour> ();
		
		return (from a in mObjs
		        where a.GetType ().GetInterfaces ().Any (k => k == typeof(T))
		        select (T)(object)a).ToArray ();
	}
}

using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// This extension allows us to pull components that implement a specific interface. There are
///		four methods available: the first one gets all components on the original object and the second
///		gets only the first component from that set, the third and fourth ones both get all components,
///		but the third one only retrieves the objects that are located in the children of the original
///		object. The fourth one gets the first result of the third one.
/// </summary>
public static class GameObjectExtensions
{
	public static T[] GetInterfaces<T>(this GameObject gObj)
	{
		// Only interfaces are accepted; a class type would never appear in GetInterfaces() below
		// and would quietly give an empty array.
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");

		var mObjs = gObj.GetComponents<MonoBehaviour>();

		// Only MonoBehaviour components are searched. Inherited interfaces match too, since
		// GetInterfaces returns every implemented interface.
		return (from a in mObjs
			where a.GetType().GetInterfaces().Any(k => k == typeof(T))
			select (T)(object)a).ToArray();
	}

	public static T GetInterface<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");

		// Gives null when no component implements T.
		return gObj.GetInterfaces<T>().FirstOrDefault();
	}

	public static T GetInterfaceInChildren<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");

		return gObj.GetInterfacesInChildren<T>().FirstOrDefault();
	}

	public static T[] GetInterfacesInChildren<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");

		// GetComponentsInChildren also includes gObj's own components.
		var mObjs = gObj.GetComponentsInChildren<MonoBehaviour>();

		return (from a in mObjs
			where a.GetType().GetInterfaces().Any(k => k == typeof(T))
			select (T)(object)a).ToArray();
	}
}

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// Delivers a message to the components listening on its channel: MessageX goes to their method _X.
public class Messenger
{
	public static readonly Messenger instance = new Messenger();
	public static readonly Messenger use = instance;

	private Hashtable channels = new Hashtable(); // channel -> ArrayList of listeners, in the order they listened
	private Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();

	public void Listen(string channel, MonoBehaviour listener)
	{
		ArrayList listeners = (ArrayList)channels[channel];
		if (listeners == null)
		{
			listeners = new ArrayList();
			channels[channel] = listeners;
		}
		if (!listeners.Contains(listener))
			listeners.Add(listener);
	}

	public void Send(string channel, Message msg)
	{
		ArrayList listeners = (ArrayList)channels[channel];
		if (listeners == null)
			return;
		string name = "_" + msg.GetType().Name.Substring("Message".Length);
		foreach (MonoBehaviour listener in listeners.ToArray())
		{
			if (!listener)
			{
				listeners.Remove(listener);
				continue;
			}
			MethodInfo handler = FindHandler(listener.GetType(), name, msg.GetType());
			if (handler == null)
				continue;
			object result = handler.Invoke(listener, BindingFlags.DoNotWrapExceptions, null, new object[] { msg }, null);
			if (result is IEnumerator)
				listener.StartCoroutine_Auto((IEnumerator)result);
		}
	}

	// the method named name on type or its bases, public or not, taking the message; null when there is none
	private MethodInfo FindHandler(Type type, string name, Type msgType)
	{
		MethodInfo found;
		if (handlers.TryGetValue((type, name), out found))
			return found;
		for (Type t = type; t != null && found == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] parameters = m.GetParameters();
				if (m.Name == name && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(msgType))
				{
					found = m;
					break;
				}
			}
		}
		handlers[(type, name)] = found;
		return found;
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The message bus: scripts Listen on a channel, and each Message sent calls its handler
/// (functionName, e.g. _Award) with the message on every live listener of its channel.
/// </summary>
[System.Serializable]
public class Messenger : MonoBehaviour
{
	// The live bus, or null; a Message made while there is none is dropped.
	[System.NonSerialized]
	public static Messenger instance;

	private Dictionary<string, List<MonoBehaviour>> listeners = new Dictionary<string, List<MonoBehaviour>>();
	private Queue<Message> queue = new Queue<Message>();

	// The scene's bus, made on first use when the scene has none.
	public static Messenger use
	{
		get
		{
			if (!instance) instance = (Messenger)new GameObject("Messenger").AddComponent(typeof(Messenger));
			return instance;
		}
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Listen(string channel, MonoBehaviour listener)
	{
		if (!listeners.ContainsKey(channel)) listeners[channel] = new List<MonoBehaviour>();
		if (!listeners[channel].Contains(listener)) listeners[channel].Add(listener);
	}

	// A message sends itself from its base constructor, before its own fields are set: one whose
	// type adds fields is delivered at the end of the frame, one without is delivered at once, in
	// its place among the sender's calls (a new target resets the selection before it is made).
	public virtual void Send(Message message)
	{
		if (message.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Length == 0) Deliver(message);
		else queue.Enqueue(message);
	}

	public virtual void LateUpdate()
	{
		while (queue.Count > 0) Deliver(queue.Dequeue());
	}

	// Listeners without the handler are skipped quietly; destroyed ones drop out.
	public virtual void Deliver(Message message)
	{
		if (!listeners.ContainsKey(message.listenerType)) return;
		List<MonoBehaviour> channel = listeners[message.listenerType];
		foreach (MonoBehaviour listener in channel.ToArray())
		{
			if (!listener) channel.Remove(listener);
			if (!listener || !listener.gameObject.active) continue;
			MethodInfo handler = listener.GetType().GetMethod(message.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (handler == null) continue;
			object result = handler.Invoke(listener, new object[] { message });
			if (result is IEnumerator) listener.StartCoroutine((IEnumerator)result);
		}
	}
}

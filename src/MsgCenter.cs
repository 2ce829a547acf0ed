using System;
using System.Collections.Generic;

/// <summary>
/// Message centre: listeners registered under a key (see MsgKey) get the object sent with it.
/// </summary>
public static class MsgCenter {

	private static Dictionary<string, Action<object>> _listeners = new Dictionary<string, Action<object>>();

	public static void AddListener(string key, Action<object> listener) {
		Action<object> old;
		_listeners.TryGetValue(key, out old);
		_listeners[key] = old + listener;
	}

	public static void RemoveListener(string key, Action<object> listener) {
		Action<object> old;
		if (_listeners.TryGetValue(key, out old)) {
			_listeners[key] = old - listener;
		}
	}

	public static void SendMsg(string key, object obj) {
		Action<object> listener;
		_listeners.TryGetValue(key, out listener);
		Tools.ExecuteAction(listener, obj);
	}
}

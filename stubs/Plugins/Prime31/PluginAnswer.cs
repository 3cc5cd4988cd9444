// Stand-in for Android's UnitySendMessage, through which the Prime31 plug-ins answer their Unity-side managers.
using System;
using System.Collections;
using UnityEngine;

static class PluginAnswer
{
	// Hands the answer to the manager object named after T (made and kept across scenes if no scene has one) on the next frame,
	// or after the given seconds (a store's dialog); returns the manager.
	public static T Later<T>(Action<T> answer, float seconds = 0) where T : MonoBehaviour
	{
		GameObject go = GameObject.Find(typeof(T).Name);
		T manager = go != null ? go.GetComponent<T>() : null;
		if (manager == null)
		{
			go = new GameObject(typeof(T).Name);
			manager = go.AddComponent<T>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		manager.StartCoroutine(Deliver(manager, answer, seconds));
		return manager;
	}

	static IEnumerator Deliver<T>(T manager, Action<T> answer, float seconds)
	{
		yield return seconds > 0 ? new WaitForSeconds(seconds) : null;
		answer(manager);
	}
}

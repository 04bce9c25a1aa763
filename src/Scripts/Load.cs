/*
 * Loads a scene after setting time back to normal speed, since timeScale stays global across
 * loads.
 */
using UnityEngine;

public static class Load
{
	public static void Scene(string name)
	{
		Time.timeScale = 1f;
		Application.LoadLevel(name);
	}
}

// Stand-in for the Google Analytics plugin: no analytics service, it prints each screen it is told of.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }

	public void LogScreen(string title) { Console.WriteLine("GoogleAnalytics: screen " + title); }
}

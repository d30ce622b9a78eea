/*
 * Sends a named stat value to the page's stats submit function, and does nothing until the API has
 * loaded.
 */
using UnityEngine;

public class KongregateStats {
	public void Submit(string statName, int value) {
		Kongregate.LoggedExternalCall("kongregate.stats.submit", new object[] {statName, value});
	}
}

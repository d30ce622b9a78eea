/*
 * Holds two shared display strings that the start menu draws as labels.
 */
using UnityEngine;

public static class Version
{
	internal static string versionString = "Ver. 1.1.0.10";
	internal static string versionName = "March 3 2012";	
}

/*
 * Holds a name and two integer scores, both starting at zero.
 */
using UnityEngine;

public class HighScore
{
	public string name;
	public int score1 = 0;
	public int score2 = 0;
}

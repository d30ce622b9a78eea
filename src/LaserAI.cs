/*
 * Moves a player shot straight outward along a fixed angle. It is placed in polar form, with x
 * from sine and y from cosine, so angle 0 points up and z stays at -2.
 */
using UnityEngine;

public class LaserAI : MonoBehaviour, IColorFire {
	public int color = 1;
	public float angle = 0;
	public Color renderColor;
	
	public float speed = 10;
	public float distance = 0;
	
	Game game;

	void Start()
	{
		// The angle is in radians and is converted to degrees and negated to match the clockwise
		// layout used by the position formula.
		transform.rotation = Quaternion.Euler(0, 0, -angle * 180 / Mathf.PI);
		transform.position = new Vector3(Mathf.Sin(angle) * distance, Mathf.Cos(angle) * distance, -2);
		
		// The color is used as an index into the game's render colors; player shots carry a
		// bitmask from 1 to 6.
		renderColor = Game.game.renderColors[color];
		
		LineRenderer r = gameObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
		r.SetColors(renderColor, renderColor);
	}

	void Update()
	{
		// Distance grows at speed units per second; the shooter sets the start distance before
		// Start runs.
		distance += speed * Time.deltaTime;
		transform.position = new Vector3(Mathf.Sin(angle) * distance, Mathf.Cos(angle) * distance, -2);
	}


	public int GetColor()
	{
		return color;
	}

	public void SetColor( int color )
	{
		this.color = color;
	}
}

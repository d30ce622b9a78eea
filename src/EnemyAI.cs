/*
 * Base for enemies placed in polar coordinates around the origin by angle in radians and distance,
 * which are turned into a world position and distance-based scale each frame. Unity's Start,
 * Update and LateUpdate do shared bookkeeping and call the virtual OnStart, OnUpdate and
 * OnLateUpdate hooks for subclass behavior. Collisions route through OnTriggerEnter to TakeDamage
 * and Explode, which scores, reports wave kills, calls OnExplode and destroys the object.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour, IEnemyAngle, IPlanetDamage
{
	public float angle;

	public float distance = 5f;

	public float speed = 1f;

	public float size = 0.05f;

	public float minSize = 0.05f;

	public float maxSize = 0.3f;

	public bool isWaveEnemy;

	public bool canMove = true;

	public bool canCollide = true;

	public int canCollideLayer = Layers.Enemy;

	public int cantCollideLayer = Layers.Neutral;

	public bool canHarmPlanet = true;

	public bool canHarmPlayer = true;

	public bool canBeShotDown = true;

	public int startingHealth = 1;

	public int health = 1;

	public AudioClip explosionAudio;

	public AudioClip hitAudio;

	public GameObject explosionPrefab;

	public int color = 1;

	public float explosionVolume = 1f;

	public float hitVolume = 1f;

	public int planetDamage = 1000;

	public int points = 100;

	public bool scaleIsDistanceBased = true;

	public int GetDamage()
	{
		return planetDamage;
	}

	public void SetAngle(float angle)
	{
		this.angle = angle;
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnLateUpdate()
	{
	}

	protected virtual void OnExplode()
	{
	}

	private void Start()
	{
		// Speed is scaled before OnStart so subclasses see the scaled value, and positioning comes
		// after OnStart so values it sets apply from the first frame.
		speed *= Game.game.enemySpeed;
		transform.rotation = Quaternion.Euler(0f, 0f, -angle * 180f / Mathf.PI);
		OnStart();
		SetPositionAndScale();
		health = startingHealth;
		SetRenderColors();
	}

	private void Update()
	{
		// While the player is respawning, every enemy removes itself, still counting toward the
		// wave.
		if (Game.playerController.respawnTimer > 0f)
		{
			Destroy(gameObject);
			if (isWaveEnemy)
			{
				Game.game.ReportEnemyDestroyed();
			}
		}
		if (Game.game.gameOver)
		{
			canMove = false;
		}
		if (canMove)
		{
			OnUpdate();
			// Keeps angle within 0 to 2π after the subclass has moved it.
			while (angle > Mathf.PI * 2f)
			{
				angle -= Mathf.PI * 2f;
			}
			while (angle < 0f)
			{
				angle += Mathf.PI * 2f;
			}
			SetPositionAndScale();
		}
	}

	private void LateUpdate()
	{
		if (canCollide)
		{
			gameObject.layer = canCollideLayer;
		}
		else
		{
			gameObject.layer = cantCollideLayer;
		}
		OnLateUpdate();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!canCollide)
		{
			return;
		}
		if (canHarmPlanet && other.gameObject.layer == Layers.Planet)
		{
			Explode();
		}
		if (canHarmPlayer && other.gameObject.layer == Layers.Player)
		{
			Explode();
		}
		if (canBeShotDown && other.gameObject.layer == Layers.PlayerFire)
		{
			IColorFire colorFire = other.gameObject.GetComponent(typeof(IColorFire)) as IColorFire;
			if (colorFire != null)
			{
				int color = colorFire.GetColor();
				// Color 0 enemies are hurt by any color; otherwise only matching fire hurts, but
				// the shot is destroyed either way.
				if (color == this.color || this.color == 0)
				{
					TakeDamage(color);
				}
			}
			Destroy(other.gameObject);
		}
	}

	private void SetPositionAndScale()
	{
		// x = sin, y = cos puts angle 0 straight up and increases clockwise, matching the -angle
		// rotation used for facing.
		transform.position = new Vector3(Mathf.Sin(angle) * distance, Mathf.Cos(angle) * distance, -2f);
		if (scaleIsDistanceBased)
		{
			// Mathf.Lerp clamps, so a distance of 5 or more gives minSize, 0 gives maxSize and 2.5
			// gives their midpoint (0.175 with the defaults).
			size = Mathf.Lerp(maxSize, minSize, distance / 5f);
			transform.localScale = new Vector3(size, size, size);
		}
	}

	private void SetRenderColors()
	{
		Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(LineRenderer));
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			LineRenderer lineRenderer = (LineRenderer)componentsInChildren[i];
			Color color = Game.game.renderColors[this.color];
			lineRenderer.SetColors(color, color);
		}
	}

	private void Explode()
	{
		// Cleared first so further triggers this frame return early and cannot explode it again.
		canCollide = false;
		if (explosionPrefab != null)
		{
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		}
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(false);
		}
		Game.PlayAudioClip(explosionAudio, transform.position, explosionVolume);
		Game.game.score += points;
		if (points >= 100)
		{
			GameObject floater = (GameObject)Instantiate(Game.game.pointsFloaterPrefab, transform.position, Quaternion.identity);
			TextMesh textMesh = (TextMesh)floater.GetComponent(typeof(TextMesh));
			textMesh.text = points.ToString();
			Destroy(floater, 1.5f);
		}
		OnExplode();
		if (isWaveEnemy)
		{
			Game.game.ReportEnemyDestroyed();
			// Cleared so that the respawn clear-out in Update does not report it a second time.
			isWaveEnemy = false;
		}
		Destroy(gameObject);
	}

	private void TakeDamage(int fireColor)
	{
		health--;
		if (health <= 0)
		{
			Explode();
		}
		else
		{
			Game.PlayAudioClip(hitAudio, transform.position, hitVolume);
		}
	}
}

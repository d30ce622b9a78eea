using UnityEngine;

public class PlanetAI : MonoBehaviour {
	public float popAddTimer = 1;

	public bool canCollide = true;
	
	void Start()
	{
	}

	void Update()
	{
		if (!Game.game.gameOver) {
			popAddTimer -= Time.deltaTime;
			// Adds one person per 0.25 s and loops to catch up after long frames. With the timer
			// at 0.1 and a 0.6 s frame, it reaches -0.5, adds two and ends at 0. The timer
			// advances even at the 10000 cap.
			while (popAddTimer < 0) {
				if (Game.game.population < 10000) {
					Game.game.population += 1;// we could adjust this based on time passed, but no need, unless this is a slow computer
				}
				popAddTimer += 0.25f;
			}
		}		
	}


	void OnTriggerEnter(Collider other)
	{		
		if (canCollide) {
			// Enemies and bombs reaching the planet cost population equal to their damage; they
			// are not destroyed here.
			if (other.gameObject.layer == Layers.Enemy || other.gameObject.layer == Layers.EnemyBomb) {
				IPlanetDamage planetDamage = other.gameObject.GetComponent(typeof(IPlanetDamage)) as IPlanetDamage;
				if (planetDamage != null) {
					LosePopulation(planetDamage);   
				}
			}
			
			if (other.gameObject.layer == Layers.EnemyFire) {
				Destroy(other.gameObject);//nodes have their own life time, so this may never happen
			}
		}
	}
	
	void LosePopulation(IPlanetDamage planetDamage)
	{
		Game.game.ReducePopulation(planetDamage.GetDamage());	
	}
}

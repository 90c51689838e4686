using UnityEngine;

public class Projectile : MonoBehaviour 
{
	public float projectileSpeed;
	public GameObject explosionPrefab;
    /// <summary>
    /// Filled in Start from the scene object named "Enemy", which receives every main hit.
    /// </summary>
    private Enemy enemy;

	// Use this for initialization
	void Start () 
	{
		//initializes enemy so the script can access it later
		enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float amtToMove = projectileSpeed * Time.deltaTime;
		transform.Translate (Vector3.up * amtToMove);
		// Above 6.4, past the top of the playfield at y 5, the shot is removed.
		if(transform.position.y > 6.4f)
		{
			Destroy (this.gameObject);
		}
	}
    
    //when projectile collides with a collided check what collider is
    void OnTriggerEnter(Collider otherObject)
    {
        Debug.Log("We hit: " + otherObject.name);
        if (otherObject.tag == "Enemy")
        {
            Instantiate(explosionPrefab, transform.position, transform.rotation);
            // Each hit raises min by 0.3 and max by 0.8, so the enemy gets faster and its speed
            // range widens by 0.5.
            enemy.minSpeed += 0.3f;
            enemy.maxSpeed += 0.8f;
            enemy.SetPositionAndSpeed();
			// At 100 points per hit, Level1 needs 10 hits, Level2 needs 7 and Level3 needs 12.
			// Score resets before each load.
			Player.score += 100;

						if (Application.loadedLevelName.Equals ("Level3") && Player.score >= 1200) {
								Player.score = 0;
								Application.LoadLevel ("Start_Final");
						}
            else if (Player.score >= 1000 && Application.loadedLevelName.Equals("Level1"))
            {
                Player.score = 0;
                Application.LoadLevel("Story2");
            }
            else if (Player.score >= 700 && Application.loadedLevelName.Equals("Level2"))
            {
                Player.score = 0;
                Application.LoadLevel("Start_Miniboss");
            }
            Destroy(this.gameObject); //we need to destroy the laser projectile that collided
        }
        else if (otherObject.tag == "Enemychild")
        {
            Instantiate(explosionPrefab, transform.position, transform.rotation);
            otherObject.gameObject.SetActive(false); //disable child of the enemy
            Destroy(this.gameObject);
        }
    }
}

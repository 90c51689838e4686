using UnityEngine;
using System.Collections;

	//will help us move player
	public class Player : MonoBehaviour {

		
		private int blinkCount;
	    //checks current player stste
		public static int lives = 3;

		//use a finite-state machine
		enum State
		{
			Playing,
			Explosion,
			Invincible
		};
		// latest state the player is in
		State state;
        
        //tracks current spawned projectile
        public static GameObject currentProjectile;
        /// <summary>
        /// Statics persist across scenes. Projectile resets score when a level is cleared, and
        /// losing resets it too.
        /// </summary>
        public static int score;
        public static float time;
        //variable to track the number of hits the player had missed in the last level
        public static int missed;
        public static string previousScene;
    	
    	//a variable to track how fast the player moves
		public float playerSpeed;
        // Represents spawning of lasers
		public GameObject projectilePrefab;
		public GameObject explosionPrefab;
		public Enemy enemy;
		public GameObject mainCamera;

        //offset in the y-axis for where to hit the laser
		public float projectileOffset;
		//how long before we respawn after we are hit
		private float shipInvisibleTime = 1.5f;

		//how fast shipbecomes visisble after it is hit
		private float shipMoveOnToScreenSpeed = 5.0f;
		private float blinkRate = 0.1f;
		private int numberOfTimesToBlink = 10;

		// Use this for initialization
		void Start () 
		{
			// Records the active scene each time a Player starts.
			previousScene =Application.loadedLevelName;
		}
		
		
		// Update is called once per frame
		void Update () 
		{
			//player can only move while not exploding
			
			if(state != State.Explosion)
			{   
				// Refreshed only while not exploding, so during a death it holds the time of the
				// hit.
				time = Time.time;
				//multiply player speed by the axis value of the horizonal and vertical axis and time
				//movement speed would be the same, regardless of the function
				float moveX = Input.GetAxis("Horizontal") * playerSpeed * Time.deltaTime;
				float moveY = Input.GetAxis ("Vertical") * playerSpeed * Time.deltaTime; 
				//Input.GetAxis"Horizontal" can take value -1 to 1 for  negative and positive movements
                
        // as player is holding down an arrow key increase the player's value
        // transform is the player's gameobject translate.. so 
        // .. tells which axis in the world space: right indicates x axis
        // moveX distance you wanna move, space - this is the relative direction
				transform.Translate(Vector3.right * moveX, Space.World);
				// World space keeps movement axis-aligned while the ship is tilted by 30 degrees.
				transform.Translate(Vector3.up * moveY, Space.World);

				//moving left
				if(moveX < 0.0f)
				{
					//return left animation
					transform.rotation = Quaternion.Euler(0,30,0);
			    }

				//moving right
				else if (moveX > 0.0f)
				{
					//returns right animation
					transform.rotation = Quaternion.Euler(0,-30,0);
				}
				//if not moving return to normal position
				else
				{
					//no tiling
					transform.rotation = Quaternion.Euler(0,0,0);
				}

				//wrap player's movement around the stage
				//left edge
				if(transform.position.x < -7.4f)
				{
					// The playfield is x in [-7.4, 7.4] and y in [-5, 5]; crossing one edge places
					// the ship on the opposite one.
					transform.position = new Vector3(7.4f, transform.position.y, transform.position.z);
				}

				//right edge
				if(transform.position.x>7.4f)
				{
					transform.position = new Vector3(-7.4f, transform.position.y, transform.position.z);
				}

				//wrap player's movement vertically
				//bottom
				if(transform.position.y < -5.0f)
				{
					transform.position = new Vector3 (transform.position.x, 5.0f, transform.position.z);
				}
				//top
				if(transform.position.y > 5.0f)
				{
					transform.position = new Vector3 (transform.position.x, -5.0f, transform.position.z);
				}
				
				// Firing also works while Invincible.
				if (Input.GetKeyDown("space")) //fire when space is pressed
				{
                    //creating new projectile
                    Instantiate(projectilePrefab, transform.position, Quaternion.identity);
				}
            }

		}

		/// <summary>
		/// Hits count only in Playing, so the ship is immune during the explosion and the blinking
		/// after it.
		/// </summary>
		void OnTriggerEnter(Collider otherObject)
		{
					//find game object with the tag lives + current number of lives starting with 3,2,1
			    if(otherObject.tag == "Enemy" && state == State.Playing)
			    {
			    	// The icon tag uses the count before decrementing: with 3 lives, "live3" is
			    	// removed and lives becomes 2.
			    	Destroy(GameObject.FindWithTag("live" + lives));
                    lives--;
			    	// Only a main Enemy hit sends the enemy back; a child hit leaves it in place.
			    	enemy.SetPositionAndSpeed();

						StartCoroutine( DestroyShip());
			    }
				else if (otherObject.tag == "Enemychild" && state == State.Playing) {
					Destroy(GameObject.FindWithTag("live" + lives));
					lives--;

					StartCoroutine(DestroyShip());
				}
		}




		//will shake the camera when the player dies
		 IEnumerator ShakeCamera() 
		{
				// The offsets -0.1, +0.2, -0.2 and +0.1 sum to zero, so after 0.3 seconds the
				// camera ends where it began.
				mainCamera.transform.position = new Vector3(
					mainCamera.transform.position.x - 0.1f, 
					mainCamera.transform.position.y, 
					mainCamera.transform.position.z);

				//wait some time
				yield return new WaitForSeconds(0.1f);
				mainCamera.transform.position = new Vector3(
					mainCamera.transform.position.x + 0.2f, 
					mainCamera.transform.position.y, 
					mainCamera.transform.position.z);

				yield return new WaitForSeconds(0.1f);
				mainCamera.transform.position = new Vector3(
					mainCamera.transform.position.x - 0.2f, 
					mainCamera.transform.position.y, 
					mainCamera.transform.position.z);

				yield return new WaitForSeconds(0.1f);
				mainCamera.transform.position = new Vector3(
					mainCamera.transform.position.x + 0.1f, 
					mainCamera.transform.position.y, 
					mainCamera.transform.position.z);
		}

		//destroy the ship and bring it back if lives are left
	 IEnumerator DestroyShip() 
	 {
		StartCoroutine(ShakeCamera());
	 	
	 	// Reset on each death so every respawn blinks the full count.
	 	blinkCount = 0;
	 

		// Set before the ship moves to y -5.5, because Update skips wrapping during Explosion;
		// otherwise the wrap would send the ship to the top.
		state = State.Explosion;

		Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
	 	
	 	//get off screen
        transform.position = new Vector3(0.0f, -5.5f, transform.position.z);
        #region waitingTime
        //wait
		yield return new WaitForSeconds(shipInvisibleTime);

		//if a life is remaining, move ship back onto  the screen
		if (lives > 0)
		{

			// Rises from -5.5 to -2.2 at 5 units per second, about 0.66 seconds, held at x 0.
			while (this.transform.position.y < -2.2)
			{
				//calculate how much to move
				float amtToMove = shipMoveOnToScreenSpeed * Time.deltaTime;

				//move back onto screen
				this.transform.position = new Vector3 (
					0.0f,
					this.transform.position.y + amtToMove,
					this.transform.position.z);

				//waits until next frame in game
				yield return 0;
			} 

            #endregion

            //start making the ship invincible when ship is close enough (from the while loop)
            state = State.Invincible;

				//blink briefly
			while(blinkCount< numberOfTimesToBlink)
			{
				//toggle renderer to blink
			gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled = !gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled;

			// Only turning the renderer on counts, so 10 blinks are 20 toggles, about 2 seconds,
			// ending visible if the ship started visible.
			if(gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled == true)
				{
					blinkCount ++;
				}

				yield return new WaitForSeconds(blinkRate);
			}

			//then go back to normal play
				state = State.Playing;

		}
			else
			{
				// With no lives left, the ship stays in Explosion, so input stays off until the
				// Lose scene loads.
				Player.score = 0;
				Application.LoadLevel("Lose");
			}
	 }
	}

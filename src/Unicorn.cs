using UnityEngine;

/// <summary>
/// Start reads this Rigidbody without checking for it; the attribute makes Unity add one whenever
/// this component is attached.
/// </summary>
[RequireComponent (typeof(Rigidbody))]	// we say, we need the unicorn to have a rigidbody.
public class Unicorn : MonoBehaviour {
			
		// based on these states, the unicorn shows a different behaviour
		private enum State {
		    Standing,
			PrepareRamming,
			Ramming,
		    Jumping,
		    Searching,
		    Falling,
		    Shooting,
		    Slime,
		    KnockedOut
		};
		
		/// <summary>
		/// Defaults to Standing, the first enum value, so the unicorn begins by rising to its
		/// standing height.
		/// </summary>
		private State state;
		
		// we need to keep track of the time passed since we entered a state
		
		private float stateTime;
		
		// let's make some variables that are not visible from outside the file
		private Rigidbody unicornRigidbody;		
		
		// declare the two legs with nice blue patterns. This is an array, meaning: it can hold more than one leg
		// [] means array. In Unity, when you create an array, you can declare it as a public variable. This creates 
		// multiple input fields in the Inspector.
		
		public GameObject[] legs;
		// positions of the legs
		private Transform[] legPositions;
		
		// keep track of how long to wait
		
		private int randomWaitingTime;
		
		// the player
		
		public GameObject player;
		
		// where the player might be when the unicorn rams
		
		private Vector3 playerRamPosition;
		
		// create bubble gums
		
		public Transform bubblegumSpawnPoint; // declare a not visible GameObject
		public GameObject bubblegumPrefab; // declare a visible (!) GameObject.
		
		// create slimes
		public Transform slimeSpawnPoint;
		public GameObject slimePrefab;
		
		// initialize unicorn lives;
		public int lives = 3;
		
		// This is run when the unicorn is created
		void Start () {
			// initalize what we need
			stateTime = Time.time; // get the time in seconds since start
			unicornRigidbody = this.gameObject.GetComponent<Rigidbody> ();
			// this.gameObject here means: the gameObject 'unicorn'. which is here: the whole unicorn with all the stuff
			// that belongs to it, and the rigidbody.
			
			randomWaitingTime = generateWaitingTime ();
		}
		
		// Update is always run before rendering what happens (that means: updating the game scene)
		void Update () {
			// make the unicorn look at the player
			// unless it is in the mode `Ramming`, in which case it shall move towards the point where the player
			// just was, without checking what the play does afterwards.
			
			if (state != State.Ramming) {
				if (player != null) { //before destroyed, player still existed, then this script would still check for it's transform
				
					// the transform component is everything that has to do with global position, rotation, and scale
					// -> we need to know where the player is: player.transform.position
					// -> we need to know where the unicorn is: this.transform.position
					
					this.transform.LookAt (new Vector3 (player.transform.position.x, this.transform.position.y, player.transform.position.z));
					// this calculates the rotational values, therefore we need to keep the player position where it is not important
					// (the y direction, i.e. the height of the unicorn shall not change), fixing it to the same position as the
					// unicorn.
				}
			}
		}
		
		/// <summary>
		/// The state checks are separate ifs, not else-ifs, so a state chosen earlier in a step
		/// also runs in that step. Standing to Jumping starts rising at once, and Standing to
		/// Shooting fires and returns to Standing in the same step.
		/// </summary>
		void FixedUpdate () {
			// this is run before the physics are calculated. Everything we do here is translated into
			// a nicer movement by Unity itself.
			
			// let's check which state we are in and initiate the right kind of behaviour
			if (state == State.Standing) {
				// if the unicorn is not placed at the right height, move it there first. Only if it is there, the
				// other stuff happens
				if (this.transform.position.y < 3.88) {
					// Rises 0.4 per physics step until y reaches 3.88. The return skips every
					// other state for this step.
					this.transform.Translate (Vector3.up * 0.4f); // it only needs to go up.
					return;
				}
				
				// change state after the random waiting time
				if (Time.time - stateTime > randomWaitingTime) {
					// when the unicorn has 3 or more lives, it either jumps or rams
					if (lives > 2) {
						// The int overload excludes the maximum, so this yields 0 or 1.
						int num = Random.Range (0, 2);
						if (num == 0) {
							state = State.Jumping;
						} else {
							state = State.PrepareRamming;
							// Only PrepareRamming restarts the timer here, because its 3-second
							// wind-up is measured from it.
							stateTime = Time.time;
						}
					}
					// when the unicorn gets down to 2 lives, the unicorn can
					// also shoot gum
					if (lives == 2) {
						int num = Random.Range (0, 2);
						if (num == 0) {
							state = State.Jumping;
						} else {
							state = State.Shooting;

						}
					// when the unicorn gets down to its last live, it can jump, shoot gum or throw slime
					}
					if (lives == 1) {
						// Yields 0, 1 or 2, one value per attack.
						int num = Random.Range (0, 3);
						if (num == 0) {
							state = State.Jumping;
						} else if (num == 1) {
							state = State.Shooting;
						} else {
							state = State.Slime;
						}					}
					// generate the next random waiting time
					randomWaitingTime = generateWaitingTime ();
				}
			}

			if (state == State.Jumping) {
				// move unicorn upwards
				this.transform.Translate (Vector3.up * 0.4f);
				// let the unicorn jump until it gets invisible
				if (this.transform.position.y > 36f) {
					state = State.Searching;
					stateTime = Time.time;
				}
			}
			
			// Each step closes the fraction Time.deltaTime of the horizontal gap, so the unicorn
			// trails the player rather than snapping onto it. The height stays at the jump peak.
			if (state == State.Searching) {
				// get the player position after 3 seconds searching
				if (Time.time - stateTime > 3) {
					state = State.Falling;
				}
				
				// let the unicorn follow the player
			if (player != null)
			   transform.position = new Vector3(Mathf.Lerp(transform.position.x, player.transform.position.x, Time.deltaTime * 1f), transform.position.y, Mathf.Lerp(transform.position.z, player.transform.position.z, Time.deltaTime * 1));
			}
			
			// Turning off kinematic hands the fall to the physics engine. Landing is handled in
			// OnTriggerEnter, which makes it kinematic again.
			if (state == State.Falling) {
				// if it lands see method OnTriggerEnter
				unicornRigidbody.isKinematic = false;
			}

			if (state == State.PrepareRamming) {
				if (Time.time - stateTime > 3) {
					// The player position is sampled once here, and Ramming heads for that point
					// even if the player moves away.
					state = State.Ramming;
					
					// we need to know where the player will be approximately, so we save his position as the
					// place towards which the unicorn is going to be walking.
					
					if (player != null)
						playerRamPosition = player.transform.position;
				}
			}
			
			// z closes at twice the rate of x. Lerp only approaches the target, so arrival is
			// judged on integer parts below.
			if (state == State.Ramming) {
			   // see https://docs.unity3d.com/ScriptReference/Mathf.Lerp.html
			   transform.position = new Vector3(Mathf.Lerp(transform.position.x, playerRamPosition.x, Time.deltaTime * 1), transform.position.y, Mathf.Lerp(transform.position.z, playerRamPosition.z, Time.deltaTime * 2));
			   
			   // if the unicorn has reached its target, we don't reach this point again, so change state. This only happens if the player doesn't block the unicorn.
			   if ((int) transform.position.x == (int)playerRamPosition.x) {
			   	   // Casting truncates toward zero, so 3.9 and 3.1 match, and so do -0.5 and 0.5.
			   	   // Both axes must match to end the charge.
			   	   if ((int) transform.position.z == (int)playerRamPosition.z) {
			   		 state = State.Standing;
			   		 stateTime = Time.time;
			   	   }
			   }
			}
			
			if (state == State.KnockedOut) {
			   // Sinks toward y 0.19 by a fraction of the remaining gap each step.
			   this.transform.position = new Vector3(this.transform.position.x, Mathf.Lerp(this.transform.position.y, 0.19F, Time.deltaTime * 0.9F), this.transform.position.z);
			}
			
			// After 3 seconds on the ground it stands again, and Standing lifts it back to 3.88
			// before choosing its next move.
			if (state == State.KnockedOut && Time.time - stateTime > 3) {
				state = State.Standing;
				stateTime = Time.time;
			}
			
			if (state == State.Shooting) {
				// One gum per entry into Shooting; the state then returns to Standing and the wait
				// restarts.
				Invoke("fireBubbleGum", 0f);
				state = State.Standing;
				stateTime = Time.time;
			}
			if (state == State.Slime) {
				// create a new instance of a slime prefab
				GameObject newSlime = Instantiate(slimePrefab);
				// set the position of this object to the slime spawn position
				newSlime.transform.position = slimeSpawnPoint.position;
				// A world-space impulse of 16 up and 2 back along z. The resulting speed depends
				// on the slime prefab's mass, and the prefab must carry a Rigidbody.
				newSlime.GetComponent<Rigidbody>().AddForce(0f, 16f, -2f, ForceMode.Impulse);
				state = State.Standing;
				stateTime = Time.time;
			}
		}
		
		/// <summary>
		/// Any trigger contact counts: while Falling it means landing, and while Ramming it ends
		/// the charge early.
		/// </summary>
		void OnTriggerEnter(Collider collision) {
			
			// when the unicorn hits the ground, get out of falling state. If collision with obstacle occurs, get out of ramming state.
			if (state == State.Falling) {
				state = State.KnockedOut;
				// Kinematic again, so physics stops moving it and FixedUpdate's direct position
				// changes take over.
				unicornRigidbody.isKinematic = true;
				stateTime = Time.time;
			}
			
			if (state == State.Ramming) {
				state = State.Standing;
				stateTime = Time.time;
			}
		}
		
		// generate random waiting time between 3 and 5 seconds
		int generateWaitingTime () {
				// The maximum is exclusive, so this gives 3, 4 or 5 seconds.
				return Random.Range (3, 6);
		}
		
		/// <summary>
		/// The gum flies 8 units per second along the unicorn's facing, which Update keeps turned
		/// toward the player except while ramming.
		/// </summary>
		void fireBubbleGum () {
			// create a new instance of a bubble gum prefab
			Rigidbody bubblegum = createBubblegum ();
			// make it move forward -> change velocity property of rigidbody
			bubblegum.velocity = transform.forward * 8;
		}
		
		/// <summary>
		/// The prefab must have a Rigidbody, since fireBubbleGum sets its velocity.
		/// </summary>
		Rigidbody createBubblegum () {
			// create a new instance of a bubble gum prefab
			GameObject newBubbleGum = Instantiate(bubblegumPrefab);
			// set the position of this object to the gun's projectile spawn position
			newBubbleGum.transform.position = bubblegumSpawnPoint.position;
			// return its Rigidbody component
			return newBubbleGum.GetComponent<Rigidbody>();
		}
		
		// called when unicorn gets shot
		public void loseLife () {
			// Hits count only while knocked out; all others are ignored. A counted hit ends the
			// knockout at once.
			if (state == State.KnockedOut) {
				this.lives--;
				state = State.Standing;
			}
			// Checked on every call, so reaching zero lives loads the Win scene.
			if (lives < 1) {
				print ("You have won!");
				Application.LoadLevel ("Win");
			}
		}
		
}

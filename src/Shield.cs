using UnityEngine;

    /// <summary>
    /// Uses the same input, tilt and wrapping as Player, so with an equal playerSpeed it stays over
    /// the ship.
    /// </summary>
    public class Shield : MonoBehaviour
    {
        /// <summary>
        /// Hits of both tags share one counter; the second hit of either kind ends the shield.
        /// </summary>
        private int count;
        
    	//a variable to track how fast the player moves
        public float playerSpeed;
        public Enemy enemy;
        public GameObject explosionPrefab;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            //multiply player speed by the axis value of the horizonal and vertical axis and time
            //movement speed would be the same, regardless of the function
            float moveX = Input.GetAxis("Horizontal") * playerSpeed * Time.deltaTime;
            float moveY = Input.GetAxis("Vertical") * playerSpeed * Time.deltaTime;
            //Input.GetAxis"Horizontal" can take value -1 to 1 for  negative and positive movements

            // as player is holding down an arrow key increase the player's value
            // transform is the player's gameobject translate.. so 
            // .. tells which axis in the world space: right indicates x axis
            // moveX distance you wanna move, space - this is the relative direction
            transform.Translate(Vector3.right * moveX, Space.World);
            transform.Translate(Vector3.up * moveY, Space.World);

            //moving left
            if (moveX < 0.0f)
            {
                //return left animation
                transform.rotation = Quaternion.Euler(0, 30, 0);
            }

            //moving right
            else if (moveX > 0.0f)
            {
                //returns right animation
                transform.rotation = Quaternion.Euler(0, -30, 0);
            }
            //if not moving return to normal position
            else
            {
                //no tiling
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }

            //wrap player's movement around the stage
            //left edge
            if (transform.position.x < -7.4f)
            {
                // Same bounds as Player, so ship and shield wrap on the same frame.
                transform.position = new Vector3(7.4f, transform.position.y, transform.position.z);
            }

            //right edge
            if (transform.position.x > 7.4f)
            {
                transform.position = new Vector3(-7.4f, transform.position.y, transform.position.z);
            }

            //wrap player's movement vertically
            //bottom
            if (transform.position.y < -5.0f)
            {
                transform.position = new Vector3(transform.position.x, 5.0f, transform.position.z);
            }
            //top
            if (transform.position.y > 5.0f)
            {
                transform.position = new Vector3(transform.position.x, -5.0f, transform.position.z);
            }
        }

        void OnTriggerEnter(Collider otherObject)
        {
            //the shield breaks after two hits
            if (otherObject.tag == "Enemy")
            {
                // A main Enemy is sent back just as it is when it hits the ship; children are not.
                enemy.SetPositionAndSpeed();
                count++;
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                if (count == 2)
                {
                    // A main Enemy hit only deactivates the object, which can then be re-enabled.
                    // A child hit destroys it.
                    gameObject.SetActive(false);
                }
            }
            else if (otherObject.tag == "Enemychild")
            {
                count++;
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                if (count == 2)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

using UnityEngine;

/// <summary>
/// Falls from just above the top of the playfield and is sent back there, at a new speed, once it
/// is below the bottom. Its children, tagged "Enemychild", ride along.
/// </summary>
public class Enemy : MonoBehaviour
{
	public float minSpeed;
	public float maxSpeed;
	private float currentSpeed;

	// Use this for initialization
	void Start ()
	{
		SetPositionAndSpeed();
	}

	// Update is called once per frame
	void Update ()
	{
		float amtToMove = currentSpeed * Time.deltaTime;
		transform.Translate(Vector3.down * amtToMove, Space.World);

		if (transform.position.y < -7.0f)
		{
			SetPositionAndSpeed();
		}
	}

	// Picks a new speed and places the enemy at a random x, out of sight above the top.
	public void SetPositionAndSpeed ()
	{
		currentSpeed = Random.Range(minSpeed, maxSpeed);
		transform.position = new Vector3(Random.Range(-7.4f, 7.4f), 7.0f, transform.position.z);
	}
}

using UnityEngine;

public class Stars : MonoBehaviour 
{
	public float speed;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	//speed*time to make the stars move at the same speed regardless of frame rate
		float amtToMove = speed * Time.deltaTime;
		transform.Translate (Vector3.down * amtToMove, Space.World);

		// Below -10.75 a star jumps to 14.0, so each star loops over a 24.75-unit span.
		if(transform.position.y < -10.75f)
		{
			transform.position = new Vector3(transform.position.x, 14.0f, transform.position.z);
		}
	}
}

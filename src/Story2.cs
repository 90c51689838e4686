/*
 * Runs a three-stage cutscene through chained coroutines that share the currentSpeech cursor.
 * After one second the happy image appears and the bubble and nextSpeech1 start. Each nextSpeech
 * method shows its array's first line and passes the rest to newText. newText clears the bubble
 * every three lines and, once an array is done, resets the cursor and starts the stage its index
 * names. After stage three the images and text are hidden and los is activated. Update drifts the
 * umbrella while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Story2 : MonoBehaviour {
		public Image background;
		public Image background_blue;
			
		public Image gingerman_happy;
		public Image gingerman_shocked;
		public Image speechbubble;
		public Image umbrella;
		public Image gingerman_group;
		public Image weapon;
		public Image star;

		public GameObject los; // level to start
		public Text text; // text (of the gingerman)
		
		// speech of Gingerman
		[Tooltip("Text of the Gingerman")]
		public string[] speech1;
		public string[] speech2;
		public string[] speech3;
		
		private int currentSpeech; // count
		
		// Use this for initialization
		void Start ()
		{
			StartCoroutine(showGingerman());
		}
		
		// Update is called once per frame
		void Update () {
			
			// the umbrella moves 
			if (umbrella.enabled == true) {
				// Moves one unit right and 0.2 up each frame, logging x, until x passes 1000. The
				// step is per frame, not scaled by time.
				if (umbrella.transform.position.x <= 1000) {
					print (umbrella.transform.position.x);
					umbrella.transform.position = new Vector3(umbrella.transform.position.x + 1, umbrella.transform.position.y + 0.2f, umbrella.transform.position.z);
				}
			}
		}
		
		 IEnumerator showGingerman()
    	{
			yield return new WaitForSeconds(1);
			gingerman_happy.enabled = true;
			StartCoroutine(showSpeechbubble());
			StartCoroutine (nextSpeech1());
		}
		
		IEnumerator showSpeechbubble()
    	{
			yield return new WaitForSeconds(1);
			speechbubble.enabled = true;
			text.enabled = true;
		}
		
		IEnumerator newText(string[] speech, int index)
		{
			yield return new WaitForSeconds(2);

			// replace speechbubble past text with new one
			if (currentSpeech % 3 == 0) {	// the speechbuble has only three lines
				text.text = "\n" + speech[currentSpeech];
			} else {
				text.text = text.text + "\n" + speech[currentSpeech];
			}
			currentSpeech++;
			if (currentSpeech < speech.Length)
			{
				StartCoroutine(newText(speech, index));
			}
			else
			{
				currentSpeech = 0;
				// index 1 leads to nextSpeech2, 2 leads to nextSpeech3, and 3 ends the scene.
				if (index == 1) {
					StartCoroutine(nextSpeech2());
				} else if (index == 2) {
					StartCoroutine(nextSpeech3());
				} else if (index == 3) {
					umbrella.enabled = false;
					weapon.enabled = false;
					star.enabled = false;
					text.enabled = false;
					speechbubble.enabled = false;
					los.SetActive(true);
				}
			}
		}

		IEnumerator nextSpeech1(){
			yield return new WaitForSeconds(1);
			// The first line shows two seconds after start, one second after the bubble. speech1
			// needs at least one entry.
			text.text = "\n" + speech1[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech1, 1));
		}
		
		IEnumerator nextSpeech2(){
			// Switches to the shocked image on the plain background and reveals the umbrella,
			// which Update then starts moving.
			yield return new WaitForSeconds(3);
			gingerman_group.enabled = false;
			gingerman_happy.enabled = false;
			gingerman_shocked.enabled = true;
			background.enabled = true;
			background_blue.enabled = false;
			umbrella.enabled = true;
			text.text = "\n" + speech2[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech2, 2));
		}
		
		IEnumerator nextSpeech3(){
			yield return new WaitForSeconds(3);
			background_blue.enabled = true;
			background.enabled = false;
			gingerman_shocked.enabled = false;
			gingerman_happy.enabled = true;
			weapon.enabled = true;
			star.enabled = true;
			text.text = "\n" + speech3[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech3, 3));
		}
}

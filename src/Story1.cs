/*
 * Runs a cutscene as a chain of coroutines in four speech stages. showGingerman reveals the happy
 * image and starts the bubble and nextSpeech1 side by side. Each of nextSpeech2 to nextSpeech4
 * waits four seconds, swaps images, shows its array's first line and hands off to newText. newText
 * shows the remaining lines and, through its index argument, starts the following stage.
 * currentSpeech is the cursor shared by all stages and is reset to zero between them; after stage
 * four the scene's images are hidden and los is activated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Story1 : MonoBehaviour {
		public Image background;
		public Image background_blue;
			
		public Image gingerman_happy;
		public Image gingerman_shocked;
		public Image speechbubble;
		public Image unicorn_gum;
		public Image spaceship;
		public Image spaceship_gum;
		public Image star;

		public GameObject los; // level to start
		public Text text; // text (of the gingerman)
		
		// speech of Gingerman
		[Tooltip("Text of the Gingerman")]
		public string[] speech1;
		public string[] speech2;
		public string[] speech3;
		public string[] speech4;
		
		private int currentSpeech; // count
		
		// Use this for initialization
		void Start ()
		{
			StartCoroutine(showGingerman());
		}
		
		// Update is called once per frame
		void Update () {
			
			// the bubblegum is fired towards the gingerman -> move newly instantiated object which is enabled
			if (unicorn_gum.enabled == true) {
				// Moves one unit right and one down and grows by 0.005 each frame until y falls
				// below 260. The step is per frame, not scaled by time.
				if (unicorn_gum.transform.position.y >= 260) {
					unicorn_gum.transform.position = new Vector3(unicorn_gum.transform.position.x + 1, unicorn_gum.transform.position.y - 1, 0);
					unicorn_gum.transform.localScale = new Vector3(unicorn_gum.transform.localScale.x + 0.005f, unicorn_gum.transform.localScale.y + 0.005f, 0);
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
		
		IEnumerator nextSpeech1(){
			// Unlike the later stages, every speech1 line is appended, so the text keeps growing.
			// The first line shows at two seconds, alongside the bubble, and later lines follow
			// every two seconds.
			if (currentSpeech < speech1.Length)
			{
				yield return new WaitForSeconds(2);
				text.text = text.text + "\n" + speech1[currentSpeech];
				currentSpeech++;
				StartCoroutine(nextSpeech1());
			}
			else {
				// Resets the cursor so nextSpeech2 reads speech2 from its first entry.
				currentSpeech = 0;
				StartCoroutine (nextSpeech2());
			}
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
				// index selects what follows: 2 starts nextSpeech3, 3 starts nextSpeech4, and 4
				// ends the scene.
				if (index == 2) {
					StartCoroutine(nextSpeech3());
				} else if (index == 3) {
					StartCoroutine(nextSpeech4());
				} else if (index == 4) {
					spaceship_gum.enabled = false;
					text.enabled = false;
					speechbubble.enabled = false;
					los.SetActive(true);
				}
			}
		}
		
		IEnumerator nextSpeech2(){
			yield return new WaitForSeconds(4);
			unicorn_gum.enabled = true;
			gingerman_happy.enabled = false;
			gingerman_shocked.enabled = true;
			// speech2 must not be empty, since index 0 is read before any length check. The same
			// holds for speech3 and speech4 below.
			text.text = "\n" + speech2[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech2, 2));
		}
		
		IEnumerator nextSpeech3(){
			yield return new WaitForSeconds(4);
			unicorn_gum.enabled = false;
			gingerman_shocked.enabled = false;
			gingerman_happy.enabled = true;
			background_blue.enabled = true;
			background.enabled = false;
			star.enabled = true;
			text.text = "\n" + speech3[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech3, 3));
		}
		
		IEnumerator nextSpeech4(){
			yield return new WaitForSeconds(4);
			star.enabled = false;
			spaceship.enabled = false;
			spaceship_gum.enabled = true;
			text.text = "\n" + speech4[currentSpeech];
			currentSpeech++;
			StartCoroutine (newText (speech4, 4));
		}
}

/*
 * Plays a timed speech sequence. Two seconds after start the bubble and text appear; two seconds
 * later, and every two seconds after that, the next speech entry replaces the text. Three seconds
 * after the last entry, the background, text and bubble are hidden and los is activated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Start_Final : MonoBehaviour {
		public Image background;
		public Image speechbubble;
		public GameObject los;
		public Text text;
		
		// speech of Gingerman
		[Tooltip("Text of the Gingerman")]
		public string[] speech;
		private int currentSpeech;
		
		// Use this for initialization
		void Start ()
		{
			StartCoroutine(showSpeechbubble());

		}
		
		// Update is called once per frame
		void Update () {

		}
		
		 IEnumerator showSpeechbubble()
    	{
			yield return new WaitForSeconds(2);
			speechbubble.enabled = true;
			text.enabled = true;
			StartCoroutine(newText());
		}
		
		IEnumerator newText()
		{
			yield return new WaitForSeconds(2);
			// Each entry replaces the previous text instead of adding to it. speech must hold at
			// least one entry, because index 0 is read before the length is checked.
			text.text = "\n\n" + speech[currentSpeech];
			currentSpeech++;
			if (currentSpeech < speech.Length)
			{
				StartCoroutine(newText());
			}
			else
			{
			StartCoroutine(start());
			}
		}

		IEnumerator start()
		{
			yield return new WaitForSeconds(3);
			background.enabled = false;
		    text.enabled = false;
			speechbubble.enabled = false;
			los.SetActive(true);
		}
}

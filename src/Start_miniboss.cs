/*
 * Waits two seconds after the scene starts, then activates los.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Start_miniboss : MonoBehaviour {
		public GameObject los;
		
		// Use this for initialization
		void Start ()
		{
			StartCoroutine(start());
		}


		IEnumerator start()
		{
			yield return new WaitForSeconds(2);
			los.SetActive(true);
		}
}

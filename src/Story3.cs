/*
 * Plays a timed cutscene. One second in, a happy figure appears, then a speech bubble, and three
 * string arrays are shown line by line. After each array the scene changes. Each coroutine starts
 * the next one, and they share the currentSpeech index. At the end the bubble and text are hidden,
 * the blue background returns, and los is activated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Story3 : MonoBehaviour
{
    public Image background;
    public Image background_blue;
    public Image gingerman_happy;
    public Image gingerman_shocked;
    public Image speechbubble;
    public Image icecream;
    public Image gingerman_group;
    public GameObject los;

    public Text text;
    [Tooltip("Text of the Gingerman")]
    public string[] speech1;
    public string[] speech2;
    public string[] speech3;

    /// <summary>
    /// Index into whichever array is playing. It is reset to 0 after each array so the next one
    /// starts at its beginning.
    /// </summary>
    int currentSpeech;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(showGingerman());
    }

    // Update is called once per frame
    void Update()
    {
        if (icecream.enabled)
        {
            print(icecream.transform.position.y);
            // Moves 0.1 right and 1.0 down per frame, so speed depends on frame rate: at 60 fps it
            // drops 60 units a second.
            icecream.transform.position = new Vector3(icecream.transform.position.x + 0.1f, icecream.transform.position.y - 1.0f, icecream.transform.position.z);
        }
    }

    IEnumerator showGingerman()
    {
        yield return new WaitForSeconds(1);

        //load gingerman
        this.gingerman_happy.enabled = true;

        //show speech bubble
        this.StartCoroutine(showSpeechbubble());

        // activate text appereance routine
        this.StartCoroutine(nextSpeech1());
    }

    IEnumerator showSpeechbubble()
    {
        yield return new WaitForSeconds(1);

        this.speechbubble.enabled = true;
        this.text.enabled = true;

    }

    /// <summary>
    /// Shows one line every two seconds, then restarts itself. index picks the stage after the last
    /// line: 1 goes to nextSpeech2, 2 to nextSpeech3, 3 to start.
    /// </summary>
    IEnumerator newText(string[] speech, int index)
    {
        yield return new WaitForSeconds(2);

        if (currentSpeech % 3 == 0)
        {
            text.text = "\n" + speech[currentSpeech];
        }

        else
        {
            text.text = text.text + "\n" + speech[currentSpeech];
        }

        currentSpeech++;
        if (currentSpeech < speech.Length)
        {
            this.StartCoroutine(newText(speech, index));
        }
        else
        {
            currentSpeech = 0;
            if(index == 1)
            {
                this.StartCoroutine(nextSpeech2());
            }
            if(index == 2)
            {
                this.StartCoroutine(nextSpeech3());
            }
            if (index == 3)
            {
                this.StartCoroutine(start());
            }
        }
    }

    IEnumerator nextSpeech1()
    {
        yield return new WaitForSeconds(1);

        // The first line appears after one second rather than two. speech1 must not be empty.
        text.text = "\n" + speech1[currentSpeech];

        currentSpeech++;
        //invoke typing
        this.StartCoroutine(newText(speech1, 1));
    }

    IEnumerator nextSpeech2()
    {
        yield return new WaitForSeconds(3);

        // Switches to the shocked figure and the normal background before the second array.
        this.gingerman_group.enabled = false;
        this.gingerman_happy.enabled = false;
        this.gingerman_shocked.enabled = true;
        this.background_blue.enabled = false;
        this.background.enabled = true;

        text.text = "\n" + speech2[currentSpeech];

        currentSpeech++;
        //invoke typing
        this.StartCoroutine(newText(speech2, 2));
    }

    IEnumerator nextSpeech3()
    {
        yield return new WaitForSeconds(3);

        // Enabling the image also starts the movement in Update.
        this.icecream.enabled = true;

        text.text = "\n" + speech3[currentSpeech];

        currentSpeech++;
        //invoke typing
        this.StartCoroutine(newText(speech3, 3));
        
    }

    IEnumerator start()
    {
        yield return new WaitForSeconds(3);

        this.icecream.enabled = false;

        this.background_blue.enabled = true;
        this.background.enabled = false;

        this.text.enabled = false;
        this.speechbubble.enabled = false;

        this.los.SetActive(true);
    }
}

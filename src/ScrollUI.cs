/*
 * Runs a swipeable row of panels with one indicator dot per panel. Pressing the mouse stores a
 * grab offset, holding it drags the active panel and its neighbours together, and releasing may
 * change activeList before the panels ease back into place. Send clears lerp, which stops both the
 * release handling and the easing in Update, reports the choice to the Player object and slides
 * the active panel away to the left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScrollUI : MonoBehaviour
{

 	/// <summary>
 	/// Start reads this array with each panel index, so it needs at least as many entries as
 	/// listArr.
 	/// </summary>
 	public Image[] pointArr;
    public RectTransform[] listArr;
		public Text ChoiceButton;

    public float offset;

    public byte activeList = 0;

	public bool lerp	= true;
	
	void	Start ()
	{
        activeList = 0;

        for (byte i = 0; i < listArr.Length; i++)
        {
            // Every panel starts one and a half screen widths across, past the right edge, and the
            // easing in Update then brings panel 0 to the centre.
            listArr[i].position = new Vector3(Screen.width+(Screen.width/2), listArr[i].position.y, listArr[i].position.z);
			pointArr[i].color = new Color(0.6f, 0.6f, 0.6f);
		}
		
		pointArr[0].color = new Color(1, 1, 1);

        lerp = true;
	}
	
	void	Update ()
	{

		if (Input.GetMouseButtonDown(0))
            offset = listArr[activeList].position.x - Input.mousePosition.x;
		
		if (Input.GetMouseButtonUp(0) && lerp)
        {
            // Where the panel is released decides the switch: on a 900-pixel-wide screen it
            // advances when x is below 300 and goes back when x is above 600, and between those it
            // snaps back.
            if ((activeList + 1) <= listArr.Length - 1 && listArr[activeList].position.x < Screen.width/3)
                {
					pointArr[activeList].color = new Color(0.6f, 0.6f, 0.6f);
                    activeList++;
					pointArr[activeList].color = new Color(1, 1, 1);
					// The button reads GO ! only on the last panel, and Send checks for exactly
					// this text.
					if (activeList == listArr.Length - 1)
						ChoiceButton.text = "GO !";
                }
            else if ((activeList - 1) >= 0)
                if (listArr[activeList].position.x > Screen.width - Screen.width / 3)
                {
					pointArr[activeList].color = new Color(0.6f, 0.6f, 0.6f);
                    activeList--;
					pointArr[activeList].color = new Color(1, 1, 1);
					ChoiceButton.text = "BACK";
				}
        }

        if (Input.GetMouseButton(0))
        {
            if ((activeList - 1) >= 0)
            {
                Vector3 pos = listArr[activeList - 1].position;
                // The neighbours stay one screen width to either side of the dragged panel, so the
                // row moves as one.
                pos.x = Input.mousePosition.x + offset - Screen.width;
                listArr[activeList - 1].position = pos;
            }

            Vector3 pos1 = listArr[activeList].position;
            pos1.x = Input.mousePosition.x + offset;
            listArr[activeList].position = pos1;

            if ((activeList + 1) <= listArr.Length-1)
            {
                Vector3 pos = listArr[activeList + 1].position;
                pos.x = Input.mousePosition.x + offset + Screen.width;
                listArr[activeList + 1].position = pos;
            }
        }
		else if(lerp)
		{
            if ((activeList - 1) >= 0)
            {
                Vector3 pos = listArr[activeList - 1].position;
                // Each frame covers 20% of the remaining distance to the left slot, the centre or
                // the right slot, so the motion slows as it arrives.
                pos.x = Mathf.Lerp(listArr[activeList-1].position.x, -Screen.width/2, 0.2f);
                listArr[activeList - 1].position = pos;
            }

            Vector3 pos1 = listArr[activeList].position;
            pos1.x = Mathf.Lerp(listArr[activeList].position.x, Screen.width / 2, 0.2f);
            listArr[activeList].position = pos1;

            if ((activeList + 1) <= listArr.Length - 1)
            {
                Vector3 pos = listArr[activeList + 1].position;
                pos.x = Mathf.Lerp(listArr[activeList + 1].position.x, Screen.width + (Screen.width / 2), 0.2f);
                listArr[activeList + 1].position = pos;
            }
        }

	}
	
	/// <summary>
	/// Started by the choice button; it stops the swipe logic and tells Player whether help
	/// was finished (GO) or left (BACK).
	/// </summary>
	IEnumerator	Send ()
	{

        lerp = false;

        if (ChoiceButton.text == "GO !")
        {
            GameObject.FindWithTag("Player").SendMessage("Help", true);
            // The easing only approaches the target, so the loop ends once the panel is within one
            // pixel of it.
            while (listArr[activeList].position.x > -Screen.width / 2 + 1)
            {
                Vector3 pos = listArr[activeList].position;
                pos.x = Mathf.Lerp(listArr[activeList].position.x, -Screen.width / 2, 0.2f);
                listArr[activeList].position = pos;

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Same slide as the GO branch; only the value passed to Help differs.
            GameObject.FindWithTag("Player").SendMessage("Help", false);
            while (listArr[activeList].position.x > -Screen.width / 2 + 1)
            {
                Vector3 pos = listArr[activeList].position;
                pos.x = Mathf.Lerp(listArr[activeList].position.x, -Screen.width / 2, 0.2f);
                listArr[activeList].position = pos;

                yield return new WaitForEndOfFrame();
            }
        }

    }
}

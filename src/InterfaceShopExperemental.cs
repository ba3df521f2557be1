/*
 * Drives a shop screen that keeps its state in PlayerPrefs (MONEY, HIGHTSCORE, LEVEL, one
 * OBJECTBUY flag per item and the chosen OBJECTSET). SetParamCube fills the price, status and
 * button labels for the item that ScrolItemShopExperemental1.itemActive holds. Buy(price, type,
 * numb) then unlocks, selects or applies that item. Panel visibility comes from pairing pivot
 * flips with the per-frame position pull in Update. A first unlock runs the alphaRay reveal, which
 * waits for a tap and then leaves through Exit to the level named by LEVEL.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InterfaceShopExperemental : MonoBehaviour
{
    public RectTransform titlePath;
    public RectTransform bottomPath;
    public RectTransform booleanPath;
    public UnityEngine.UI.Text priceText;
    public UnityEngine.UI.Text setText;
    public UnityEngine.UI.Text buttonText;
    public Transform ray;

    public MonoBehaviour bhv1;
    public MonoBehaviour bhv2;
    public AnimationClip buyAnim;


	// Use this for initialization
	public void  Start (){
        // Also called again after a purchase so that the counter shows the reduced balance.
        GameObject.Find("crystalsCount Text").GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetInt("MONEY") + " CRYSTALS";
    }

    public void Exit()
    {
        Application.LoadLevel(PlayerPrefs.GetString("LEVEL"));
    }

    /// <summary>
    /// Update keeps pulling each panel's pivot toward a screen edge (title to Screen.height, the
    /// others to 0), so the pivot's y decides which side of that edge the rect lies on. These
    /// values are the opposite of those in DeselectItem.
    /// </summary>
    public void SelectItem()
    {
        Vector2 titlePivot = titlePath.pivot;
        titlePivot.y = 1;
        titlePath.pivot = titlePivot;
        Vector2 bottomPivot = bottomPath.pivot;
        bottomPivot.y = 0;
        bottomPath.pivot = bottomPivot;
        Vector2 booleanPivot = booleanPath.pivot;
        booleanPivot.y = 0;
        booleanPath.pivot = booleanPivot;
    }

    public void DeselectItem()
    {
        Vector2 titlePivot = titlePath.pivot;
        titlePivot.y = 0;
        titlePath.pivot = titlePivot;
        Vector2 bottomPivot = bottomPath.pivot;
        bottomPivot.y = 1;
        bottomPath.pivot = bottomPivot;
        Vector2 booleanPivot = booleanPath.pivot;
        booleanPivot.y = 1;
        booleanPath.pivot = booleanPivot;
    }

    /// <summary>
    /// Type 0 items cost crystals, and type 1 items unlock once the high score reaches the price.
    /// Numb is the item index, and a byte concatenates as digits, so 3 reads key "OBJECTBUY3". A
    /// price of 0 means free.
    /// </summary>
    public void SetParamCube(int price, byte type, byte numb)
    {
        // Re-shows the button's parent first, because a previous "COMING SOON" item may have
        // hidden it.
        buttonText.gameObject.transform.parent.gameObject.SetActive(true);
        ScrolItemShopExperemental1.itemActive.SendMessage("SelectAnimationPlay");
        if (price != 0)
        {
            if (PlayerPrefs.GetInt("OBJECTBUY" + numb) == 1)
            {
                priceText.text = string.Empty;
                // The first child Text of priceText mirrors its text and is copied after every
                // change.
                priceText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = priceText.text;
                setText.text = "OPEN";
                if (PlayerPrefs.GetInt("OBJECTSET") == numb)
                    buttonText.text = "SET";
                else
                    buttonText.text = "APPLY";
            }
            else
            {
                switch (type)
                {
                    case 0:
                        setText.text = string.Empty;
                        priceText.text = price + " CRYSTALS";
                        break;
                    case 1:
                        // Sets setText; the "APPLY" branch below replaces it with "OPEN" when the
                        // score already suffices.
                        setText.text = "YOUR HIGHSCORE " + PlayerPrefs.GetInt("HIGHTSCORE");
                        priceText.text = price + " HIGHSCORE";
                        break;
                }
                priceText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = priceText.text;

                if (type == 0)
                    if (PlayerPrefs.GetInt("MONEY") < price)
                        buttonText.text = "NOT ENOUGH CRYSTALS";
                    else
                        buttonText.text = "BUY";

                if (type == 1)
                    if (PlayerPrefs.GetInt("HIGHTSCORE") < price)
                        buttonText.text = "NOT ENOUGH SCORE";
                    else
                    {
                        buttonText.text = "APPLY";
                        setText.text = "OPEN";
                    }
            }
            // Runs after the type branch, so a price of -1 overrides whatever was set above. For
            // type 0 the check MONEY < -1 is false, so "BUY" is set, but the button is then
            // hidden.
            if (price == -1)
            {
                priceText.text = "COMING SOON";
                priceText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = priceText.text;
                buttonText.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            setText.text = "OPEN";
            if (PlayerPrefs.GetInt("OBJECTBUY" + numb) == 1)
            {
                if (PlayerPrefs.GetInt("OBJECTSET") == numb)
                    buttonText.text = "SET";
                else
                    buttonText.text = "APPLY";
                priceText.text = string.Empty;
                priceText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = priceText.text;
            }
            else
            {
                priceText.text = "FREE";
                priceText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = priceText.text;
                buttonText.text = "APPLY";
            }
        }
    }

    public void Buy()
    {
        // The actual purchase arguments are not passed here; the active item receives the "Buy"
        // message by name.
        ScrolItemShopExperemental1.itemActive.SendMessage("Buy");
    }

    public void Buy(int price, byte type, byte numb)
    {
        if (price != 0)
        {
            if (type == 0)
                if (PlayerPrefs.GetInt("OBJECTBUY" + numb) == 0)
                {
                    if (PlayerPrefs.GetInt("MONEY") >= price)
                    {
                        StartCoroutine(alphaRay());
                        PlayerPrefs.SetInt("OBJECTBUY" + numb, 1);
                        PlayerPrefs.SetInt("OBJECTSET", numb);
                        // Reads MONEY again after the check; for example, 500 crystals and a price
                        // of 300 leaves 200, which Start then displays.
                        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") - price);
                        Start();
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("OBJECTSET", numb);
                    Exit();
                }
            // A score-based unlock spends nothing; it only records ownership and selection.
            if (type == 1)
                if (PlayerPrefs.GetInt("OBJECTBUY" + numb) == 0)
                {
                    if (PlayerPrefs.GetInt("HIGHTSCORE") >= price)
                    {
                        StartCoroutine(alphaRay());
                        PlayerPrefs.SetInt("OBJECTBUY" + numb, 1);
                        PlayerPrefs.SetInt("OBJECTSET", numb);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("OBJECTSET", numb);
                    Exit();
                }                
        }
        else
        {
            // The reveal plays only on the first unlock of a free item and leaves after a tap; later
            // presses just apply and exit (the level loads at the frame's end, after the writes).
            if (PlayerPrefs.GetInt("OBJECTBUY" + numb) == 0)
                StartCoroutine(alphaRay());
            else Exit();
            PlayerPrefs.SetInt("OBJECTBUY" + numb, 1);
            PlayerPrefs.SetInt("OBJECTSET", numb);
        }
        
    }

    public void Update()
    {
        // Spins the reveal ray at 10 degrees per second about z while alphaRay has it active.
        if (ray.gameObject.active)
        ray.Rotate(new Vector3(0,0,10) * Time.deltaTime);
        Vector3 titlePosition = titlePath.position;
        // Each frame moves 5% of the remaining distance, so the panel eases in geometrically; the
        // speed depends on frame rate, not time.
        titlePosition.y = Mathf.Lerp(titlePath.position.y, Screen.height, 0.05f);
        titlePath.position = titlePosition;
        Vector3 bottomPosition = bottomPath.position;
        bottomPosition.y = Mathf.Lerp(bottomPath.position.y, 0, 0.05f);
        bottomPath.position = bottomPosition;
        Vector3 booleanPosition = booleanPath.position;
        booleanPosition.y = Mathf.Lerp(booleanPath.position.y, 0, 0.05f);
        booleanPath.position = booleanPosition;
        if (Input.GetKeyDown(KeyCode.Escape))
            Exit();
    }

    /// <summary>
    /// Disables bhv1 and bhv2 and hides the panels. It then plays buyAnim on the active item and
    /// fades in the ray attached to that item's first child.
    /// </summary>
    public IEnumerator alphaRay()
    {
        bhv1.enabled = false;
        bhv2.enabled = false;
        DeselectItem();
        ((Animation)ScrolItemShopExperemental1.itemActive.GetComponent(typeof(Animation))).clip = buyAnim;
        ((Animation)ScrolItemShopExperemental1.itemActive.GetComponent(typeof(Animation))).Play();
        ray.parent = ScrolItemShopExperemental1.itemActive.GetChild(0);
        ray.gameObject.SetActive(true);
        ray.localPosition = new Vector3 (1.15f,-1.15f,1.15f);
        SpriteRenderer img = (SpriteRenderer)ray.gameObject.GetComponent(typeof(SpriteRenderer));
        while (img.color.a < 0.99f)
        {
            Color color = img.color;
            // Starting from alpha 0, the alpha after n frames is 1 - 0.99^n. Passing 0.99 takes
            // about 459 frames, roughly 7.6 seconds at 60 fps.
            color.a = Mathf.Lerp(color.a, 1, 0.01f);
            img.color = color;
            yield return new WaitForEndOfFrame();
        }
        Color newColor = img.color;
        newColor.a = 1;
        img.color = newColor;
        // The screen stays on the revealed item until the left mouse button or a touch is held.
        while (!Input.GetMouseButton(0))
            yield return new WaitForEndOfFrame();
        Exit();
    }
}

/*
 * Holds inspector references for one lobby level button; on Start it resets its scale to one and
 * zeroes its RectTransform size delta and anchored position, so it matches its anchors.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyButton : MonoBehaviour
{
    public Text instanceTextLevel;
    public Text instanceTextStarLock;
    public GameObject instanceImageLock;
    public GameObject instanceImageStarLock;
    public GameObject instancePanel;
    public int isUnlocked;

    public GameObject instanceImageStar1;
    public GameObject instanceImageStar2;
    public GameObject instanceImageStar3;
    public GameObject instanceImageFlag;
    void Start()
    {
        transform.localScale = Vector3.one;
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}

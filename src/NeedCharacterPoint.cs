/*
 * A hint marker that shows a character sprite while the player is inside its trigger. Start picks
 * the sprite from who: Char1 for Strong and Char2 for Monkey.
 */
using UnityEngine;

public class NeedCharacterPoint : MonoBehaviour
{
    public enum Character
    {
        Strong, Monkey
    }

    //inspector
    public Character who;
    public Sprite Char1;
    public Sprite Char2;

    //private
    private SpriteRenderer childSp;


    // Use this for initialization
    void Start()
    {
        // The first child must have a SpriteRenderer. Visibility is set by enabling that renderer,
        // so it stays as set in the scene until the player first enters or leaves.
        childSp = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        switch (who)
        {
            case Character.Strong:
                childSp.sprite = Char1;
                break;
            case Character.Monkey:
                childSp.sprite = Char2;
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            childSp.enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            childSp.enabled = false;
        }
    }
}

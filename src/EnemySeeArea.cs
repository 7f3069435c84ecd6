/*
 * Sets the public isSeeing field true when an object tagged Player enters this trigger and false
 * when it leaves, so other scripts can read it.
 */
using UnityEngine;

public class EnemySeeArea : MonoBehaviour
{
    public bool isSeeing;
    private GameObject target;

    private void Start()
    {
        if (target == null)
            target = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerEnter2D(Collider2D collider2DOther)
    {
        if (collider2DOther.tag == "Player")
        {
            isSeeing = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider2DOther)
    {
        if (collider2DOther.tag == "Player")
        {
            isSeeing = false;
        }
    }
}

/*
 * Flashes the sprite through a short red, green and blue color cycle while the rigidbody's
 * vertical speed exceeds 0.1, except when the parent object is named "ObjectCheckAction". Update
 * may start the coroutine every frame, and the isFlashed flag makes any extra start end at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dart : MonoBehaviour
{
    private SpriteRenderer mySR;
    private Rigidbody2D myRb;

    /// <summary>
    /// Set on entry to MakeFlash and cleared after its final wait.
    /// </summary>
    private bool isFlashed = false;

    // Start is called before the first frame update
    void Start()
    {
        mySR = GetComponent<SpriteRenderer>();
        myRb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.parent.gameObject.name != "ObjectCheckAction")
        {
            // Vertical speeds within ±0.1 count as at rest, so a velocity.y of -0.05 starts no
            // flash.
            if (myRb.velocity.y > 0.1f || myRb.velocity.y < -0.1f)
            {
                StartCoroutine(MakeFlash());
            }
        }
    }

    private IEnumerator MakeFlash()
    {
        if (!isFlashed)
        {
            isFlashed = true;
            mySR.color = new Color(1f, 0, 0, 1f);
            // Seven waits of 0.02 seconds make one cycle about 0.14 seconds long.
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(1f, 1f, 1f, .2f);
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(0f, 1f, 0, 1f);
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(1f, 1f, 1f, .2f);
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(0, 0, 1f, 1f);
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(1f, 1f, 1f, .2f);
            yield return new WaitForSeconds(.02f);
            mySR.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(.02f);
            isFlashed = false;
        }
    }

}

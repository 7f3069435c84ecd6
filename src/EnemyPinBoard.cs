/*
 * Rotates a spike board in steps, alternating turning and resting phases of preriodTime seconds
 * each. It runs only while ApplicationData.isRotatingPlatformEnable is set or needTicket is off.
 * Both visibility and that flag switch isEnable, and MakeEnable sets the delay before the first
 * turn from startTime.
 */
using UnityEngine;

public class EnemyPinBoard : MonoBehaviour
{
    private bool isOn;
    public bool needTicket = true;
    public bool stopOnInvisible = true;
    public float preriodTime = 3f; //for enabel up-down/on-off or one direction's time
    public bool startSpikeUp = true;
    public float startTime = 0f; 
    public bool clockwise = true;
    public int anglePerLoop = 180;
    private int clockwiseValue = 1;
    private bool isEnable = true;
    private float nextTime;
    void Start()
    {
        // Positive z rotation is counterclockwise in Unity, so clockwise uses -1.
        clockwiseValue = clockwise ? -1 : 1;
        nextTime = 0f;
        if(!startSpikeUp){ transform.Rotate(Vector3.forward, 180f); }

        if (stopOnInvisible) { MakeDisable(); }
    }

    void FixedUpdate()
    {
        if (ApplicationData.isRotatingPlatformEnable || !needTicket)
        {
            if (!isEnable) { MakeEnable();}
        }
        else
        {
            if (isEnable) { Invoke("MakeDisable", 5); }
        }     
    
        if (isEnable)
        {
            if (Time.time >= nextTime)
            {
                isOn = !isOn;
                nextTime = Time.time + preriodTime;
                // Each toggle snaps the angle to a whole degree, so rounding drift does not build
                // up across turns.
                transform.eulerAngles = new Vector3(0,0,Mathf.RoundToInt(transform.rotation.eulerAngles.z));
            }
            if (isOn)
            { transform.Rotate(Vector3.forward, ((anglePerLoop/preriodTime) * Time.deltaTime * clockwiseValue)); }
        }

    }

    void MakeEnable()
    {
        // Only the first enable sets the delay; after that nextTime is nonzero and the cycle
        // carries on from where it was.
        if(nextTime == 0f){ nextTime = Time.time + startTime; }
        isEnable = true;
    }

    void MakeDisable()
    {
        isEnable = false;
    }

    void OnBecameInvisible()
    {
        if (stopOnInvisible)
            Invoke("MakeDisable", 5);
    }

    void OnBecameVisible()
    {
        if (ApplicationData.isRotatingPlatformEnable || !needTicket)
        {
            CancelInvoke("MakeDisable");
            if (!isEnable) { MakeEnable(); }
        }
    }
}

/*
 * Shows the logo scene for three seconds, then loads the Home scene.
 */
using UnityEngine;

public class LogoMain : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Invoke("GoHome", 3f);
    }

    void GoHome()
    {
        ApplicationData.GoToScene("Home");
    }

}

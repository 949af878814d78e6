/*
 * Animates a menu background: the logo pulses in scale through iTween, and two clouds and two
 * grass strips scroll left every frame, each jumping back to the right edge once it passes the
 * left limit, so each pair forms an endless strip.
 */
using System.Collections;
using UnityEngine;

public class movingBackground : MonoBehaviour
{
    /// <summary>
    /// Speeds in local units per second, scaled by Time.deltaTime; grass moves five times as fast
    /// as clouds.
    /// </summary>
    public Vector3 cloudMove = new Vector3(20, 0, 0);
    public Vector3 grassMove = new Vector3(100, 0, 0);
    public GameObject logo, cloud1, cloud2, grass1, grass2;
    /// <summary>
    /// Only its x is used, as the x a sprite jumps back to.
    /// </summary>
    public Vector3 startPosition = new Vector3(1079, 0, 0);
    /// <summary>
    /// Scratch value reused by every wrap in Update.
    /// </summary>
    public Vector3 reset;
    // Use this for initialization


    void Start()
    {
        // Grows the logo's current x and y scale by 0.1 over 1 second and ping-pongs back,
        // repeating while the logo exists.
        Hashtable data = new Hashtable();
        data.Add("x", logo.transform.localScale.x + 0.1f);
        data.Add("y", logo.transform.localScale.y + 0.1f);
        data.Add("time", 1f);
        data.Add("easetype", "easeOutQuart");
        data.Add("loopType", iTween.LoopType.pingPong);
        iTween.ScaleTo(logo, data);
    }
    // Update is called once per frame
    void Update()
    {
        // Because of the else-if, at most one grass sprite and one cloud sprite wrap in a single
        // frame; y and z are kept and only x is set back to 1079.
        if (grass1.transform.localPosition.x < -1077)
        {
            reset = grass1.transform.localPosition;
            reset.x = startPosition.x;
            grass1.transform.localPosition = reset;
        }
        else if (grass2.transform.localPosition.x < -1077)
        {
            reset = grass2.transform.localPosition;
            reset.x = startPosition.x;
            grass2.transform.localPosition = reset;
        }

        if (cloud1.transform.localPosition.x < -1077)
        {
            reset = cloud1.transform.localPosition;
            reset.x = startPosition.x;
            cloud1.transform.localPosition = reset;
        }
        else if (cloud2.transform.localPosition.x < -1077)
        {
            reset = cloud2.transform.localPosition;
            reset.x = startPosition.x;
            cloud2.transform.localPosition = reset;
        }
        // Movement runs after the wrap checks; at 60 frames per second grass moves about 100 / 60
        // ≈ 1.67 units per frame and clouds about 0.33.
        cloud1.transform.localPosition -= cloudMove * Time.deltaTime;
        cloud2.transform.localPosition -= cloudMove * Time.deltaTime;
        grass1.transform.localPosition -= grassMove * Time.deltaTime;
        grass2.transform.localPosition -= grassMove * Time.deltaTime;
    }
}

using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour {

    public static CameraManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void Vibrate()
    {
        StartCoroutine(DelayVibrate());
    }

    // Shakes the camera by small offsets for a short moment, then puts it back where it was.
    IEnumerator DelayVibrate()
    {
        Vector3 pos = transform.position;
        for (int a = 0; a < 6; a++)
        {
            transform.position = pos + new Vector3(a % 2 == 0 ? 0.1f : -0.1f, 0.05f, 0);
            yield return new WaitForSeconds(0.03f);
        }
        transform.position = pos;
    }
}

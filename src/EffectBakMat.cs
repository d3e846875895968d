/*
 * Scrolls the renderer's material texture offset through frames. After deleyTime seconds of real
 * time since enable, it steps every wTime seconds to the pair (s[i], s2[j]). Both arrays need at
 * least one element. s wraps on its own, while a full pass over s2 stops playback until the
 * component is enabled again.
 */
using UnityEngine;

public class EffectBakMat : MonoBehaviour {

    public Material mat;
    public bool isLoop;
    public float deleyTime = 0.5f;
    public float wTime = 0.04f;
    private bool stop = true;
    private float dTime;
    private bool stopDely = false;
    public float[] s;
    public float[] s2;
    private float sinceTime;
    private int i = 0;
    private int j = 0;
    void Start()
    {
        mat = gameObject.GetComponent<MeshRenderer>().material;
        sinceTime = Time.realtimeSinceStartup;
        dTime = deleyTime;
    }

    void Update()
    {
        // Once the delay has passed, dTime is zeroed so this check stays true on later frames.
        // sinceTime is not reset here, so the first frame step comes at once.
        if(Time.realtimeSinceStartup - sinceTime > dTime)
        {
            stopDely = true;
            dTime = 0;
        }

        if (!stopDely)
            return;

        dTime = 0;

        if (Time.realtimeSinceStartup - sinceTime > wTime && !stop)
        {
            sinceTime = Time.realtimeSinceStartup;
            mat.mainTextureOffset = new Vector2(s[i], s2[j]);
            i++;
            j++;
            if (i >= s.Length)
            {
                i = 0;
            }

            // A pass ends when s2 wraps, not s. With s of length 2 and s2 of length 4, offsets run
            // (s0,s2_0), (s1,s2_1), (s0,s2_2), (s1,s2_3), then stop.
            if (j >= s2.Length)
            {
                j = 0;
                stop = true;
            }
        }
    }

    void OnEnable()
    {
        sinceTime = Time.realtimeSinceStartup;
        stop = false;
        stopDely = false;
        dTime = deleyTime;
    }
}

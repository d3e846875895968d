/*
 * Makes the object's scale throb on one axis. Each frame while ifActive is true, Update grows the
 * local scale toward bigScale, then shrinks it back toward normal, and flips direction when the x
 * component crosses a bound. Start works out the step rate once from the two bounds.
 */
using UnityEngine;
public class logoHandle : MonoBehaviour
{
    public float deltaTime;
    public bool ifActive = true;
    /// <summary>
    /// Tracks direction: true means growing.
    /// </summary>
    private bool isBig = true;
    public Vector3 normal = new Vector3(28f,68f,0);
    public Vector3 bigScale = new Vector3(28f,68f,0)*1.18f;
    public Vector3 scale;
    void Start()
    {
        this.isBig = true;
        // The rate per second is the gap between the bounds times 2.5. With the defaults, the x
        // gap is 28*0.18=5.04, so the rate is 12.6 per second and each leg takes about 0.4 s.
        this.scale = (bigScale - normal) * 2.5f ;
    }
    void Update()
    {
        // Only mirrors the frame time. Nothing else here reads it.
        this.deltaTime = Time.deltaTime;
        if (this.ifActive)
        {
            if (this.isBig)
            {
                this.transform.localScale = this.transform.localScale + this.scale * Time.deltaTime;
                // Only x is tested. The last step can overshoot the bound by up to one frame's
                // growth, and the next leg starts from there.
                if (this.transform.localScale.x >= this.bigScale.x)
                {
                    this.isBig = false;
                }
            }
            else
            {
                this.transform.localScale = this.transform.localScale - this.scale * Time.deltaTime;
                if (this.transform.localScale.x <= this.normal.x)
                {
                    this.isBig = true;
                }
            }
        }
    }
}

using UnityEngine;

// Token: 0x02000CD2 RID: 3282
public class HighlightClickHandle : MonoBehaviour
{
	// Token: 0x06007A21 RID: 31265 RVA: 0x004470C4 File Offset: 0x004452C4
	private void Start()
	{
		// The effect panel is built once under the main anchor and pushed to z = -300 so it draws
		// in front of the rest of the UI.
		this.m_HighLightEffect = LoadResources.GetResourceObject("Windows/TipPanel/HighlightClickPane", MainScript.GetAnchor.transform);
		this.m_HighLightEffect.transform.localPosition = new Vector3(0f, 0f, -300f);
		// The lookup runs by scene path after the panel exists, so it finds the circle inside the
		// instantiated panel; a renamed path leaves it null and only the position and scale steps
		// are skipped.
		this.HighLightCircle = GameObject.Find("HighlightClick/HightLightCircle");
		this.m_HighLightEffect.active = false;
		if (null != this.HighLightCircle)
		{
			this.highScale = this.HighLightCircle.transform.GetComponent<TweenScale>();
		}
	}

	// Token: 0x06007A22 RID: 31266 RVA: 0x00447154 File Offset: 0x00445354
	public void showHighClickEffect(Transform theTarget)
	{
		// Shown even when the target or the circle is missing, so the hide below must still be
		// scheduled in every case.
		this.m_HighLightEffect.active = true;
		if (null != theTarget && null != this.HighLightCircle)
		{
			// Only x and y follow the target; z is fixed at -1 to keep the circle in front inside
			// the panel.
			this.HighLightCircle.transform.position = new Vector3(theTarget.position.x, theTarget.position.y, -1f);
			if (null != this.highScale)
			{
				// Reset, then forcing scale back to 1, restarts the tween from its start even if
				// the previous tap is still mid-animation.
				this.highScale.Reset();
				this.HighLightCircle.transform.localScale = new Vector3(1f, 1f, 1f);
				this.highScale.Play(true);
			}
		}
		// Each tap schedules its own hide 0.2 s later; two quick taps leave two pending hides, and
		// the first one can end the second tap's effect early.
		base.Invoke("hideHighClickEffect", 0.2f);
	}

	// Token: 0x06007A23 RID: 31267 RVA: 0x00447226 File Offset: 0x00445426
	private void hideHighClickEffect()
	{
		// Guards the delayed call against the effect object having been destroyed in the 0.2 s
		// wait.
		if (null != this.m_HighLightEffect)
		{
			this.m_HighLightEffect.active = false;
		}
	}

	// Token: 0x0400E7FC RID: 59388
	public GameObject m_HighLightEffect;

	// Token: 0x0400E7FD RID: 59389
	private GameObject HighLightCircle;

	// Token: 0x0400E7FE RID: 59390
	private TweenScale highScale;
}

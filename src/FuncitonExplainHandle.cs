/*
 * Opens a help panel and closes it again. Opening creates the panel under the main anchor only
 * when no copy of it is already in the scene. It then fills the title sprite and the text label
 * from the database entry at the given index. Closing plays a sound, destroys the panel and clears
 * the stored reference, unloads unused assets and forces a garbage collection.
 */
using UnityEngine;

public class FuncitonExplainHandle : MonoBehaviour
{
    // 玩法讲解
    private GameObject m_FuncitonExplainWindow = null;
    
    
    // 打开玩法讲解界面
    private void FuncitonExplain_Open_Event(int index)
    {
        // The check is by the instantiated clone's name, so a second open request while a panel is
        // already showing does nothing.
        GameObject tempFunction = GameObject.Find("FunctionExplainPanel(Clone)");
        if (tempFunction == null)
        {
            m_FuncitonExplainWindow = LoadResources.GetResourceObject("Windows/FunctionExplain/FunctionExplainPanel",MainScript.GetAnchor.transform);
            MainScript.OpenSecondOpenUIView(m_FuncitonExplainWindow);

            if (m_FuncitonExplainWindow != null & m_FuncitonExplainWindow.transform != null)
            {
                // The fixed z offset is applied before the content is filled, so the panel sits in
                // front of the view it was opened over.
                m_FuncitonExplainWindow.transform.localPosition = new Vector3(0, 0, -400);

                UISprite titleSprite = m_FuncitonExplainWindow.transform.FindChild("FunctionExplainTitle").GetComponent<UISprite>();
                UILabel detailLabel = null;
                Transform contentTransform = m_FuncitonExplainWindow.transform.FindChild("FunctionExplainContentPanel");
                if (contentTransform != null)
                {
                    // The label lives under the content panel; if that child is missing,
                    // detailLabel stays null and nothing below is filled in.
                    detailLabel = contentTransform.transform.FindChild("FunctionExplainLabel").GetComponent<UILabel>();
                }

                if (titleSprite != null && detailLabel != null)
                {
                    // The index selects the help entry directly; the sprite name and the text both
                    // come from that one template.
                    BaseFunctionExplainTemplate baseTemplate = MainScript.GetDataBase.functionExplain[index];
                    if (baseTemplate != null)
                    {
                        titleSprite.spriteName = baseTemplate.m_titleDes;
                        // Resizing to pixel-perfect after changing spriteName keeps the title at
                        // the new sprite's own size.
                        titleSprite.MakePixelPerfect();
                        detailLabel.text = ConversionState.GetTextWithNewLine(baseTemplate.m_contDes);
                    }
                }
            }
        }
    }
    // 关闭玩法讲解界面
    public void FunctionExplain_Close_Event()
    {
        closePayView();
    }
	private void closePayView()
	{
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
		LoadResources.DestoryObject(m_FuncitonExplainWindow);
		// Clearing the reference after destroying keeps later calls from touching the destroyed
		// panel.
		m_FuncitonExplainWindow = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		MainScript.closeSecondOpenUIView();
	}
	
}

/*
 * Drives the rename panel for either the player's character or their guild. OpenRenameWindow loads
 * the panel once, sets its texts and stores which mode is open, and RenameOk_Event later
 * dispatches on that stored mode. Each rename path reads the input field and checks its length,
 * that every character is a CJK ideograph, and that the word filter leaves it unchanged. It then
 * writes a UTF-8 name packet into the socket's send cache and sends it. The two response handlers
 * map the server's result code to a tip or, on success, destroy the panel and free unused assets.
 */
using UnityEngine;
using System;
using System.Text;

public class RenameHandle : MonoBehaviour {

    /// <summary>
    /// Taken from MainScript in Start, so the other methods expect Start to have run first.
    /// </summary>
    private GameSocket m_GameSocket;

    /// <summary>
    /// Created lazily by OpenRenameWindow and reset to null by CloseRenamePanel, so the next open
    /// loads a fresh panel; GetRandomName and both rename methods assume it exists.
    /// </summary>
    public GameObject m_RenameWindow;

    /** 记录当前打开的是角色还是工会的改名 
     * 1 角色改名
     * 2 工会改名
     */
    private int m_currentSelect;

	// Use this for initialization
	void Start () {
        // 获得客户端请求
        m_GameSocket = MainScript.m_GameSocket;
	}

    /// <summary>
    /// 打开角色改名或者帮会改名
    /// </summary>
    /// <param name="select">1=角色 2=工会 </param>
    public void OpenRenameWindow(int select)
    {
        // Guild renaming is only allowed when the player's schoolPosition is 1; otherwise a tip is
        // shown and nothing is opened or stored.
        if (select == 2 && m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition != 1) 
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("您不是掌门，无法使用帮会改名卡", new Vector3(0, 0, -1));
            return;
        }

        if (!MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
        }

        // The panel is loaded once under the anchor and reused on repeated opens, placed at z -10.
        if (m_RenameWindow == null) { 
            // 加载改名面板
            m_RenameWindow = LoadResources.GetResourceObject("Windows/Rename/RenamePanel", MainScript.GetAnchor.transform);
            m_RenameWindow.transform.localPosition = new Vector3(0, 0, -10);
        }

        GameObject Des = m_RenameWindow.transform.FindChild("Des").gameObject;
        GameObject Title = m_RenameWindow.transform.FindChild("Title").gameObject;
        // Only modes 1 and 2 change the texts; any other value leaves the panel as last set but is
        // still stored below, so RenameOk_Event then matches no case and does nothing.
        if (select == 1)
        {
            Des.GetComponent<UILabel>().text = "请输入2-6字的中文角色名称";
            Title.GetComponent<UISprite>().spriteName = "tit_01";
            m_RenameWindow.transform.FindChild("RandomButton").gameObject.SetActive(true);
        }
        else if (select == 2) {
            Des.GetComponent<UILabel>().text = "请输入2-4字的中文门派名称";
            Title.GetComponent<UISprite>().spriteName = "tit_02";
            m_RenameWindow.transform.FindChild("RandomButton").gameObject.SetActive(false);
        }

        m_currentSelect = select;
    }
    /** 清除改名面板 */
    private void CloseRenamePanel() {
        if (m_RenameWindow != null)
        {
            // Clearing the reference after Destroy makes the next OpenRenameWindow reload the
            // prefab instead of reusing a destroyed object.
            Destroy(m_RenameWindow);
            m_RenameWindow = null;
        }

        // Runs after the Destroy so the removed panel's assets can be released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        //关闭物品面板
        MainScript.GetAnchor.GetComponent<UIGameBagHandle>().ShowItemInfoPanel(-1);
        MainScript.GetAnchor.GetComponent<UIGameBagHandle>().ShowSelectedState(-1);
    }

    /// <summary>
    /// 随机取名
    /// </summary>
    public void GetRandomName()
    {
        Debug.Log("选取随机名字");
        // Random.Range with int bounds excludes the maximum, so the surname row is 1 to 236 and
        // the given-name row is 1 to Count-1; row 0 is never picked. Surname and given name come
        // from independently chosen rows.
        Transform Input = m_RenameWindow.transform.FindChild("Input");

        // 产生随机数1到236作为姓氏的下标
        int xing = UnityEngine.Random.Range(1, 237);

        // 男女性取名字的表中随机取出名字
        int Random = UnityEngine.Random.Range(1, MainScript.GetDataBase.randomName.Count);

        // 通过名字以及性别结合生成随机角色名
        string surName = MainScript.GetDataBase.randomName[xing].m_surname;
        string RandomName = string.Empty;
        int sProfession = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
        // Profession 4 takes the m_woman column, every other profession the m_man column.
        if (4 == sProfession) { 
            RandomName = MainScript.GetDataBase.randomName[Random].m_woman;
        }
        else {
            RandomName = MainScript.GetDataBase.randomName[Random].m_man;
        }
        Input.GetComponent<UIInput>().text = surName + RandomName; //在文本框中显示随机姓名

    }

    /// <summary>
    /// 改名确认按钮事件
    /// </summary>
    public void RenameOk_Event()
    {
        switch (m_currentSelect)
        {
            case 1://角色
                RoleRename();
                break;
            case 2://工会
                GuildRename();
                break;
        }
    }

    /// <summary>
    /// 角色改名
    /// </summary>
    private void RoleRename()
    {
        string name = m_RenameWindow.transform.FindChild("Input").GetComponent<UIInput>().text;

        Debug.Log("角色确认改名  name : " + name);

        // Length counts UTF-16 chars, so the 2 to 6 limit matches the hint shown; names containing
        // either tested space string are rejected here too.
        if (name.Length < 2 || name.Length > 6 || name.Contains(" ")|| name.Contains(" "))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-6个汉字");
            return;
        }
        if (!RenameIsChina(name))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-6个汉字");
            Debug.Log("判断是中文");
            return;
        }
        // The filter result must still contain the exact name, so any replacement of a sensitive
        // word makes the name fail.
        if (!ConversionState.GetValidWords(name).Contains(name))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("敏感字啊.不要太粗鲁好吧！");
            return;
        }

        // Example: two ideographs take 3 UTF-8 bytes each, so wordLenth is 6 and BeginWrite
        // receives 20; the 6-character maximum gives at most 18 bytes.
        short wordLenth = (short)Encoding.UTF8.GetByteCount(name);

        // BeginWrite, WriteString and EndWrite run in this order before Send; GuildRename uses the
        // same layout with different command numbers.
        m_GameSocket.m_SendCache.BeginWrite(wordLenth + 14, 13, 31);
        m_GameSocket.m_SendCache.WriteString(name, wordLenth);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }

    /// <summary>
    /// 工会改名
    /// </summary>
    private void GuildRename()
    {
        string name = m_RenameWindow.transform.FindChild("Input").GetComponent<UIInput>().text;

        Debug.Log("帮派确认改名  name : " + name);

        // Same order of checks as RoleRename, but capped at 4 characters to match the guild hint.
        if (name.Length < 2 || name.Length > 4 || name.Contains(" ") || name.Contains(" "))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-4个汉字");
            return;
        }
        if (!RenameIsChina(name))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-4个汉字");
            Debug.Log("判断是中文");
            return;
        }
        if (!ConversionState.GetValidWords(name).Contains(name))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("敏感字啊.不要太粗鲁好吧！");
            return;
        }

        short wordLenth = (short)Encoding.UTF8.GetByteCount(name);

        m_GameSocket.m_SendCache.BeginWrite(wordLenth + 14, 45, 29);
        m_GameSocket.m_SendCache.WriteString(name, wordLenth);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        
        Debug.Log("数据发送成功");
    }


    /// <summary>
    /// 确定输入是否为中文
    /// </summary>
    /// <param name="CString"></param>
    /// <returns></returns>
    public bool RenameIsChina(string CString)
    {
        // Returns true only if every char lies in 0x4E00 to 0x9FFF, the CJK Unified Ideographs
        // block; an empty string returns false because the loop never runs.
        bool BoolValue = false;
        int StringInFor ;
        int StartIndex = Convert.ToInt32("4e00", 16);//0x4e00;
        int EndIndex = Convert.ToInt32("9fff", 16);// 0x9fff;
        for (int i = 0; i < CString.Length; i++)
        {
            try
            {
                // ConvertToUtf32 throws on a lone surrogate, which the catch turns into false; a
                // valid surrogate pair yields a code point above 0x9FFF and fails too. Example: 张三
                // passes, while 张a stops at 'a' (0x61).
                StringInFor = Char.ConvertToUtf32(CString, i);
                if (StringInFor >= StartIndex && StringInFor <= EndIndex)
                {
                    BoolValue = true;
                }
                else
                {
                    BoolValue = false;
                    break;
                }
            }
            catch (Exception)
            {
                BoolValue = false;break;
            }
        }
        return BoolValue;
    }

    /// <summary>
    /// 工会改名返回
    /// </summary>
    public void GuildRenameResponse() {
        Debug.Log("帮派修改名称返回");

        // Unlike RoleRenameResponse, the result comes from the node cached on the socket's school
        // message rather than from a parameter.
        GuildRenameNode node = m_GameSocket.m_SchoolMessage.m_GuildRenameNode;

        int Status = node.sResult;

        Debug.Log("帮派改名返回 status （0=成功,1=重名,2=名字非法,3=没有改名卡,4=不是掌门）： " + Status);
        // Only 0 closes the panel, so failures leave it open for another try; codes outside 0 to 4
        // are ignored.
        switch (Status) { 
            case 0:
                CloseRenamePanel();
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("此名字已经被使用", new Vector3(0, 0, -1));
                break;
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("名字非法", new Vector3(0, 0, -1));
                break;
            case 3:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有改名卡", new Vector3(0, 0, -1));
                break;
            case 4:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("您不是掌门无法使用改名卡", new Vector3(0, 0, -1));
                break;
        }
    }

    /// <summary>
    /// Same result handling as the guild response without the not-leader case; unlisted codes do
    /// nothing.
    /// </summary>
    public void RoleRenameResponse(CmdNode cmdNode)
    {
        Debug.Log("角色修改名称返回");

        RoleRenameNode node = cmdNode as RoleRenameNode;

        Debug.Log("帮派改名返回 status (0=成功,1=重名,2=名字非法,3=没有改名卡)： " + node.sResult);
        switch (node.sResult)
        {
            case 0:
                CloseRenamePanel();
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("此名字已经被使用", new Vector3(0, 0, -1));
                break;
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("名字非法", new Vector3(0, 0, -1));
                break;
            case 3:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有改名卡", new Vector3(0, 0, -1));
                break;
        }
    }
}

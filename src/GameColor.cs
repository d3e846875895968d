using UnityEngine;

/// <summary>
/// 游戏里通用的颜色和NGUI颜色串 "[rrggbb]文字[-]"
/// </summary>
public class GameColor
{
    /// <summary>
    /// These must stay above REFINE_COLOR: static fields initialize in text order, so moving the
    /// array first would fill it with zero colours.
    /// </summary>
    public static readonly Color32 WHITE = new Color32(255, 255, 255, 255);     //ffffff
    public static readonly Color32 YELLOW = new Color32(255, 230, 0, 255);      //ffe600
    public static readonly Color32 RED = new Color32(255, 50, 50, 255);         //ff3232
    public static readonly Color32 GREEN = new Color32(50, 180, 50, 255);       //32b432
    public static readonly Color32 BTN_YELLOW = new Color32(224, 190, 97, 255); //e0be61 按钮文字
    public static readonly Color32 BTN_DARK = new Color32(150, 150, 150, 255);  //969696 按钮不可用
    public static readonly Color32 BTN_GRAY = new Color32(179, 179, 179, 255);  //b3b3b3

    /// <summary>
    /// Item and title value levels 1 to 6 run white, green, blue, purple, orange, gold, the suit
    /// colours RolePropertyHandle names; any other level is white.
    /// </summary>
    static readonly Color32[] REFINE_COLOR = new Color32[] {
        WHITE,
        GREEN,
        new Color32(0, 223, 255, 255),      //00dfff 蓝
        new Color32(251, 149, 255, 255),    //fb95ff 紫
        new Color32(243, 152, 0, 255),      //f39800 橙
        YELLOW,                             //金
    };

    public static Color32 GetRefineColor(int valueLevel)
    {
        // Valid levels are 1 to REFINE_COLOR.Length (6): level 3 gives 00dfff, while 0 or 7 give
        // white.
        if (valueLevel < 1 || valueLevel > REFINE_COLOR.Length)
        {
            return WHITE;
        }
        return REFINE_COLOR[valueLevel - 1];
    }

    public static string GetColorStr(string str, Color32 color)
    {
        // Alpha is dropped and hex is lower case: RED with "x" gives "[ff3232]x[-]".
        return "[" + color.r.ToString("x2") + color.g.ToString("x2") + color.b.ToString("x2") + "]" + str + "[-]";
    }

    public static string ColorStrYellow(string str)
    {
        return GetColorStr(str, YELLOW);
    }

    public static string ColorStrGreen(string str)
    {
        return GetColorStr(str, GREEN);
    }

    public static string ColorStrRed(string str)
    {
        return GetColorStr(str, RED);
    }

    public static string ColorStrBlue(string str)
    {
        // Index 2 is level 3, the blue refine colour.
        return GetColorStr(str, REFINE_COLOR[2]);
    }
}

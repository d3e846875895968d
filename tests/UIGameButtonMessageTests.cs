/*
 * Tests that a clicked button calls its named function with its index on the window script of the
 * object it sits under, and that with isPassTransform the button passes itself instead.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class UIGameButtonMessageTests
{
    static GameObject Button(GameObject window, string functionName, int index)
    {
        GameObject button = new GameObject("Button");
        button.transform.parent = window.transform;
        UIGameButtonMessage message = button.AddComponent<UIGameButtonMessage>();
        message.functionName = functionName;
        message.index = index;
        return button;
    }

    [Fact]
    public void AClickCallsItsFunctionWithItsIndexOnTheWindowScriptAbove()
    {
        GameObject anchor = new GameObject("Anchor");
        anchor.AddComponent<UIGameSettingHandle>();
        string opened = null;
        // The opened address is seen only through the log line starting with Application.OpenURL,
        // so the callback keeps just that line.
        Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; });

        Button(anchor, "Setting_OpenURL_Event", 1).SendMessage("OnClick");
        // Unhooked before the assertion, so a failing check leaves no callback behind for later
        // tests.
        Application.RegisterLogCallback(null);

        Assert.Equal("Application.OpenURL: http://bbs.game-site.example/", opened);
    }

    [Fact]
    public void WithIsPassTransformTheButtonPassesItself()
    {
        GameObject anchor = new GameObject("Anchor");
        anchor.AddComponent<UIGamePromptHandle>();
        GameObject checkBox = Button(anchor, "ChooseTipWindow_CheckBox", 0);
        checkBox.AddComponent<UISprite>().spriteName = "sl_not";
        checkBox.GetComponent<UIGameButtonMessage>().isPassTransform = true;
        // The static checked flag survives between tests; resetting it makes the click turn
        // unchecked into "sl_yes".
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;

        checkBox.SendMessage("OnClick");

        Assert.Equal("sl_yes", checkBox.GetComponent<UISprite>().spriteName);
    }
}

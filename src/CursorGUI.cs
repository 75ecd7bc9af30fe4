/*
 * Replaces the system cursor with a 48-pixel texture drawn in OnGUI at the mouse position, and
 * sets a matching hint text. The texture depends on a static mode. Start copies the inspector
 * textures and the hint label into statics, so other classes can call ModeChange without a
 * reference. Start must run before any UpdateCursor call, because UpdateCursor reads those
 * statics. Pressing the left button forces Click mode and plays a sound. Releasing it returns to
 * Normal only if the mode is still Click.
 */
using UnityEngine;

public class CursorGUI : MonoBehaviour
{
    public enum cursorMode { Normal, Hover, Click, Selected }
    public static cursorMode mode;
    public Texture2D currentCursor;
    public Texture2D cursorNormal;
    public Texture2D cursorHover;
    public Texture2D cursorClick;
    public Texture2D cursorSelected;
    public static Texture2D curTex;
    public static Texture2D normalTex;
    public static Texture2D hoverTex;
    public static Texture2D clickTex;
    public static Texture2D selectedTex;
    public GUIText clickTip_;
    public static GUIText clickTip;

    void Start()
    {
        Screen.showCursor = false;
        guiTexture.enabled = false;
        currentCursor = cursorNormal;
        curTex = currentCursor;
        normalTex = cursorNormal;
        hoverTex = cursorHover;
        clickTex = cursorClick;
        selectedTex = cursorSelected;
        clickTip = clickTip_;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            mode = CursorGUI.cursorMode.Click;
            audio.Play();
        }

        if(Input.GetMouseButtonUp(0))
        {
            if(mode == CursorGUI.cursorMode.Click)
            {
                mode = CursorGUI.cursorMode.Normal;
            }
        }

        UpdateCursor();
    }

    void OnGUI()
    {
        GUI.depth = -1000;
        float x = Input.mousePosition.x;
        // GUI coordinates start at the top-left, while Input.mousePosition starts at the
        // bottom-left, so y is flipped. For example, on a 600-pixel screen a mouse y of 100 draws
        // at 500.
        float y = Screen.height - Input.mousePosition.y;
        GUI.DrawTexture(new Rect(x, y, 48, 48), curTex);
    }

    public static void ModeChange(CursorGUI.cursorMode m)
    {
        // Click mode is sticky: requests made while the button is held are ignored until the
        // mouse-up in Update resets the mode to Normal.
        if(mode != CursorGUI.cursorMode.Click)
        {
            mode = m;
        }
        UpdateCursor();
    }

    static void UpdateCursor()
    {
        switch(mode)
        {
            case CursorGUI.cursorMode.Normal:
                curTex = normalTex;
                clickTip.text = string.Empty;
                break;
            case CursorGUI.cursorMode.Hover:
                curTex = hoverTex;
                clickTip.text = "[LEFT-CLICK] to select.";
                break;
            case CursorGUI.cursorMode.Click:
                curTex = clickTex;
                clickTip.text = string.Empty;
                break;
            case CursorGUI.cursorMode.Selected:
                curTex = selectedTex;
                if(PlayerInput.placing != null && PlayerInput.placing.KeepPlacing)
                {
                    clickTip.text = "[LEFT-CLICK] to place, [SHIFT-CLICK] to set waypoints, [RIGHT-CLICK] to cancel.";
                }
                else
                {
                    clickTip.text = "[LEFT-CLICK] to place, [RIGHT-CLICK] to cancel.";
                }
                break;
        }
    }
}

// Stand-in for the TouchController touch-input plug-in: its zones are computed from the pointer that
// the host sets through Input (a press, its position and drag in pixels).
using UnityEngine;

public enum TouchCoordSys { SCREEN_PX, SCREEN_CM }

public class TouchZone
{
    bool pressed;
    float pressStart, lastTap;
    Vector2 startPos, pos, lastDelta, tapPos;
    bool doubleTapped;

    internal void Poll()
    {
        bool down = Input.GetMouseButton(0);
        Vector2 now = Input.mousePosition;
        doubleTapped = false;
        if (down && !pressed)
        {
            pressStart = Time.time;
            startPos = now;
            lastDelta = Vector2.zero;
        }
        else if (down)
        {
            lastDelta = now - pos;
        }
        else if (pressed)
        {
            // A short press is a tap; two within 0.3 s a double tap.
            if (Time.time - pressStart < 0.3f)
            {
                doubleTapped = Time.time - lastTap < 0.3f;
                lastTap = Time.time;
                tapPos = now;
            }
            lastDelta = Vector2.zero;
        }
        pressed = down;
        pos = now;
    }

    public bool UniPressed() { return pressed; }
    public bool UniPressed(bool includeMulti, bool includeMultiToUni) { return pressed; }

    /// <summary>The drag in this frame; SCREEN_CM turns pixels into centimetres by the screen's dpi.</summary>
    public Vector2 GetUniDragDelta(TouchCoordSys coordSys, bool raw)
    {
        return coordSys == TouchCoordSys.SCREEN_CM ? lastDelta * (2.54f / Screen.dpi) : lastDelta;
    }

    public float GetMultiTouchDuration() { return pressed ? Time.time - pressStart : 0f; }
    public Vector2 GetMultiPos() { return pos; }
    public Vector2 GetMultiDragDelta() { return pos - startPos; }
    public Vector2 GetMultiDragDelta(bool fromLast) { return fromLast ? lastDelta : pos - startPos; }
    public bool JustDoubleTapped() { return doubleTapped; }
    public Vector2 GetTapPos() { return tapPos; }
}

public class TouchController : MonoBehaviour
{
    readonly TouchZone[] zones = { new TouchZone() };

    public void InitController() { }
    public void PollController() { }
    public void UpdateController() { foreach (TouchZone z in zones) z.Poll(); }
    public TouchZone GetZone(int id) { return zones[id]; }
}

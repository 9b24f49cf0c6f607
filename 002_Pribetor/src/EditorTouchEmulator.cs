/*
 * Builds touch-like records from mouse or keyboard input, so touch-phase logic can be driven
 * without a touchscreen. Each public Update call first refreshes a set of static fields (phase,
 * time step, position, delta) from Unity's Input for the current frame, then wraps them in a new
 * EditorTouch. Both paths compare this frame against state kept from the previous call, so Began
 * and Ended edges are only right when the chosen path is called once per frame. The key path
 * reuses the mouse path's mouseButton field as its own latch, and IsUpdated reports whether the
 * last call produced a phase worth acting on.
 */
using UnityEngine;

/// <summary>
/// Snapshot of one emulated touch; values are fixed at construction because the setters are
/// private.
/// </summary>
public class EditorTouch
{
    public EditorTouch(TouchPhase ph, float dt, Vector2 pos, Vector2 dPos)
    {
        phase = ph;
        deltaTime = dt;
        position = pos;
        deltaPosition = dPos;
    }

    public TouchPhase phase {get; private set;}
    public float deltaTime {get; private set;}
    public Vector2 position {get; private set;}
    public Vector2 deltaPosition {get; private set;}
}

public class TouchEmulator
{
    /// <summary>
    /// Shared by both update paths and read back by the public methods right after the update runs;
    /// a phase that is not reassigned keeps its value from the previous call.
    /// </summary>
    static TouchPhase phase;
    static float deltaTime;
    static Vector2 position;
    static Vector2 deltaPosition;

    static public EditorTouch UpdateMouseTouch()
    {
        UpdateMouse();
        return new EditorTouch(phase, deltaTime, position, deltaPosition);
    }

    static public EditorTouch UpdateKeyTouch()
    {
        UpdateKey();
        return new EditorTouch(phase, deltaTime, position, deltaPosition);
    }

    /// <summary>
    /// Button state from the previous frame, used to detect press and release edges.
    /// </summary>
    static bool mouseButton = false;

    /// <summary>
    /// Starts at zero, so the first UpdateMouse call reports the whole cursor position as its
    /// delta.
    /// </summary>
    static Vector2 mousePosition = new Vector2();

    /// <summary>
    /// Pressing gives Began and releasing gives Ended; while held, a jump of more than 5 pixels
    /// gives Moved, otherwise Stationary. Example: the cursor goes from (100,200) to (103,204) with
    /// the button held, so the delta magnitude is exactly 5 and the phase is Stationary with the
    /// delta zeroed.
    /// </summary>
    static void UpdateMouse()
    {
        position = Input.mousePosition;

        var currMousePosition = (Vector2)Input.mousePosition;

        deltaPosition = currMousePosition - mousePosition;

        deltaTime = Time.deltaTime; 

        bool button = false;

        if(Input.GetMouseButton(0))
        {
            button = true;
        }
        else
        {
            button = false;
        }

        // phase & IsUpdated
        IsUpdated = true;

        // Edges are tested first, so a frame that both presses and moves reports Began, not Moved.
        if(button != mouseButton && button == true)
        {
            phase = TouchPhase.Began; 
        }
        else if(button != mouseButton && button == false)
        {
            phase = TouchPhase.Ended; 
        }
        else if(button == true && (deltaPosition.magnitude > 5f))
        {
            phase = TouchPhase.Moved;
        }
        else if(button == true && (deltaPosition.magnitude <= 5f))
        {
            phase = TouchPhase.Stationary;
            deltaPosition = Vector2.zero; 
        }
        else
        {
            // Button up with no release edge: the phase is left unchanged and callers are told to
            // ignore it.
            IsUpdated = false;
        }
            
        // Stored only after the phase is chosen, so the next call's delta is measured from this
        // frame.
        mousePosition = Input.mousePosition; 
        mouseButton = button;
    }

    /// <summary>
    /// Bit flags, so several arrow keys can be recorded at once in one value.
    /// </summary>
    enum KeyDownedType
    {
        NONE = 0,
        UP = 1 << 0,
        DOWN = 1 << 1,
        RIGHT = 1 << 2,
        LEFT = 1 << 3,
    };

    public static bool IsUpdated { get; private set; }

    static KeyDownedType oldKeyDowned = KeyDownedType.NONE;

    /// <summary>
    /// Position and delta start at zero every call; only DOWN, RIGHT and LEFT put a marker value
    /// into position. IsUpdated is never set false on this path.
    /// </summary>
    static void UpdateKey()
    {
        position = Vector2.zero;
        deltaPosition = Vector2.zero;
        deltaTime = Time.deltaTime; 

        KeyDownedType currKeyDowned = KeyDownedType.NONE;

        if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Space))
        {
            currKeyDowned |= KeyDownedType.UP;
        }

        if(Input.GetKey(KeyCode.DownArrow))
        {
            currKeyDowned |= KeyDownedType.DOWN; 
        }

        if(Input.GetKey(KeyCode.RightArrow))
        {
            currKeyDowned |= KeyDownedType.RIGHT;
        }

        if(Input.GetKey(KeyCode.LeftArrow))
        {
            currKeyDowned |= KeyDownedType.LEFT;
        }


        // phase & IsUpdated
        IsUpdated = true;

        // Keys are checked in the order UP (or Space), DOWN, RIGHT, LEFT, and only the first one
        // held is acted on. Holding UP gives Began on the first frame, Ended on the second
        // (mouseButton is then latched true), and Began again on every later frame until all keys
        // are released.
        if((currKeyDowned & KeyDownedType.UP) == KeyDownedType.UP)  // 下キー押しっぱは不可
        {
            if((oldKeyDowned & KeyDownedType.UP) == 0)
            {
                phase = TouchPhase.Began; 
            }
            else if(mouseButton == false && (oldKeyDowned & KeyDownedType.UP) == KeyDownedType.UP)
            {
                phase = TouchPhase.Ended;
                mouseButton = true;
            }
            else
            {
                 phase = TouchPhase.Began; 
            }
        }
        else if((currKeyDowned & KeyDownedType.DOWN) == KeyDownedType.DOWN)
        {
            // The first frame reports Moved with a very large negative y as a flick marker; the
            // second frame Ends and latches, as with UP.
            if((oldKeyDowned & KeyDownedType.DOWN) == 0)
            {
                phase = TouchPhase.Moved;
                position.y = -999999;    // フリック判定
            }
            else if(mouseButton == false && (oldKeyDowned & KeyDownedType.DOWN) == KeyDownedType.DOWN)
            {
                mouseButton = true;
                phase = TouchPhase.Ended;
            }
            else
            {
                 phase = TouchPhase.Began; 
            }            
        }
        else if((currKeyDowned & KeyDownedType.RIGHT) == KeyDownedType.RIGHT)
        {
            if((oldKeyDowned & KeyDownedType.RIGHT) == 0)
            {
                phase = TouchPhase.Moved;
                position.x = 100;    // 右に移動
            }
            else if(mouseButton == false && (oldKeyDowned & KeyDownedType.RIGHT) == KeyDownedType.RIGHT)
            {
                mouseButton = true;
                phase = TouchPhase.Ended;
            }
            else
            {
                phase = TouchPhase.Began; 
            }            
        }
        else if((currKeyDowned & KeyDownedType.LEFT) == KeyDownedType.LEFT)
        {
            if((oldKeyDowned & KeyDownedType.LEFT) == 0)
            {
                phase = TouchPhase.Moved;
                position.x = -100;    // 左に移動
            }
            else if(mouseButton == false && (oldKeyDowned & KeyDownedType.LEFT) == KeyDownedType.LEFT)
            {
                mouseButton = true;
                phase = TouchPhase.Ended;
            }
            else
            {
                 phase = TouchPhase.Began; 
            }            
        }
        else
        {
            // With no key held the latch is cleared, so the next key press can produce its Moved
            // or Ended frames again.
            phase = TouchPhase.Began;
            mouseButton = false;
        }

        // Kept for the next call, so a key that is still held is not treated as a fresh press.
        oldKeyDowned = currKeyDowned;
    }
}

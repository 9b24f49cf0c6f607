/*
 * Turns the first screen touch into reactive signals for other code: a tap (rIsTouch), a downward
 * flick (rIsUnderFlick) and single-cell swipe steps (rIsSwipe together with SwipeDirection). Touch
 * positions are converted into the root canvas's local space, and the thresholds are scaled by
 * Grid.unitSize, so they are measured in cells. Each swipe step stays raised until something sets
 * rIsSwipe back to false, which lets the coroutine issue the next one. Tap and flick flags stay
 * true until ClearTapInfo resets them. A touch that begins over a UI element is ignored until it
 * ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UniRx;

public class InputScreen : MonoBehaviour
{
    /// <summary>
    /// Except for underFlickSpeed (canvas units per second), each value is a multiple of one grid
    /// cell once read through the properties below.
    /// </summary>
    [System.Serializable]
    public class InputScreenSettings
    {
        [Header("下フリックスピード条件(入力値 > 直前に動かしたスピード)")] public float underFlickSpeed = 250.0f;
        [Header("スワイプ移動時の1グリッドに対する感度(低い程感度がよくなる)")] public float swipeSensivity = 1.0f;
        [Header("タッチ条件X(入力値 > タッチした位置から動かした値)")] public float touchAreaX = 0.1f;
        [Header("タッチ条件Y(入力値 > タッチした位置から動かした値)")] public float touchAreaY = 0.1f;
        [Header("下フリックX(入力値 > 直前に動かした値)")] public float underFlickX = 1.00f;
        [Header("下フリックY(入力値 < 直前に動かした値)")] public float underFlickY = 0.2f;
    }

    [SerializeField, Header("editor用パラメータ")] InputScreenSettings editorParam = null;
    [SerializeField, Header("Full-HD android用パラメータ")] InputScreenSettings androidParamFullHD = null;
    [SerializeField, Header("HD android用パラメータ")] InputScreenSettings androidParamHD = null;
    [SerializeField, Header("WVGA android用パラメータ")] InputScreenSettings androidParamWVGA = null;
    [SerializeField, Header("iPhone用パラメータ")] InputScreenSettings iPhoneParam = null;
    [SerializeField, Header("ipad用パラメータ")] InputScreenSettings ipadParam = null;
    [SerializeField] Grid grid = null;

    GameObject inGameUI;

    Touch touch;
    RectTransform m_RootCanvasRect;
    Camera m_RootCanvasCamera;
    Vector2 touchPosition;
    Vector2 positionInCanvas;
    Vector2 lastPositionInCanvas;
    /// <summary>
    /// Signed count of swipe steps still to send; positive means leftward, because the delta is
    /// taken as start minus current x.
    /// </summary>
    int remainingMoveTotalGridX;

    public BoolReactiveProperty rIsTouch = new BoolReactiveProperty();
    public BoolReactiveProperty rIsUnderFlick = new BoolReactiveProperty();
    public BoolReactiveProperty rIsSwipe = new BoolReactiveProperty();
    public enum Direction { Right, Left }

    bool isTarget;
    bool isTouch;
    bool isMove;
    bool isSWipeEnded;

    /// <summary>
    /// Picked by screen width alone: 1080 or wider uses the Full-HD set, 720 to 1079 the HD set,
    /// and anything narrower the WVGA set.
    /// </summary>
    InputScreenSettings inputScreenSettings
    {
        get
        {
            if(Screen.width >= 1080)
            {
                return androidParamFullHD;
            }
            else if(Screen.width >= 720)
            {
                return androidParamHD;
            }
            else
            {
                return androidParamWVGA;
            }
        }
    }

    public RectTransform rootCanvasRect
    {
        get
        {
            // Walks every parent of the grid and keeps the last Canvas found, which is the
            // outermost one. Its camera is cached at the same time. If no parent has a Canvas,
            // canvas stays null and the property throws.
            if(m_RootCanvasRect == null)
            {
                Canvas canvas = null;
                Transform t = grid.transform.parent;
                while (t)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c)
                    {
                        canvas = c;
                    }
                    t = t.parent;
                }
                m_RootCanvasRect = canvas.transform as RectTransform;
                m_RootCanvasCamera = canvas.worldCamera;
            }
            return m_RootCanvasRect;
        }
    }

    public Camera rootCanvasCamera
    {
        get
        {
            if(m_RootCanvasCamera == null)
            {
                m_RootCanvasCamera = rootCanvasRect.GetComponent<Canvas>().worldCamera;
            }
            return m_RootCanvasCamera;
        }
    }

    public Direction SwipeDirection { get; private set; }

    void Start()
    {
        ClearTapInfo();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }

        // Only the first touch is tracked; other fingers are ignored.
        touch = Input.touches[0];

        switch (touch.phase)
        {
            case TouchPhase.Began:
                Began();
                break;

            case TouchPhase.Moved:
            // Stationary goes through Moved too, so flick and swipe are checked on every frame the
            // finger is down.
            case TouchPhase.Stationary:
                Moved();
                break;

            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                Ended();
                break;

            default:
                break;
        }
    }

    void Began()
    {
        // A touch that starts on a UI element sets isTarget, which makes Moved skip and blocks the
        // tap in Ended.
        if(EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(touch.fingerId))
        {
            isTarget = true;
            return;
        }

        // touchPosition is the swipe anchor and positionInCanvas the previous sample for flick
        // speed; both start at the touch point.
        isTouch = true;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rootCanvasRect, touch.position, rootCanvasCamera, out touchPosition);
        positionInCanvas = touchPosition;
    }

    public void ClearTapInfo()
    {
        isTarget = false;
        rIsTouch.Value = false;
        isTouch = false;
        rIsUnderFlick.Value = false;
        rIsSwipe.Value = false;
        isMove = false;
        remainingMoveTotalGridX = 0;
        StopCoroutine(IESwipePosition());
    }

    float underFlickSpeed { get { return inputScreenSettings.underFlickSpeed; } }
    float touchAreaX { get { return grid.unitSize * inputScreenSettings.touchAreaX; } }
    float touchAreaY { get { return grid.unitSize * inputScreenSettings.touchAreaY; } }
    float underFlickX { get { return grid.unitSize * inputScreenSettings.underFlickX; } }
    /// <summary>
    /// Negated, so a downward move must go below this value. Example: unitSize 50 and underFlickY
    /// 0.2 give -10.
    /// </summary>
    float underFlickY { get { return grid.unitSize * (-inputScreenSettings.underFlickY); } }
    float swipeSensivity
    {
        // Faster settings shrink the distance per cell: Fast uses 0.8 times the base value and
        // Fastest 0.6 times.
        get
        {
            switch(UserSettings.data.blockMovingSpeed)
            {
                case UserSettings.eBlockMovingSpeed.Fast:
                    return inputScreenSettings.swipeSensivity * 0.8f;

                case UserSettings.eBlockMovingSpeed.Fastest:
                    return inputScreenSettings.swipeSensivity * 0.6f;

                default:
                    return inputScreenSettings.swipeSensivity;
            }
        }
        
    }

    void Moved()
    {
        if(isTarget)
        {
            return;
        }

        // The flick test runs before the swipe test. Once a flick is flagged, swiping stops for
        // the rest of the touch, because the flag is only cleared by ClearTapInfo.
        lastPositionInCanvas = positionInCanvas;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rootCanvasRect, touch.position, rootCanvasCamera, out positionInCanvas);

        SetUnderFlick(Time.deltaTime, positionInCanvas - lastPositionInCanvas);

        if(!rIsUnderFlick.Value)
        {
            SetNowSwipePosition(positionInCanvas);
        }
    }

    void SetUnderFlick (float deltaTime, Vector2 deltaPosition)
    {
        // Needs a downward step, a speed above the limit and little sideways drift in one frame.
        // Example: unitSize 50 with default settings and a frame of 1/30 s: a delta of (0,-12)
        // passes -10, and 12 * 30 = 360 is above 250, so it counts as a flick. Clearing isTouch
        // stops the release from also counting as a tap.
        if (deltaPosition.y < underFlickY
                && (deltaPosition.magnitude / deltaTime > underFlickSpeed
                        && Mathf.Abs(deltaPosition.x) < underFlickX))
        {
            rIsUnderFlick.Value = true;
            isTouch = false;
        }
    }

    void SetNowSwipePosition(Vector2 nowPosition)
    {
        float deltaX = touchPosition.x - nowPosition.x;
        float deltaXPerGrid = grid.unitSize * swipeSensivity;
        // Truncated toward zero. Example: unitSize 50 and sensitivity 1, with the finger 120 units
        // left of the anchor, give 2 cells.
        int moveGridX = (int)(deltaX / deltaXPerGrid);
        if(moveGridX !=0 )
        {
            // The anchor jumps to the current point, so the leftover distance (20 in the example)
            // is dropped rather than carried over.
            touchPosition = nowPosition;
            remainingMoveTotalGridX += moveGridX;
            StartCoroutine(IESwipePosition());
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.lr, Beat.Type.Beat16);
            isTouch = false;
        }
    }

    /// <summary>
    /// Sends one step per loop, flipping the remainder toward zero, and waits while rIsSwipe is
    /// still true before the next step. isMove is true while steps are pending.
    /// </summary>
    IEnumerator IESwipePosition()
    {
        isMove = true;
        isSWipeEnded = true;

        while(remainingMoveTotalGridX != 0)
        {
            SwipeDirection = remainingMoveTotalGridX < 0 ? Direction.Right : Direction.Left;
            rIsSwipe.Value = true;
            remainingMoveTotalGridX = SwipeDirection == Direction.Left ? remainingMoveTotalGridX - 1 : remainingMoveTotalGridX + 1;
            yield return new WaitWhile(() => rIsSwipe.Value);
        }

        isMove = false;

        yield break;
    }

    void Ended()
    {
        // A tap fires only when the touch did not start on UI and neither a flick nor a swipe
        // cleared isTouch. isTarget is then reset for the next touch.
        if (!isTarget && isTouch)
        {
            isTouch = false;
            rIsTouch.Value = true;
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.rot, Beat.Type.Beat16);
        }
        isTarget = false;
        isSWipeEnded = false;
    }

}

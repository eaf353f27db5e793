/*
 * Turns player input into calls on a TG_IsometricCamera. Every frame, Update reads the keyboard
 * axes, left-mouse drags, screen-edge position, zoom keys and scroll wheel, rotate keys and
 * right-mouse swipes, and tilt keys. It forwards each one as a MoveCamera, ZoomCamera,
 * RotateCamera or TiltCamera call, passing the speeds, tween flags, durations and eases set in the
 * inspector. All of that input is gated by IsCameraCanBeControlled, which stays false until
 * SetCameraControl(true) is called. The public underscore methods give a second route: the move
 * ones set a held direction that Update applies each frame until _StopMoveCamera, and the others
 * call the camera at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rensarex.FFT.IsometricCamera
{
    public class TG_IsometricCameraController : MyTools_GenericSingleton<TG_IsometricCameraController>
    {
        [SerializeField] Ease m_MovePivotEase = Ease.InOutSine;
        [SerializeField] Ease m_ZoomCamEase = Ease.InOutCubic;
        [SerializeField] Ease m_RotateCamEase = Ease.InOutExpo;
        [SerializeField] Ease m_TiltCamEase = Ease.InOutExpo;

        /// <summary>
        /// Must be assigned, since every input path calls it without a null check.
        /// </summary>
        [SerializeField] TG_IsometricCamera m_IsometricCamera;
        /// <summary>
        /// When true, input is ignored while the current EventSystem reports the pointer over a UI
        /// element, so EventSystem.current must exist while this is on.
        /// </summary>
        [SerializeField] bool m_IsControlDisabledOverUI;
        /// <summary>
        /// Master switch read by IsCameraCanBeControlled. It starts false, so no input reaches the
        /// camera until SetCameraControl(true).
        /// </summary>
        bool m_IsCameraControlEnabled;

        /// <summary>
        /// Gates left-drag panning, scroll-wheel zoom and right-swipe rotation. Start turns it on
        /// and SetMouseControl changes it.
        /// </summary>
        bool m_IsMouseControlEnabled;
        /// <summary>
        /// Cursor position from the previous frame of a left-button drag, so each frame pans by
        /// only that frame's motion.
        /// </summary>
        Vector3 m_LastMidCursorPos;
        /// <summary>
        /// Cursor position when the right button went down, compared with the release position to
        /// pick a rotation direction.
        /// </summary>
        Vector3 m_LastRightCursorPos;


        [Header("Movement")]
        [SerializeField] bool m_InverseMoveControl;
        [SerializeField] float m_Keyboard_MoveSpeed;
        /// <summary>
        /// Used only for left-drag panning; edge scrolling and the held-direction moves use the
        /// keyboard speed.
        /// </summary>
        [SerializeField] float m_Cursor_MoveSpeed;

        bool m_IsMoving;
        /// <summary>
        /// Held direction set by the _MoveCamera methods. Its x is passed as horizontal and its y
        /// as vertical.
        /// </summary>
        Vector2 m_MoveDirection;

        [Header("Adjust Pivot Pos Y")]
        [SerializeField] bool m_UseAdjustPivotPosYTween;
        [SerializeField] float m_AdjustPivotPosYTweenDuration;

        /// <summary>
        /// Width in pixels of the screen border that triggers edge scrolling.
        /// </summary>
        [Header("Edge Scrolling")]
        [SerializeField] float m_EdgeSize = 10;

        [Header("Zoom")]
        [SerializeField] bool m_UseZoomTween;
        [SerializeField] float m_ZoomTweenDuration;

        [Header("Rotation")]
        [SerializeField] bool m_UseRotationTween;
        [SerializeField] float m_RotationTweenDuration;

        [Header("Tilt")]
        [SerializeField] bool m_UseTiltTween;
        [SerializeField] float m_TiltTweenDuration;

        void Start()
        {
            m_IsMouseControlEnabled = true;
        }

        void Update()
        {
            // Everything in this block needs control enabled and, if configured, the pointer off
            // UI. The held-move block at the end of Update runs regardless.
            if(IsCameraCanBeControlled())
            {
                // Check keyboard input
                float vertical = Input.GetAxis("Vertical");
                float horizontal = Input.GetAxis("Horizontal");

                // If a TG_ControllerInputManager exists, its enableCameraControl must also be true
                // for keyboard panning; without that manager the axes alone are enough.
                if(MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
                {
                    if(MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.enableCameraControl && (vertical != 0 || horizontal != 0))
                    {
                        m_IsometricCamera.MoveCamera(vertical, horizontal, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                    }
                }
                else
                {
                    if(vertical != 0 || horizontal != 0)
                    {
                        m_IsometricCamera.MoveCamera(vertical, horizontal, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                    }
                }                

                // Check mouse input
                if(m_IsMouseControlEnabled)
                {
                    // Button-down only records the start point; panning starts on later frames
                    // while the button is held.
                    if(Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        m_LastMidCursorPos = Input.mousePosition;
                    }
                    else if(Input.GetKey(KeyCode.Mouse0))
                    {
                        Vector3 currentCursorPos = Input.mousePosition;
                        // The delta is last minus current, so it is the reverse of the cursor's
                        // motion: dragging right gives a negative horizontal value. It is
                        // converted with ScreenToViewportPoint before use.
                        Vector3 deltaScreenPos = Camera.main.ScreenToViewportPoint(m_LastMidCursorPos - currentCursorPos);

                        vertical = deltaScreenPos.y;
                        horizontal = deltaScreenPos.x;

                        if(vertical != 0 || horizontal != 0)
                        {
                            m_IsometricCamera.MoveCamera(vertical, horizontal, m_InverseMoveControl, m_Cursor_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                        }
                            
                        
                        // Updated after moving, so the next frame measures only new motion.
                        m_LastMidCursorPos = currentCursorPos;
                    }
                }
                
                    
                
                // Move Camera from mouse position
                if(Input.mousePosition.x > Screen.width - m_EdgeSize)
                {
                    // Each edge is checked on its own, so in a corner two moves happen in one
                    // frame. Example: with m_EdgeSize 10 on a 1920-pixel-wide screen, x above 1910
                    // pans right. Edge panning ignores m_IsMouseControlEnabled.
                    m_IsometricCamera.MoveCamera(0, 1, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);

                }
                if(Input.mousePosition.x < m_EdgeSize)
                {
                    m_IsometricCamera.MoveCamera(0, -1, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                }
                if(Input.mousePosition.y > Screen.height - m_EdgeSize )
                {
                    m_IsometricCamera.MoveCamera(1, 0, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                }
                if(Input.mousePosition.y < m_EdgeSize)
                {
                    m_IsometricCamera.MoveCamera(-1, 0, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
                }
                
                
                
                // Zoom
                int zoomDir = 0;

                // Only the sign is used, so there is at most one ZoomCamera call per frame with 1
                // or -1, whatever the scroll amount.
                if(Input.GetKeyDown(KeyCode.Equals))
                {
                    zoomDir = 1;
                }
                if(Input.GetKeyDown(KeyCode.Minus))
                {
                    zoomDir = -1;
                }
                if(m_IsMouseControlEnabled)
                {
                    // Read after the keys, so a non-zero wheel value overrides a zoom key pressed
                    // in the same frame.
                    float scrollWheel = Input.GetAxis("Mouse ScrollWheel");

                    if(scrollWheel != 0)
                    {
                        zoomDir = scrollWheel > 0 ? 1 : -1;
                    }
                }
                
                



                // Call by any mean
                if(zoomDir != 0)
                {
                    m_IsometricCamera.ZoomCamera(zoomDir, m_UseZoomTween, m_ZoomTweenDuration, m_ZoomCamEase);
                }

                

                // Rotate
                float rotateDir = 0;

                // Fires once per key press, with Q giving 1 and E giving -1; if both go down in
                // the same frame, E wins.
                if(Input.GetKeyDown(KeyCode.Q))
                {
                    rotateDir = 1;
                }
                if(Input.GetKeyDown(KeyCode.E))
                {
                    rotateDir  = -1;
                }

                if(m_IsMouseControlEnabled)
                {
                    if(Input.GetKeyDown(KeyCode.Mouse1))
                    {
                        m_LastRightCursorPos = Input.mousePosition;
                    }
                    else if(Input.GetKeyUp(KeyCode.Mouse1))
                    {
                        
                        Vector3 curPos = Input.mousePosition;
                        float deltaCursorX = Mathf.Abs(curPos.x - m_LastRightCursorPos.x);

                        // A release counts only after more than 100 pixels of horizontal travel
                        // since the press: rightward gives 1, leftward -1. Example: press at x 500
                        // and release at 620 gives a delta of 120 and rotateDir 1, while a release
                        // at 580 gives 80 and no rotation. This overrides Q/E in the same frame.
                        if((curPos.x > m_LastRightCursorPos.x) && (deltaCursorX > 100))
                        {
                            rotateDir = 1;
                        }
                        else if((curPos.x < m_LastRightCursorPos.x) && (deltaCursorX > 100))
                        {
                            rotateDir = -1;
                        }
                    }
                }
                                

                if(rotateDir != 0)
                {
                    m_IsometricCamera.RotateCamera(rotateDir, m_UseRotationTween, m_RotationTweenDuration, m_RotateCamEase);
                }


                // Tilt
                if(Input.GetKeyUp(KeyCode.R))
                {
                    // Tilt fires on key release, not on press: R gives 1 and F gives -1.
                    m_IsometricCamera.TiltCamera(1, m_UseTiltTween, m_TiltTweenDuration, m_TiltCamEase);
                }
                if(Input.GetKeyUp(KeyCode.F))
                {
                    m_IsometricCamera.TiltCamera(-1, m_UseTiltTween, m_TiltTweenDuration, m_TiltCamEase);
                }
            }

            // Just by any mean
            if(m_IsMoving)
            {
                // Sits outside the control check, so a held move keeps running even with control
                // disabled or the pointer over UI.
                m_IsometricCamera.MoveCamera(m_MoveDirection.y, m_MoveDirection.x, m_InverseMoveControl, m_Keyboard_MoveSpeed, m_UseAdjustPivotPosYTween, m_AdjustPivotPosYTweenDuration, m_MovePivotEase);
            }            
        }


        /// <summary>
        /// Returns false when UI blocking is on and the pointer is over UI; otherwise returns
        /// m_IsCameraControlEnabled.
        /// </summary>
        public bool IsCameraCanBeControlled()
        {
            if(m_IsControlDisabledOverUI)
            {
                if(EventSystem.current.IsPointerOverGameObject())
                {
                    return false;
                }
                else
                {
                    return m_IsCameraControlEnabled;
                }
            }
            else
            {
                return m_IsCameraControlEnabled;
            }
        }

        public void SetMouseControl(bool status)
        {
            m_IsMouseControlEnabled = status;
        }
        public void SetCameraControl(bool status)
        {
            m_IsCameraControlEnabled = status;
        }

        /// <summary>
        /// Starts a held move that Update applies every frame until _StopMoveCamera. A later call
        /// replaces the direction instead of adding to it.
        /// </summary>
        public void _MoveCameraUp()
        {
            m_IsMoving = true;
            m_MoveDirection = new Vector2(0, 1);
        }
        public void _MoveCameraDown()
        {
            m_IsMoving = true;
            m_MoveDirection = new Vector2(0, -1);
        }
        public void _MoveCameraRight()
        {
            m_IsMoving = true;
            m_MoveDirection = new Vector2(1, 0);
        }

        public void _MoveCameraLeft()
        {
            m_IsMoving = true;
            m_MoveDirection = new Vector2(-1, 0);
        }

        public void _StopMoveCamera()
        {
            m_IsMoving = false;
            m_MoveDirection = new Vector2();
        }

        /// <summary>
        /// The zoom, rotate and tilt methods call the camera directly and skip
        /// IsCameraCanBeControlled.
        /// </summary>
        public void _ZoomIn()
        {
            m_IsometricCamera.ZoomCamera(1, m_UseZoomTween, m_ZoomTweenDuration, m_ZoomCamEase);
        }

        public void _ZoomOut()
        {
            m_IsometricCamera.ZoomCamera(-1, m_UseZoomTween, m_ZoomTweenDuration, m_ZoomCamEase);
        }

        /// <summary>
        /// Right uses -1, matching the E key; _RotateLeft uses 1, matching Q.
        /// </summary>
        public void _RotateRight()
        {
            m_IsometricCamera.RotateCamera(-1, m_UseRotationTween, m_RotationTweenDuration, m_RotateCamEase);
        }

        public void _RotateLeft()
        {
            m_IsometricCamera.RotateCamera(1, m_UseRotationTween, m_RotationTweenDuration, m_RotateCamEase);
        }

        public void _TiltUp()
        {
            m_IsometricCamera.TiltCamera(1, m_UseTiltTween, m_TiltTweenDuration, m_TiltCamEase);
        }

        public void _TiltDown()
        {
            m_IsometricCamera.TiltCamera(-1, m_UseTiltTween, m_TiltTweenDuration, m_TiltCamEase);
        }

    }    
}

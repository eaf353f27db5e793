/*
 * Drives an isometric camera rig made of a holder transform that pans and yaws, a pivot that sets
 * pitch and follows grid height, and a virtual camera placed along the pivot's forward axis at a
 * distance taken from a list. Zoom and tilt step indices through serialized arrays and clamp them.
 * Each change recomputes the camera's local position, and zoom also retunes the depth of field
 * focus. Most moves return DOTween tweens, so the cinematic sequences can chain them. Awake must
 * run first: it picks the default tilt, places the camera and fetches the post-processing
 * settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using UnityEngine.Rendering.PostProcessing;

namespace Rensarex.FFT.IsometricCamera
{
    public class TG_IsometricCamera : MyTools_GenericSingleton<TG_IsometricCamera>
    {
        [Header("Cam Main Components")]
        [SerializeField] private Transform m_CamHolder;

        [Header("Cinemachine")]
        [SerializeField] private Transform m_DefVCam;

        [Header("Post Processing")]
        [SerializeField] private PostProcessProfile postProcProf;
        /// <summary>
        /// Used with m_CameraDOFOffset in AdjustDOF to pull the focus distance in front of the
        /// camera distance, by more at lower zoom indices.
        /// </summary>
        [SerializeField] private int m_CameraDOFStepMultiplier = 5;
        [SerializeField] private int m_CameraDOFOffset = 5;
        /// <summary>
        /// Fetched from the profile in Awake and left null if the profile lacks that effect;
        /// AdjustDOF and AdjustSaturation do nothing in that case.
        /// </summary>
        private DepthOfField m_DOFSettings;
        private ColorGrading m_ColorGrading;

        [Header("Cam Limiter")]
        private float m_CameraPosXStart;
        private float m_CameraPosZStart;
        private float m_CameraPosXLimit;
        private float m_CameraPosZLimit;
        private bool m_IsPosLimiterSet;

        [Header("Cam Angle Settings")]
        [SerializeField] private Transform m_CameraPivot;
        /// <summary>
        /// Last grid height applied to the pivot. It starts at 0, so a first sampled height of 0
        /// triggers no adjustment.
        /// </summary>
        private float m_LastCamPivotPoY;
        [SerializeField] private Vector2 m_CameraAngle;

        [Header("Zoom Properties")]
        [SerializeField] private float[] m_CamDistanceList;
        private int m_CamDistanceIndex;

        [Header("Tilt Properties")]
        [SerializeField] [Tooltip("Tilt Ratio")] private float[] m_CamTiltRatioList;
        private int m_DefCamTiltIndex;
        private int m_CamTiltIndex;

        [Header("Tweens")]
        private Tween m_MovePivotTween;
        private Tween m_TiltCamTween;
        private Tween m_ZoomCamTween;
        private Tween m_RotateCamTween;

        [Header("Cinematic Camera")]
        private bool m_IsCinematicCameraPlaying;
        private Sequence m_CinematicCamSequence;
        public bool IsCinematicCameraPlaying { get { return m_IsCinematicCameraPlaying; } set { m_IsCinematicCameraPlaying = value; } }

        public override void Awake()
        {
            base.Awake();

            // If no ratio equals 1, both tilt indices stay at 0.
            for (int i = 0; i < m_CamTiltRatioList.Length; i++)
            {
                if (m_CamTiltRatioList[i] == 1)
                {
                    m_DefCamTiltIndex = i;
                    m_CamTiltIndex = m_DefCamTiltIndex;
                    break;
                }
            }

            // Must come after the tilt index is chosen, because ResetCamPos reads m_CamTiltIndex.
            ResetCamPos();

            postProcProf.TryGetSettings(out m_DOFSettings);
            postProcProf.TryGetSettings(out m_ColorGrading);
        }

        private void Update()
        {
            if (Input.anyKeyDown && IsCinematicCameraPlaying)
            {
                SkipCinematicCamera();
            }
        }

        /// <summary>
        /// Samples the grid height under the pivot's world position and acts only when it differs
        /// from the stored height. The stored value changes before any tween ends, so repeat calls
        /// at the same height do not restart the tween. The tweened path moves local Y; the direct
        /// path sets world Y.
        /// </summary>
        private void AdjustCamPivotPosY(bool useTween = true, float tweenDuration = 0.3f, Ease ease = Ease.Unset)
        {
            float _gridHeight = Rensarex.FFT.LevelEditor.TG_GridHelper.GetGridHeightAtPoint(m_CameraPivot.position);
            if (m_LastCamPivotPoY != _gridHeight)
            {
                m_LastCamPivotPoY = _gridHeight;

                if (useTween)
                {
                    // Killing the running tween stops two tweens from driving the pivot's Y at
                    // once.
                    if (m_MovePivotTween != null && m_MovePivotTween.active) m_MovePivotTween.Kill();
                    m_MovePivotTween = m_CameraPivot.DOLocalMoveY(_gridHeight, tweenDuration);
                    m_MovePivotTween.SetEase(ease);
                    m_MovePivotTween.Play();
                }
                else
                {
                    Vector3 _newPos = m_CameraPivot.position;
                    _newPos.y = _gridHeight;
                    m_CameraPivot.position = _newPos;
                }
            }
        }

        #region Camera Movement

        /// <summary>
        /// Pans the holder to the destination with Y forced to 0 and re-samples the pivot height
        /// once it arrives. Only the tweened path moves anything; otherwise null is returned.
        /// </summary>
        public Tween MoveCameraTo(Vector3 destination, bool useTween = true, float duration = 0.3f, Ease ease = Ease.Unset)
        {
            if (useTween)
            {
                destination.y = 0;
                Tween _tween;
                _tween = m_CamHolder.DOMove(destination, duration);
                _tween.SetEase(ease);
                _tween.OnComplete(() =>
                {
                    AdjustCamPivotPosY(true, 0.6f, Ease.OutQuad);
                });
                _tween.Play();

                return _tween;
            }

            return null;
        }

        public void SetCameraPosLimiter(float posXStart, float posZLStart, float posXLimit, float posZLimit)
        {
            m_CameraPosXStart = posXStart;
            m_CameraPosZStart = posZLStart;
            m_CameraPosXLimit = posXLimit;
            m_CameraPosZLimit = posZLimit;

            m_IsPosLimiterSet = true;
        }

        /// <summary>
        /// Per-frame pan along the camera's flattened forward and right vectors. Example: speed 10,
        /// axis 1 and an unscaled delta of 0.02 move 0.2 units. Unscaled time keeps panning working
        /// when Time.timeScale is 0.
        /// </summary>
        public void MoveCamera(float verticalAxis, float horizontalAxis, bool inverseCamControl, float moveSpeed, bool useTween = true, float tweenDuration = 0.3f, Ease ease = Ease.Unset)
        {
            AdjustCamPivotPosY(useTween, tweenDuration, ease);

            // get both cam direction
            Vector3 _camForward = GetCamForwardDir() * moveSpeed * verticalAxis * Time.unscaledDeltaTime;
            Vector3 _camRight = GetCamRightDir() * moveSpeed * horizontalAxis * Time.unscaledDeltaTime;

            // Inverse cam movement
            if (inverseCamControl)
            {
                _camForward *= -1;
                _camRight *= -1;
            }

            m_CamHolder.position += _camForward;
            m_CamHolder.position += _camRight;

            // Clamping runs after both offsets are added, so diagonal moves are held inside the
            // rectangle as well.
            if (m_IsPosLimiterSet)
            {
                float _newPosX = Mathf.Clamp(m_CamHolder.position.x, m_CameraPosXStart, m_CameraPosXLimit);
                float _newPosZ = Mathf.Clamp(m_CamHolder.position.z, m_CameraPosZStart, m_CameraPosZLimit);
                m_CamHolder.position = new Vector3(_newPosX, m_CamHolder.position.y, _newPosZ);
            }
        }

        #endregion

        #region Zoom Camera

        /// <summary>
        /// Steps the zoom index and clamps it. Example: index 1, dir 4 and four distances give
        /// index 3. Depth of field is adjusted once at the start and again when the tween
        /// completes, so focus ends matched to the final distance.
        /// </summary>
        public Tween ZoomCamera(int dir, bool useTween = true, float tweenDuration = 0.3f, Ease ease = Ease.Unset)
        {
            m_CamDistanceIndex = Mathf.Clamp(m_CamDistanceIndex + dir, 0, m_CamDistanceList.Length - 1);

            AdjustDOF(useTween, tweenDuration);

            Vector3 _vCamNewPos = m_CameraPivot.parent.InverseTransformDirection(m_CameraPivot.transform.forward) * m_CamDistanceList[m_CamDistanceIndex];

            if (useTween)
            {
                if (m_ZoomCamTween != null && m_ZoomCamTween.active) m_ZoomCamTween.Kill();
                m_ZoomCamTween = m_DefVCam.DOLocalMove(_vCamNewPos, tweenDuration);
                m_ZoomCamTween.SetEase(ease);
                m_ZoomCamTween.OnComplete(() =>
                {
                    AdjustDOF(useTween, tweenDuration);
                });
                // Runs on unscaled time, independent of Time.timeScale.
                m_ZoomCamTween.SetUpdate(true);
                m_ZoomCamTween.Play();

                return m_ZoomCamTween;
            }
            else
            {
                m_DefVCam.localPosition = _vCamNewPos;
            }

            return null;
        }

        /// <summary>
        /// Sets pitch to m_CameraAngle.x times the chosen ratio, negated, and keeps the pivot's
        /// current world yaw. During the tween, OnUpdate repositions the camera every frame so it
        /// stays at the zoom distance along the turning forward axis.
        /// </summary>
        public Tween TiltCamera(int dir, bool useTween = true, float tweenDuration = 0.3f, Ease ease = Ease.Unset)
        {
            m_CamTiltIndex = Mathf.Clamp(m_CamTiltIndex + dir, 0, m_CamTiltRatioList.Length - 1);

            Vector2 _cameraAngle = new Vector2(m_CameraAngle.x * m_CamTiltRatioList[m_CamTiltIndex], m_CameraPivot.rotation.eulerAngles.y);

            if (useTween)
            {
                // An active rotate tween is forced to its end before the new tilt tween starts.
                if (m_RotateCamTween != null && m_RotateCamTween.active) m_RotateCamTween.Complete();
                if (m_TiltCamTween != null && m_TiltCamTween.active) m_TiltCamTween.Kill();

                m_TiltCamTween = m_CameraPivot.DORotate(new Vector3(-_cameraAngle.x, _cameraAngle.y, 0), tweenDuration, RotateMode.Fast);
                m_TiltCamTween.OnUpdate(() =>
                {
                    Vector3 _vCamNewPos = m_CameraPivot.parent.InverseTransformDirection(m_CameraPivot.transform.forward) * m_CamDistanceList[m_CamDistanceIndex];
                    m_DefVCam.localPosition = _vCamNewPos;
                });
                m_TiltCamTween.SetEase(ease);
                m_TiltCamTween.SetUpdate(true);
                m_TiltCamTween.Play();

                return m_TiltCamTween;
            }
            else
            {
                Quaternion _camPivotEulerAngle = Quaternion.identity;
                _camPivotEulerAngle.eulerAngles = new Vector3(-_cameraAngle.x, _cameraAngle.y, 0);
                m_CameraPivot.rotation = _camPivotEulerAngle;

                Vector3 _vCamNewPos = m_CameraPivot.parent.InverseTransformDirection(m_CameraPivot.transform.forward) * m_CamDistanceList[m_CamDistanceIndex];
                m_DefVCam.localPosition = _vCamNewPos;
            }

            return null;
        }

        /// <summary>
        /// Turns the holder by 90 degrees per unit of direction, relative to its current rotation;
        /// direction 4 gives a full 360. Pending tilt and rotate tweens are completed first, so the
        /// relative turn starts from a settled angle. The analytics counter is bumped only when
        /// that manager instance exists.
        /// </summary>
        public Tween RotateCamera(float direction, bool useTween = true, float tweenDuration = 0.3f, Ease ease = Ease.Unset)
        {
            if (TG_DeltaDNAManager.Instance) TG_DeltaDNAManager.Instance.battleAnalytics.cameraTurn_Count++;

            float _excAngle = 90 * direction;

            if (useTween)
            {
                if (m_TiltCamTween != null && m_TiltCamTween.active) m_TiltCamTween.Complete();
                if (m_RotateCamTween != null && m_RotateCamTween.active) m_RotateCamTween.Complete();

                m_RotateCamTween = m_CamHolder.DORotate(new Vector3(0, _excAngle, 0), tweenDuration, RotateMode.Fast);
                m_RotateCamTween.SetEase(ease);
                m_RotateCamTween.SetRelative();
                m_RotateCamTween.SetUpdate(true);
                m_RotateCamTween.Play();

                return m_RotateCamTween;
            }

            return null;
        }

        private void AdjustDOF(bool useTween, float tweenDuration)
        {
            if (m_DOFSettings != null)
            {
                // Example: distances [10,15,20,25], index 2, multiplier 5, offset 5 give 20 -
                // (5*(4-2) - 5) = 15.
                float _dofDist = m_CamDistanceList[m_CamDistanceIndex] - ((m_CameraDOFStepMultiplier * (m_CamDistanceList.Length - m_CamDistanceIndex)) - m_CameraDOFOffset);
                if (useTween)
                {
                    // The tween is tagged with the id "DOF".
                    DOTween.To(() => m_DOFSettings.focusDistance.value, x => m_DOFSettings.focusDistance.value = x, _dofDist, tweenDuration).stringId = "DOF";
                }
                else
                {
                    m_DOFSettings.focusDistance.value = _dofDist;
                }
            }
        }

        /// <summary>
        /// Tweens saturation toward the value over a fixed 0.6 seconds.
        /// </summary>
        public void AdjustSaturation(float value)
        {
            if (m_ColorGrading != null)
            {
                DOTween.To(() => m_ColorGrading.saturation.value, x => m_ColorGrading.saturation.value = x, value, 0.6f);
            }
        }

        /// <summary>
        /// Unlike TiltCamera, this takes the yaw from m_CameraAngle.y instead of the current
        /// rotation. It applies instantly and leaves the zoom index unchanged.
        /// </summary>
        public void ResetCamPos()
        {
            Vector2 _cameraAngle = new Vector2(m_CameraAngle.x * m_CamTiltRatioList[m_CamTiltIndex], m_CameraAngle.y);

            Quaternion _camPivotEulerAngle = Quaternion.identity;
            _camPivotEulerAngle.eulerAngles = new Vector3(-_cameraAngle.x, _cameraAngle.y, 0);
            m_CameraPivot.rotation = _camPivotEulerAngle;

            Vector3 _vCamNewPos = m_CameraPivot.parent.InverseTransformDirection(m_CameraPivot.transform.forward) * m_CamDistanceList[m_CamDistanceIndex];
            m_DefVCam.localPosition = _vCamNewPos;
        }
        #endregion

        #region Cam dir functions
        /// <summary>
        /// Dropping Y keeps panning on the ground plane. A camera looking straight down would
        /// flatten to a zero vector.
        /// </summary>
        private Vector3 GetCamForwardDir()
        {
            Vector3 _camForward = m_DefVCam.forward;
            _camForward.y = 0;
            _camForward.Normalize();

            return _camForward;
        }

        private Vector3 GetCamRightDir()
        {
            Vector3 _camForward = GetCamForwardDir();
            // The right vector is the flattened forward turned 90 degrees around world Y.
            return Quaternion.Euler(new Vector3(0, 90, 0)) * _camForward;
        }
        #endregion

        #region CinematicCamera

        /// <summary>
        /// Maps the zoom index to 0..1. Example: index 2 of five distances gives 0.5.
        /// </summary>
        public float GetZoomRatio()
        {
            return (float)m_CamDistanceIndex / (m_CamDistanceList.Length - 1);
        }

        /// <summary>
        /// Every helper call changes the zoom index and computes its targets while the sequence is
        /// being built, not when it plays, so the index ends at its final value before playback
        /// starts.
        /// </summary>
        public void PlayCinematicCamera_BattleStart(Vector3 centerPos, TG_Building playerBase, TG_Building enemyBase, List<TG_Building> villages)
        {
            m_CinematicCamSequence = DOTween.Sequence();
            m_CinematicCamSequence.OnStart(() =>
            {
                IsCinematicCameraPlaying = true;
                m_DOFSettings.active = false;
            });
            m_CinematicCamSequence.Append(MoveCameraTo(centerPos, true, 2.1f));
            m_CinematicCamSequence.Join(ZoomCamera(1, true, 2.1f));
            m_CinematicCamSequence.Join(RotateCamera(1, true, 2.1f));
            m_CinematicCamSequence.AppendInterval(0.3f);

            m_CinematicCamSequence.Append(MoveCameraTo(enemyBase.GetPosition(), true, 2.1f));
            m_CinematicCamSequence.Join(ZoomCamera(4, true, 2.1f));
            m_CinematicCamSequence.Append(RotateCamera(1, true, 2.1f));
            m_CinematicCamSequence.AppendInterval(0.3f);

            // The first village's move is joined to the preceding pause, so it starts alongside
            // it. Later villages are appended, so each one waits for the step before it.
            for (int i = 0; i < villages.Count; i++)
            {
                if (i == 0)
                {
                    m_CinematicCamSequence.Join(MoveCameraTo(villages[i].GetPosition(), true, 2.1f));
                    m_CinematicCamSequence.Join(RotateCamera(1, true, 2.1f));
                    m_CinematicCamSequence.AppendInterval(0.3f);
                }
                else
                {
                    m_CinematicCamSequence.Append(MoveCameraTo(villages[i].GetPosition(), true, 2.1f));
                    m_CinematicCamSequence.Join(RotateCamera(1, true, 2.1f));
                    m_CinematicCamSequence.AppendInterval(0.3f);
                }
            }

            m_CinematicCamSequence.Join(MoveCameraTo(playerBase.GetPosition(), true, 2.1f));
            m_CinematicCamSequence.Join(ZoomCamera(1, true, 2.1f));
            m_CinematicCamSequence.Join(RotateCamera(1, true, 2.1f));
            m_CinematicCamSequence.Append(ZoomCamera(-3, true, 0.6f));
            m_CinematicCamSequence.AppendInterval(0.6f);

            // Completion turns depth of field back on, snaps focus to the current zoom, clears the
            // playing flag and tilts one step.
            m_CinematicCamSequence.OnComplete(() =>
            {
                m_DOFSettings.active = true;
                AdjustDOF(false, 0);

                IsCinematicCameraPlaying = false;

                TiltCamera(1);
            });
            m_CinematicCamSequence.SetAutoKill(true);
            // Unscaled time lets the intro play while the game is paused.
            m_CinematicCamSequence.SetUpdate(true);
            m_CinematicCamSequence.Play();
        }

        /// <summary>
        /// Zooms in on the first position. Each later position zooms out, moves there and zooms
        /// back in. Every position gets a short pause and then a full 360-degree turn lasting 12
        /// seconds. This sequence has no SetUpdate(true), so it follows scaled time.
        /// </summary>
        public void PlayCinematicCamera_HighlightPositions(params Vector3[] positions)
        {
            m_CinematicCamSequence = DOTween.Sequence();
            m_CinematicCamSequence.OnStart(() =>
            {
                IsCinematicCameraPlaying = true;
                m_DOFSettings.active = false;
            });

            for (int i = 0; i < positions.Length; i++)
            {
                if (i == 0)
                {
                    m_CinematicCamSequence.Append(MoveCameraTo(positions[i], true, 0.3f)).SetEase(Ease.InSine);
                    m_CinematicCamSequence.Join(ZoomCamera(3, true, 0.6f)).SetEase(Ease.InSine);
                }
                else
                {
                    m_CinematicCamSequence.Append(ZoomCamera(-2, true, 0.9f)).SetEase(Ease.InSine);
                    m_CinematicCamSequence.Append(MoveCameraTo(positions[i], true, 0.9f)).SetEase(Ease.InSine);
                    m_CinematicCamSequence.Join(ZoomCamera(2, true, 0.6f)).SetEase(Ease.InSine);
                }

                m_CinematicCamSequence.AppendInterval(0.3f);
                m_CinematicCamSequence.Append(RotateCamera(4, true, 12));
            }

            m_CinematicCamSequence.OnComplete(() =>
            {
                m_DOFSettings.active = true;
                AdjustDOF(false, 0);
                IsCinematicCameraPlaying = false;
            });
            m_CinematicCamSequence.SetAutoKill(true);
            m_CinematicCamSequence.Play();
        }

        public void SkipCinematicCamera()
        {
            // Complete jumps to the end and fires OnComplete, so skipping still restores depth of
            // field and clears the playing flag.
            if (m_CinematicCamSequence != null && m_CinematicCamSequence.IsPlaying()) m_CinematicCamSequence.Complete();
        }
        #endregion
    }
}

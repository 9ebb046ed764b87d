/*
 * Runs a grid-based cube-placing puzzle scene in Unity. Each frame it branches on
 * MFGameController's game state: it raycasts the mouse to a grid-snapped aim point, drives the
 * camera with wheel and pinch zoom (plus scripted rotate lessons in the help state), and places
 * the currently dealt cube when the paint action fires and CanPaint allows it. A placed cube is
 * registered in CubeSpawner's grid arrays and merged with the touching cubes the controller's rule
 * checker reports into a group under its colour container; a group that reaches the controller's
 * link size vanishes. GetRandomCube deals the next colour from CubeSpawner.RandomIndex and swaps
 * the preview prefab, and Calculate retires an emptied colour and checks for a win. Levels are
 * saved to and loaded from nested colour, group and cube JSON tables, and loading also derives the
 * camera's Deviation offset from the cube coordinates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using RenriRen;
using LitJson;


using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

namespace RenriRen.CyanLevelEditor
{
    /// <summary>
    /// Holds all editor state in instance fields that Update, FixedUpdate and the coroutines read
    /// and write in turn; ClickMoFang is the only static member.
    /// </summary>
    public sealed class CyanLevelEditor : MonoBehaviour
    {
        /// <summary>
        /// Static gate for painting: RayCastPosUpdate only sets CanPaint when this is true and the
        /// ray hits a collider tagged "cube" whose parent's CubeParent has isCanDestroy false.
        /// </summary>
        public static bool ClickMoFang = false;

        const string POOL_UI_SUFFIX = "Pool";

        const string PREFAB_UI_SUFFIX = "Prefab";

        /// <summary>
        /// Supplies the paint button and key, the MotionDely pause after each placement,
        /// MouseHoldTime (milliseconds for the left-button checks) and PaintOnObject, which enables
        /// the physics raycast in RayCastPosUpdate.
        /// </summary>
        [SerializeField] private CyanActionSetting ActionSetting = new CyanActionSetting();

        /// <summary>
        /// MotionLerpRate sets how fast the preview follows its aim (0 or less snaps it in one
        /// frame); CrosswiseBySurface and the highlight switches change the snapping offset and the
        /// hover and select boxes.
        /// </summary>
        [SerializeField] private CyanCursorSetting CursorSetting = new CyanCursorSetting();

        /// <summary>
        /// Rotate and move bindings, speeds, yaw and pitch limits, zoom limits, the drag threshold
        /// in pixels and the switches that clamp the camera pivot to the ground bounds.
        /// </summary>
        [SerializeField] private CyanCameraSetting CameraSetting = new CyanCameraSetting();

        /// <summary>
        /// GridSize is the cell edge used by SnapToGrid and by the surface offsets; the two snap
        /// switches choose whether the prefab aim and the cursor aim are snapped at all.
        /// </summary>
        [SerializeField] private CyanGridSetting GridSetting = new CyanGridSetting();

        /// <summary>
        /// Scene references: camera, ground collider, object container, highlight boxes and UI
        /// templates; TheCamera, TheGround and ObjectContainer all read through this object.
        /// </summary>
        [SerializeField] private CyanComponent Components = new CyanComponent();

        /// <summary>
        /// UnityEvents raised on hover change, selection change, prefab switch, each placement and
        /// just before a deletion.
        /// </summary>
        [SerializeField] private CyanMessage Messages = new CyanMessage();

        /// <summary>
        /// Indexed as [poolIndex][prefabIndex]; pool 0 supplies the colour cubes that GetRandomCube
        /// deals.
        /// </summary>
        [SerializeField] private CyanObjectPool[] PrefabPools = new CyanObjectPool[0];

        private int ShowingPoolIndex = -1;

        public int PoolCount
        {
            get { return PrefabPools.Length; }
        }

        /// <summary>
        /// Together with ShowingPrefabSelfPoolIndex, names the prefab being painted; -1 in either
        /// makes CurrentPaintingPrefab null, which blocks PaintObjectUpdate until SwitchToPrefab
        /// sets valid indices.
        /// </summary>
        private int ShowingPrefabIndex = -1;

        private int ShowingPrefabSelfPoolIndex = -1;

        //Display on cursor before paiting
        private Transform PaintingPrefabTF;

        /// <summary>
        /// First collider found on the preview, used only to measure its bounds; SwitchToPrefab
        /// makes every preview collider a trigger, so the raycast, which ignores triggers, passes
        /// through the preview.
        /// </summary>
        private Collider PaintingPrefabCollider;

        /// <summary>
        /// Set by the raycast only while no preview exists, and cleared each physics step while one
        /// does, so hover tracking runs only when nothing is held.
        /// </summary>
        private Collider HoveringObjectCollider;

        /// <summary>
        /// Set through SelectObject and reset to null on every prefab switch.
        /// </summary>
        private Collider SelectingObjectCollider;

        /// <summary>
        /// Distance from CameraAimPivot back along the camera's forward axis; CameraInit replaces
        /// this start value with 5 or with the ray distance to the ground plane.
        /// </summary>
        private float CameraZoomDistance = 8f;

        /// <summary>
        /// True while a camera drag or pinch is in progress; pinch zoom and the rotate lessons only
        /// apply their deltas while this is set.
        /// </summary>
        private bool MouseChanging;

        /// <summary>
        /// Point the camera looks at; the camera position is rebuilt from it each frame as pivot
        /// minus forward times CameraZoomDistance, plus Deviation.
        /// </summary>
        private Vector3 CameraAimPivot;

        /// <summary>
        /// Constant offset added to the camera position, set by LoadFromJsonNew to the per-axis
        /// centre of the loaded cubes.
        /// </summary>
        private Vector3 Deviation;

        /// <summary>
        /// Mouse position when a camera action began, or null while no action is pending;
        /// MouseChangingUpdate measures the drag threshold from it.
        /// </summary>
        private Vector3? CameraStartChangeMousePosition;

        //获取随机色块;
        private int CurrentShowingRandomPrefabIndex = -1;

        //Cache
        //========================================================================

        public List<int> Deviationx = new List<int>();

        /// <summary>
        /// Deviationx, this list and Deviationz each collect the distinct integer-rounded
        /// coordinates of the loaded cubes on one axis; GetDeviation turns each list into one
        /// component of Deviation.
        /// </summary>
        public List<int> Deviationy = new List<int>();

        public List<int> Deviationz = new List<int>();

        /// <summary>
        /// Gates painting and preview visibility and blocks the rotate lessons while true; it is
        /// set by the raycast or the help step, and PaintObjcect clears it on each successful
        /// placement.
        /// </summary>
        private bool CanPaint = false;

        /// <summary>
        /// True when the last raycast landed on an object inside ObjectContainer rather than on the
        /// ground.
        /// </summary>
        private bool OnObject;

        /// <summary>
        /// Whether AimPrefabPos, dropped to the ground's centre height, lies inside the ground
        /// collider's bounds.
        /// </summary>
        private bool InsideGround = true;

        /// <summary>
        /// Last hit point; when nothing is hit and the ground-plane raycast also fails, the
        /// previous value is kept.
        /// </summary>
        private Vector3 RayCastPos = Vector3.zero;

        /// <summary>
        /// Surface normal at RayCastPos, used to push the preview out of the surface and to choose
        /// the half-cell offsets.
        /// </summary>
        private Vector3 RayCastNormal = Vector3.up;

        /// <summary>
        /// Cursor aim built from the raw hit point plus the surface offset, snapped only when
        /// CursorSnapToGrid is on.
        /// </summary>
        private Vector3 AimCursorPos = Vector3.zero;

        /// <summary>
        /// Stamped when a camera drag ends; PaintingPrefabUpdate only changes the preview's
        /// visibility when this is earlier than the current time, so the frame a drag ends leaves
        /// visibility as it was.
        /// </summary>
        private float LastMouseMoveTime;

        /// <summary>
        /// Snapped target that the preview lerps toward and where PaintObjectUpdate places the
        /// cube.
        /// </summary>
        private Vector3 AimPrefabPos = Vector3.zero;

        /// <summary>
        /// Highlight scale minus one, added to the hovered collider's size; for example a highlight
        /// scaled 1.1 wraps a 1-unit cube in a 1.1-unit box.
        /// </summary>
        private Vector3 HoverHighLightOffset = Vector3.zero;

        private Vector3 SelectHighLightOffset = Vector3.zero;

        private Quaternion PaintingRotation = Quaternion.identity;

        /// <summary>
        /// Rotation the preview lerps toward, used when measuring world bounds and given to each
        /// cube placed by PaintObjectUpdate.
        /// </summary>
        private Quaternion AimPrefabRot = Quaternion.identity;

        private Quaternion AimCursorRot = Quaternion.identity;

        /// <summary>
        /// Seconds the left button has been held; CheckAction compares it against MouseHoldTime
        /// converted from milliseconds.
        /// </summary>
        private float LeftHoldTime;

        /// <summary>
        /// Accumulator for the repeating hold action; CheckAction subtracts one period each time it
        /// fires and keeps the remainder.
        /// </summary>
        private float LeftHoldTimeLoop;

        private float RightHoldTime;

        private float RightHoldTimeLoop;

        private List<ActionInfo> UndoList = new List<ActionInfo>();

        private List<ActionInfo> RedoList = new List<ActionInfo>();

        /// <summary>
        /// Per-frame lerp factor for the preview, worked out the same way as CursorLerpRate.
        /// </summary>
        private float rate;

        /// <summary>
        /// Root whose children are the colour containers; PaintObjcect finds a colour's container
        /// with GetChild(prefabIndex), so child order must match prefab index order.
        /// </summary>
        public Transform ObjectContainer
        {
            get { return Components.ObjectContainer; }
            private set { Components.ObjectContainer = value; }
        }

        /// <summary>
        /// Resets this transform and validates the grid, then aims the camera pivot at the ground;
        /// CameraInit reads Components.MainCamera and DefaultGround, so both must already be
        /// assigned.
        /// </summary>
        private void Awake()
        {

            if (!BasicInit())
            {
                return;
            }

            CameraInit();
        }

        /// <summary>
        /// Seeds yaw and pitch from the camera's current Euler angles, so the first rotate drag
        /// continues from the scene view instead of jumping to zero.
        /// </summary>
        private void Start()
        {

            Vector3 tmpangle = TheCamera.eulerAngles;
            angelX = tmpangle.y;
            angelY = tmpangle.x;

        }

        /// <summary>
        /// Time of the latest placement; MotionDelying stays true for ActionSetting.MotionDely
        /// seconds after it.
        /// </summary>
        private float MotionDelyTime;

        /// <summary>
        /// Frame-rate-scaled lerp factor; for example MotionLerpRate 10 at 60 frames per second
        /// gives about 0.167 per frame, and 0 or less returns 1 for an instant snap.
        /// </summary>
        private float CursorLerpRate
        {
            get { return CursorSetting.MotionLerpRate > 0 ? Time.deltaTime * CursorSetting.MotionLerpRate : 1f; }
        }

        /// <summary>
        /// For example, a placement at t = 3.0 with MotionDely 0.2 keeps this true until t = 3.2;
        /// while it is true the raycast aim freezes and painting is blocked.
        /// </summary>
        private bool MotionDelying
        {
            get { return MotionDelyTime + ActionSetting.MotionDely > Time.time; }
        }

        /// <summary>
        /// Null while either showing index is -1 or out of range.
        /// </summary>
        public CyanObjectPool.Prefab CurrentPaintingPrefab
        {
            get { return GetPrefabAtIndex(ShowingPrefabSelfPoolIndex, ShowingPrefabIndex); }
        }

        /// <summary>
        /// Returns the preview's collider box at the target rotation AimPrefabRot, with its centre
        /// relative to the preview's position, so the result depends only on shape and rotation and
        /// not on where the preview currently is.
        /// </summary>
        Bounds PaintingPrefabWorldBounds
        {
            get
            {
                Bounds bounds = new Bounds();
                if (PaintingPrefabTF && PaintingPrefabCollider)
                {
                    // The rotation is swapped in only long enough to read the collider bounds and
                    // is then restored, so the visible lerp toward AimPrefabRot is not disturbed.
                    Quaternion tmp = PaintingPrefabTF.rotation;
                    PaintingPrefabTF.rotation = AimPrefabRot;
                    bounds = PaintingPrefabCollider.bounds;
                    bounds.center -= PaintingPrefabTF.position;
                    PaintingPrefabTF.rotation = tmp;
                }
                // An empty Bounds (zero size, zero centre) is returned when there is no preview or
                // collider, so AimPrefabPosUpdate then adds no offset.
                return bounds;
            }
        }

        /// <summary>
        /// Measures the preview's collider with position, rotation and scale reset to identity,
        /// giving its unrotated, unscaled box around the origin, then restores all three values.
        /// </summary>
        Bounds PaintingPrefabLocalBounds
        {
            get
            {
                Bounds bounds = new Bounds();
                if (PaintingPrefabTF && PaintingPrefabCollider)
                {
                    Vector3 pos = PaintingPrefabTF.position; Quaternion rot = PaintingPrefabTF.localRotation; Vector3 scale = PaintingPrefabTF.localScale;
                    PaintingPrefabTF.position = Vector3.zero; PaintingPrefabTF.localRotation = Quaternion.identity; PaintingPrefabTF.localScale = Vector3.one;
                    bounds = PaintingPrefabCollider.bounds;
                    PaintingPrefabTF.position = pos; PaintingPrefabTF.localRotation = rot; PaintingPrefabTF.localScale = scale;
                }
                return bounds;
            }
        }

        public Transform TheCamera
        {
            get { return Components.MainCamera.transform; }
        }

        public Transform TheGround
        {
            get { return Components.DefaultGround.transform; }
        }

        /// <summary>
        /// Runs the aim raycast at the physics rate; in the help state CanPaint comes from the help
        /// step instead, and any other state leaves the previous aim untouched.
        /// </summary>
        private void FixedUpdate()
        {
            //射线检测
            if (MFGameController.controller.GameState == (int)PublicDefineType.GameState.DOING)
            {
                RayCastPosUpdate();
            }
            else if (MFGameController.controller.GameState == (int)PublicDefineType.GameState.HELP)
            {
                RayHelpCastPosUpdate();
            }
        }

        /// <summary>
        /// Each active state runs the aim cache, camera, preview and paint updates in that order,
        /// then rebuilds the camera position from the pivot; any other state leaves the scene
        /// untouched.
        /// </summary>
        private void Update()
        {
            // Play state: the mask is hidden and full camera input (zoom and drag detection) runs
            // before the cursor and paint updates.
            if (MFGameController.controller.GameState == (int)PublicDefineType.GameState.DOING)
            {
                Timer.timer.MaskObj.SetActive(false);
                CacheUpdate();
                CameraUpdate();
                CursorUpdate();
                ActionUpdate();
                // For example, pivot (0,0,0), forward (0,0,1), zoom 8 and Deviation (2,1,2) place
                // the camera at (2,1,-6).
                TheCamera.position = CameraAimPivot - TheCamera.forward * CameraZoomDistance + Deviation;
            }
            else if (MFGameController.controller.GameState == 7)
            {
                // In state 7 the mask is shown and camera input is skipped; the pivot is only
                // clamped, while the cursor and painting still run.
                Timer.timer.MaskObj.SetActive(true);
                CacheUpdate();
                ClampCamera();
                CursorUpdate();
                ActionUpdate();
                TheCamera.position = CameraAimPivot - TheCamera.forward * CameraZoomDistance + Deviation;
            }
            else if (MFGameController.controller.GameState == (int)PublicDefineType.GameState.HELP)
            {
                // Help state: steps 3, 8 and 10 hand control back to the play state, and steps 5,
                // 6 and 7 run the horizontal, vertical and pinch camera lessons.
                CacheUpdate();
                // Step 3 is checked in its own if, so the state switches to play while this frame
                // still finishes the help branch below.
                if (HelpInfo.help.step == 3)
                {
                    MFGameController.controller.GameState = (int)PublicDefineType.GameState.DOING;
                }
                if (HelpInfo.help.step == 5)
                {
                    HelpCameraUpdate(1);
                }
                else if (HelpInfo.help.step == 6)
                {
                    HelpCameraUpdate(2);
                }
                else if (HelpInfo.help.step == 7)
                {
                    HelpCameraUpdate(3);
                }
                else if (HelpInfo.help.step == 8)
                {
                    MFGameController.controller.GameState = (int)PublicDefineType.GameState.DOING;
                }
                else if (HelpInfo.help.step == 10)
                {
                    MFGameController.controller.GameState = (int)PublicDefineType.GameState.DOING;
                }
                ClampCamera();
                CursorUpdate();
                ActionUpdate();
                // Overwrites the position that the help rotate methods wrote, so the view always
                // orbits CameraAimPivot at CameraZoomDistance, shifted by Deviation.
                TheCamera.position = CameraAimPivot - TheCamera.forward * CameraZoomDistance + Deviation;
            }
        }

        /// <summary>
        /// Updates RayCastPos, RayCastNormal, CanPaint and the hover target from the mouse ray;
        /// skipped during the motion delay so the aim holds still right after a placement.
        /// </summary>
        private void RayCastPosUpdate()
        {
            if (MotionDelying) return;
            RaycastHit hit;
            Ray ray = Components.MainCamera.ScreenPointToRay(Input.mousePosition);
            OnObject = false;
            // While a preview exists the hover target is cleared every step, without raising
            // OnHoverChange.
            if (PaintingPrefabTF) HoveringObjectCollider = null;
            // Layer mask -1 tests every layer; triggers are ignored, so the trigger-only preview
            // never blocks the ray.
            if (ActionSetting.PaintOnObject && Physics.Raycast(ray, out hit, float.MaxValue, -1, QueryTriggerInteraction.Ignore))
            {
                //判断是否为魔方准备好
                if (ClickMoFang && hit.collider.tag == "cube" && hit.transform.parent.GetComponent<CubeParent>().isCanDestroy == false)
                {
                    // Within an allowed cube hit, only the ground or a descendant of
                    // ObjectContainer moves the aim; any other allowed hit keeps CanPaint true but
                    // leaves RayCastPos from the previous step.
                    CanPaint = true;
                    // OnHoverChange fires only when the hovered collider changes, not on every
                    // step over the same object.
                    if (hit.collider == Components.DefaultGround || hit.transform.IsChildOf(Components.ObjectContainer))
                    {
                        RayCastPos = hit.point;
                        RayCastNormal = hit.normal;
                        if (hit.collider != Components.DefaultGround)
                        {
                            OnObject = true;
                            if (!PaintingPrefabTF)
                            {
                                if (HoveringObjectCollider != hit.collider) Messages.OnHoverChange.Invoke(hit.transform);
                                HoveringObjectCollider = hit.collider;
                            }
                        }
                        else if (HoveringObjectCollider)
                        {
                            Messages.OnHoverChange.Invoke(null);
                            HoveringObjectCollider = null;
                        }
                    }
                }
                else
                {
                    CanPaint = false;
                }
            }
            else
            {
                // With no physics hit, or with PaintOnObject off, painting is refused and the aim
                // falls back to where the ray crosses the ground's plane.
                CanPaint = false;
                float rayDis;
                if (new Plane(TheGround.up, TheGround.position).Raycast(ray, out rayDis))
                {
                    RayCastPos = ray.origin + ray.direction * rayDis;
                    // A ray pointing upward meets the plane from below, so the normal is flipped
                    // to down and the offsets push toward the underside.
                    RayCastNormal = ray.direction.y > 0 ? Vector3.down : Vector3.up;
                }
                if (HoveringObjectCollider)
                {
                    Messages.OnHoverChange.Invoke(null);
                    HoveringObjectCollider = null;
                }
            }
        }

        /// <summary>
        /// Sets CanPaint from the help step: true at steps 3, 8 and 10, false at 5 to 7; any other
        /// step keeps the previous value.
        /// </summary>
        private void RayHelpCastPosUpdate()
        {

            if (HelpInfo.help.step == 3)
            {
                CanPaint = true;
            }
            if (HelpInfo.help.step == 5)
            {
                CanPaint = false;
            }
            else if (HelpInfo.help.step == 6)
            {
                CanPaint = false;
            }
            else if (HelpInfo.help.step == 7)
            {
                CanPaint = false;
            }
            else if (HelpInfo.help.step == 8)
            {
                CanPaint = true;
            }
            else if (HelpInfo.help.step == 10)
            {
                CanPaint = true;
            }
        }

        /// <summary>
        /// Order matters: InsideGroundUpdate reads the AimPrefabPos that AimPrefabPosUpdate has
        /// just written.
        /// </summary>
        private void CacheUpdate()
        {
            AimPrefabPosUpdate();
            InsideGroundUpdate();
        }

        /// <summary>
        /// Builds both aim points from the raycast. The prefab aim is pushed out of the surface by
        /// the preview's half-extent along the normal and then optionally snapped; the cursor aim
        /// uses the raw hit point.
        /// </summary>
        private void AimPrefabPosUpdate()
        {
            Vector3 aimPos = RayCastPos;
            Vector3 aimPosA = RayCastPos;
            Vector3 aimNormal = RayCastNormal;
            Bounds pBounds = new Bounds();
            if (PaintingPrefabTF)
            {
                // For example, with normal (0,1,0), extents (0.5,0.5,0.5) and a box centred on the
                // pivot, aimPos moves up 0.5, so the cube rests on the surface rather than halfway
                // inside it.
                pBounds = PaintingPrefabWorldBounds;
                Vector3 ext = pBounds.extents;
                ext.Scale(aimNormal);
                aimPos += ext - pBounds.center;
            }
            Vector3 halfPrefabOffset = Vector3.zero;
            if (CursorSetting.CrosswiseBySurface)
            {
                // Half-cell offset from the normal; with GridSize 1, normal up gives (0,1,0), down
                // gives (0,-1,0), and (1,0,0) gives (-0.5,0.5,0) because Mathf.Sign(0) is 1.
                halfPrefabOffset = new Vector3(-aimNormal.x * 0.5f, 0.5f * aimNormal.y + Mathf.Sign(aimNormal.y) * 0.5f, aimNormal.z * 0.5f) * GridSetting.GridSize;
            }

            AimPrefabPos = aimPos;
            // SnapToGrid adds the offset, rounds, then removes it; with this transform at the
            // origin, offset (0,1,0) and pos (0.3,0.6,0.7), the sum (0.3,1.6,0.7) rounds to
            // (0,2,1), returning (0,1,1).
            if (GridSetting.PrefabSnapToGrid) AimPrefabPos = SnapToGrid(aimPos, halfPrefabOffset);

            Vector3 halfOffset = halfPrefabOffset;
            // Both branches use the same formula, so the cursor always gets the surface offset,
            // while the prefab gets it only when CrosswiseBySurface is on.
            if (!CursorSetting.CrosswiseBySurface)
            {
                halfOffset = new Vector3(-aimNormal.x * 0.5f, 0.5f * aimNormal.y + Mathf.Sign(aimNormal.y) * 0.5f, aimNormal.z * 0.5f) * GridSetting.GridSize;
            }
            // The cursor starts from the raw hit point, not from the bounds-shifted prefab aim.
            AimCursorPos = aimPosA;
            if (GridSetting.CursorSnapToGrid) AimCursorPos = SnapToGrid(aimPosA, halfOffset);
        }

        /// <summary>
        /// Tests only the horizontal footprint: for example, ground centre y 0 and AimPrefabPos
        /// (3,1,2) is tested as (3,0,2) against the ground box.
        /// </summary>
        private void InsideGroundUpdate()
        {
            Vector3 AimCornerPos = AimPrefabPos;
            Bounds groundBounds = Components.DefaultGround.bounds;
            AimCornerPos.y = groundBounds.center.y;
            InsideGround = groundBounds.Contains(AimCornerPos);
        }

        /// <summary>
        /// Zero rotation and unit scale keep SnapToGrid's local-space rounding in plain grid units.
        /// </summary>
        private bool BasicInit()
        {
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            GridSetting.GridSize = Mathf.Max(float.MinValue, GridSetting.GridSize);
            return true;
        }

        /// <summary>
        /// Fills in missing scene references: the object container, the main camera, default
        /// highlight boxes when their switches are on, and a default ground; each highlight offset
        /// is read from whichever box ends up assigned.
        /// </summary>
        private void ComponentsInit()
        {
            if (!ObjectContainer) CreateObjectContainer();
            if (!Components.MainCamera) Components.MainCamera = Camera.main;

            if (CursorSetting.HighLightHoveringObject && !Components.HoveringHighLight)
            {
                Debug.Log("[Level Editor] No hoveringHightLight in Components, but CursorSetting.HightLightHoveringObject is checked, default hover was created by code.");
                Components.HoveringHighLight = Components.CreateDefaultHighLight(transform, "Default Hover", new Color(0f, 1f, 1f, 20f / 255f));
            }
            if (Components.HoveringHighLight)
            {
                HoverHighLightOffset = Components.HoveringHighLight.localScale - Vector3.one;
            }

            if (CursorSetting.HighLightSelectingObject && !Components.SelectingHighLight)
            {
                Debug.Log("[Level Editor] No SelectingHightLight in Components, but CursorSetting.SelectingHightLight is checked, default select was created by code.");
                Components.SelectingHighLight = Components.CreateDefaultHighLight(transform, "Default Select", new Color(0f, 1f, 0f, 40f / 255f));
            }
            if (Components.SelectingHighLight)
            {
                SelectHighLightOffset = Components.SelectingHighLight.localScale - Vector3.one;
            }

            if (!Components.DefaultGround) Components.CreateDefaultGround(transform);

            if (Components.PrefabUIContainer) Components.PrefabUIContainer.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reuses a child named "Object Container" when one exists, otherwise creates it; both
        /// paths reset its local transform so saved world positions line up with the editor's
        /// space.
        /// </summary>
        private void CreateObjectContainer()
        {
            ObjectContainer = transform.Find("Object Container");
            if (!ObjectContainer)
            {
                ObjectContainer = new GameObject("Object Container").transform;
                ObjectContainer.SetParent(transform);
            }
            ObjectContainer.localPosition = Vector3.zero;
            ObjectContainer.localRotation = Quaternion.identity;
            ObjectContainer.localScale = Vector3.one;
        }

        /// <summary>
        /// Raises each angle maximum to at least its minimum (min 10, max 5 becomes max 10), then
        /// sets the pivot where the camera's forward ray meets the ground plane; if the ray misses,
        /// the pivot is 5 units ahead.
        /// </summary>
        private void CameraInit()
        {
            if (!TheCamera && !Camera.main)
            {
                Debug.LogError("Can not find main camera, make sure your mainCamera's tag is \"mainCamera\".");
            }
            CameraSetting.AngelXMax = Mathf.Max(CameraSetting.AngelXMin, CameraSetting.AngelXMax);
            CameraSetting.AngelYMax = Mathf.Max(CameraSetting.AngelYMin, CameraSetting.AngelYMax);
            ClampCamera();
            CameraZoomDistance = 5f;
            //On Plane the TheCamera directly at.
            float rayDis;
            if (new Plane(TheGround.up, TheGround.position).Raycast(new Ray(TheCamera.position, TheCamera.forward), out rayDis))
            {
                CameraZoomDistance = rayDis;
            }
            CameraAimPivot = TheCamera.position + TheCamera.forward * CameraZoomDistance;
        }

        /// <summary>
        /// Pulls the pivot to the closest point on the ground collider's bounds on the enabled
        /// axes; a pivot already inside the bounds is left unchanged.
        /// </summary>
        private void ClampCamera()
        {
            Vector3 groundPos = Components.DefaultGround.ClosestPointOnBounds(CameraAimPivot);
            if (CameraSetting.ClampYInsideGround) CameraAimPivot.y = groundPos.y;
            if (CameraSetting.ClampXZInsideGround)
            {
                CameraAimPivot.x = groundPos.x;
                CameraAimPivot.z = groundPos.z;
            }
        }

        /// <summary>
        /// The zoom step sets actionFlag first, because MouseChangingUpdate uses it to start or end
        /// a drag in the same frame.
        /// </summary>
        private void CameraUpdate()
        {
            bool actionFlag = false;
            CameraZoomUpdate(ref actionFlag);
            MouseChangingUpdate(actionFlag);
            ClampCamera();
            TheCamera.position = CameraAimPivot - TheCamera.forward * CameraZoomDistance + Deviation;
        }

        /// <summary>
        /// Runs one help lesson: 1 is the horizontal rotate, 2 the vertical rotate and 3 the pinch
        /// zoom; the drag state then updates from whichever flag that lesson set.
        /// </summary>
        private void HelpCameraUpdate(int direction)
        {
            bool actionFlag = false;
            if (direction == 1)
            {
                HelpXCameraRotateUpdate(ref actionFlag);
            }
            else if (direction == 2)
            {
                HelpYCameraRotateUpdate(ref actionFlag);
            }
            else if (direction == 3)
            {
                HelpCameraHelpZoomUpdate(ref actionFlag);
            }
            MouseChangingUpdate(actionFlag);
        }

        /// <summary>
        /// Pans the pivot: the mouse point at zoom depth is unprojected with and without this
        /// frame's axis delta, and the pivot moves opposite that world delta so the scene follows
        /// the cursor.
        /// </summary>
        private void CameraMoveUpdate(ref bool actionFlag)
        {

            if (CameraSetting.KeyIsDown(CameraSetting.MoveMouseA, CameraSetting.MoveKeyA) || CameraSetting.KeyIsDown(CameraSetting.MoveMouseB, CameraSetting.MoveKeyB))
            {
                actionFlag = true;
                if (MouseChanging)
                {
                    Vector3 mouseDel = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
                    Vector3 dragStart = Components.MainCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * CameraZoomDistance);
                    Vector3 dragDel = Components.MainCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * CameraZoomDistance + mouseDel) - dragStart;
                    CameraAimPivot -= dragDel * CameraSetting.MoveSpeed;
                }
            }
        }
        /// <summary>
        /// Touch mode: 0 no touches, 1 one touch from idle, 2 two or more touches, 3 one touch
        /// after a pinch; CameraRotateUpdate acts only in modes 1 and 3.
        /// </summary>
        private int TouchEnum = -1;
        /// <summary>
        /// Yaw and pitch in degrees, kept separately from the camera transform and rebuilt into a
        /// rotation each drag step.
        /// </summary>
        private float angelX;
        private float angelY;
        private float x;
        private float y;
        private float time;
        private float speed;
        /// <summary>
        /// Touch samples from the previous pinch frame; the change in the distance between them
        /// gives the zoom delta.
        /// </summary>
        private Touch oldTouch1;
        private Touch oldTouch2;
        Vector3 mouseDel = Vector3.zero;

        /// <summary>
        /// Rotates the camera from mouse axes while a rotate binding is held and painting is off;
        /// with two or more touches it only records mode 2 and leaves the pinch to
        /// CameraZoomUpdate.
        /// </summary>
        private void CameraRotateUpdate(ref bool actionFlag)
        {
            //===============================================
            if (Input.touchCount >= 2)
            {
                TouchEnum = 2;
                return;
            }
            //===============================================
            if (TouchEnum == 1 || TouchEnum == 3)
            {
                if (CameraSetting.KeyIsDown(CameraSetting.RotateMouseA, CameraSetting.RotateKeyA) || CameraSetting.KeyIsDown(CameraSetting.RotateMouseB, CameraSetting.RotateKeyB))
                {
                    // No rotation while CanPaint is true, so a drag that starts over a paintable
                    // cube does not also turn the view.
                    if (CanPaint == false)
                    {
                        actionFlag = true;
                        if (MouseChanging)
                        {
                            //===============================================        
                            if ((angelY < 90 && angelY >= 0) || (angelY > 270 && angelY < 360))
                            {
                                // Horizontal input is inverted while the pitch is between 90 and
                                // 270, where the view is upside down; at exactly 90 or 270, x
                                // keeps its value from the previous frame.
                                x = Input.GetAxis("Mouse X");
                            }
                            else if (angelY > 90 && angelY < 270)
                            {
                                x = Input.GetAxis("Mouse X") * -1;
                            }
                            y = Input.GetAxis("Mouse Y");
                            angelX += x * CameraSetting.RotateSpeed;
                            angelY -= y * CameraSetting.RotateSpeed;
                            // For example, with limits -30 and 80 a pitch that reaches 100 is
                            // pulled back to 80.
                            angelY = ClampAngel(angelY, CameraSetting.AngelYMin, CameraSetting.AngelYMax);
                            Quaternion rat = Quaternion.Euler(angelY, angelX, 0);
                            // Orbits the camera at the zoom distance around ObjectContainer's
                            // position.
                            Vector3 position = rat * new Vector3(0, 0, -CameraZoomDistance) + ObjectContainer.position;
                            TheCamera.rotation = rat;
                            TheCamera.position = position;
                            //===============================================
                        }
                    }
                    time = Time.time;
                }
            }
        }

        /// <summary>
        /// Vertical-only rotate lesson: once the pitch reaches -15 or below, or 125 or above, the
        /// lesson is flagged done; the first frame after the button is released moves help on to
        /// step 7.
        /// </summary>
        private void HelpYCameraRotateUpdate(ref bool actionFlag)
        {
            //===============================================
            if (Input.touchCount >= 2)
            {
                TouchEnum = 2;
                return;
            }
            //===============================================
            if (CameraSetting.KeyIsDown(CameraSetting.RotateMouseA, CameraSetting.RotateKeyA) || CameraSetting.KeyIsDown(CameraSetting.RotateMouseB, CameraSetting.RotateKeyB))
            {
                if (CanPaint == false)
                {
                    actionFlag = true;
                    if (MouseChanging)
                    {
                        //===============================================        
                        x = 0;
                        // x is forced to zero, so yaw stays fixed and only the pitch changes.
                        y = Input.GetAxis("Mouse Y");
                        angelX += x * CameraSetting.RotateSpeed;
                        angelY -= y * CameraSetting.RotateSpeed;
                        angelY = ClampAngel(angelY, CameraSetting.AngelYMin, CameraSetting.AngelYMax);
                        Quaternion rat = Quaternion.Euler(angelY, angelX, 0);
                        Vector3 position = rat * new Vector3(0, 0, -CameraZoomDistance) + ObjectContainer.position;
                        TheCamera.rotation = rat;
                        TheCamera.position = position;
                        if (angelY <= -15 || angelY >= 125)
                        {
                            HelpInfo.help.isyDown = true;
                            HelpInfo.help.Success.SetActive(true);
                        }
                        //===============================================
                    }
                }
            }
            else
            {
                if (HelpInfo.help.isyDown)
                {
                    HelpInfo.help.Next(7, Timer.timer.TopUI.transform.parent);
                }
            }
        }
        /// <summary>
        /// Horizontal-only rotate lesson: once the yaw reaches 50 degrees either way the lesson is
        /// flagged done, and releasing the button afterwards moves help on to step 6.
        /// </summary>
        private void HelpXCameraRotateUpdate(ref bool actionFlag)
        {
            //===============================================
            if (Input.touchCount >= 2)
            {
                TouchEnum = 2;
                return;
            }
            //===============================================
            if (CameraSetting.KeyIsDown(CameraSetting.RotateMouseA, CameraSetting.RotateKeyA) || CameraSetting.KeyIsDown(CameraSetting.RotateMouseB, CameraSetting.RotateKeyB))
            {
                if (CanPaint == false)
                {
                    actionFlag = true;
                    if (MouseChanging)
                    {
                        //===============================================        
                        if ((angelY < 90 && angelY >= 0) || (angelY > 270 && angelY < 360))
                        {
                            x = Input.GetAxis("Mouse X");
                        }
                        else if (angelY > 90 && angelY < 270)
                        {
                            x = Input.GetAxis("Mouse X") * -1;
                        }
                        y = 0;
                        angelX += x * CameraSetting.RotateSpeed;
                        angelY -= y * CameraSetting.RotateSpeed;
                        angelY = ClampAngel(angelY, CameraSetting.AngelYMin, CameraSetting.AngelYMax);
                        Quaternion rat = Quaternion.Euler(angelY, angelX, 0);
                        Vector3 position = rat * new Vector3(0, 0, -CameraZoomDistance) + ObjectContainer.position;
                        TheCamera.rotation = rat;
                        TheCamera.position = position;
                        if (angelX <= -50 || angelX >= 50)
                        {
                            HelpInfo.help.isxDown = true;
                            HelpInfo.help.Success.SetActive(true);
                        }
                        //===============================================
                    }
                }
            }
            else
            {
                if (HelpInfo.help.isxDown)
                {
                    HelpInfo.help.Next(6, Timer.timer.TopUI.transform.parent);
                }
            }
        }
        /// <summary>
        /// Applies wheel zoom, tracks touch-mode changes, and applies pinch zoom when two touches
        /// are present and a drag is under way.
        /// </summary>
        private void CameraZoomUpdate(ref bool actionFlag)
        {
            // The wheel zooms with no touches too, so it comes before the touch states return.
            if (Input.mouseScrollDelta != Vector2.zero)
            {
                // For example, a wheel delta of 1 with WheelZoomSpeed 10 changes the distance by
                // -0.5, moving closer, clamped to the zoom limits.
                Vector2 delta = Input.mouseScrollDelta;
                float deltaDistance = -delta.y * CameraSetting.WheelZoomSpeed * 0.05f;
                CameraZoomDistance = Mathf.Clamp(CameraZoomDistance + deltaDistance, CameraSetting.MinZoomDistance, CameraSetting.MaxZoomDistance);
            }
            //===============================================
            if (Input.touchCount == 0)
            {
                TouchEnum = 0;
                return;
            }
            // With one touch the method only updates the touch mode and returns, leaving that
            // touch to the rotate code.
            if (Input.touchCount == 1)
            {
                if (TouchEnum == 2)
                {
                    // On entering single-touch rotation the yaw is reloaded from the camera, but
                    // only while the view is upright, so rotation resumes from the actual view.
                    if (angelY <= 90 || angelY >= 270)
                    {
                        angelX = TheCamera.eulerAngles.y;
                    }
                    TouchEnum = 3;
                }
                else if (TouchEnum == 0)
                {
                    if (angelY <= 90 || angelY >= 270)
                    {
                        angelX = TheCamera.eulerAngles.y;
                    }
                    TouchEnum = 1;
                }
                return;
            }
            // Two or more touches: the first two form the pinch.
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);
            // When the second finger first lands, its sample becomes the baseline, so the first
            // delta is not measured against stale samples from an earlier pinch.
            if (touch2.phase == TouchPhase.Began)
            {
                oldTouch2 = touch2;
                oldTouch1 = touch1;
                return;
            }
            //===============================================
            float length1 = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float length2 = Vector2.Distance(touch1.position, touch2.position);
            // For example, a finger gap growing from 100 to 120 pixels gives a pinch delta of 20;
            // with DragZoomSpeed 1 the distance shrinks by 1.
            float pinchDelta = length2 - length1;
            oldTouch1 = touch1;
            oldTouch2 = touch2;
            //===============================================
            actionFlag = true;
            if (MouseChanging)
            {

                float deltaDistance = -pinchDelta * CameraSetting.DragZoomSpeed * 0.05f;
                CameraZoomDistance = Mathf.Clamp(CameraZoomDistance + deltaDistance, CameraSetting.MinZoomDistance, CameraSetting.MaxZoomDistance);
            }

        }
        /// <summary>
        /// Pinch lesson: the lesson completes once the distance is at most 5 or at least 9, and
        /// help then moves to step 8; lifting below two touches also moves it on if the lesson was
        /// already done.
        /// </summary>
        private void HelpCameraHelpZoomUpdate(ref bool actionFlag)
        {
            //===============================================
            if (Input.touchCount < 2)
            {
                TouchEnum = 0;
                if (HelpInfo.help.iszDown)
                {
                    HelpInfo.help.Next(8, Timer.timer.TopUI.transform.parent);
                }
                return;
            }
            // Same baseline-then-delta pinch handling as CameraZoomUpdate; the wheel is read here
            // only while two touches are down.
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);
            if (touch2.phase == TouchPhase.Began)
            {
                oldTouch2 = touch2;
                oldTouch1 = touch1;
                return;
            }
            //===============================================
            float length1 = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float length2 = Vector2.Distance(touch1.position, touch2.position);
            float pinchDelta = length2 - length1;
            oldTouch1 = touch1;
            oldTouch2 = touch2;
            //===============================================
            actionFlag = true;
            if (MouseChanging)
            {

                float deltaDistance = -pinchDelta * CameraSetting.DragZoomSpeed * 0.05f;
                CameraZoomDistance = Mathf.Clamp(CameraZoomDistance + deltaDistance, CameraSetting.MinZoomDistance, CameraSetting.MaxZoomDistance);
            }

            if (Input.mouseScrollDelta != Vector2.zero)
            {
                Vector2 delta = Input.mouseScrollDelta;
                float deltaDistance = -delta.y * CameraSetting.WheelZoomSpeed * 0.05f;
                CameraZoomDistance = Mathf.Clamp(CameraZoomDistance + deltaDistance, CameraSetting.MinZoomDistance, CameraSetting.MaxZoomDistance);
            }
            // Calls Next(8) again on every frame the distance stays outside 5 to 9.
            if (CameraZoomDistance <= 5 || CameraZoomDistance >= 9)
            {
                HelpInfo.help.iszDown = true;
                HelpInfo.help.Success.SetActive(true);
                HelpInfo.help.Next(8, Timer.timer.TopUI.transform.parent);
            }
        }

        /// <summary>
        /// Applies a yaw and pitch delta directly to the camera rotation, without moving it around
        /// a pivot.
        /// </summary>
        private void CameraRotate(Vector3 mouseDel)
        {
            angelX += mouseDel.x; angelY -= mouseDel.y;
            angelY = ClampAngel(angelY, CameraSetting.AngelYMin, CameraSetting.AngelYMax);
            TheCamera.rotation = Quaternion.Euler(angelY, angelX, 0);
        }

        /// <summary>
        /// Drag state machine: the first frame with an action records the start position; movement
        /// beyond DragThreshold starts the drag; the first frame without an action ends it, stamps
        /// LastMouseMoveTime and clears the start.
        /// </summary>
        private void MouseChangingUpdate(bool actionFlag)
        {
            if (!MouseChanging)
            {
                // For example, with threshold 10 a start at (100,100) and a mouse at (108,106) is
                // exactly 10 away, so the drag has not started yet; the start stays recorded until
                // a drag has started and then ended.
                if (CameraStartChangeMousePosition.HasValue)
                {
                    if (Vector3.Distance(Input.mousePosition, CameraStartChangeMousePosition.Value) > CameraSetting.DragThreshold)
                    {
                        MouseChanging = true;
                    }
                }
                else if (actionFlag)
                {
                    CameraStartChangeMousePosition = Input.mousePosition;
                }
            }
            else if (!actionFlag)
            {
                LastMouseMoveTime = Time.time;
                MouseChanging = false;
                CameraStartChangeMousePosition = null;
            }
        }

        private void CursorUpdate()
        {
            PaintingPrefabUpdate();
        }

        /// <summary>
        /// Eases the preview toward its aim position and rotation and back to unit scale, so a
        /// newly switched or just-painted preview, both at zero scale, grows back in.
        /// </summary>
        private void PaintingPrefabUpdate()
        {
            if (PaintingPrefabTF)
            {
                rate = CursorSetting.MotionLerpRate > 0 ? Time.deltaTime * CursorSetting.MotionLerpRate : 1f;
                PaintingPrefabTF.position = Vector3.Lerp(PaintingPrefabTF.position, AimPrefabPos, rate);
                PaintingPrefabTF.rotation = Quaternion.Lerp(PaintingPrefabTF.rotation, AimPrefabRot, rate);
                PaintingPrefabTF.localScale = Vector3.Lerp(PaintingPrefabTF.localScale, Vector3.one, rate);
                // Visibility follows CanPaint, except in the frame a camera drag ends.
                if (LastMouseMoveTime < Time.time) PaintingPrefabTF.gameObject.SetActive(CanPaint);
            }
        }

        /// <summary>
        /// Fits the hover box to the hovered collider's world box plus the fixed offset, or hides
        /// it when nothing is hovered or hover highlighting is off.
        /// </summary>
        private void HoveringUpdate()
        {
            if (Components.HoveringHighLight)
            {
                bool active = HoveringObjectCollider && CursorSetting.HighLightHoveringObject;
                Components.HoveringHighLight.gameObject.SetActive(active);
                if (active)
                {
                    Bounds bound = HoveringObjectCollider.bounds;
                    Components.HoveringHighLight.position = bound.center;
                    Components.HoveringHighLight.localScale = bound.size + HoverHighLightOffset;
                }
            }
        }

        /// <summary>
        /// Same fitting as HoveringUpdate, for the selected collider and the select box.
        /// </summary>
        private void SelectingUpdate()
        {
            if (Components.SelectingHighLight)
            {
                bool active = SelectingObjectCollider && CursorSetting.HighLightSelectingObject;
                Components.SelectingHighLight.gameObject.SetActive(active);
                if (active)
                {
                    Bounds bound = SelectingObjectCollider.bounds;
                    Components.SelectingHighLight.position = bound.center;
                    Components.SelectingHighLight.localScale = bound.size + SelectHighLightOffset;
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an out-of-range index.
        /// </summary>
        public CyanObjectPool GetPoolAtIndex(int index)
        {
            return index < 0 || index >= PoolCount ? null : PrefabPools[index];
        }

        /// <summary>
        /// Null when either index is out of range, so callers test one result rather than two.
        /// </summary>
        public CyanObjectPool.Prefab GetPrefabAtIndex(int poolIndex, int prefabIndex)
        {
            if (poolIndex < 0 || poolIndex >= PoolCount) return null;
            CyanObjectPool pool = PrefabPools[poolIndex];
            return prefabIndex < 0 || prefabIndex >= pool.Count ? null : pool[prefabIndex];
        }

        /// <summary>
        /// Hides the prefab item template, then deals the first cube; LoadFromJsonNew calls this
        /// after building a level.
        /// </summary>
        private void PoolPrefabRandom()
        {
            if (Components.PrefabItemTemplate) Components.PrefabItemTemplate.gameObject.SetActive(false);
            GetRandomCube();
        }

        /// <summary>
        /// Deals the next random colour. With fewer than two colours left, the early-finish check
        /// is started, but a cube is still dealt while one colour is left.
        /// </summary>
        public void GetRandomCube()
        {
            // Fewer than two colours left starts GOFinish; isLastColorCube stays set until that
            // coroutine clears it after its delay.
            print("CubeSpawner.spawn.RandomIndex.Count:====>" + CubeSpawner.spawn.RandomIndex.Count);
            if (CubeSpawner.spawn.RandomIndex.Count < 2)
            {
                print("剩余一个色块，提前结束游戏");
                PLayerInfo.GetInstance().isLastColorCube = true;
                StartCoroutine(GOFinish());
            }
            else
            {
                PLayerInfo.GetInstance().isLastColorCube = false;
            }
            // An emptied pool deals nothing; GOFinish then vanishes what is left.
            if (CubeSpawner.spawn.RandomIndex.Count == 0) return;
            // num is a prefab index, a colour, taken from RandomIndex; GetRandomIndex also records
            // which slot it came from.
            int num = GetRandomIndex();
            #region 生成3D
            // Help step 1 asks for the 3D icon with its flag set to true; every other step passes
            // false.
            if (HelpInfo.help.step == 1)
            {
                StartCoroutine(Icon3DUI.icon3d.GetIcon(num, true));
            }
            else
            {
                StartCoroutine(Icon3DUI.icon3d.GetIcon(num, false));
            }
            #endregion
            // Switches the preview to pool 0's prefab num; AddPrefabBtn ignores an index that pool
            // does not hold.
            AddPrefabBtn(0, num);
        }

        /// <summary>
        /// Ends a round early after 0.7 seconds. If a colour remains, the first one is checked and,
        /// when it has fewer than four cubes, all its groups vanish and RandomIndex is emptied;
        /// with no colour left, every group of the first six colours vanishes.
        /// </summary>
        private IEnumerator GOFinish()
        {
            yield return new WaitForSeconds(.7f);
            if (CubeSpawner.spawn.RandomIndex.Count > 0)
            {
                int index = CubeSpawner.spawn.RandomIndex[0];
                if (GetColorNum(index) < 4)  //单个色块数量小于4的情况，直接结束游戏
                {
                    for (int i = 0; i < CubeSpawner.spawn.CubeList[index].transform.childCount; i++)
                    {
                        CubeSpawner.spawn.CubeList[index].transform.GetChild(i).GetComponent<CubeParent>().ShowVanishEffect();
                    }
                    CubeSpawner.spawn.RandomIndex.Clear();
                }
            }
            else
            {
                // Assumes CubeSpawner.CubeList holds at least six colour containers.
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < CubeSpawner.spawn.CubeList[i].transform.childCount; j++)
                    {
                        CubeSpawner.spawn.CubeList[i].transform.GetChild(j).GetComponent<CubeParent>().ShowVanishEffect();
                    }
                }
            }
            // Clears the flag GetRandomCube set, whichever branch ran.
            PLayerInfo.GetInstance().isLastColorCube = false;
        }


        /// <summary>
        /// Picks a remaining colour at random: Random.Range with int bounds excludes the maximum,
        /// so for RandomIndex {2,5,0} a draw of 1 stores slot 1 in CurrentShowingRandomPrefabIndex
        /// and returns colour 5. GetRandomCube guards the empty list before calling.
        /// </summary>
        private int GetRandomIndex()
        {
            CurrentShowingRandomPrefabIndex = UnityEngine.Random.Range(0, CubeSpawner.spawn.RandomIndex.Count);
            MFGameController.controller.cubeIndex = CubeSpawner.spawn.RandomIndex[CurrentShowingRandomPrefabIndex];
            return CubeSpawner.spawn.RandomIndex[CurrentShowingRandomPrefabIndex];
        }

        /// <summary>
        /// Counts cubes, not groups: it sums the children of each group under the colour container,
        /// so groups of 3 and 1 give 4.
        /// </summary>
        private int GetColorNum(int RandomIndex)
        {
            int num = 0;
            for (int i = 0, max = CubeSpawner.spawn.CubeList[RandomIndex].transform.childCount; i < max; i++)
            {
                num = num + CubeSpawner.spawn.CubeList[RandomIndex].transform.GetChild(i).childCount;
            }
            return num;
        }

        /// <summary>
        /// 保存修改后的数据(新数据)
        /// </summary>
        /// <returns></returns>
        public string GetJsonNew()
        {
            // Writes one array element holding a table of Color0, Color1 and so on, each with
            // Name, PoolIndex, PrefabIndex and Link tables; each link holds a Name and Cube tables
            // with pool, prefab, world position and world Euler rotation.
            ArrayList jsonArr = new ArrayList();
            if (ObjectContainer)
            {
                int count = ObjectContainer.childCount;
                Hashtable table = new Hashtable();
                for (int i = 0; i < count; i++)
                {
                    Hashtable colorTable = new Hashtable();
                    Transform color = ObjectContainer.GetChild(i);
                    colorTable.Add("Name", color.name);//Color（N）
                    colorTable.Add("PoolIndex", color.GetComponent<ColorSpawner>().PoolIndex);
                    colorTable.Add("PrefabIndex", color.GetComponent<ColorSpawner>().PrefabIndex);
                    int colorChildCount = color.childCount;
                    for (int j = 0; j < colorChildCount; j++)
                    {
                        Transform link = color.GetChild(j);
                        Hashtable linkTable = new Hashtable();
                        // How many cubes are read comes from the text after the first '_' in the
                        // group name, which PaintObjcect sets to the child count; a group named
                        // without '_' is still saved, as an empty table.
                        String[] linkstr = link.name.Split('_');
                        if (linkstr.Length >= 2)
                        {
                            linkTable.Add("Name", link.name);//名字
                            // int.Parse throws on a non-numeric count, which ends the whole save.
                            int linkChildCount = int.Parse(linkstr[1]);
                            for (int k = 0; k < linkChildCount; k++)
                            {
                                Transform cube = link.GetChild(k);
                                String[] cubestr = cube.name.Split('_');
                                int poolIndex, prefabIndex;
                                // Cube names must start with pool and prefab numbers separated by
                                // '_'; a cube whose name does not parse is left out, but the Cube
                                // key counter still advances, so keys can have gaps.
                                if (cubestr.Length >= 2 && int.TryParse(cubestr[0], out poolIndex) && int.TryParse(cubestr[1], out prefabIndex))
                                {
                                    Hashtable cubeData = new Hashtable();
                                    cubeData.Add("i", poolIndex);//i
                                    cubeData.Add("j", prefabIndex);//j
                                    // Positions and rotations are stored in world space, which
                                    // LoadFromJsonNew passes straight back to the placement code.
                                    cubeData.Add("x", cube.position.x);//位置x
                                    cubeData.Add("y", cube.position.y);//位置y
                                    cubeData.Add("z", cube.position.z);//位置z
                                    cubeData.Add("u", cube.rotation.eulerAngles.x);//旋转u
                                    cubeData.Add("v", cube.rotation.eulerAngles.y);//旋转v
                                    cubeData.Add("w", cube.rotation.eulerAngles.z);//旋转w
                                    linkTable.Add("Cube" + k.ToString(), cubeData);
                                }
                            }
                        }

                        colorTable.Add("Link" + j.ToString(), linkTable);
                    }
                    table.Add("Color" + i.ToString(), colorTable);
                }
                // Only added when ObjectContainer exists, so without one the result is an empty
                // array.
                jsonArr.Add(table);
            }
            return JsonUtil.ToJson(jsonArr);
        }

        /// <summary>
        /// 加载修改后的数据（新数据）
        /// </summary>
        /// <param name="json"></param>
        /// <param name="clearCurrentObjects"></param>
        public void LoadFromJsonNew(string json, bool clearCurrentObjects = true)
        {
            // Resets the coordinate lists before reading, so Deviation reflects only this level.
            Deviationx.Clear();
            Deviationy.Clear();
            Deviationz.Clear();
            float Firstx = 0f, Firsty = 0f, Firstz = 0f;
            if (clearCurrentObjects)
            {
                ClearAllObjects();
            }

            // CubeSpawner's colour and prop lists are rebuilt here even when clearCurrentObjects
            // is false.
            CubeSpawner.spawn.CubeList.Clear();
            CubeSpawner.spawn.PropList.Clear();
            var jd = JsonUtil.ArrayListFromJson(json);
            if (jd != null)
            {
                if (!ObjectContainer) CreateObjectContainer();
                for (int i = 0; i < jd.Count; i++)
                {
                    var parentObject = jd[i] as Hashtable;
                    if (parentObject == null) continue;
                    // The loop bound is this table's key count, so Color keys are expected to run
                    // 0..Count-1; a missing key is skipped.
                    for (int j = 0; j < parentObject.Count; j++)
                    {
                        var colorTable = parentObject["Color" + j.ToString()] as Hashtable;
                        if (colorTable == null) continue;
                        Transform color = GameObject.Instantiate(CubeSpawner.spawn.colorSpwan).transform;
                        ColorSpawner cs = color.GetComponent<ColorSpawner>();
                        color.name = colorTable["Name"] as string;
                        cs.PoolIndex = Convert.ToInt32(colorTable["PoolIndex"]);
                        cs.PrefabIndex = Convert.ToInt32(colorTable["PrefabIndex"]);
                        color.SetParent(ObjectContainer);
                        // Colour containers from pool 0 join CubeList; every other pool joins
                        // PropList.
                        if (cs.PoolIndex == 0)
                        {
                            CubeSpawner.spawn.CubeList.Add(color.gameObject);
                        }
                        else
                        {
                            CubeSpawner.spawn.PropList.Add(color.gameObject);
                        }
                        // Subtracting one still leaves two extra tries, because colorTable also
                        // holds Name, PoolIndex and PrefabIndex; with 3 links the count is 6, k
                        // runs 0 to 4, and the absent Link3 and Link4 are skipped by the null
                        // check.
                        for (int k = 0; k < colorTable.Count - 1; k++)
                        {
                            var link = colorTable["Link" + k.ToString()] as Hashtable;
                            if (link == null) continue;
                            Transform linksp = GameObject.Instantiate(CubeSpawner.spawn.cubeParent).transform;
                            linksp.name = link["Name"] as string;
                            linksp.SetParent(color);
                            // link.Count includes the Name key, so 4 cubes give l from 0 to 4, and
                            // the absent Cube4 is skipped.
                            for (int l = 0; l < link.Count; l++)
                            {
                                var cube = link["Cube" + l.ToString()] as Hashtable;
                                if (cube == null) continue;
                                int poolIndex, prefabIndex;
                                // A cube missing any of the eight fields is skipped entirely, not
                                // placed with a default.
                                if (cube.ContainsKey("i"))
                                {
                                    poolIndex = Convert.ToInt32(cube["i"]);
                                }
                                else
                                {
                                    continue;
                                }

                                if (cube.ContainsKey("j"))
                                {
                                    prefabIndex = Convert.ToInt32(cube["j"]);
                                }
                                else
                                {
                                    continue;
                                }

                                //赋值位置
                                Vector3 pos;
                                if (cube.ContainsKey("x"))
                                {
                                    pos.x = Convert.ToSingle(cube["x"]);
                                }
                                else
                                {
                                    continue;
                                }
                                if (cube.ContainsKey("y"))
                                {
                                    pos.y = Convert.ToSingle(cube["y"]);
                                }
                                else
                                {
                                    continue;
                                }
                                if (cube.ContainsKey("z"))
                                {
                                    pos.z = Convert.ToSingle(cube["z"]);
                                }
                                else
                                {
                                    continue;
                                }

                                //赋值旋转
                                Vector3 rot;
                                if (cube.ContainsKey("u"))
                                {
                                    rot.x = Convert.ToSingle(cube["u"]);
                                }
                                else
                                {
                                    continue;
                                }
                                if (cube.ContainsKey("v"))
                                {
                                    rot.y = Convert.ToSingle(cube["v"]);
                                }
                                else
                                {
                                    continue;
                                }
                                if (cube.ContainsKey("w"))
                                {
                                    rot.z = Convert.ToSingle(cube["w"]);
                                }
                                else
                                {
                                    continue;
                                }

                                // Convert.ToInt32 rounds halves to even, so 2.5 is recorded as 2
                                // and 3.5 as 4.
                                if (!Deviationx.Contains(Convert.ToInt32(pos.x))) Deviationx.Add(Convert.ToInt32(pos.x));
                                if (!Deviationy.Contains(Convert.ToInt32(pos.y))) Deviationy.Add(Convert.ToInt32(pos.y));
                                if (!Deviationz.Contains(Convert.ToInt32(pos.z))) Deviationz.Add(Convert.ToInt32(pos.z));

                                // Load-time placement only registers the cube in the grid and its
                                // group, with no neighbour merge and no vanish check.
                                PaintObjcectNew(poolIndex, prefabIndex, pos, Quaternion.Euler(rot), linksp);
                            }
                        }
                    }

                    //固定添加万能道具
                    for (int k = 0; k < PLayerInfo.GetInstance().Fightitems.Count; k++)
                    {
                        // For each entry in the player's Fightitems, appends an empty colour
                        // container with pool 0 and prefab 7, after the loaded ones; it is not
                        // added to CubeList.
                        Transform color = GameObject.Instantiate(CubeSpawner.spawn.colorSpwan).transform;
                        ColorSpawner cs = color.GetComponent<ColorSpawner>();
                        color.name = "Wanneng";
                        cs.PoolIndex = 0;
                        cs.PrefabIndex = 7;
                        color.SetParent(ObjectContainer);
                    }

                    // Runs inside the per-table loop, so every table recomputes from all cubes
                    // read so far; the format GetJsonNew writes has one table, so it runs once.
                    Firstx = GetDeviation(Deviationx);
                    Firsty = GetDeviation(Deviationy);
                    Firstz = GetDeviation(Deviationz);
                    Deviation = new Vector3(Firstx, Firsty, Firstz);
                    // Also inside the per-table loop, so one cube is dealt per table read.
                    PoolPrefabRandom();
                }
            }
        }

        /// <summary>
        /// Returns the mean used to centre the camera offset on one axis. Dev must hold at least
        /// one value, since Dev[0] is read before anything else, and it is sorted in place. rangeSum
        /// sums every integer from the smallest to the largest value, gaps included, and that sum
        /// is divided by the length of that range. For {1,2,3} this gives 6/3 = 2. A single value
        /// v is taken as the range v to v+1, so {0} gives 0.5 and {4} gives 4.5.
        /// </summary>
        private float GetDeviation(List<int> Dev)
        {
            Dev.Sort();
            int rangeSum = 0;
            int rangeLength = 0;
            // The loop walks the whole integer range, not the list itself. For {0,4} rangeSum =
            // 0+1+2+3+4 = 10, and the result is 10/5 = 2.
            for (int i = Dev[0]; i <= Dev[Dev.Count - 1]; i++)
            {
                rangeLength++;
                rangeSum = rangeSum + i;
            }

            // A single value is treated as the range from v to v+1.
            if (Dev.Count == 1)
            {
                return ((float)rangeSum + rangeSum + 1) / (rangeLength + 1);
            }
            else
                return (float)rangeSum / rangeLength;
        }

        /// <summary>
        /// DestroyImmediate through ClearChildren empties ObjectContainer at once, so the
        /// containers a load creates next start again at child index 0.
        /// </summary>
        public void ClearAllObjects()
        {
            if (ObjectContainer)
            {
                // The colour containers go with their groups, so a load builds them anew in
                // prefab-index order.
                ClearChildren(ObjectContainer);
            }
        }

        private void ActionUpdate()
        {
            PaintObjectUpdate();
        }

        /// <summary>
        /// Paints when the paint action fires outside the motion delay, with a prefab selected and
        /// CanPaint set; the preview then drops to zero scale and grows back through
        /// PaintingPrefabUpdate.
        /// </summary>
        private void PaintObjectUpdate()
        {

            // With down false, CheckAction fires on button or key release, so a press that turns
            // into a camera drag can still paint when released.
            if (!MotionDelying && CheckAction(ActionSetting.PaintObjectMouseButton, ActionSetting.PaintObjectKey, false) && CurrentPaintingPrefab != null && CanPaint)
            {
                PaintObjcect(ShowingPrefabSelfPoolIndex, ShowingPrefabIndex, AimPrefabPos, AimPrefabRot);
                if (PaintingPrefabTF)
                {
                    PaintingPrefabTF.localScale = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Re-lays one group's cubes under their colour container: their data is copied out, the
        /// group is destroyed, and each cube is placed again through PaintObjcect so it merges with
        /// its new neighbours.
        /// </summary>
        IEnumerator TransmitCubeInfo(Transform son, Transform father)
        {
            yield return new WaitForSeconds(.1f);
            ColorSpawner fa = father.GetComponent<ColorSpawner>();
            CubeParent so = son.GetComponent<CubeParent>();
            for (int i = 0; i < so.CubeList.Count; i++)
            {
                if (so.CubeList[i] != null)
                {
                    // Null entries in the group's list are skipped, so cubes already destroyed are
                    // not copied.
                    fa.cubeinfo.Add(so.CubeList[i].cube);
                }
            }
            // Destroy takes effect at the end of the frame; after the wait, grid cells still
            // holding the destroyed cubes compare equal to null under Unity's overloaded equality,
            // so PaintObjcect can fill them again.
            DeleteObject(son);
            yield return new WaitForSeconds(.1f);
            InsCubeBycubeinfo(fa.cubeinfo);
            yield return new WaitForSeconds(0.01f);
            // The shared list is cleared only after the repaint, since InsCubeBycubeinfo iterates
            // it.
            fa.cubeinfo.Clear();
        }
        /// <summary>
        /// Places every cube from pool 0 again, using the saved prefab index and rotation.
        /// </summary>
        void InsCubeBycubeinfo(List<Cube> li)
        {
            for (int i = 0; i < li.Count; i++)
            {
                // Undoes the +10 grid shift kept in CubePosition on each axis.
                PaintObjcect(0, li[i].PrefabIndex, new Vector3(li[i].CubePosition.x - 10, li[i].CubePosition.y - 10, li[i].CubePosition.z - 10), li[i].CubeRotation);
            }
        }
        /// <summary>
        /// Stores the new indices, destroys the old preview and spawns the new one under this
        /// transform, hidden at zero scale, then raises OnPrefabSwitch and clears the selection.
        /// </summary>
        private void SwitchToPrefab(int poolIndex, int prefabIndex)
        {
            ShowingPrefabSelfPoolIndex = poolIndex;
            ShowingPrefabIndex = prefabIndex;
            // If the new indices give no prefab, the old preview is still destroyed and nothing
            // replaces it; the destroyed reference then tests as false everywhere PaintingPrefabTF
            // is checked.
            if (PaintingPrefabTF) Destroy(PaintingPrefabTF.gameObject);
            CyanObjectPool.Prefab prefab = CurrentPaintingPrefab;
            if (prefab != null)
            {
                PaintingPrefabTF = Instantiate(CurrentPaintingPrefab.transform.gameObject).transform;
                PaintingPrefabTF.SetParent(transform);
                PaintingPrefabTF.name = "Painting Prefab";
                PaintingPrefabTF.rotation = AimPrefabRot;
                PaintingPrefabTF.localScale = Vector3.zero;
                PaintingPrefabTF.gameObject.SetActive(false);
                // Includes inactive children, so every collider in the preview becomes a trigger
                // and the aim raycast passes through it.
                Collider[] cs = PaintingPrefabTF.GetComponentsInChildren<Collider>(true);
                for (int i = 0; i < cs.Length; i++)
                {
                    cs[i].isTrigger = true;
                }
                PaintingPrefabCollider = PaintingPrefabTF.GetComponentInChildren<Collider>();
                Messages.OnPrefabSwitch.Invoke(poolIndex, prefabIndex);
                SelectObject(null);
            }
        }

        /// <summary>
        /// 添加新按钮
        /// </summary>
        /// <param name="poolIndex">Pool下标</param>
        /// <param name="prefabIndex">Prefab下标</param>
        public void AddPrefabBtn(int poolIndex, int prefabIndex)
        {
            // Invalid indices return before anything changes, so the current preview and indices
            // stay as they were.
            if (poolIndex < 0 || poolIndex >= PoolCount) return;
            if (prefabIndex < 0 || prefabIndex >= PrefabPools[poolIndex].Count) return;
            SwitchToPrefab(poolIndex, prefabIndex);
        }

        /// <summary>
        /// Places one saved cube under the given group without merging: it registers the cube in
        /// the grid and the group and adds its colour to RandomIndex once per new colour.
        /// </summary>
        private Transform PaintObjcectNew(int poolIndex, int prefabIndex, Vector3 pos, Quaternion rot, Transform parent)
        {
            CyanObjectPool.Prefab prefab = GetPrefabAtIndex(poolIndex, prefabIndex);
            if (prefab != null)
            {
                Transform pfTf = prefab.transform;
                Transform cubeTf = Instantiate(pfTf.gameObject).transform;
                CubeObj cubeS = cubeTf.GetComponent<CubeObj>();
                // Parented before the world position and rotation are set, so the saved world
                // values hold under any parent transform.
                cubeTf.SetParent(parent);
                cubeTf.SetAsLastSibling();
                cubeTf.position = pos;
                cubeTf.rotation = rot;
                cubeTf.localScale = Vector3.one;  
                cubeS.cube.PrefabIndex = prefabIndex;
                cubeS.cube.PoolIndex = poolIndex;
                // Grid cells are the position truncated to int plus 10 per axis: (-3,0,2) becomes
                // (7,10,12); truncation toward zero sends -0.5 to cell 10, the same cell as 0.4.
                cubeS.cube.CubePosition = new Vector3((int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10);
                cubeS.cube.CubeRotation = cubeTf.rotation;
                // Pool 1 never adds a colour; a new colour goes to the end of RandomIndex and is
                // mirrored into RandomIndex1 at the same slot.
                if (poolIndex != 1 && !CubeSpawner.spawn.RandomIndex.Contains(prefabIndex))
                {
                    CubeSpawner.spawn.RandomIndex.Add(prefabIndex);
                    CubeSpawner.spawn.RandomIndex1[CubeSpawner.spawn.RandomIndex.Count - 1] = prefabIndex;
                }
                CubeSpawner.spawn.CubeGrib[(int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10] = cubeS.gameObject;
                CubeSpawner.spawn.CubeGribScript[(int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10] = cubeS;
                // The group's CubeType ends up as the prefab index of the last cube loaded into
                // it.
                parent.GetComponent<CubeParent>().CubeList.Add(cubeTf.GetComponent<CubeObj>());
                parent.GetComponent<CubeParent>().CubeType = prefabIndex;
              
                Messages.OnObjectPaint.Invoke(cubeTf);
                // Starts the motion delay here as well, which pauses aim updates and painting
                // right after a load.
                MotionDelyTime = Time.time;
                Ulti.ChangeLayer(cubeTf.gameObject, "Default");
                return cubeTf;
            }
            return null;
        }

        /// <summary>
        /// Places a cube during play: only into an empty grid cell, then merges it with touching
        /// groups found by the rule checker, vanishes a group that reaches the link size, and deals
        /// the next colour.
        /// </summary>
        private Transform PaintObjcect(int poolIndex, int prefabIndex, Vector3 pos, Quaternion rot)
        {
            // Uses the same plus-10 truncated cell as PaintObjcectNew; an occupied cell returns
            // null without placing anything.
            if (CubeSpawner.spawn.CubeGrib[(int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10] == null)
            {
                // Cleared on every attempt at an empty cell, so the next raycast or help step must
                // grant painting again.
                CanPaint = false;
                CyanObjectPool.Prefab prefab = GetPrefabAtIndex(poolIndex, prefabIndex);
                if (prefab != null)
                {


                    Transform pfTf = prefab.transform;

                    Transform cubeTf = Instantiate(pfTf.gameObject).transform;

                    CubeObj cubeS = cubeTf.GetComponent<CubeObj>();
                    cubeTf.SetAsLastSibling();
                    cubeTf.position = pos;
                    cubeTf.rotation = rot;
                    cubeTf.localScale = Vector3.one;
                    cubeS.cube.PrefabIndex = prefabIndex;
                    cubeS.cube.PoolIndex = poolIndex;
                    cubeS.cube.CubePosition = new Vector3((int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10);
                    cubeS.cube.CubeRotation = cubeTf.rotation;
                    // Runs the cube's own placement logic before it is entered in the grid and
                    // before the neighbour check.
                    cubeS.CubePlace();
                    CubeSpawner.spawn.CubeGrib[(int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10] = cubeS.gameObject;
                    CubeSpawner.spawn.CubeGribScript[(int)pos.x + 10, (int)pos.y + 10, (int)pos.z + 10] = cubeS;
                    // More than one entry means the new cube touched at least one existing cube.
                    List<CubeObj> touchingCubes = MFGameController.controller.RuleChecker(cubeTf.gameObject);
                    //执行相邻方块合并过程
                    if (touchingCubes.Count > 1)
                    {
                        //先创建一个父组
                        Transform CT = Instantiate(CubeSpawner.spawn.cubeParent).transform;
                        // The merged group goes under the colour container at child index
                        // prefabIndex.
                        CT.transform.SetParent(ObjectContainer.GetChild(prefabIndex));

                        CubeParent father = CT.GetComponent<CubeParent>();
                        father.CubeType = prefabIndex;
                        // The last entry of touchingCubes is not walked here. The new cube is
                        // attached separately after the loop.
                        for (int i = 0; i < touchingCubes.Count - 1; i++)
                        {
                           
                            // Each touching cube's whole group is moved into CT and its old group
                            // object destroyed.
                            if (touchingCubes[i] != null)
                            {
                                var oldGroup = touchingCubes[i].transform.parent.gameObject;
                                CubeParent son = oldGroup.GetComponent<CubeParent>();
                                List<CubeObj> p = son.CubeList;                              
                                for (int j = 0; j < p.Count; j++) //先拿父亲的方块
                                {
                                    // A member with prefab index 6 brings in its joined cubes of
                                    // the placed colour, or every joined cube not of index 6 when
                                    // the placed cube itself is index 6.
                                    if (p[j].cube.PrefabIndex == 6)  //如果是夹具
                                    {
                                        List<CubeObj> cubelist = p[j].joinCubeList;
                                        for (int k = 0; k < cubelist.Count; k++) //拿夹具的方块
                                        {

                                            // Each pulled cube's previous parent is destroyed
                                            // after the move; Destroy waits until the frame ends,
                                            // and the cube has already left it.
                                            if (cubelist[k].cube.PrefabIndex == prefabIndex)
                                            {
                                                var go = cubelist[k].transform.parent.gameObject;
                                                cubelist[k].transform.SetParent(CT);
                                                father.CubeList.Add(cubelist[k]);
                                                Destroy(go);
                                            }
                                            else if (cubelist[k].cube.PrefabIndex != 6 && prefabIndex == 6)
                                            {
                                                var go = cubelist[k].transform.parent.gameObject;
                                                cubelist[k].transform.SetParent(CT);
                                                father.CubeList.Add(cubelist[k]);
                                                Destroy(go);
                                            }
                                        }
                                    }
                                    else  //不是方块,如果是夹具，是直接拼上去，否则就是父组添加夹具
                                    {
                                        List<CubeObj> cubelist = p[j].joinCubeList;//拿父亲方块的相邻方块
                                        for (int k = 0; k < cubelist.Count; k++) //把父亲方块的相邻方块下的方块全拿出来到新组下面
                                        {
                                            if (cubelist[k]!=null)
                                            {
                                                // For any other member, joined cubes of index 6 or
                                                // of the placed cube's colour are pulled in, and
                                                // their old parents destroyed.
                                                if (cubelist[k].cube.PrefabIndex == 6 || p[j].joinCubeList[k].cube.PrefabIndex == cubeS.cube.PrefabIndex)
                                                {
                                                    if (cubelist[k].transform.parent!=null)
                                                    {
                                                        var go = cubelist[k].transform.parent.gameObject;
                                                        cubelist[k].transform.SetParent(CT);
                                                        father.CubeList.Add(cubelist[k]);
                                                        Destroy(go);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    // The member itself moves last, after its neighbours, so its
                                    // old parent keeps existing until Destroy(oldGroup) below.
                                    p[j].transform.SetParent(CT);
                                    father.CubeList.Add(p[j].GetComponent<CubeObj>());
                                }
                                // Destroy is deferred to the frame's end, by which time every
                                // member has already moved to CT.
                                Destroy(oldGroup);
                            }
                        }
                        // Added last, after every merged cube, so it becomes the final child and
                        // list entry.
                        cubeTf.SetParent(CT); //放完之后再加上自己
                        father.CubeList.Add(cubeS);
                        MFGameController.controller.GetProps();
                        // For example, a merged group of five from a prefab named Red is named
                        // Red_5; GetJsonNew reads the 5 back as the number of cubes to save.
                        CT.name = string.Format("{0}_{1}", pfTf.name, CT.childCount);
                        // For example, with link 4 a merged group of four or more vanishes at
                        // once.
                        if (father.CubeList.Count >= MFGameController.controller.link) //如果组满足析构条件
                        {
                            // father.reset is called only while more than one colour remains in
                            // RandomIndex.
                            if (CubeSpawner.spawn.RandomIndex.Count > 1)  //如果还有待拼图组，不直接下一个，把父亲去除先
                            {
                                father.reset(); //拼完之后解除联系
                            }
                            father.ShowVanishEffect();  //显示消失特效
                            // Calculate receives the colour container, which decides whether this
                            // colour is finished.
                            StartCoroutine(Calculate(CT.parent));
                        }
                        else
                        {
                            // A group below the link size keeps its cubes; the next cube is dealt
                            // right away.
                            SoundController.Sound.PutCube();
                            GetRandomCube();
                        }
                    }
                    else
                    {
                        //没有凑成一组，则新建一组
                        Transform CT = Instantiate(CubeSpawner.spawn.cubeParent).transform;
                        // A cube touching nothing starts its own group of one under its colour
                        // container.
                        CT.transform.SetParent(ObjectContainer.GetChild(prefabIndex));
                        cubeTf.SetParent(CT);
                        CT.name = string.Format("{0}_{1}", pfTf.name, CT.childCount);
                        CubeParent fathertemp = CT.GetComponent<CubeParent>();
                        fathertemp.CubeType = prefabIndex;
                        fathertemp.CubeList.Add(cubeS);
                        MFGameController.controller.GetProps();
                       SoundController. Sound.PutCube();
                        GetRandomCube();

                    }
                    // Both merge paths fire the paint event and start the motion delay.
                    Messages.OnObjectPaint.Invoke(cubeTf);
                    MotionDelyTime = Time.time;
                    return cubeTf;
                }
            }
            // Also null when the cell is empty but the indices give no prefab; CanPaint has then
            // already been cleared.
            return null;
        }

        /// <summary>
        /// After a merge vanishes, waits 0.1 seconds, retires the dealt colour if its container
        /// holds just one child, deals again if any colour is left, then waits 1.5 seconds and
        /// checks for a win.
        /// </summary>
        public IEnumerator Calculate(Transform parent)
        {
            yield return new WaitForSeconds(.1f);
            if (parent.transform.childCount == 1)
            {
                // Any exception from RemoveAt is swallowed, so a slot index no longer in the list
                // leaves RandomIndex unchanged.
                try
                {
                    CubeSpawner.spawn.RandomIndex.RemoveAt(CurrentShowingRandomPrefabIndex);
                }
                catch
                {

                }
            }
            if (CubeSpawner.spawn.RandomIndex.Count > 0)
            {
                GetRandomCube();
            }
            // The win check runs after this longer wait.
            yield return new WaitForSeconds(1.5f);
            if (CubeSpawner.spawn.iswin())
            {
                MFGameController.controller.GameState = (int)PublicDefineType.GameState.WIN;
                if (PaintingPrefabTF != null) Destroy(PaintingPrefabTF.gameObject);
                // For these three level IDs a help-finish request carries the current help step,
                // the loading panel shows until the reply, and HelpInfo.Finish gets the reply's
                // end-of-guide flag; other levels call Timer.Win.
                if (PLayerInfo.GetInstance().currentLevelID == 12100001 || PLayerInfo.GetInstance().currentLevelID == 12100002 || PLayerInfo.GetInstance().currentLevelID == 12100015) //新引导
                {

                    HelpFinishRequestPacket packet = new HelpFinishRequestPacket();
                    packet.data = new HelpFinishRequestPacket.Data(HelpInfo.help.step);
                    PLayerInfo.GetInstance().ShowLoadingPanel();
                    BaseController.GetInstance().GetSocketConnection(HelpFinishRequestPacket.id, packet, true, delegate (BaseServerPacket revPacket)
                    {
                        PLayerInfo.GetInstance().CloseLoadingPanel();
                        HelpFinishResponsePacket responsePacket = revPacket as HelpFinishResponsePacket;
                        HelpInfo.help.Finish(responsePacket.isEndGuide, true);

                    }, null);
                }
                else
                {
                    Timer.timer.Win();
                }
            }
        }

        /// <summary>
        /// BeforeObjectDelete is raised while the object still exists; the destroy itself takes
        /// effect at the frame's end.
        /// </summary>
        private void DeleteObject(Transform tf)
        {
            Messages.BeforeObjectDelete.Invoke(tf);
            Destroy(tf.gameObject);
        }

        /// <summary>
        /// A null collider raises OnSelectionChange with null.
        /// </summary>
        private void SelectObject(Collider col)
        {
            SelectingObjectCollider = col;
            Messages.OnSelectionChange.Invoke(col ? col.transform : null);
        }

        /// <summary>
        /// Returns true when the bound key is released, or per mouse mode: a short click, or a
        /// repeating hold that fires once per period.
        /// </summary>
        private bool CheckAction(CyanActionSetting.MouseButton mouse, KeyCode key, bool down)
        {
            // A key release fires whatever the mouse mode.
            if (Input.GetKeyUp(key)) return true;

            switch (mouse)
            {
                default: return false;
                // A click counts only if the hold time is under MouseHoldTime; for example 300
                // gives 0.3 seconds.
                case CyanActionSetting.MouseButton.LeftButton:
                    return LeftHoldTime < ActionSetting.MouseHoldTime * 0.001f && (down ? Input.GetMouseButtonDown(0) : Input.GetMouseButtonUp(0));
                case CyanActionSetting.MouseButton.RightButton:
                    return RightHoldTime < ActionSetting.MouseHoldTime * 0.001f && (down ? Input.GetMouseButtonDown(1) : Input.GetMouseButtonUp(1));
                case CyanActionSetting.MouseButton.HoldLeftButton:
                    // With a 0.3-second period, an accumulator of 0.35 fires once and keeps 0.05
                    // toward the next repeat.
                    if (LeftHoldTimeLoop > ActionSetting.MouseHoldTime * 0.001f)
                    {
                        LeftHoldTimeLoop -= ActionSetting.MouseHoldTime * 0.001f;
                        return true;
                    }
                    return false;
                case CyanActionSetting.MouseButton.HoldRightButton:
                    if (RightHoldTimeLoop > ActionSetting.MouseHoldTime)
                    {
                        RightHoldTimeLoop -= ActionSetting.MouseHoldTime;
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Limits an angle to min..max in degrees; a range of exactly 360 or 720 only wraps the
        /// angle into 0 to 360.
        /// </summary>
        private float ClampAngel(float angel, float min, float max)
        {
            if (max - min == 360 || max - min == 720)
            {
                return Mathf.Repeat(angel, 360);
            }
            // d1 is the angle wrapped into -360 to 360, so any angle already in that range comes
            // back unchanged; d2 is the angle shifted down one full turn, the other form of the
            // same direction.
            float d1 = Mathf.Repeat(angel + 360, 720) - 360;
            float d2 = Mathf.Repeat(angel, 720) - 360;
            min = Mathf.Repeat(min + 360, 720) - 360;
            max = Mathf.Repeat(max + 360, 720) - 360;
            // d1 is returned when either form is in range; for limits -30 and 80 an angle of 350
            // gives d2 = -10, in range, so 350 comes back, the same direction as -10.
            if (d1 < min || d1 > max)
            {
                if (d2 < min || d2 > max)
                {
                    // Both forms out of range: the nearer limit wins, so 100 with limits -30 and
                    // 80 measures 130 to min against 20 to max and returns 80.
                    return Mathf.Min(Mathf.Abs(d1 - min), Mathf.Abs(d2 - min)) < Mathf.Min(Mathf.Abs(d1 - max), Mathf.Abs(d2 - max)) ? min : max;
                }
            }
            return d1;
        }

        /// <summary>
        /// Destroys root's children immediately, one at a time from index 0, skipping ex.
        /// </summary>
        private void ClearChildren(Transform root, Transform ex = null)
        {
            int count = root.childCount, n = -1, i = 0;
            while (count > i)
            {
                Transform tf = root.GetChild(i);
                if (!ex || tf.gameObject != ex.gameObject)
                {
                    DestroyImmediate(tf.gameObject, false);
                    // Stops if the previous destroy left the child count unchanged; otherwise it
                    // re-reads the count and continues at the same index.
                    if (count == n) break;
                    n = count;
                    count = root.childCount;
                }
                else i++;
            }
        }

        /// <summary>
        /// Snaps with no half-cell offset.
        /// </summary>
        private Vector3 SnapToGrid(Vector3 pos)
        {
            return SnapToGrid(pos, Vector3.zero);
        }

        /// <summary>
        /// Rounds in this transform's local space, so the grid follows the editor object's
        /// position; with GridSize 0.5 a local 0.7 becomes Round(1.4) times 0.5, which is 0.5.
        /// </summary>
        private Vector3 SnapToGrid(Vector3 pos, Vector3 offset)
        {
            pos = transform.InverseTransformPoint(pos + offset);
            pos.x = Mathf.Round(pos.x / GridSetting.GridSize) * GridSetting.GridSize;
            pos.y = Mathf.Round(pos.y / GridSetting.GridSize) * GridSetting.GridSize;
            pos.z = Mathf.Round(pos.z / GridSetting.GridSize) * GridSetting.GridSize;
            return transform.TransformPoint(pos) - offset;
        }

        /// <summary>
        /// Includes inactive toggles; only toggles whose state differs are written.
        /// </summary>
        private void SetIsOnForAllToggles(Transform root, bool isOn)
        {
            Toggle[] toggles = root.GetComponentsInChildren<Toggle>(true);
            for (int i = 0; i < toggles.Length; i++)
            {
                if (toggles[i].isOn != isOn) toggles[i].isOn = isOn;
            }
        }

        /// <summary>
        /// Walks up from tf and returns the ancestor that is a direct child of root, tf itself when
        /// its parent is root, or null when root is not above tf.
        /// </summary>
        private Transform PopupToRoot(Transform tf, Transform root)
        {
            for (Transform ptf = tf; ptf.parent; ptf = ptf.parent)
            {
                if (ptf.parent == root) return ptf;
            }
            return null;
        }

    }

}

 /*
  * Moves the camera to follow one team-1 player, the one the user controls. When the target speeds
  * up, the camera pulls back, and it eases toward that spot with SmoothDamp. When no target is
  * left, LateUpdate picks the first team-1 player in the list. If none exists on a non-Normal
  * level, input pans the camera freely inside limitRect and the death mask is shown. Tab, the
  * gamepad keys and the on-screen switch button all call SwitchPlayer on the current target. Each
  * frame also sets which action buttons are visible and tells AudioManager which music to play.
  */
 using UnityEngine;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using TelriNex.Utility;

public class CameraFollow : MonoBehaviour
{
    public PlayerController target;
    /// <summary>
    /// CheckBoundary reads x as the minimum X, y as the maximum X, z as the maximum Z and w as the
    /// minimum Z.
    /// </summary>
    public Vector4 limitRect;
    private Vector4 debugRect;
    public GameObject deathMask;

    /// <summary>
    /// Roughly how many seconds SmoothDamp takes to reach the follow position.
    /// </summary>
    public float smoothTime = 0.3f;

    private Vector3 velocity = Vector3.zero;
    private Vector3 offset = Vector3.zero; //南北X轴横着 东西Z轴竖着，y轴为厌高度
    /// <summary>
    /// Extra distance the camera backs away along its view direction for each unit of vLerp. The
    /// final pull-back is not capped at this value.
    /// </summary>
    private float zoomMax = 6f;
    /// <summary>
    /// Subtracting this from the target position places the camera 24 units above and 12 units
    /// toward -Z from the target.
    /// </summary>
    private Vector3 offsetConstant = new Vector3(0, -24, 12);
    private float timeScaleZoomOffset = 10f;

    private bool follow = true;

    private void Awake()
    {
        deathMask.SetActive(false);

        // Narrower screens, with an aspect ratio at or below 1.55 such as 4:3 (1.33), use a camera
        // 36 up and 18 back to show more of the field. 16:9 (1.78) keeps the default offset.
        var ratio = (Screen.width * 1.0f) / (Screen.height * 1.0f);
        if (ratio <= 1.55)
        {
            offsetConstant = new Vector3(0, -36, 18);
        }
    }

    public void Start()
    {
        // The listener reads target when the click happens, so it always switches from the player
        // being followed at that moment.
        var btn = GameController.instance.SwitchBtn.GetComponentInChild<UnityEngine.UI.Button>();
        btn.onClick.AddListener(() =>
        {
            if (target != null)
            {
                target.SwitchPlayer();
            }
        });
    }

    public void SetTarget(PlayerController player)
    {
        // Only team-1 players are accepted. Passing null or the current target changes nothing, so
        // control, materials and music are not reset.
        if (player != null && player.team == 1 && player != target)
        {
            if (target != null)
            {
                // The previous player loses input control and its highlight before the new one
                // gets them, so only one player is controlled at a time.
                target.playerControl = false;
                target.skinMeshRender.material = target.normalMaterial;
            }

            player.playerControl = true;
            this.target = player;
            target.skinMeshRender.material = target.choosenMaterial;


            //音乐模式
            if (target != null)
            {
                AudioManager.Instance.UpdateMusic(this.target.type);
            }
        }
    }

    //不允许做视野外
    public void CheckBoundary()
    {
        // viewSize is the visible world width (x) and depth (y) at the camera's local height. Half
        // of each is used as the distance from the camera position to the edge of the view.
        var viewSize = Com.LuisPedroFonseca.ProCamera2D.Utils.GetScreenSizeInWorldCoords(Camera.main, this.transform.localPosition.y);
        var _position = transform.position;

        // Example: with limitRect.y 50 and a view 30 wide, the camera x is capped at 35. If the
        // view is wider than the whole X range, the minimum check that runs next wins.
        if (_position.x + viewSize.x / 2f > limitRect.y)
        {
            _position = new Vector3(limitRect.y - viewSize.x / 2f, _position.y, _position.z);
        }

        if (_position.x - viewSize.x / 2f < limitRect.x)
        {
            _position = new Vector3(limitRect.x + viewSize.x / 2f, _position.y, _position.z);
        }


        // The view rectangle is treated as centred 20 units toward +Z from the camera position.
        // With limitRect.z 100 and a view 40 deep, the camera z is capped at 100 − 20 − 20 = 60.
        if (_position.z + viewSize.y / 2f + 20f > limitRect.z)
        {
            _position = new Vector3(_position.x, _position.y, limitRect.z - viewSize.y / 2f - 20f);
        }

        if (_position.z - viewSize.y / 2f + 20f < limitRect.w)
        {
            _position = new Vector3(_position.x, _position.y, limitRect.w + viewSize.y / 2f - 20f);
        }


        //测试数值
        debugRect.y = _position.x + viewSize.x / 2f;
        debugRect.x = _position.x - viewSize.x / 2f;
        debugRect.z = _position.z + viewSize.y / 2f + 20f;
        debugRect.w = _position.z - viewSize.y / 2f + 20f;

        this.transform.position = _position;
    }

    public bool hasJoystickConnected()
    {
        // Any entry in the joystick name list counts as a connected pad.
        return Input.GetJoystickNames().Length > 0;
    }


    /// <summary>
    /// Switching is triggered by Tab, by a d-pad direction or ButtonC on gamepad 0, or by the UI
    /// button wired in Start.
    /// </summary>
    public void Update()
    {
        //快捷键控制
        if (Input.GetKeyDown(KeyCode.Tab) ||
            cInput.GetButtonDown("GamePadUp" + 0) ||
            cInput.GetButtonDown("GamePadDown" + 0)||
            cInput.GetButtonDown("GamePadRight" + 0) ||
            cInput.GetButtonDown("GamePadLeft" + 0) || cInput.GetButtonDown("ButtonC" + 0))
        {
            if (target != null)
            {
                target.SwitchPlayer();
            }
        }

        UIButtonShowUpdate();

        float h = 0;
        float v = 0;
        // The gamepad axes are read when a joystick is present. Otherwise the on-screen touch axes
        // are used.
        if (hasJoystickConnected())
        {
            h = cInput.GetAxis("MoveHorizontal" + 0);
            v = cInput.GetAxis("MoveVertical" + 0);
        }
        else
        {

            h = ETCInput.GetAxis("Horizontal");
            v = ETCInput.GetAxis("Vertical");
        }

        var move = new Vector3(h, 0, v);

        // Free panning applies only when there is no target on a non-Normal level. The move is
        // added per frame without deltaTime, so the pan speed depends on frame rate.
        if (target == null && GameController.instance.levelType != LevelType.Normal)
        {
            this.transform.position += move;
        }
    }

    private void UIButtonShowUpdate()
    {
        // Switching is offered only when the list holds at least two players of any team.
        if (GameController.instance.totalPlayers.Count >= 2)
        {
            GameController.instance.SwitchBtn.setActiveByMove(true);
        }
        else
        {
            GameController.instance.SwitchBtn.setActiveByMove(false);
        }

        // Without a target, only jump and sprint are shown.
        if (target == null)
        {
            GameController.instance.AntiAttackBtn.setActiveByMove(false);
            GameController.instance.JumpBtn.setActiveByMove(true);
            GameController.instance.SprintBtn.setActiveByMove(true);
            GameController.instance.BoomAttackBtn.setActiveByMove(false);
            GameController.instance.SnowAttackBtn.setActiveByMove(false);
        }
        else
        {
            // Types 0 to 2 get jump and sprint, type 3 gets the boom attack and type 4 gets the
            // snow attack. Any other type leaves those buttons as they were on the last frame.
            if (target.type == 0 || target.type == 1 || target.type == 2)
            {
                GameController.instance.JumpBtn.setActiveByMove(true);
                GameController.instance.SprintBtn.setActiveByMove(true);
                GameController.instance.BoomAttackBtn.setActiveByMove(false);
                GameController.instance.SnowAttackBtn.setActiveByMove(false);
            }
            else if (target.type == 3)// boom
            {
                GameController.instance.JumpBtn.setActiveByMove(true);
                GameController.instance.SprintBtn.setActiveByMove(false);
                GameController.instance.BoomAttackBtn.setActiveByMove(true);
                GameController.instance.SnowAttackBtn.setActiveByMove(false);
            }
            else if (target.type == 4)// snow
            {
                GameController.instance.JumpBtn.setActiveByMove(true);
                GameController.instance.SprintBtn.setActiveByMove(false);
                GameController.instance.BoomAttackBtn.setActiveByMove(false);
                GameController.instance.SnowAttackBtn.setActiveByMove(true);
            }

            // Holding the fish overrides the type layout: anti-attack appears and sprint and both
            // attacks are hidden.
            if (target != null && target.hasFish)
            {
                GameController.instance.AntiAttackBtn.setActiveByMove(true);
                GameController.instance.SprintBtn.setActiveByMove(false);
                GameController.instance.BoomAttackBtn.setActiveByMove(false);
                GameController.instance.SnowAttackBtn.setActiveByMove(false);
            }
            else
            {
                GameController.instance.AntiAttackBtn.setActiveByMove(false);
            }
        }
    }

    private void LateUpdate()
    {

        // A new target is chosen first, so the boundary, mask and music checks below already see
        // it on this frame.
        if (target == null)
        {
            var firstPlayer = GameController.instance.totalPlayers.Where(a => a.team == 1).FirstOrDefault();
            SetTarget(firstPlayer);
        }

        if (target == null && GameController.instance.levelType != LevelType.Normal)
        {
            CheckBoundary();
        }

        // On Normal levels the mask is never touched here, so it stays off as it was set in Awake.
        if (target == null && GameController.instance.levelType != LevelType.Normal)
        {
            deathMask.SetActive(true);
        }
        else if (GameController.instance.levelType != LevelType.Normal)
        {
            deathMask.SetActive(false);
        }

        // With no target, −1 is passed to the music manager and following stops for this frame.
        if (target == null)
        {
            AudioManager.Instance.UpdateMusic(-1);
            return;
        }


        if (follow)
        {
            // vLerp is (speed − 10) / 10 with the speed clamped to 0–100: speed 10 or less gives
            // 0, 20 gives 1, and 110 or more gives 10. At 20, the camera backs off 6 units, and at
            // most 60.
            float vLerp = Mathf.Clamp(target.currentHorizontalVelocityLength - 10f, 0f, 100f) / 10f;

            float zoomOffset = Mathf.LerpUnclamped(0, zoomMax, vLerp);

            var castPosition = (target.transform.position - offsetConstant + zoomOffset * this.transform.forward * -1);

            // velocity is kept as a field because SmoothDamp needs it from one frame to the next
            // for smooth easing.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, castPosition, ref velocity, smoothTime);
        }
    }
}

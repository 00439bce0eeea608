/*
 * Runs a third-person camera that orbits an avatar. Pitch and yaw come from pad, mouse and keys,
 * distance comes from the zoom keys or the wheel, and a ray cast pulls the camera in front of
 * blocking geometry. SetAvatar must run first: until then PositionUpdate returns early, and
 * LateUpdate only switches to a colour clear. While pCustomControll is set it replaces all
 * placement. While a sub-target is set, SubTargetCamera places the camera instead. LateUpdate also
 * tints fog, skybox and glow from the camera position, and swaps the sky material when the
 * avatar's x/z leaves or enters two zone rectangles.
 */
using EchoMessaging;
using System;
using UnityEngine;

public class cnPlayerCamera : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// Height above the avatar pivot that the camera aims at. PositionUpdate adds it as Vector3.up
    /// * fHeight.
    /// </summary>
    public float fHeight = 2.0f;

    // 최대 카메라 거리.
    public float fMaxDistance = 10000.0f;

    // 최소 카메라 거리.
    public float fMinDistance = 2.0f;

    // 최소 RotationX겂
    public float minRotationX = 0;

    // 최대 RotationX값
    public float maxRotationX = 43;

    // 마우스 민감도
    public float fMouseSensivity = 18.0f;
    #endregion

    #region Normal Variables
    // 카메라 적용 대상.
    private Transform Avatar;

	// Avatar 와 카메라의 거리.
	public float Distance = 7.0f;

	// X 축상의 카메라 각도
	public float RotationX = 45.0f;
	
	// Y 축상의 카메라 각도
	public float RotationY = 0.0f;
	
	// 기본 카메라 거리.
	public float DefaultDistance = 7.0f;
	
	// 기본 X축 카메라 각도.
	public float DefautlRotX = 45;
#endregion

    #region private_variables
    /// <summary>
    /// Set only by SetInputEnable. While false, PositionUpdate skips every input step but still
    /// places the camera with the current angles.
    /// </summary>
    private bool bInputEnable;
    private cnAvatarThirdPersonMove move;
    private PrintName pname;
    /// <summary>
    /// When non-null, LateUpdate calls SubTargetCamera and PositionUpdate returns before doing
    /// anything.
    /// </summary>
    private Transform SubTarget;
    private Quaternion angle;
    private float fDist;
    private float fSubHeight;
    #endregion

    //목표물 주시형 고정카메라 전용 
    #region SetSubTarget
    void SetInputEnable(cnEvent myevent)
    {
        // The unboxing cast throws if element 0 is not a boxed bool.
        bInputEnable = (bool)myevent[0];
    }

    /// <summary>
    /// Expects event elements in this order: Transform, Quaternion, float, float. The unboxing
    /// casts throw on any other type, for example a boxed int in place of a float. It also needs
    /// SetAvatar to have run, because Avatar and pname are dereferenced.
    /// </summary>
    public void SetSubTarget(cnEvent myevent)
    {
        SubTarget = (Transform)myevent[0];
        angle = (Quaternion)myevent[1];
        fDist = (float)myevent[2];
        fSubHeight = (float)myevent[3];

        // Sets all 32 layer bits except the avatar's layer. For example, an avatar on layer 8
        // gives every bit but 1 << 8. The bit 1 << 31 just makes the int negative.
        int mask = 0;
        for (int i = 0; i < 32; ++i)
        {
            if (i != Avatar.gameObject.layer)
            {
                mask |= (1 << i);
            }
        }
        camera.cullingMask = mask;
        pname.SetVisible(false);
    }

    /// <summary>
    /// Clears the sub-target and re-enables all 32 layers, so the mask ends as -1 (every bit set).
    /// </summary>
    public void EndSubTarget()
    {
        SubTarget = null;
        int mask = 0;
        for (int i = 0; i < 32; ++i)
        {
            mask |= (1 << i);
        }
        camera.cullingMask = mask;
        pname.SetVisible(true);
    }
    #endregion

    //서브타겟 상태에서 오직 나의 아바타만 제외하고 보이게 한다.
    public void HideOwnTarget()
    {
        int mask = 0;
        for (int i = 0; i < 32; ++i)
        {
            if (i != Avatar.gameObject.layer)
            {
                mask |= (1 << i);
            }
        }
        camera.cullingMask = mask;
        pname.SetVisible(false);
    }

    /// <summary>
    /// Does the same as EndSubTarget: it clears the sub-target, shows every layer and makes the
    /// name visible again.
    /// </summary>
    public void ShowOwnTarget()
    {
        SubTarget = null;
        int mask = 0;
        for (int i = 0; i < 32; ++i)
        {
            mask |= (1 << i);
        }
        camera.cullingMask = mask;
        pname.SetVisible(true);
    }
    
    /// <summary>
    /// The avatar must carry a cnAvatarThirdPersonMove, because move.fCurAngle is read without a
    /// null check. The Skybox clear flag and TurnOn undo the Color clear and TurnOff that
    /// LateUpdate applies while Avatar is null.
    /// </summary>
    void SetAvatar(Transform tr)
    {
        Avatar = tr;
        move = Avatar.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        pname = Avatar.GetComponent(typeof(PrintName)) as PrintName;
        camera.clearFlags = CameraClearFlags.Skybox;
        transform.rotation = tr.rotation;
        RotationY = move.fCurAngle;
        BroadcastMessage("TurnOn");
    }

    //렌더옵션 세팅
    public void SetupRenderOptions()
    {
        camera.farClipPlane = cnOption.graphicOption.GetCameraCull();
        // Saved so that Update can restore it after the training-grounds override of 600.
        farClipPlane = camera.farClipPlane;

        // Slot 0 is the default layer. Unlisted layers stay 0, which Unity treats as using the far
        // clip plane. Each named layer must exist, since NameToLayer returns -1 for an unknown
        // name and the index would then throw.
        float[] farArray = new float[32];
        farArray[0] = cnOption.graphicOption.GetDefaultObjectCull();
        farArray[LayerMask.NameToLayer("TinyStuff")] = cnOption.graphicOption.GetTinyObjectCull();
        farArray[LayerMask.NameToLayer("SmallStuff")] = cnOption.graphicOption.GetSmallObjectCull();
        farArray[LayerMask.NameToLayer("BigStuff")] = cnOption.graphicOption.GetLargeObjectCull();
        farArray[LayerMask.NameToLayer("Terrain")] = cnOption.graphicOption.GetTerrainCull();
        farArray[LayerMask.NameToLayer("EpElement")] = cnOption.graphicOption.GetCameraCull();
        farArray[LayerMask.NameToLayer("OwnUser")] = cnOption.graphicOption.GetPlayerCull();
        farArray[LayerMask.NameToLayer("User")] = cnOption.graphicOption.GetPlayerCull();
        farArray[LayerMask.NameToLayer("Npc")] = cnOption.graphicOption.GetNpcCull();
        farArray[LayerMask.NameToLayer("Nano")] = cnOption.graphicOption.GetNanoCull();

        camera.layerCullDistances = farArray;

        GlowEffect pEffect = (GlowEffect) GetComponent(typeof(GlowEffect));

        if (pEffect != null)
        {
            pEffect.SendMessage("SetEnable", cnOption.graphicOption.GetGlow());
        }

        // Matrix4x4 indices are column-major (index i is row i % 4, column i / 4). After these
        // writes, row 0 is (0, 0, 1, 0) and row 1 is all zeros. Rows 2 and 3 stay identity.
        Matrix4x4 matrix = Matrix4x4.identity;
		
        matrix[0] =  0;
        matrix[4] =  0;
        matrix[ 8] =  1;
        matrix[12] =  0;

        matrix[ 1] =  0;
        matrix[ 5] =  0;
        matrix[ 9] =   0;
        matrix[13] =  0;

        Shader.SetGlobalMatrix("_FogMatrix", matrix);

    }

    void Start()
    {
        OptionObserver.RegisterForNotifications(gameObject);
    }

    //무브서버 동기화를 위한 강제 각도변경
    //모든 측정은 무브서버에서 하기로..
    public void SetForceAngle()
    {
        // This uses Unity's bool conversion, so a destroyed component also counts as absent. The
        // movement flag is set before the yaw is pushed.
        if (move)
        {
            move.bMoveFlag = true;
            move.SetAngle(RotationY);
        }
    }

    /// <summary>
    /// Places the camera fDist back along angle's forward and raised by 0.6 * fSubHeight, then aims
    /// it at the same height above the target. For example, a target at the origin with identity
    /// angle, fDist 5 and fSubHeight 2 puts the camera at (0, 1.2, -5) looking at (0, 1.2, 0).
    /// </summary>
    private void SubTargetCamera()
    {
        Vector3 pos = SubTarget.position - angle * Vector3.forward * fDist;
        pos.y += fSubHeight * 0.6f;

        transform.position = pos;

        Vector3 TargetPos = SubTarget.position;
        TargetPos.y += fSubHeight * 0.6f;

        transform.LookAt(TargetPos);
    }

    public void LookAtPosition(Vector3 kPos)
    {
        // The rotation is restored after reading the yaw, so the visible camera does not jump. The
        // next PositionUpdate then turns toward the new yaw with pitch 0.
        Quaternion kOldRotation = transform.rotation;
        transform.LookAt(kPos);
        RotationY = transform.eulerAngles.y;
        transform.rotation = kOldRotation;
        RotationX = 0.0f;
    }

    /// <summary>
    /// While assigned, LateUpdate invokes this delegate instead of its own logic, and
    /// PositionUpdate returns at once.
    /// </summary>
    public CameraMovefunc pCustomControll = null;

    public delegate void CameraMovefunc();

    /// <summary>
    /// Reads input only when it is enabled and no popup or tutorial mouse lock is active. It then
    /// rebuilds the orbit rotation, turns the avatar to match the yaw, and places the camera behind
    /// the pivot, stopping short of any ray-cast obstacle.
    /// </summary>
    public void PositionUpdate()
    {
        if (pCustomControll != null)
        {
            return;
        }

        if (SubTarget)
        {
            return;
        }

        if (move == null)
        {
            return;
        }

        bool altKey = false;

        if ((bInputEnable == true) && (cnSystemMessageManager.IsSysPopUp() == false) &&
            cntutorialscript.IsLock(cntutorialscript.eLock.Mouse) == false)
        {
            float fHareX = ConfigurableInput.GetPadAxisOnly(ConfigurableInput.Axis.MouseX);
            float fHareY = ConfigurableInput.GetPadAxisOnly(ConfigurableInput.Axis.MouseY);

            // A non-zero pad axis replaces the mouse axis. The mouse gets twice the pad's factor.
            // For example, mouse X of 1 with CameraSensitivity 1 and fMouseSensivity 18 adds 7.2
            // degrees of yaw.
            if (fHareX == 0)
            {
                RotationY += ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.MouseX) * 0.4f * ConfigurableInput.CameraSensitivity * fMouseSensivity;
            }
            else
            {
                RotationY += fHareX * 0.2f * ConfigurableInput.CameraSensitivity * fMouseSensivity;
            }

            if (fHareY == 0)
            {
                // Subtraction inverts the vertical axis: positive MouseY lowers RotationX.
                RotationX -= ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.MouseY) * 0.2f * ConfigurableInput.CameraSensitivity * fMouseSensivity;
            }
            else
            {
                RotationX -= fHareY * 0.1f * ConfigurableInput.CameraSensitivity * fMouseSensivity;
            }

            // Keyboard yaw turns at 20 degrees per second times CameraSensitivity. It is blocked
            // by the tutorial turn lock and while riding a broomstick, zipline or rope.
            if (cntutorialscript.IsLock(cntutorialscript.eLock.Turn) == false && move.MoveTYPE != cnAvatarStatus.MoveType.BroomStick && move.MoveTYPE != cnAvatarStatus.MoveType.EpZipline && move.MoveTYPE != cnAvatarStatus.MoveType.EpRope)
            {
                if (ConfigurableInput.GetKey(ConfigurableInput.Key.CAMERALEFT))
                {
                    RotationY -= Time.deltaTime * 20.0f * ConfigurableInput.CameraSensitivity;
                }
                if (ConfigurableInput.GetKey(ConfigurableInput.Key.CAMERARIGHT))
                {
                    RotationY += Time.deltaTime * 20.0f * ConfigurableInput.CameraSensitivity;
                }
            }

            // Pitch is bounded by minRotationX and maxRotationX (0 to 43 by default), and yaw by
            // ±360.
            RotationX = CoordUtil.ClampAngle(RotationX, minRotationX, maxRotationX);
            RotationY = CoordUtil.ClampAngle(RotationY, -360, 360);

            // 카메라 거리조정

            float weight = (ConfigurableInput.GetKey(ConfigurableInput.Key.ZOOMOUT) ? -1f : 0f) + (ConfigurableInput.GetKey(ConfigurableInput.Key.ZOOMIN) ? 1f : 0f);

            weight *= fMouseSensivity * 0.01f;

            if (weight == 0)
            {
                // The wheel value is negated, so a positive scroll shortens Distance. The test is
                // true when the magnitude exceeds 0.9 (or the value is NaN), and only then is the
                // small 0.01 factor used. For example, a scroll of 0.1 gives -1.8, while a scroll
                // of 1.0 gives -0.18.
                weight = ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel);
                weight *= -1.0f;
                if (!(weight <= 0.9f) || weight < -0.9f)
                {
                    weight *= fMouseSensivity * 0.01f;
                }
                else
                {
                    weight *= fMouseSensivity;
                }

                Distance += weight;
            }
            else
            {
                Distance += weight;
            }

            // Distance stays within 2 to 10000 by default, whichever branch changed it.
            Distance = Mathf.Clamp(Distance, fMinDistance, fMaxDistance);

            if (move.MoveTYPE != cnAvatarStatus.MoveType.BroomStick && move.MoveTYPE != cnAvatarStatus.MoveType.EpZipline && move.MoveTYPE != cnAvatarStatus.MoveType.EpRope)
            {
                if (ConfigurableInput.GetAltKey(ConfigurableInput.Key.CAMERAUP) ||
                    ConfigurableInput.GetAltKey(ConfigurableInput.Key.CAMERADOWN) ||
                    ConfigurableInput.GetAltKey(ConfigurableInput.Key.CAMERALEFT) ||
                    ConfigurableInput.GetAltKey(ConfigurableInput.Key.CAMERARIGHT))
                {
                    // Each frame an alt camera key is held, distance and pitch move halfway to
                    // their defaults. For example, Distance 15 becomes 11, and pitch 30 becomes
                    // 37.5. altKey then makes the rotation snap instead of easing.
                    Distance = (DefaultDistance + Distance) / 2.0f;
                    RotationX = (DefautlRotX + RotationX) / 2.0f;
                    SetForceAngle();

                    altKey = true;
                }
            }
        }

        #region Transform_Set
        float Rot = RotationX;

        // 회전 쿼터니언을 적용해서 카메라가 추종하는 물체의 포지션을 구한다.
        // 이후에 회전 값을 조정해가면서 calclate position을 한다.
        Quaternion rotation = Quaternion.Euler(Rot, RotationY, 0);
        Quaternion transrot;
        if (altKey)
        {
            transrot = rotation;
        }
        else
        {
            // The Slerp factor is 0.5 + 0.1 * CameraSensitivity, so sensitivity 1 covers 60% of
            // the gap per frame. Slerp clamps t at 1, so sensitivity 5 or more snaps.
            transrot = Quaternion.Slerp(transform.rotation, rotation, 0.5f + ConfigurableInput.CameraSensitivity * 0.1f);
        }

        // Unless Targeting is held, the avatar's facing follows the camera yaw every frame.
        if (move && !ConfigurableInput.GetKey(ConfigurableInput.Key.Targeting))
        {
            //키보드로 방향전환을 하지 않는 이상..
            move.SetAngle(RotationY);
        }

        Vector3 position = Avatar.position + Vector3.up * fHeight;	// 기본 카메라 포지션 잡기.

        Vector3 fromPosition = position - transrot * Vector3.forward * Distance;	// 얼마나 떨어진 카메라 포지션인가.

        // 카메라 충돌체크
        int rayMask = 112641;

        RaycastHit hit;
        float tdist = Vector3.Distance(fromPosition, position);

        // Casts from the pivot toward the desired camera spot, no farther than the current
        // distance. On a hit, the camera is moved to the hit point so geometry cannot sit between
        // the camera and the avatar.
        if (Physics.Raycast(position, fromPosition - position, out hit, tdist, rayMask))
        {
            fromPosition = hit.point;
        }

        tdist = Vector3.Distance(position, fromPosition);

        Vector3 cameraShake = position - fromPosition;
        // When the ray misses, hit holds a zero normal, so the camera is pulled min(1, tdist -
        // 0.1) toward the pivot. For example, Distance 7 with no hit ends 6 units from the pivot.
        cameraShake = cameraShake.normalized * Mathf.Clamp(1 - Vector3.Dot(hit.normal, cameraShake.normalized), 0, tdist - 0.1f);
        this.transform.position = fromPosition + cameraShake;
        this.transform.LookAt(position);
        #endregion //Transform_Set
    }

    void Update()
    {
        // The training grounds force a 600 far plane. Elsewhere the value saved by
        // SetupRenderOptions is restored.
        if (UserContainer.IsInTrainingGrounds())
        {
            camera.farClipPlane = 600.0f;
        }
        else
        {
            camera.farClipPlane = farClipPlane;
        }
    }

    public float farClipPlane;

    /// <summary>
    /// The delegate, the sub-target and the avatar follow are mutually exclusive, in that order.
    /// The zone and sky work below needs Avatar to be set.
    /// </summary>
    void LateUpdate()
    {
        if (pCustomControll != null)
        {
            pCustomControll.Invoke();
            return;
        }

        //목표물을 바라보고 있는거라면 다른 처리를 하지 않는다.
        if (SubTarget)
        {
            SubTargetCamera();
        }
        else
        {
            if (Avatar == null)
            {
                //캐릭터를 선택하는 동안은 skybox를 끈다.
                if (camera.clearFlags == CameraClearFlags.Skybox)
                {
                    camera.clearFlags = CameraClearFlags.Color;
                    //캐릭터 선택이라면 SkyMask를 끈다.
                    BroadcastMessage("TurnOff");
                }

                return;
            }

            if (AssetLoader.IsReadyFor(AssetLoader.Mode.FreeZone))
            {
                // The materials load lazily, the first time the Skybox has none. Both must load,
                // otherwise the frame ends early and the load is retried on the next frame.
                if (((Skybox)GetComponent((typeof(Skybox)))).material == null)
                {
                    skyMaterial = (Material)AssetLoader.Load("UIAssets/UI_backgrounds/Skybox.mat", typeof(Material));
                    fusionSkyMaterial = (Material)AssetLoader.Load("UIAssets/UI_backgrounds/Skybox_FreeZone.mat", typeof(Material));
                    if (skyMaterial == null || fusionSkyMaterial == null)
                    {
                        Logger.LogError("Failed to set skybox to UIAssets/UI_backgrounds/Skybox.mat");
                        return;
                    }
                    ((Skybox)GetComponent((typeof(Skybox)))).material = fusionSkyMaterial;
                }

                Color Color1, Color2, Color3;
                float fFog;

                JalvelorLoader.GetPositionColor(transform.position, out Color1, out Color2, out Color3, out fFog);
                // Colours are blended toward white: 50% for the fog colour and 60/40 for the
                // others. For example, pure red becomes (1, 0.5, 0.5). Fog is on only for fFog >
                // 0, with density fFog / 100.
                Color1 = Color1 * 0.5f + Color.white * 0.5f;
                Color2 = Color2 * 0.6f + Color.white * 0.4f;
                Color3 = Color3 * 0.6f + Color.white * 0.4f;

                RenderSettings.fogColor = Color1;
                RenderSettings.fog = fFog > 0;
                RenderSettings.fogDensity = fFog * 0.01f;

                Color2.a = 0;

                ((Skybox) GetComponent((typeof(Skybox)))).material.SetColor("_Tint", Color1);

                ((GlowEffect)GetComponent(typeof(GlowEffect))).filterColor = Color3;
            }
            MeshRenderer targetComponent = (MeshRenderer)(GetComponentInChildren(typeof(MeshRenderer)));
            if (targetComponent != null && targetComponent.material)
            {
                // Only a child material whose name starts with "Default" is replaced, so later
                // frames leave the loaded material alone.
                if (targetComponent.material.name.IndexOf("Default") == 0)
                {
                    targetComponent.material = (Material)AssetLoader.Load("UIAssets/UI_backgrounds/fusionStar.mat", typeof(Material));
                }
            }

            // The avatar's x and z are mapped to the rectangle's x and y. The flag changes only on
            // a crossing, so SetPayZoneFlag is broadcast and the sky swapped once per entry or
            // exit. The flag starts false, so the first frame outside both rectangles sets it.
            if (bPayZoneFlag)
            {
                Vector2 pos = new Vector2();
                pos.x = Avatar.position.x;
                pos.y = Avatar.position.z;
                if (FutureZoneRect.Contains(pos) || TutorialZoneRect.Contains(pos))
                {
                    bPayZoneFlag = false;
                    BroadcastMessage("SetPayZoneFlag", false);
                    ((Skybox)GetComponent((typeof(Skybox)))).material = fusionSkyMaterial;
                }
            }
            else
            {
                Vector2 pos = new Vector2();
                pos.x = Avatar.position.x;
                pos.y = Avatar.position.z;
                if (FutureZoneRect.Contains(pos) == false && TutorialZoneRect.Contains(pos) == false)
                {
                    bPayZoneFlag = true;
                    BroadcastMessage("SetPayZoneFlag", true);
                    ((Skybox)GetComponent((typeof(Skybox)))).material = skyMaterial;
                }

            }
        }
    }

    private bool bPayZoneFlag = false;
    private float fLockAngle = 0.0f;
    private Material skyMaterial;
    private Material fusionSkyMaterial;

    Rect FutureZoneRect;
    Rect TutorialZoneRect;
}

/*
 * Draws a full-screen world map window with Unity's immediate-mode GUI, letting the user pan, step
 * through zoom levels or switch to a view around the player, with markers for the player, nearby
 * NPCs and a waypoint. Other systems drive it with cnEvent messages that ReceiveEvent dispatches.
 * InitMode must run before drawing, since it loads the textures and picks the zone and zoom step
 * from the player's position; Exit restores the cursor, asks MainFrame to change mode and releases
 * the textures. The view lives in two rects in map units (world x and z over 8192, y up):
 * SetZoomRect and the pan arrows set TargetWorldMapRect, and each repaint eases WorldMapRect
 * toward it and draws that. Update handles keys and the pan loop sound that OnGUI flags, while
 * GetMousePos turns the cursor into a fraction of the view, which is then scaled by the current
 * step's range.
 */
using UnityEngine;

public partial class WorldMapMode : MonoBehaviour
{
    /// <summary>
    /// Indexes arrayCallFunc: Awake stores one handler per value and ReceiveEvent calls the one
    /// named by the event's ElementFuncNumber; Max is only the array length, not a handler.
    /// </summary>
    public enum FuncType
    {
        InitMode = 0,
        SetWayPoint,
        ReceivePacket,
        Max,
    }
    /// <summary>
    /// Handlers take the whole event and read their arguments from its indexer.
    /// </summary>
    public delegate void ManagerFunc(cnEvent myevent);	//	FuncType 함수의 호출부
    /// <summary>
    /// Compared against iZoneIndex as an int. InitMode picks Future, DarkLand or Tutorial when the
    /// player stands in that zone's rect and Other otherwise; zoom controls appear only for Other,
    /// while the other zones draw from the two-texture FreeZone or DarkZone sets.
    /// </summary>
    public enum eZoneIndex
    {
        Future = 0,
        DarkLand,
        Tutorial,

        Other,
    }

    /// <summary>
    /// Entry 0 marks the player and entries 2, 3, 28 and 29 the waypoint; the rest are picked by an
    /// NPC table row's map-icon number, so the array must be long enough for every such number.
    /// </summary>
    public Texture[] mapIcons;

    /// <summary>
    /// Awake renames the game object to this.
    /// </summary>
    public static string OwnName = "WorldMapMode";

    /// <summary>
    /// Selects the view size through fZoomRangeX/Y and, in the Other zone, the PayZone texture.
    /// Zoom in walks Type1 to Type2 to Type3 and zoom out walks back; Type4 is reached through the
    /// MY VIEW button or, in Tutorial, through InitMode. Max is not a step.
    /// </summary>
    public enum eZoomMode
    {
        Type1 = 0,
        Type2,
        Type3,
        Type4,
        Max
    };

    /// <summary>
    /// Registers the event handlers, then sets the starting view. The Y ranges are scaled before
    /// SetZoomRect reads them; ZoomStep is still Type1 here, so the target view is centred on the
    /// middle of the map.
    /// </summary>
    private void Awake()
    {
        transform.name = OwnName;

        arrayCallFunc[(int)FuncType.InitMode] = InitMode;
        arrayCallFunc[(int)FuncType.SetWayPoint] = ReceiveWayPoint;
        arrayCallFunc[(int)FuncType.ReceivePacket] = ReceivePacket;

        // Four entries, one per zoom step; the X ranges stay as configured.
        for( int i = 0; i < 4; i++ )
        {
            fZoomRangeY[i] *= screenRatio;
        }

        Vector2 pt = new Vector2(0.5f, 0.5f);
        SetZoomRect( pt );

        // Copying the target means the first repaint starts at rest rather than easing in from an
        // empty rect.
        WorldMapRect = TargetWorldMapRect;
    }
	// Use this for initialization
	void Start()
    {
        // Asks MainWorld for the client NPC list; the reply is read from slot 0 once SendEvent
        // returns.
        cnEvent MyEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ClientNpcData);
        cnEvent.SendEvent(MyEvent);
        ClientNPCs =  (MiniMapNpc)MyEvent[0];
	}
    /// <summary>
    /// Runs the handler for the event's ElementFuncNumber, which must be 0 to 2 (below
    /// FuncType.Max) to index arrayCallFunc, then reports 1 to the sender, overwriting any value
    /// the handler set.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
        myevent.iReturn = 1;
    }

    public void ReceivePacket(cnEvent myevent)
    {
    }

    /// <summary>
    /// Event slot 0 holds whether to show the waypoint; slot 1, a world position, is read only when
    /// that is true, so hiding it keeps the last point.
    /// </summary>
    void ReceiveWayPoint(cnEvent myevent)
    {
        bViewWayPoint = (bool)myevent[0];
        if (bViewWayPoint == true)
        {
            WayPointpt = (Vector3)myevent[1];
        }
    }

   
    /// <summary>
    /// Only the Other zone zooms. retPos is a fraction of the current view (from GetMousePos, or
    /// 0.5, 0.5 from the zoom buttons), and each case turns it into map units with the old step's
    /// range before SetZoomRect centres the next step's view there. Type3 and Type4 do nothing, so
    /// Type3 is the deepest step this reaches.
    /// </summary>
    void FuncZoomIn( Vector3 retPos )
    {
        if (iZoneIndex != (int)eZoneIndex.Other)
            return;

        switch (ZoomStep)
        {
            case eZoomMode.Type1:
                {
                    ZoomStep = eZoomMode.Type2;

                    // Example: with Type1 forced to range 1 and origin 0 in the Other zone, a
                    // click a quarter across the view maps to 0.25 of the map, and SetZoomRect
                    // centres the Type2 view there, clamped at the map edge.
                    retPos.x = retPos.x * fZoomRangeX[0] + TargetWorldMapRect.x;
                    retPos.y = retPos.y * fZoomRangeY[0] + TargetWorldMapRect.y;

                    SetZoomRect(retPos);
                }
                break;
            case eZoomMode.Type2:
                {
                    ZoomStep = eZoomMode.Type3;

                    retPos.x = retPos.x * fZoomRangeX[1] + TargetWorldMapRect.x;
                    retPos.y = retPos.y * fZoomRangeY[1] + TargetWorldMapRect.y;

                    SetZoomRect(retPos);
                }
                break;
            case eZoomMode.Type3:
                {
                }
                break;
            case eZoomMode.Type4:
                {
                }
                break;
        }
    }
    void FuncZoomOut( Vector3 retPos )
    {
        if (iZoneIndex != (int)eZoneIndex.Other)
            return;

        switch (ZoomStep)
        {
            case eZoomMode.Type1:
                {
                }
                break;
            case eZoomMode.Type2:
                {
                    ZoomStep = eZoomMode.Type1;

                    // Each case scales by the range of the step being left (index 1 for Type2, 2
                    // for Type3), because retPos is a fraction of that view; ZoomStep is already
                    // lowered, so SetZoomRect sizes the new view by the new step.
                    retPos.x = retPos.x * fZoomRangeX[1] + TargetWorldMapRect.x;
                    retPos.y = retPos.y * fZoomRangeY[1] + TargetWorldMapRect.y;

                    SetZoomRect(retPos);
                }
                break;
            case eZoomMode.Type3:
                {
                    ZoomStep = eZoomMode.Type2;

                    retPos.x = retPos.x * fZoomRangeX[2] + TargetWorldMapRect.x;
                    retPos.y = retPos.y * fZoomRangeY[2] + TargetWorldMapRect.y;

                    SetZoomRect(retPos);
                }
                break;
            case eZoomMode.Type4:
                {
                }
                break;
        }
    }
    /// <summary>
    /// Returns the map-unit centre of the target view: half the current step's range past its
    /// origin. Example: origin x 0.3 with range 0.2 gives 0.4. The zoom-step buttons call it before
    /// changing ZoomStep, so the new view stays centred on the same spot.
    /// </summary>
    Vector3 GetCenterPos()
    {
        Vector3 retPos = new Vector3(0.5f, 0.5f, 0);

        if (ZoomStep == eZoomMode.Type4)
        {
            retPos.x = retPos.x * fZoomRangeX[3] + TargetWorldMapRect.x;
            retPos.y = retPos.y * fZoomRangeY[3] + TargetWorldMapRect.y;
        }
        else if (ZoomStep == eZoomMode.Type3)
        {
            retPos.x = retPos.x * fZoomRangeX[2] + TargetWorldMapRect.x;
            retPos.y = retPos.y * fZoomRangeY[2] + TargetWorldMapRect.y;
        }
        else if (ZoomStep == eZoomMode.Type2)
        {
            retPos.x = retPos.x * fZoomRangeX[1] + TargetWorldMapRect.x;
            retPos.y = retPos.y * fZoomRangeY[1] + TargetWorldMapRect.y;
        }
        else
        {
            retPos.x = retPos.x * fZoomRangeX[0] + TargetWorldMapRect.x;
            retPos.y = retPos.y * fZoomRangeY[0] + TargetWorldMapRect.y;
        }

        return retPos;
    }
    /// <summary>
    /// Centres the target view on pos (map-normalized, 0..1) with the current step's range, kept
    /// inside the map and, for Future and DarkLand, inside that zone, as the pan buttons keep it.
    /// </summary>
    void SetZoomRect(Vector3 pos)
    {
        float w = fZoomRangeX[(int)ZoomStep];
        float h = fZoomRangeY[(int)ZoomStep];
        // Outside Future and DarkLand the bounds are the whole map, 8192 world units a side;
        // dividing zone edges by 8192 puts them in the same 0..1 units as pos.
        Rect zone = new Rect(0, 0, 8192, 8192);
        if (iZoneIndex == (int)eZoneIndex.Future)
            zone = FutureZoneRect;
        else if (iZoneIndex == (int)eZoneIndex.DarkLand)
            zone = DarkZoneRect;

        // Example with w 0.25 in the Other zone: pos.x 0.9 gives min(0.775, 0.75, 0.75) = 0.75,
        // then max(0.75, 0, 0) = 0.75, so the view ends flush with the right edge. The lower
        // bounds are applied last, so if a zone is narrower than the view, its left edge wins over
        // its right.
        float x = Mathf.Max(Mathf.Min(pos.x - w / 2, zone.xMax / 8192 - w, 1 - w), zone.x / 8192, 0);
        float y = Mathf.Max(Mathf.Min(pos.y - h / 2, zone.yMax / 8192 - h, 1 - h), zone.y / 8192, 0);
        TargetWorldMapRect = new Rect(x, y, w, h);
    }
    // Update is called once per frame
    void Update()
    {
        // Cached so that GetMousePos and DoWindow read the same screen position, which has its
        // origin at the bottom left.
        MousePosition = Input.mousePosition;
        // OnGUI sets bPlaySnd while a pan arrow is held. The first such frame creates a looping
        // sound object in front of the camera, and the flag is cleared here, so a later frame with
        // no held arrow falls to the branch below and destroys the object, stopping the loop.
        if (bPlaySnd)
        {
            if (pSndObject == null)
            {
                pSndObject = new GameObject("MapMode Loop Snd");
                pSndObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward;

                SoundUtil.PlaySoundAtPoint(pSndObject.transform, "UI Sound/Character_Rotate_Left.wav",
                                            Camera.main.transform.position + Camera.main.transform.forward, "SFXSound",
                                            true, cnOption.soundOption.GetSFXVolume());
            }
            bPlaySnd = false;
        }
        else if (pSndObject)
        {
            GameObject.Destroy(pSndObject);
        }
        // While a system popup is up, keys are ignored.
        if (cnSystemMessageManager.IsSysPopUp())
            return;

        // Keys 5 and 6 zoom in and out about the mouse point, but only when GetMousePos finds the
        // cursor inside ClickRect; FuncZoomIn and FuncZoomOut still return early outside the Other
        // zone.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Alpha5))
        {
            Vector3 retPos = new Vector3();
            if (GetMousePos(ref retPos))
            {
                SoundUtil.ButtonSound();
                FuncZoomIn(retPos);
            }
        }
        else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Alpha6))
        {
            Vector3 retPos = new Vector3();

            if (GetMousePos(ref retPos))
            {
                SoundUtil.ButtonSound();
                FuncZoomOut(retPos);
            }
        }
        // CANCEL closes only when MainFrame replies 1, while Q closes at once; the inner test
        // tells which key fired.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Q))
        {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
            {
                cnEvent MyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
                cnEvent.SendEvent(MyEvent);
                int iHonjiStateMode = MyEvent.iReturn;

                if (iHonjiStateMode == 1)
                {
                    Exit();
                }
            }
            else
            {
                Exit();
            }
        }
               
    }

    /// <summary>
    /// Turns the cached mouse position into a fraction of the drawn map picture and returns false,
    /// leaving retPos untouched, when the cursor is outside ClickRect. A cursor inside ClickRect
    /// but beyond the picture yields values below 0 or above 1, and SetZoomRect clamps the view
    /// that results.
    /// </summary>
    bool GetMousePos( ref Vector3 retPos )
    {
        Vector3 pos = MousePosition;
        Vector3 newpos = pos;
        // Unity's mouse y grows upward from the bottom, while GUI rects grow downward from the
        // top; this flipped copy is used only for the ClickRect test.
        newpos.y = Screen.height - pos.y;

        Rect newrect = ClickRect;
        // ClickRect is relative to the window, which OnGUI centres on screen, so it is moved by
        // the same centring offset.
        newrect.x += (Screen.width - WindowRect.width) / 2;
        newrect.y += (Screen.height - WindowRect.height) / 2;

        Rect picrt = map_picRect;
        // In Type1 the map texture PayZone[0] is fitted to map_picRect with its aspect kept, with
        // the same arithmetic DoWindow uses to draw it, so both blocks must stay in step. Example:
        // picture 600x400 and texture 1024x512 give 1.707 > 1.28, so pp = 400 - 300 = 100; the top
        // moves down 33.3 and the height shrinks by 66.7, trimming a third of the excess from top
        // and bottom each.
        if( ZoomStep == eZoomMode.Type1 )
        {
            if( ( PayZone[0].width / map_picRect.width ) > ( PayZone[0].height / map_picRect.height ) )
            {
                float pp = map_picRect.height - ( PayZone[0].height * map_picRect.width / PayZone[0].width );
                float p1 = pp / 3;
                float p2 = pp - p1;

                picrt.y += p1;
                picrt.height -= p2;
            }
            else
            {
                float pp = map_picRect.width - ( PayZone[0].width * map_picRect.height / PayZone[0].height );
                float p1 = pp / 3;
                float p2 = pp - p1;

                picrt.x += p1;
                picrt.width -= p2;
            }
        }

        if (newrect.Contains(newpos))
        {
            // Unlike the ClickRect test, this uses the unflipped y, so retPos.y increases upward
            // as map units do.
            retPos.x = pos.x - (Screen.width - WindowRect.width) / 2;
            retPos.y = pos.y - (Screen.height - WindowRect.height) / 2;
            retPos.x = retPos.x - picrt.x;
            retPos.y = retPos.y - picrt.y;
            retPos.x = retPos.x / picrt.width;
            retPos.y = retPos.y / picrt.height;

            return true;
        }
        return false;
    }

    void OnGUI()
    {
        // The background is laid out as 1920x1440 centred on the screen and scaled to fit.
        Rect srect = new Rect(((Screen.width-1920)/2), ((Screen.height-1440)/2), 1920, 1440 );
        GUI.DrawTexture(srect, BackPannel, ScaleMode.ScaleToFit);

        // bInsFlag, set by InitMode for an instance map with no view, shows only the placeholder
        // texture inside the frame and skips DoWindow, so no map, markers or buttons are drawn.
        if( bInsFlag )
        {
			srect = WindowRect;
			srect.x = (Screen.width - WindowRect.width) / 2;
			srect.y = (Screen.height - WindowRect.height) / 2;

            GUI.BeginGroup( srect );
            GUI.DrawTexture( FrameRect, NoiseTex, ScaleMode.ScaleToFit );
            GUI.EndGroup();
            return;
        }

        // While a system popup is up, every control below is drawn disabled.
        if (cnSystemMessageManager.IsSysPopUp())
            GUI.enabled = false;
        else
            GUI.enabled = true;

        GUI.skin = pMenuSkin;
        GUI.depth = 9;

        Rect rt = WindowRect;
        rt.x = (Screen.width - WindowRect.width) / 2;
        rt.y = (Screen.height - WindowRect.height) / 2;

        DoWindow( rt );
    }

    /// <summary>
    /// pt is in world units (x and z). Rects are checked in the order Future, DarkLand, Tutorial,
    /// so a point in an overlap gets the first match; anything else is Other. DoWindow uses this to
    /// show a waypoint only in the current zone.
    /// </summary>
    eZoneIndex GetZoneIndex(Vector2 pt)
    {
        if( FutureZoneRect.Contains( pt ) == true )
        {
            return eZoneIndex.Future;
        }
        else if (DarkZoneRect.Contains(pt) == true)
        {
            return eZoneIndex.DarkLand;
        }
        else if (TutorialRect.Contains(pt) == true)
        {
            return eZoneIndex.Tutorial;
        }
        return eZoneIndex.Other;
    }
    /// <summary>
    /// Prepares a new opening: loads textures, saves and frees the cursor lock, then chooses the
    /// zone and zoom step from the player's x and z. Textures load only when null, so repeat calls
    /// reuse them and a call after FreeAssets loads them again. Must run before OnGUI draws, since
    /// DoWindow indexes PayZone, FreeZone and DarkZone.
    /// </summary>
    void InitMode(cnEvent fromevent)
    {
        if( BackPannel == null )
	    {
            BackPannel = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
	    }
	    
        if( FrameTex == null )
        {
            FrameTex = AssetLoader.Load("UIAssets/UI_map/Mapframe.png", typeof(Texture)) as Texture;
        }
        for( int i = 0; i < 4; i++ )
        {
            if (PayZone[i] == null)
            {
                // File suffixes are 1-based, so PayZone[i] loads file i + 1 and the four entries
                // line up with Type1 to Type4.
                PayZone[i] = AssetLoader.Load("UIAssets/UI_map/payzone_00" + (i + 1).ToString() + ".psd", typeof(Texture)) as Texture;
            }
        }

        for( int i = 0; i < 2; i++ )
        {
            if (FreeZone[i] == null)
            {
                FreeZone[i] = AssetLoader.Load("UIAssets/UI_map/freezone_00" + (i + 1).ToString() + ".psd", typeof(Texture)) as Texture;
            }
            if (DarkZone[i] == null)
            {
                DarkZone[i] = AssetLoader.Load("UIAssets/UI_map/darkland_00" + (i + 1).ToString() + ".psd", typeof(Texture)) as Texture;
            }
        }

        localmap_name = WorldDataContainer.GetJalvelorName();
        // The lock state is saved so that Exit can restore it; the cursor is freed for clicking
        // and hovering on the map.
        bCursor = Screen.lockCursor;
        Screen.lockCursor = false;

        // Reported to the sender before the zone checks; ReceiveEvent sets it again afterwards.
        fromevent.iReturn = 1;

        myuser = UserContainer.GetPlayer();

        // With no player, the zone stays Other, ZoomStep keeps its old value and bInsFlag is not
        // reset.
        iZoneIndex = (int)eZoneIndex.Other;

        if (myuser != null)
        {
            cnOwnAvatarStatus myStatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

            bInsFlag = false;

            // An instance map whose iEp_ID is zero or less gets system message 174, with Exit as
            // its callback name, and the placeholder view instead of the map.
            if (myStatus.bInsMap && myStatus.iEp_ID <= 0)
            {
									cnSystemMessageManager.SendSystemMessageBox(gameObject, 174, "Exit", "",(string[]) null);

                if( NoiseTex == null )
                {
                    NoiseTex = AssetLoader.Load("UIAssets/UI_map/no_map.psd", typeof(Texture)) as Texture;
                }
                bInsFlag = true;
                
            }

            Vector2 pt = new Vector2();
            pt.x = myuser.position.x;
            pt.y = myuser.position.z;

            // Future and DarkLand open at Type3 and Tutorial at Type4, the steps that FreeZone and
            // DarkZone hold textures for (index ZoomStep - 2); the view is centred on the player,
            // with world units divided by 8192.
            if (FutureZoneRect.Contains(pt))
            {
                iZoneIndex = (int)eZoneIndex.Future;

                ZoomStep = eZoomMode.Type3;
                Vector3 posSet = Vector3.zero;

                posSet.x = myuser.position.x / 8192;
                posSet.y = myuser.position.z / 8192;

                SetZoomRect(posSet);
                Logger.Log("Future mode");
            }
            else if (DarkZoneRect.Contains(pt))
            {
                iZoneIndex = (int)eZoneIndex.DarkLand;

                ZoomStep = eZoomMode.Type3;
				Vector3 posSet = Vector3.zero;
                posSet.x = myuser.position.x / 8192;
                posSet.y = myuser.position.z / 8192;

                SetZoomRect(posSet);
                Logger.Log("Darkzone mode");
            }
                        else if (TutorialRect.Contains(pt))
            {
                iZoneIndex = (int)eZoneIndex.Tutorial;
                
                ZoomStep = eZoomMode.Type4;
                Vector3 posSet = Vector3.zero;
                posSet.x = myuser.position.x / 8192;
                posSet.y = myuser.position.z / 8192;

                SetZoomRect(posSet);
                Logger.Log("Tut mode");
            }
            else
            {
                // In the open world the widest step shows the whole map: range 1 replaces the
                // value Awake scaled, and SetZoomRect then clamps the view to origin 0 whatever
                // the player's position.
                ZoomStep = eZoomMode.Type1;
                fZoomRangeY[0] = 1;
                fZoomRangeX[0] = 1;
                Vector3 posSet = Vector3.zero;
                posSet.x = myuser.position.x / 8192;
                posSet.y = myuser.position.z / 8192;

                SetZoomRect(posSet);
            }
        }
    }

    /// <summary>
    /// Drops the references to the textures InitMode loaded, so the next InitMode loads them again,
    /// then calls JalvelorLoader.GabageCollect.
    /// </summary>
    public void FreeAssets()
    {
        if( BackPannel != null )
        {
            BackPannel = null;
        }
        if( FrameTex != null )
        {
            FrameTex = null;
        }
        for (int i = 0; i < 4; i++)
        {
            if (PayZone[i] != null)
            {
                PayZone[i] = null;
            }
        }
        for (int i = 0; i < 2; i++)
        {
            if (FreeZone[i] != null)
            {
                FreeZone[i] = null;
            }
            if (DarkZone[i] != null)
            {
                DarkZone[i] = null;
            }
        }
        

		JalvelorLoader.GabageCollect();
        Logger.Log("WorldMapMode Gabage Collect");


    }

    /// <summary>
    /// Closes the map: stops the pan sound, restores the cursor lock saved by InitMode, sends
    /// CHANGE_GAMEMODE to MainFrame and only then releases the textures.
    /// </summary>
    void Exit()
    {
        if (pSndObject)
        {
            GameObject.Destroy(pSndObject);
        }
        Screen.lockCursor = bCursor;
        cnEvent MyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);

        cnEvent.SendEvent(MyEvent);


        FreeAssets();
        
    }

    /// <summary>
    /// Draws inside a GUI group at wRect, so every rect used here is window-relative. Map and
    /// marker drawing run only on Repaint events, while the buttons and labels after that block run
    /// on every GUI event so that clicks register. NameNpc is refilled during repaint and drawn
    /// after the group ends, at the mouse in screen space.
    /// </summary>
    void DoWindow( Rect wRect )
    {
        GUI.BeginGroup(wRect);
        {
            Rect rt = wRect;
            rt.x = 0;
            rt.y = 0;

            GUI.Box(rt, "");

            if (GUI.Button(close_butRect, "", GUI.skin.GetStyle("CloseButton")))
            {
                SoundUtil.ButtonSound();

                Exit();
            }
                        if (GUI.Button(help_butRect, "", GUI.skin.GetStyle("Help")))
            {
                SoundUtil.ButtonSound();
                cnEvent MyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
                cnEvent.SendEvent(MyEvent, new object[] { 15 });
            }


            if (Event.current.type == EventType.Repaint)
            {
                // Mouse in window space with y flipped to GUI orientation, used for NPC hover
                // tests.
                Vector3 MousePoss = MousePosition;
                MousePoss.y = Screen.height - MousePoss.y;
                MousePoss.x = MousePoss.x - (Screen.width - WindowRect.width) / 2;
                MousePoss.y = MousePoss.y - (Screen.height - WindowRect.height) / 2;

                // WorldMapRect moves 20% of the remaining gap toward the target per repaint: from
                // x 0 toward 0.5 it goes 0.1, 0.18, 0.244 and so on, so pans and zooms animate.
                // The rate is per repaint, not per second.
                WorldMapRect.x = TargetWorldMapRect.x * 0.2f + WorldMapRect.x * 0.8f;
                WorldMapRect.y = TargetWorldMapRect.y * 0.2f + WorldMapRect.y * 0.8f;
                WorldMapRect.width = TargetWorldMapRect.width * 0.2f + WorldMapRect.width * 0.8f;
                WorldMapRect.height = TargetWorldMapRect.height * 0.2f + WorldMapRect.height * 0.8f;

                Rect picrt = map_picRect;
                // FreeZone and DarkZone hold two textures, for Type3 and Type4, hence ZoomStep -
                // 2. InitMode and the view buttons keep these zones at those steps, and the zoom
                // calls return early outside Other.
                if (iZoneIndex == (int)eZoneIndex.Future || iZoneIndex == (int)eZoneIndex.Tutorial)
                {
                    Graphics.DrawTexture(picrt, FreeZone[(int)ZoomStep - 2],
                                            WorldMapRect, 0, 0, 0, 0, Color.gray);
                }
                else if (iZoneIndex == (int)eZoneIndex.DarkLand)
                {
                    Graphics.DrawTexture(picrt, DarkZone[(int)ZoomStep - 2],
                                            WorldMapRect, 0, 0, 0, 0, Color.gray);
                }
                else
                {
                    // Type1 fills the picture with black, then shrinks picrt to the letterboxed
                    // area with the same arithmetic as GetMousePos; range 1 is forced again on
                    // each repaint so the full map stays shown.
                    if (ZoomStep == eZoomMode.Type1)
                    {
                        Graphics.DrawTexture(picrt, BlackTex);
                        fZoomRangeY[0] = 1;
                        fZoomRangeX[0] = 1;
                        

                        if ((PayZone[0].width / map_picRect.width) > (PayZone[0].height / map_picRect.height))
                        {
                            float pp = map_picRect.height - (PayZone[0].height * map_picRect.width / PayZone[0].width);
                            float p1 = pp / 3f;
                            float p2 = pp - p1;

                            picrt.y += p1;
                            picrt.height -= p2;
                        }
                        else
                        {
                            float pp = map_picRect.width - (PayZone[0].width * map_picRect.height / PayZone[0].height);
                            float p1 = pp / 3;
                            float p2 = pp - p1;

                            picrt.x += p1;
                            picrt.width -= p2;
                        }
                    }

                    // The source rect is in 0..1 texture units, so only the eased view of the
                    // step's texture is shown.
                    Graphics.DrawTexture(picrt, PayZone[(int)ZoomStep],
                                            WorldMapRect, 0, 0, 0, 0, Color.gray);

                }

                // The local view shows NPC icons; the other steps show the place name under the
                // mouse instead.
                if (ZoomStep == eZoomMode.Type4)
                {
                    NameNpc = "";
                    
                    Rect mapRect = new Rect();
                    if (myuser)
                    {
                        // mapRect is a screenSize box centred on the player in map units, and NPCs
                        // must lie inside both it and the target view to get an icon. With no
                        // player it stays empty, so no NPC is drawn.
                        mapRect.x = myuser.position.x / 8192 - screenSize.x * 0.5f / 8192; ;
                        mapRect.y = myuser.position.z / 8192 - screenSize.y * 0.5f / 8192; ;
                        mapRect.width = screenSize.x / 8192;
                        mapRect.height = screenSize.y / 8192;
                    }
                    
                    if (ClientNPCs != null)
                    {
                        // NPC icons are skipped while cntutorialscript.bTutorial is true.
                        if (cntutorialscript.bTutorial == false)
                        {
                            MiniMapNpcElement[] pNPCS = ClientNPCs.m_pElements;
                            int iClientNpcCount = pNPCS.Length;

                            for (int i = 0; i < iClientNpcCount; ++i)
                            {
                                MiniMapNpcElement plyr = pNPCS[i];
                                Vector2 NPCpos = new Vector2();
                                NPCpos.x = plyr.kPos.x / 8192;
                                NPCpos.y = plyr.kPos.z / 8192;

                                if (TargetWorldMapRect.Contains(NPCpos))
                                {
                                    if (mapRect.Contains(NPCpos))
                                    {
                                        Rect rRect = picrt;
                                        rRect.width = 16;
                                        rRect.height = 16;

                                        NPCpos.x = NPCpos.x - WorldMapRect.x;
                                        NPCpos.y = NPCpos.y - WorldMapRect.y;

                                        // Map fraction to pixels: the offset into the eased view
                                        // over its width, times the picture width, minus half the
                                        // 16-pixel icon; y is mirrored because map y grows upward
                                        // and GUI y downward. Example: view x 0.4 with width 0.1,
                                        // NPC at 0.45 and picture 600 wide give 300 - 8 = 292
                                        // pixels in. The waypoint and player markers use the same
                                        // formula.
                                        rRect.x += NPCpos.x / WorldMapRect.width * picrt.width - rRect.width / 2;
                                        rRect.y += picrt.height - NPCpos.y / WorldMapRect.height * picrt.height - rRect.height / 2;


                                        // NPCs with no row in the table or with a map icon of 0 or
                                        // less are not drawn.
                                        NpcTableElement Npcinfo = (NpcTableElement)TableContainer.GetTableData(10, 0, plyr.m_iType);

                                        if (Npcinfo == null)
                                            continue;
                                        if (Npcinfo.m_iMapIcon <= 0)
                                            continue;

                                        Graphics.DrawTexture(rRect, mapIcons[Npcinfo.m_iMapIcon]);

                                        // When icons overlap under the mouse, the last one in the
                                        // list sets the name.
                                        if (rRect.Contains(MousePoss))
                                        {
                                            StringTableElement strTable = (StringTableElement)TableContainer.GetTableData(10, 1, Npcinfo.m_iNpcName);
                                            NameNpc = strTable.m_strName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                }
                else
                {
                    // Outside Type4 the name under the cursor comes from MainWorld: the cursor
                    // fraction is scaled by the target view and turned back into world units.
                    NameNpc = "";
                    Vector3 vMouse = new Vector3();
                    if (GetMousePos(ref vMouse) && myuser)
                    {
                        // Example: target view x 0.25 with width 0.5 and the cursor at mid picture
                        // give 0.25 + 0.25 = 0.5 of the map, world x 4096.
                        vMouse.x = vMouse.x * TargetWorldMapRect.width;
                        vMouse.y = vMouse.y * TargetWorldMapRect.height;
                        vMouse.x = vMouse.x + TargetWorldMapRect.x;
                        vMouse.y = vMouse.y + TargetWorldMapRect.y;

                        Vector2 vPos = new Vector2(vMouse.x * 8192, vMouse.y * 8192);

                        cnEvent MyEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetPtJalvelorName);
                        MyEvent[0] = vPos;
                        cnEvent.SendEvent(MyEvent);

                        // The reply replaces slot 0 with the name to show; slot 1 holds the map
                        // name.
                        NameNpc = (string)MyEvent[0];
                        string strMapName = (string)MyEvent[1];
						// In the open world, points whose map name contains the localised
						// Training, The Future or The Darklands show "unknown" instead of their
						// name.
						if( iZoneIndex == (int)eZoneIndex.Other )
						{
							if( strMapName.Contains(WorldDataContainer.GetLocalZoneName("Training")) || 
								strMapName.Contains(WorldDataContainer.GetLocalZoneName("The Future")) || 
								strMapName.Contains(WorldDataContainer.GetLocalZoneName("The Darklands"))
							)
							{
								NameNpc = "unknown";
							}
						}
                        strMapName = strMapName.ToUpper();
					}
                }

                // The waypoint is drawn only when GetZoneIndex places it in the current zone.
                // Inside the eased view it gets an icon chosen by height; outside, it is pinned to
                // the view edge and drawn as an arrow turned toward it.
                if (bViewWayPoint)
                {
                    Vector3 waypt = Vector3.zero;
                    waypt.x = WayPointpt.x / 8192;
                    waypt.y = WayPointpt.z / 8192;
                    Vector2 wayzone = new Vector2(WayPointpt.x, WayPointpt.z);
                    if ((int)GetZoneIndex(wayzone) == iZoneIndex)
                    {
                        bool bOut = false;

                        // These four clamps pull the point onto the border of the drawn rect; bOut
                        // records that it was outside.
                        if (waypt.x < WorldMapRect.xMin)
                        {
                            waypt.x = WorldMapRect.xMin;
                            bOut = true;
                        }

                        if (waypt.y < WorldMapRect.yMin)
                        {
                            waypt.y = WorldMapRect.yMin;
                            bOut = true;
                        }

                        if (waypt.x > WorldMapRect.xMax)
                        {
                            waypt.x = WorldMapRect.xMax;
                            bOut = true;
                        }

                        if (waypt.y > WorldMapRect.yMax)
                        {
                            waypt.y = WorldMapRect.yMax;
                            bOut = true;
                        }


                        Rect WayRect = picrt;
                        WayRect.width = 16;
                        WayRect.height = 16;

                        waypt.x = waypt.x - WorldMapRect.x;
                        waypt.y = waypt.y - WorldMapRect.y;

                        WayRect.x += waypt.x / WorldMapRect.width * picrt.width - WayRect.width / 2;
                        WayRect.y += picrt.height - waypt.y / WorldMapRect.height * picrt.height - WayRect.height / 2;

                        if (bOut == true)
                        {
                            // fx and fdy are the icon's offset from the picture centre as
                            // fractions of its size; Atan2 in degrees plus 90 gives the arrow's
                            // turn, so an icon straight right of centre gets 0 + 90 = 90.
                            float fx = (WayRect.x + WayRect.width / 2 - (picrt.x + picrt.width / 2)) / picrt.width;
                            float fdy = (WayRect.y + WayRect.height / 2 - (picrt.y + picrt.height / 2)) / picrt.height;
                            float fdegree = Mathf.Atan2(fdy, fx) * 180 / 3.14f + 90;

                            float fdg = fdegree;
                            GUIUtility.RotateAroundPivot(fdg, new Vector2(WayRect.x + 8, WayRect.y + 8));
                            Graphics.DrawTexture(WayRect, mapIcons[3]);

                            // RotateAroundPivot changes GUI.matrix for everything drawn after it,
                            // so the same angle is undone right after the arrow.
                            fdg = -fdegree;
                            GUIUtility.RotateAroundPivot(fdg, new Vector2(WayRect.x + 8, WayRect.y + 8));
                        }
                        else
                        {
                            // More than 5 world units above or below the player picks a different
                            // icon; within that band the plain waypoint icon is used.
                            if (WayPointpt.y > myuser.transform.position.y + 5)
                            {
                                Graphics.DrawTexture(WayRect, mapIcons[28]);
                            }
                            else if (WayPointpt.y < myuser.transform.position.y - 5)
                            {
                                Graphics.DrawTexture(WayRect, mapIcons[29]);
                            }
                            else
                            {
                                Graphics.DrawTexture(WayRect, mapIcons[2]);
                            }
                        }
                    }
                }
                // The player icon appears only when the player lies in the target view; it is
                // turned by the avatar's yaw around its centre and turned back afterwards.
                if (myuser != null)
                {
                    Vector3 posSet = Vector3.zero;
                    posSet.x = myuser.position.x / 8192;
                    posSet.y = myuser.position.z / 8192;

                    if (TargetWorldMapRect.Contains(posSet))
                    {
                        Rect userRect = picrt;

                        userRect.width = 16;
                        userRect.height = 16;

                        posSet.x = posSet.x - WorldMapRect.x;
                        posSet.y = posSet.y - WorldMapRect.y;

                        userRect.x += posSet.x / WorldMapRect.width * picrt.width - userRect.width / 2;
                        userRect.y += picrt.height - posSet.y / WorldMapRect.height * picrt.height - userRect.height / 2;

                        Vector3 degree = myuser.rotation.eulerAngles;

                        float fdg = degree.y;

                        GUIUtility.RotateAroundPivot(fdg, new Vector2(userRect.x + 8, userRect.y + 8));

                        Graphics.DrawTexture(userRect, mapIcons[0]);

                        fdg = -degree.y;
                        GUIUtility.RotateAroundPivot(fdg, new Vector2(userRect.x + 8, userRect.y + 8));

                    }
                }
                // LineMap covers the whole picture; two bands then sweep down it.
                Graphics.DrawTexture(picrt, LineMap);

                Rect shadow_rt = picrt;
                shadow_rt.width = picrt.width;
                shadow_rt.height = LineEffect[0].height;

                // The first band moves 0.15 of the picture height per second, starts fully above
                // the top (fy equal to minus the band height) and restarts once past the bottom.
                // Example: picture 400 and band 40 restart at fDeltaTime 1.1, about every 7.3
                // seconds.
                fDeltaTime += Time.deltaTime * 0.15f;
                if (fDeltaTime > 1f + (shadow_rt.height / picrt.height))
                {
                    fDeltaTime = 0f;
                }
                float fy = fDeltaTime * picrt.height - shadow_rt.height;

                Rect texrt = new Rect(0, 0, 1f, 1f);

                // A band partly above the top is cropped: at fDeltaTime 0.05, fy = 20 - 40 = -20,
                // so the drawn height becomes 20, texrt starts at 0.5 and covers half the texture,
                // and fy becomes 0.
                if (fy < 0f)
                {
                    texrt.y -= (fy / shadow_rt.height);
                    texrt.height += (fy / shadow_rt.height);
                    shadow_rt.height += fy;
                    fy = 0f;
                }

                // A band partly past the bottom is cut to the remaining height; with fy 380 of 400
                // and band 40, it keeps 20 pixels and half the texture.
                if (fy > picrt.height - shadow_rt.height)
                {
                    float newheight = picrt.height - fy;
                    texrt.height = newheight / shadow_rt.height;
                    shadow_rt.height = newheight;
                }

                shadow_rt.y += fy;

                Graphics.DrawTexture(shadow_rt, LineEffect[0], texrt, 0, 0, 0, 0);


                shadow_rt = picrt;
                shadow_rt.width = picrt.width;
                shadow_rt.height = LineEffect[1].height;

                // The second band moves half the picture height per second, restarts after 2
                // seconds, and is held at the bottom rather than cropped.
                fDeltaTime2 += Time.deltaTime * 0.5f;
                if (fDeltaTime2 > 1f)
                {
                    fDeltaTime2 = 0f;
                }

                fy = Mathf.Min(picrt.height - shadow_rt.height, fDeltaTime2 * picrt.height);

                shadow_rt.y += fy;

                Graphics.DrawTexture(shadow_rt, LineEffect[1]);
            }
        }

        // The frame is drawn over the map; GUI.DrawTexture paints only during repaint.
        GUI.DrawTexture(FrameRect, FrameTex);

        
        // A held arrow pans the target by an eighth of the view size per second (range / 8192 *
        // 1024): with range 0.25 that is 0.03125 of the map per second. It also flags the loop
        // sound for Update.
        if (GUI.RepeatButton( dnButton, "", GUI.skin.GetStyle("dn_arrow") ))
        {
            bPlaySnd = true;
            // Down lowers y, since map y grows upward.
            TargetWorldMapRect.y -= (fZoomRangeY[(int)ZoomStep] / 8192 * 1024 * Time.deltaTime );

            // Each pan is clamped to the map first and then, for Future and DarkLand, to the
            // zone's edge in map units.
            if (TargetWorldMapRect.y <= 0)
            {
                TargetWorldMapRect.y = 0;
            }

            if (iZoneIndex == (int)eZoneIndex.Future)
            {
                if (TargetWorldMapRect.y < FutureZoneRect.y / 8192)
                {
                    TargetWorldMapRect.y = FutureZoneRect.y / 8192;
                }
            }
            else if (iZoneIndex == (int)eZoneIndex.DarkLand)
            {
                if (TargetWorldMapRect.y < DarkZoneRect.y / 8192)
                {
                    TargetWorldMapRect.y = DarkZoneRect.y / 8192;
                }
            }
        }
        if (GUI.RepeatButton( upButton, "", GUI.skin.GetStyle("up_arrow") ))
        {
            bPlaySnd = true;
            TargetWorldMapRect.y += (fZoomRangeY[(int)ZoomStep] / 8192 * 1024 * Time.deltaTime );

            if (TargetWorldMapRect.y + TargetWorldMapRect.height > 1)
            {
                TargetWorldMapRect.y = 1 - TargetWorldMapRect.height;
            }

            if (iZoneIndex == (int)eZoneIndex.Future)
            {
                // The upper bound uses the step's range, which SetZoomRect also uses as the view
                // height.
                if (TargetWorldMapRect.y + fZoomRangeY[(int)ZoomStep] > FutureZoneRect.yMax / 8192)
                {
                    TargetWorldMapRect.y = FutureZoneRect.yMax / 8192 - fZoomRangeY[(int)ZoomStep];
                }
            }
            else if (iZoneIndex == (int)eZoneIndex.DarkLand)
            {
                if (TargetWorldMapRect.y + fZoomRangeY[(int)ZoomStep] > DarkZoneRect.yMax / 8192)
                {
                    TargetWorldMapRect.y = DarkZoneRect.yMax / 8192 - fZoomRangeY[(int)ZoomStep];
                }
            }
        }
        if (GUI.RepeatButton( ltButton, "", GUI.skin.GetStyle("left_arrow") ))
        {
            bPlaySnd = true;
            TargetWorldMapRect.x -= (fZoomRangeX[(int)ZoomStep] / 8192 * 1024 * Time.deltaTime );

            if (TargetWorldMapRect.x <= 0)
            {
                TargetWorldMapRect.x = 0;
            }

            if (iZoneIndex == (int)eZoneIndex.Future)
            {
                if (TargetWorldMapRect.x < FutureZoneRect.x / 8192)
                {
                    TargetWorldMapRect.x = FutureZoneRect.x / 8192;
                }
            }
            else if (iZoneIndex == (int)eZoneIndex.DarkLand)
            {
                if (TargetWorldMapRect.x < DarkZoneRect.x / 8192)
                {
                    TargetWorldMapRect.x = DarkZoneRect.x / 8192;
                }
            }
        }
        if (GUI.RepeatButton( rtButton, "", GUI.skin.GetStyle("right_arrow") ))
        {
            bPlaySnd = true;
            TargetWorldMapRect.x += (fZoomRangeX[(int)ZoomStep] / 8192 * 1024 * Time.deltaTime );

            if (TargetWorldMapRect.x + TargetWorldMapRect.width > 1)
            {
                TargetWorldMapRect.x = 1 - TargetWorldMapRect.width;
            }

            if (iZoneIndex == (int)eZoneIndex.Future)
            {
                if (TargetWorldMapRect.x + fZoomRangeX[(int)ZoomStep] > FutureZoneRect.xMax / 8192)
                {
                    TargetWorldMapRect.x = FutureZoneRect.xMax / 8192 - fZoomRangeX[(int)ZoomStep];
                }
            }
            else if (iZoneIndex == (int)eZoneIndex.DarkLand)
            {
                if (TargetWorldMapRect.x + fZoomRangeX[(int)ZoomStep] > DarkZoneRect.xMax / 8192)
                {
                    TargetWorldMapRect.x = DarkZoneRect.xMax / 8192 - fZoomRangeX[(int)ZoomStep];
                }
            }
        }

        // Zoom controls exist only in the open world. In Type4 they are drawn disabled, and the
        // saved GUI.enabled, which may already be false under a popup, is restored afterwards.
        if( iZoneIndex == (int)eZoneIndex.Other )
        {
            GUI.Label(ZoomBar, "", GUI.skin.GetStyle("zoom_bar"));
            bool bEnableMode = GUI.enabled;

            if( ZoomStep == eZoomMode.Type4 )
            {
                GUI.enabled = false;
            }

            if (GUI.Button(ZoomOut, "", GUI.skin.GetStyle("zoom_out")))
            {
                SoundUtil.ButtonSound();
                // The zoom buttons zoom about the centre of the current view, fraction 0.5.
                Vector3 pt = new Vector3(0.5f, 0.5f, 0f);
                FuncZoomOut(pt);
            }

            // Three step buttons, for Type1 to Type3; the current step shows as a selected label
            // instead of a button.
            for (int i = 0; i < 3; i++)
            {
                if (i == (int)ZoomStep )
                {
                    GUI.Label(ZoomButton[i], "", GUI.skin.GetStyle("zoom_select"));
                }
                else if (GUI.Button(ZoomButton[i], "", GUI.skin.GetStyle("zoom_but")))
                {
                    SoundUtil.ButtonSound();
                    if (iZoneIndex == (int)eZoneIndex.Other)
                    {
                        // The centre is read before ZoomStep changes, because GetCenterPos uses
                        // the old step's range; SetZoomRect then sizes the view by the new one.
                        Vector3 posSet = GetCenterPos();
                        ZoomStep = (eZoomMode)i;
                        SetZoomRect(posSet);
                    }
                }
            }
            if (GUI.Button(ZoomIn, "", GUI.skin.GetStyle("zoom_in")))
            {
                SoundUtil.ButtonSound();
                Vector3 pt = new Vector3(0.5f, 0.5f, 0f);
                FuncZoomIn(pt);
            }

            GUI.enabled = bEnableMode;
        }

        // In Type4, WORLD VIEW is the live button and MY VIEW a dimmed label; in any other step it
        // is the reverse.
        if (ZoomStep == eZoomMode.Type4)
        {
            if (GUI.Button(world_map_butRect, TextManager.GetStr("WORLD VIEW"), GUI.skin.GetStyle("view_but")))
            {
                // Tutorial has no wider view, so the click is ignored there, without a sound. The
                // open world returns to Type1, and Future and DarkLand to Type3, centred on the
                // player or, with no player, at map origin before clamping.
                if (iZoneIndex != (int)eZoneIndex.Tutorial)
                {
                    SoundUtil.ButtonSound();
                    if (iZoneIndex == (int)eZoneIndex.Other)
                    {
                        ZoomStep = eZoomMode.Type1;
                    }
                    else
                    {
                        ZoomStep = eZoomMode.Type3;
                    }
                    
                    Vector3 posSet = Vector3.zero;
                    if (myuser != null)
                    {
                        posSet.x = myuser.transform.position.x / 8192;
                        posSet.y = myuser.transform.position.z / 8192;
                    }
                    

                    SetZoomRect(posSet);
                }
            }
            GUI.Label(local_butRect, TextManager.GetStr("MY VIEW"), GUI.skin.GetStyle("view_off"));
        }
        else
        {
            if (GUI.Button(local_butRect, TextManager.GetStr("MY VIEW"), GUI.skin.GetStyle("view_but")))
            {
                SoundUtil.ButtonSound();
                // MY VIEW jumps straight to Type4 centred on the player, in any zone.
                ZoomStep = eZoomMode.Type4;

                Vector3 posSet = Vector3.zero;
                if (myuser != null)
                {
                    posSet.x = myuser.transform.position.x / 8192;
                    posSet.y = myuser.transform.position.z / 8192;
                }

                SetZoomRect(posSet);
            }
            GUI.Label( world_map_butRect, TextManager.GetStr("WORLD VIEW" ), GUI.skin.GetStyle("view_off"));
        }

        // Fixed window-relative rects for the location caption and the name InitMode fetched.
        Rect nameRect = new Rect(55, 616, 110, 20);
        GUI.Label(nameRect, TextManager.GetStr("current location") + ":", GUI.skin.GetStyle("sfont"));

        Rect localRect = new Rect(170, 616, 270, 20);
        GUI.Label(localRect, localmap_name, GUI.skin.GetStyle("gray"));

        GUI.EndGroup();

        // Drawn after EndGroup, so it uses screen space, with y flipped from the mouse; an empty
        // name means nothing was hovered during the last repaint.
        if (NameNpc.Length > 0)
        {
            Rect npcRect = new Rect(MousePosition.x, Screen.height - MousePosition.y, 200, 20);

            GUI.Label(npcRect, NameNpc, GUI.skin.GetStyle("window"));
        }
    }
    int CurrentMapMode;

    /// <summary>
    /// NPC list fetched from MainWorld in Start; DoWindow reads its elements in the Type4 view.
    /// </summary>
    MiniMapNpc ClientNPCs;

    /// <summary>
    /// Fills the map picture behind the letterboxed Type1 texture.
    /// </summary>
    public Texture BlackTex;

    string NameNpc = "";	// set on each repaint; the layout pass before the first one draws no name

    /// <summary>
    /// Screen pixels with origin at the bottom left, refreshed in each Update.
    /// </summary>
    Vector3 MousePosition;
    /// <summary>
    /// Cursor lock state saved by InitMode and restored by Exit.
    /// </summary>
    bool bCursor;
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];	//	함수 배열
    /// <summary>
    /// Set by OnGUI while a pan arrow is held and cleared by Update, so the loop sound lives only
    /// while the flag keeps being set.
    /// </summary>
    bool bPlaySnd;

    /// <summary>
    /// True when InitMode found an instance map without a view; OnGUI then draws only NoiseTex.
    /// </summary>
    bool bInsFlag;

    Texture BackPannel;

    Texture NoiseTex;

    public Texture LineMap;


    public Texture[] LineEffect;

    /// <summary>
    /// Phases of the two sweeping bands in DoWindow, advanced on each repaint.
    /// </summary>
    float fDeltaTime;
    float fDeltaTime2;

    string localmap_name;

    /// <summary>
    /// An eZoneIndex value stored as an int and set by InitMode; it selects textures, pan limits
    /// and which controls appear.
    /// </summary>
    public int iZoneIndex;
	
	/// <summary>
	/// Current eZoomMode; indexes fZoomRangeX/Y and PayZone.
	/// </summary>
	eZoomMode ZoomStep;

    /// <summary>
    /// Window-relative area where the mouse zoom keys are accepted.
    /// </summary>
    public Rect ClickRect;
    public Rect FrameRect;

    Texture FrameTex;

    /// <summary>
    /// Size in world units of the box around the player that filters NPC icons in Type4.
    /// </summary>
    Vector2 screenSize;
    /// <summary>
    /// Factor that Awake applies to the four Y ranges.
    /// </summary>
    float screenRatio;

    GameObject pSndObject;

    // Zoom Data
    public float[] fZoomRangeX = new float[4];
    /// <summary>
    /// For each step, the view's width (X) and height (Y) as fractions of the map, indexed by
    /// eZoomMode; in the open world the Type1 entries are forced to 1.
    /// </summary>
    public float[] fZoomRangeY = new float[4];

    /// <summary>
    /// The rect actually drawn; it eases toward TargetWorldMapRect on each repaint.
    /// </summary>
    Rect WorldMapRect;
    /// <summary>
    /// Desired view in map units (world x and z over 8192, 0..1, y up), written by SetZoomRect and
    /// the pan arrows.
    /// </summary>
    Rect TargetWorldMapRect;

    /// <summary>
    /// Open-world textures, one per zoom step.
    /// </summary>
    Texture[] PayZone = new Texture[4];
    /// <summary>
    /// FreeZone serves Future and Tutorial, DarkZone serves DarkLand, each only for Type3 and
    /// Type4.
    /// </summary>
    Texture[] FreeZone = new Texture[2];
    Texture[] DarkZone = new Texture[2];

    public GUISkin pMenuSkin;

    Transform myuser;


    public Rect WindowRect;

    public Rect close_butRect;

    public Rect help_butRect;

    /// <summary>
    /// Zone bounds in world units, compared with the player's x and z, and divided by 8192 where
    /// they limit the view.
    /// </summary>
    Rect FutureZoneRect;
    Rect DarkZoneRect;
    Rect TutorialRect;

    /// <summary>
    /// Window-relative area where the map is drawn; Type1 narrows a copy of it to the texture's
    /// aspect.
    /// </summary>
    public Rect map_picRect;

    public Rect map_OrgRect;

    public Rect upButton;

    public Rect dnButton;

    public Rect ltButton;

    public Rect rtButton;


    public Rect local_butRect;

    public Rect world_map_butRect;


    public Rect ZoomIn;

    public Rect ZoomBar;

    /// <summary>
    /// One rect per step, Type1 to Type3.
    /// </summary>
    public Rect[] ZoomButton = new Rect[3];

    public Rect ZoomOut;

    /// <summary>
    /// Set through the SetWayPoint event.
    /// </summary>
    public bool bViewWayPoint = false;
    /// <summary>
    /// World position: x and z place it on the map, and y is compared with the player's height.
    /// </summary>
    public Vector3 WayPointpt;
}

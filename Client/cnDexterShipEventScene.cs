/*
 * Runs a scripted scene with NPC models, voice lines, subtitles, a flickering hologram and screen
 * shake, and then hands control to other game modes and a login-to-shard connection sequence.
 * Events come in through ReceiveEvent, which dispatches to InitMode or ReceivePacket. Update runs
 * the per-scene update picked by CurScene. A coroutine (NameEvent or TutorialEvent) writes shared
 * fields such as bEventFlag, bRenderHologram, bCameraShake, fScreenAlpha and the subtitle strings,
 * which Update and OnGUI read every frame. EndMode tears the scene down and routes by scene: a new
 * game mode, StartTutorial, or ConnectServer. Server replies then drive ReceivePacket through
 * character select, shard select, front-end connect and PC enter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;


public class cnDexterShipEventScene : MonoBehaviour
{
    /// <summary>
    /// Doubles as the index into arrayUpdate, so the values must stay 0..Max-1. Awake fills only
    /// the NameCreate and SelectTutorial slots.
    /// </summary>
    public enum eEventScene { NameCreate = 0, SelectTutorial, SkipToTutorial, Max };
	/// <summary>
	/// Doubles as the index into arrayCallFunc. ReceiveEvent uses the event's ElementFuncNumber as
	/// this index, so only 0 (ReceivePacket) and 1 (InitMode) are dispatched.
	/// </summary>
	public enum FuncType 				{ ReceivePacket = 0,
										InitMode,
										Max,};
	public delegate void ManagerFunc(cnEvent myevent);
	private delegate void UpdateFunc();

	public Texture DexterRT;
    public Material Hologram;
    public Texture BackScreen;
    public Texture BlackScreen;
    /// <summary>
    /// Looping sound objects returned by LoopSound. The coroutines swap and destroy them, and
    /// EndMode destroys whichever still exist.
    /// </summary>
    private GameObject HologramSound;
    private GameObject HologramSound1;
    private GameObject SirenSound;

	/// <summary>
	/// Filled once in Awake. ReceiveEvent indexes it directly, without a bounds check.
	/// </summary>
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	/// <summary>
	/// Filled in Awake. Update calls the entry for CurScene every frame.
	/// </summary>
	private UpdateFunc[] arrayUpdate = new UpdateFunc[(int)eEventScene.Max];

    public Vector3 vNpcPosition = new Vector3(0.0f, 0.0f, 0.0f);

	GameObject Dexter;
	GameObject DeeDee;
	GameObject Computress;

	/// <summary>
	/// Readonly and false, so InitMode always reaches EndMode before building any NPC or camera.
	/// EndMode's SelectTutorial branch therefore takes the ConnectServer path.
	/// </summary>
	private readonly bool bPlayMovie = false;
	/// <summary>
	/// Set by EndMode on the tutorial paths. UpdateTut returns early once it is set, so EndMode
	/// runs only once for those scenes.
	/// </summary>
	private bool bEndFlag = false;

	private GameObject userObject;
	private long iPC_UID;
	private int iEmptySlot;

	private float fStartTime;
	/// <summary>
	/// One-shot flags for VOut and the timed EventAni, indexed by the caller's flag number (0..99).
	/// InitMode clears all 100 of them.
	/// </summary>
	private bool[] bTalkFalg = new bool[100];

	/// <summary>
	/// Distance from the look target to the camera. InitMode sets it to 2 for both played scenes.
	/// </summary>
	float fCameraDist = 2.0f;
	public GameObject OtherUserCameraPrefab;

	/// <summary>
	/// Pixel offset for screen shake. UpdateTut writes it, and OnGUI adds it to the background and
	/// hologram rectangles while bCameraShake is set.
	/// </summary>
	Vector2 StartPoint;
	Camera PlayerCamera;

    /// <summary>
    /// Rebuilt each Update and copied into the Hologram material's color during the Repaint pass.
    /// </summary>
    Color HologramColor;
    bool bColorFlag = false;


    /// <summary>
    /// Vertical wobble in pixels. OnGUI uses it both as a texture offset (divided by 512) and to
    /// shift the 512×512 hologram rectangle.
    /// </summary>
    Vector2 HologramOffset;
    private bool bCameraShake = false;

    /// <summary>
    /// VOSubTitle holds the full "Name:Dialog" line. OnGUI shows the bottom-bar caption only while
    /// it is non-empty, and draws VOName and VODialog from it.
    /// </summary>
    private string VOSubTitle;
    private string VOName;
	private string VODialog;

    public GUISkin pMenuSkin;
    /// <summary>
    /// Selects the update function and OnGUI's drawing branch. It defaults to NameCreate (0) until
    /// InitMode reads it from the event.
    /// </summary>
    private eEventScene CurScene;
    private bool bRenderHologram;
    private string SubTitle;
    /// <summary>
    /// Drives the typed title's look in OnGUI. Above 0.9 the title is drawn with a drop shadow,
    /// otherwise as a single faded label.
    /// </summary>
    private float fSubTitleAlpha;
    /// <summary>
    /// Set near the end of TutorialEvent. From then on OnGUI shows a blinking red label over the
    /// black screen.
    /// </summary>
    private bool bJumpEvent;
    /// <summary>
    /// Camera look target and orbit rotation. The camera sits at kCTargetPosition −
    /// kCTargetRotation·forward·fCameraDist.
    /// </summary>
    private Vector3 kCTargetPosition;
    private Quaternion kCTargetRotation;
    private GameObject invEffect;

    void Start()
    {
        EffectController.PreloadEffect(EffectsIndex.CC_INVENTORY_EFFECT);
    }
    void Update()
    {
        
        // Alpha alternates between a steady 0.8 and a flicker mode. Each frame has a 1-in-10
        // chance to switch, because RandomRange(0, 10) returns an int from 0 to 9.
        HologramColor = Color.white;
        if (bColorFlag == true)
        {
            // The sine/cosine sum times 7 is clamped to 1, so alpha only dips below 0.8 while the
            // sum is within about ±1/7 of zero. At t = 0 the sum is 1, giving 7, clamped to 1, so
            // alpha is 0.8.
            HologramColor.a = 0.8f * Mathf.Min(1.0f, Mathf.Abs((Mathf.Sin(Time.time * Mathf.PI) + Mathf.Cos(Time.time * Mathf.PI * 0.7f) + UnityEngine.Random.RandomRange(-0.05f, 0.05f)) * 7.0f));
            if (UnityEngine.Random.RandomRange(0, 10) == 1)
                bColorFlag = false;
        }
        else
        {
            HologramColor.a = 0.8f;
            if (UnityEngine.Random.RandomRange(0, 10) == 1)
                bColorFlag = true;
        }

        HologramOffset.x = 0.0f;
        // The sum of two waves plus noise stays within about ±2.1, so the wobble stays within
        // about ±10.5 pixels.
        HologramOffset.y = (Mathf.Sin(Time.time * Mathf.PI * 0.7f) + Mathf.Cos(Time.time * Mathf.PI) + UnityEngine.Random.RandomRange(-0.1f, 0.1f)) * 5.0f;

        // Per-scene logic runs after the hologram values are updated, so OnGUI in the same frame
        // sees consistent data.
        arrayUpdate[(int)CurScene]();
    }

    /// <summary>
    /// Plays a sound once, after `time` seconds have passed since fStartTime. For example,
    /// VOut("x", 3, 2f) fires on the first call at least 2 s after InitMode, sets bTalkFalg[3], and
    /// does nothing afterwards until InitMode clears the flags.
    /// </summary>
    void VOut(string name, int flag, float time)
    {
        if (Time.time - fStartTime > time && bTalkFalg[flag] == false)
        {
            bTalkFalg[flag] = true;
            PlaySound(name);
        }
    }

    /// <summary>
    /// Voice sounds are placed one unit in front of the main camera and tagged "VoiceSound", which
    /// is the tag EndMode uses to find and stop them.
    /// </summary>
    void PlaySound(string name)
	{
        SoundUtil.PlayUISoundAtPoint("CC Sound/" + name + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "VoiceSound", false, cnOption.soundOption.GetSFXVolume());
    }
	/// <summary>
	/// The chat text must contain a ':'. "Dexter: Hello" gives VOName "Dexter:" and VODialog "
	/// Hello". Text after a second colon is not shown, and with no colon, indexing myString[1]
	/// throws.
	/// </summary>
	void PlaySound(string name,string chat)
	{
        SoundUtil.PlayUISoundAtPoint("CC Sound/" + name + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "VoiceSound", false, cnOption.soundOption.GetSFXVolume());
        VOSubTitle = chat;

		string[] myString = VOSubTitle.Split(':');
		VOName = myString[0]+":";
		VODialog = myString[1];
	}
    void VOSubTitleClear()
    {
        VOSubTitle = "";
		VOName = "";
		VODialog = "";		
    }
	/// <summary>
	/// Creates a bare GameObject in front of the camera and starts a looping SFX on its transform.
	/// Callers keep the returned object and Destroy it when the loop should end.
	/// </summary>
	GameObject LoopSound(string name)
	{
        GameObject node = new GameObject();

        node.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
        SoundUtil.PlaySoundAtPoint(node.transform, "CC Sound/" + name + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", true, cnOption.soundOption.GetSFXVolume());
		
		return node;
	}
    /// <summary>
    /// Timed, one-shot variant gated by the same bTalkFalg slot rules as VOut. It also skips a
    /// destroyed or null target.
    /// </summary>
    void EventAni(GameObject tr, string name, int flag, float time)
    {
        if (Time.time - fStartTime > time && bTalkFalg[flag] == false && tr)
        {
            bTalkFalg[flag] = true;
            tr.SendMessage("SetEventAni", name);
        }
    }
    /// <summary>
    /// Immediate variant with no null check. Callers pass NPCs that InitMode has created.
    /// </summary>
    void EventAni(GameObject tr, string name)
    {
        tr.SendMessage("SetEventAni", name);
    }

    /// <summary>
    /// Opacity of the full-screen black overlay in OnGUI. 1 is fully black and 0 is invisible.
    /// fShakeSize scales the StartPoint amplitude.
    /// </summary>
    float fScreenAlpha;
    float fShakeSize;

    /// <summary>
    /// True while a scene coroutine is running. Each coroutine sets it at its start and clears it
    /// at its end, which is what the update functions watch.
    /// </summary>
    bool bEventFlag;
    /// <summary>
    /// Ends the scene once NameEvent clears bEventFlag, or on the skip key. The skip path stops the
    /// coroutine by name first so it cannot keep changing state after EndMode.
    /// </summary>
    void UpdateName()
    {
        if (bEventFlag == false)
        {
            PlaySound("HologramOff");
            EndMode();
            return;
        }

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.MouseWheel))
        {
            // String-based StopCoroutine only stops coroutines started with the same string, which
            // InitMode does with StartCoroutine("NameEvent").
            StopCoroutine("NameEvent");
            PlaySound("HologramOff");
            EndMode();
            return;
        }
        CameraCustumControllName();
    }
    /// <summary>
    /// Timeline: types the title, waits 1 s, turns the hologram on with a greeting, fades the black
    /// screen and title out over about 1 s, waits 2.5 s, plays a second line, and holds 10 s. It
    /// then clears the caption, waits 1 s, stops the hum and clears bEventFlag.
    /// </summary>
    IEnumerator NameEvent()
    {
        bEventFlag = true;
        fScreenAlpha = 1.0f;
        fSubTitleAlpha = 1.0f;
        string str = TextManager.GetSceneText(1, 1);
        PlaySound("DexlabsText_Typed");
        // Reveals one more character every 0.05 s, starting from one character. A 40-character
        // title takes about 2 s, and the loop's last step shows Length−1 characters.
        for (int i = 1; i < str.Length; i++)
        {
            SubTitle = str.Substring(0, i);
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(1.0f);
        PlaySound("HologramOn");
        PlaySound("Dexter_CCHello",TextManager.GetSceneText(1, 2));
        EventAni(Dexter, "observe");
        bRenderHologram = true;

        HologramSound = LoopSound("Machine_Running");
		// The same fade event object is sent again after the alpha ramp below.
		cnEvent FadeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
		FadeEvent[0] = eFadeType.WIn;
		cnEvent.SendEvent(FadeEvent);
		
        // Ten steps of 0.1 s. The alpha goes 1, 0.889, …, 0.111, 0. Only i = 0 keeps it above 0.9,
        // so the drop-shadow title is drawn only on that first step.
        for (int i = 0; i < 10; i++)
        {
            fSubTitleAlpha = 1.0f - (float)i / 9.0f;
            fScreenAlpha = 1.0f - (float)i / 9.0f;
            yield return new WaitForSeconds(0.1f);
        }
        SubTitle = "";
		cnEvent.SendEvent(FadeEvent);
		
		yield return new WaitForSeconds(2.5f);
		
        PlaySound("Dexter_CCInput",TextManager.GetSceneText(1, 3));
        EventAni(Dexter, "talk");

        yield return new WaitForSeconds(10.0f);
        VOSubTitleClear();
        EventAni(Dexter, "stand1");


        yield return new WaitForSeconds(1.0f);

        // The looping hum is destroyed before bEventFlag is cleared, so EndMode finds nothing left
        // to destroy for it.
        if (HologramSound)
            Destroy(HologramSound);
        bEventFlag = false;
    }

    /// <summary>
    /// bEndFlag stops repeated EndMode calls after the tutorial path has already ended. Shake is
    /// recomputed each frame from fShakeSize while bCameraShake is set.
    /// </summary>
    void UpdateTut()
    {
        if (bEndFlag)
            return;
        // The skip path does not return. The camera update runs once more this frame, and bEndFlag
        // (set by EndMode) stops the next frame.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.MouseWheel))
        {
            StopCoroutine("TutorialEvent");
            PlaySound("HologramOff");
            EndMode();
        }
        if (bEventFlag == false)
        {
            EndMode();
        }
        

        CameraCustumControllTut();

        if (bCameraShake == true)
        {
            // With fShakeSize 0.5, x reaches about ±16.5 px and y about ±11.5 px. At 1.5 these
            // become about ±49.5 and ±34.5, and at 3 about ±99 and ±69.
            StartPoint.x = (Mathf.Sin(Time.time * Mathf.PI * 7.0f) + Mathf.Cos(Time.time * Mathf.PI * 9.0f) + UnityEngine.Random.RandomRange(-0.2f, 0.2f)) * fShakeSize * 15.0f;
            StartPoint.y = (Mathf.Sin(Time.time * Mathf.PI * 3.0f) + Mathf.Cos(Time.time * Mathf.PI * 5.0f) + UnityEngine.Random.RandomRange(-0.3f, 0.3f)) * fShakeSize * 10.0f;
        }
        else
        {
            StartPoint = Vector2.zero;
        }
    }
    /// <summary>
    /// Runs a scripted sequence of voice lines, NPC animations, DeeDee movement loops, rising shake
    /// and a final fade to black. It ends by showing the blinking label for 3 s and then clearing
    /// bEventFlag, which makes UpdateTut call EndMode.
    /// </summary>
    IEnumerator TutorialEvent()
    {
        // The overlay starts transparent here, unlike NameEvent, which starts fully black.
        fScreenAlpha = 0.0f;

        EffectController.PreloadEffect(EffectsIndex.CC_INVENTORY_EFFECT);

        bEventFlag = true;
        bRenderHologram = true;
        PlaySound("HologramOn");

        HologramSound = LoopSound("Machine_Running");

        EventAni(Dexter,"inven");
		// Kept in invEffect so both the later cleanup step and EndMode can destroy it.
		invEffect = EffectController.InstantiateEffect(EffectsIndex.CC_INVENTORY_EFFECT, Dexter.transform.position, Dexter.transform.rotation);

        PlaySound("Dexter_CC01", TextManager.GetSceneText(1, 4));

		PlaySound("Beeping");

        yield return new WaitForSeconds(5.5f);
        PlaySound("Computress_CC01", TextManager.GetSceneText(1, 5));
        SoundUtil.Playsound("Comm_SlideIn");
        EventAni(Computress, "event1");


        yield return new WaitForSeconds(1.0f);
        PlaySound("Beeping");

        yield return new WaitForSeconds(4.0f);

        EventAni(Computress, "event2");

        yield return new WaitForSeconds(1.3f);

        PlaySound("Dexter_CCEnginePwr", TextManager.GetSceneText(1, 6));

        PlaySound("Beeping");
        yield return new WaitForSeconds(0.5f);

        // A tilted pose for the hop that follows. Each hop loop restores the rotation to 0
        // afterwards.
        DeeDee.transform.rotation = Quaternion.Euler(0, 0, -70.0f);
        PlaySound("DeeDee_Laugh_01");

        // fs = sin(i/200·π)+0.5 is clamped to 1. It rises from 0.5 to 1 (reached near i = 33),
        // holds until about i = 167, then falls back toward 0.5, so DeeDee eases out and back.
        for (int i = 0; i < 200; i++)
        {
            // Each WaitForSeconds(0.01f) lasts at least one frame, so the 200 steps take about 3.3
            // s at 60 fps rather than 2 s.
            float fs = Mathf.Sin(i / 200.0f * Mathf.PI) + 0.5f;

            DeeDee.transform.position = this.vNpcPosition + new Vector3(-4.1f, 0.5f, -2.0f) + new Vector3(1.6f * 1.0f, 0.0f, 0.0f) * Mathf.Min(1.0f, fs);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        // After the hop, DeeDee moves to the right-side spot that the next hop sequence starts
        // from.
        DeeDee.transform.position = this.vNpcPosition + new Vector3(4.0f, 0.5f, -2.0f);
        DeeDee.transform.rotation = Quaternion.Euler(0, 0, 0);
        yield return new WaitForSeconds(1.0f);
        
        VOSubTitleClear();

        PlaySound("Engine");
        
        // Shake begins at size 0.5. It rises to 1.5 with the siren and to 3 before the crash.
        fShakeSize = 0.5f;
        bCameraShake = true;
        if (HologramSound)
            Destroy(HologramSound);
        HologramSound = LoopSound("Vibration1");

        DeeDee.transform.rotation = Quaternion.Euler(0, 0, 180.0f);
        PlaySound("DeeDee_Laugh02");

        // Vertical hop: y goes from vNpc+3.6 down to vNpc+3.2 and back, using the same clamped
        // sine curve.
        for (int i = 0; i < 200; i++)
        {
            float fs = Mathf.Sin(i / 200.0f * Mathf.PI) + 0.5f;

            DeeDee.transform.position = this.vNpcPosition + new Vector3(0.0f, 4.0f, -2.0f) - new Vector3(0, 0.8f, 0) * Mathf.Min(1.0f, fs);
            yield return new WaitForSeconds(0.01f);
        }
        DeeDee.transform.position = this.vNpcPosition + new Vector3(4.0f, 0.5f, -2.0f);
        DeeDee.transform.rotation = Quaternion.Euler(0, 0, 0);
        yield return new WaitForSeconds(1.0f);
        PlaySound("Dexter_CCReadings", TextManager.GetSceneText(1, 7));
        EventAni(Dexter, "talkexclamation");
        yield return new WaitForSeconds(1.5f);
        EventAni(Dexter, "talk");

        DeeDee.transform.rotation = Quaternion.Euler(0, 0, 70.0f);
        PlaySound("DeeDee_Laugh_03");

        for (int i = 0; i < 200; i++)
        {
            float fs = Mathf.Sin(i / 200.0f * Mathf.PI) + 0.5f;

            DeeDee.transform.position = this.vNpcPosition + new Vector3(4.0f, 0.5f, -2.0f) - new Vector3(1.4f * 1.0f, 0.0f, 0.0f) * Mathf.Min(1.0f, fs);
            yield return new WaitForSeconds(0.01f);
        }
        // The walk below starts from this spot, 2 units right of vNpcPosition.
        DeeDee.transform.position = this.vNpcPosition + new Vector3(2.0f, -0.8f, -2.0f);
        DeeDee.transform.rotation = Quaternion.Euler(0, 0, 0);
        EventAni(Dexter, "inven");

        EventAni(DeeDee, "walk");
		
        // 200 steps of 0.02 move DeeDee 4 units left, from vNpc.x+2 to vNpc.x−2. Y is pinned to
        // vNpcPosition.y−0.8 and DeeDee faces −90° on Y. Lines fire at steps 100 and 150.
        for (int i = 0; i < 200; i++)
        {
            DeeDee.transform.position = DeeDee.transform.position - new Vector3(0.02f, 0, 0);
            DeeDee.transform.position = new Vector3(DeeDee.transform.position.x, this.vNpcPosition.y - 0.8f, DeeDee.transform.position.z);
			DeeDee.transform.rotation = Quaternion.Euler(0, -90.0f, 0);
			
			if(i == 100)
            {
                PlaySound("DeeDee_Laugh_01");
            }
            if (i == 150)
            {
                PlaySound("Dexter_CCLaunch", TextManager.GetSceneText(1, 8));
            }
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.6f);
        PlaySound("DeeDee_CCButton", TextManager.GetSceneText(1, 9));
        yield return new WaitForSeconds(2.0f);
        PlaySound("Button");

        yield return new WaitForSeconds(0.5f);

        // Turns Dexter before the run loop, which moves him 100 × 0.02 = 2 units in −x.
        Dexter.transform.rotation = Quaternion.Euler(0, -70.0f, 0);

        if (HologramSound)
            Destroy(HologramSound);
        HologramSound = LoopSound("Vibration2");
        // The siren is a separate loop from HologramSound, so both are destroyed at the end and in
        // EndMode.
        fShakeSize = 1.5f;
        SirenSound = LoopSound("Warning_Siren");

        PlaySound("Dexter_CCDeeDeeNo",TextManager.GetSceneText(1, 10));
        EventAni(Computress, "stand2");

        if (invEffect)
            Destroy(invEffect);

        Dexter.SendMessage("SetEventAni", "talkexclamation");
        yield return new WaitForSeconds(1.5f);
        Dexter.SendMessage("SetEventAni", "busyrun");

        for (int i = 0; i < 100; i++)
        {
            Dexter.transform.position = Dexter.transform.position - new Vector3(0.02f, 0, 0);
            yield return new WaitForSeconds(0.01f);
        }
        fShakeSize = 3;
        yield return new WaitForSeconds(1.0f);
        PlaySound("Thunderous_Crash");
        yield return new WaitForSeconds(1.0f);
        

        // Six steps: alpha 0, 0.2, …, 1.0 over about 0.6 s. This is the fade to full black before
        // the hologram and shake are switched off.
        for (int i = 0; i < 6; i++)
        {
            fScreenAlpha = i / 5.0f;
            yield return new WaitForSeconds(0.1f);
        }
        bCameraShake = false;
        bRenderHologram = false;
        if (HologramSound)
            Destroy(HologramSound);

        if (SirenSound)
            Destroy(SirenSound);

        PlaySound("HologramOff");

        VOSubTitle = "";

        yield return new WaitForSeconds(0.5f);
        // Turns on OnGUI's red blinking label. The typed sound plays with it, and the coroutine
        // ends 3 s later.
        bJumpEvent = true;
        PlaySound("TimejumpText_Typed");

        yield return new WaitForSeconds(3.0f);
        bEventFlag = false;
    }
    /// <summary>
    /// Fills both dispatch tables before any ReceiveEvent or Update call can use them.
    /// </summary>
    void Awake()
    {
        arrayCallFunc[(int)FuncType.ReceivePacket] = new ManagerFunc(ReceivePacket);
        arrayCallFunc[(int)FuncType.InitMode] = new ManagerFunc(InitMode);
        arrayUpdate[(int)eEventScene.NameCreate] = new UpdateFunc(UpdateName);
        arrayUpdate[(int)eEventScene.SelectTutorial] = new UpdateFunc(UpdateTut);
    }
    /// <summary>
    /// ElementFuncNumber selects InitMode or ReceivePacket through arrayCallFunc.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {		
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }
    /// <summary>
    /// Follows Dexter's position raised 1 unit, if he exists. Otherwise it keeps the previous
    /// target.
    /// </summary>
    void CameraCustumControllName()
    {
        if (Dexter != null)
        {
            kCTargetPosition = Dexter.transform.position;
            kCTargetPosition.y += 1.0f;
        }
        // With kCTargetRotation = Euler(0, 180, 0) the forward vector is (0, 0, −1), so relCenter
        // is the target plus (0, 0, 2) when fCameraDist is 2.
        Vector3 relCenter = kCTargetPosition - (kCTargetRotation * Vector3.forward * fCameraDist);
        if (PlayerCamera)
        {
            // Moves a fraction equal to deltaTime of the way each frame, about 1/60 of the gap at
            // 60 fps. This is an exponential ease, not a fixed-time move.
            PlayerCamera.transform.position = (1.0f - Time.deltaTime) * PlayerCamera.transform.position + Time.deltaTime * (relCenter);
            PlayerCamera.transform.LookAt(kCTargetPosition);
        }
    }
    /// <summary>
    /// Same easing as the name scene, but aimed at vNpcPosition raised 1 unit instead of following
    /// Dexter.
    /// </summary>
    void CameraCustumControllTut()
    {
        kCTargetPosition = vNpcPosition;
        kCTargetPosition.y += 1.0f;

        Vector3 relCenter = kCTargetPosition - (kCTargetRotation * Vector3.forward * fCameraDist);
        if (PlayerCamera)
        {
            PlayerCamera.transform.position = (1.0f - Time.deltaTime) * PlayerCamera.transform.position + Time.deltaTime * (relCenter);
            PlayerCamera.transform.LookAt(kCTargetPosition);
        }
    }
    /// <summary>
    /// OnGUI runs several times per frame (layout, input and repaint events). Only
    /// Graphics.DrawTexture calls and material changes are limited to Repaint. Draw order sets what
    /// covers what.
    /// </summary>
    void OnGUI()
    {
        GUI.depth = 9;
        // A fixed 1920×1440 background centered on the screen. On a 1920×1080 screen y becomes
        // −180, so the top and bottom are cropped.
        Rect myRect = new Rect(0.0f, 0.0f, 1920.0f, 1440.0f);
        myRect.x += (Screen.width - myRect.width) / 2.0f;
        myRect.y += (Screen.height - myRect.height) / 2.0f;

        GUI.skin = pMenuSkin;

        if (bCameraShake == true)
        {
            myRect.x += StartPoint.x;
            myRect.y += StartPoint.y;
        }
        GUI.DrawTexture(myRect, BackScreen);

        // Material parameters are set once per repaint so the hologram draws use this frame's
        // offset and color.
        if (Event.current.type == UnityEngine.EventType.Repaint)
        {
            Hologram.SetTextureScale("_MainTex", new Vector2(1, 1));
            Hologram.SetTextureOffset("_MainTex", HologramOffset / 512.0f);
            Hologram.SetTexturePivot("_MainTex", Vector2.zero);

            Hologram.color = HologramColor;
        }
        // In the name scene the black overlay is drawn first and the hologram on top, so the
        // hologram stays visible while the screen is black.
        if (CurScene == eEventScene.NameCreate)
        {
            Color gb = Color.white;
            gb.a = fScreenAlpha;
            GUI.color = gb;

            Rect rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
            GUI.DrawTexture(rect, BlackScreen);
            GUI.color = Color.white;
            
            if (Event.current.type == UnityEngine.EventType.Repaint && bRenderHologram == true)
            {
                Rect tno = new Rect((Screen.width - 512) / 2 - HologramOffset.x, (Screen.height - 512) / 2 - HologramOffset.y, 512.0f, 512.0f);
                Graphics.DrawTexture(tno, DexterRT, Hologram);
            }
        }
        else if (Event.current.type == UnityEngine.EventType.Repaint)
        {
		
            // In the tutorial branch the hologram is drawn before the black overlay, so the final
            // fade to alpha 1 covers it.
            if (bRenderHologram == true)
            {
                if (bCameraShake)
                {
                    Rect tno2 = new Rect((Screen.width - 512) / 2 + StartPoint.x - HologramOffset.x, (Screen.height - 512) / 2 + StartPoint.y - HologramOffset.y, 512.0f, 512.0f);
                    Graphics.DrawTexture(tno2, DexterRT, Hologram);
                }
                else
                {
                    Rect tno2 = new Rect((Screen.width - 512) / 2 - HologramOffset.x, (Screen.height - 512) / 2 - HologramOffset.y, 512.0f, 512.0f);
                    Graphics.DrawTexture(tno2, DexterRT, Hologram);
                }
            }

            Color gb = Color.white;
            gb.a = fScreenAlpha;
            GUI.color = gb;

            Rect rect2 = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
            GUI.DrawTexture(rect2, BlackScreen);
            GUI.color = Color.white;

            if (bJumpEvent)
            {
                Color tg = Color.red;
                // |sin(2πt)| gives a blink period of 0.5 s between transparent and full red.
                tg.a = Mathf.Abs(Mathf.Sin(Time.time * Mathf.PI * 2.0f));
                GUI.color = tg;
                
                
                rect2 = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
                GUI.Label(rect2, TextManager.GetStr("TIMEJUMP ERROR"), GUI.skin.GetStyle("imagewindow2"));
                GUI.color = Color.white;
            }
        }
        

        // Top and bottom bars each take 0.15673982 of the screen height, about 169 px at 1080.
        // They are drawn after the scene and before the subtitles.
        Rect lll = new Rect(0.0f, 0.0f, Screen.width, 0.15673982f * Screen.height);
        GUI.DrawTexture(lll, BlackScreen);

        lll = new Rect(0.0f, Screen.height - 0.15673982f * Screen.height, Screen.width, 0.15673982f * Screen.height);
        GUI.DrawTexture(lll, BlackScreen);

        if (SubTitle != null && SubTitle.Length > 0)
        {
            // The typed title sits 50 px from the left and 100 px above the bottom bar.
            float fh = Screen.height - 0.15673982f * Screen.height - 100;
            // The shadow is a black copy offset by (1, 1) under a white label. The faded case
            // skips the shadow and uses a full-screen-sized rectangle.
            if (fSubTitleAlpha > 0.9f)
            {
                GUI.color = Color.black;
                lll = new Rect(50 + 1, fh + 1, 300, 100);

                GUI.Label(lll, SubTitle, GUI.skin.GetStyle("LeftBigFont16"));
                GUI.color = Color.white;
                lll = new Rect(50, fh, 300, 100);
                GUI.Label(lll, SubTitle, GUI.skin.GetStyle("LeftBigFont16"));
            }
            else
            {
                Color ta = Color.white;
                ta.a = fSubTitleAlpha;
                GUI.color = ta;
                lll = new Rect(50, fh, Screen.width, Screen.height);
                GUI.Label(lll, SubTitle, GUI.skin.GetStyle("LeftBigFont16"));
            }
        }

        // The speaker name and dialog are laid out inside the bottom bar, inset 250 px on each
        // side, so the area width is Screen.width − 500.
        if (VOSubTitle != null && VOSubTitle.Length > 0)
        {
            GUI.color = Color.white;
            float fh = 0.15673982f * Screen.height;
            float fw = 250;
            Rect adsf = new Rect(fw, Screen.height - fh, (Screen.width - fw * 2.0f), fh);
            GUILayout.BeginArea(adsf);
            GUILayout.Label(VOName, GUI.skin.GetStyle("centerbox"));
            GUILayout.Label(VODialog, GUI.skin.GetStyle("smallfont2"));
            GUILayout.EndArea();
        }
        Rect vvv = new Rect(0.0f, 0.0f, Screen.width, 30);
        GUI.Label(vvv, TextManager.GetStr("Press SPACE BAR to skip."), GUI.skin.GetStyle("smallfont"));
    }

    /// <summary>
    /// Resets per-run state, reads the character UID, scene and slot from the event, and builds the
    /// three NPCs and a camera if a scene is played. It then starts the scene coroutine and clears
    /// the one-shot flags.
    /// </summary>
    void InitMode(cnEvent myevent)
    {

        SoundUtil.PlayLoopSound("CC Sound/CharacterCreation_Loop.mp3");
        bJumpEvent = false;
        SoundUtil.SetPlayer(null);
        VOSubTitle = "";

        EffectController.PreloadEffect(EffectsIndex.CC_INVENTORY_EFFECT);
        fStartTime = Time.time;
        // These slots are cast directly, so the sender must put a long, a scene value and an int
        // in them.
        iPC_UID = (long)myevent[(int)CharCreateEvent.PC_UID];
        CurScene = (eEventScene)myevent[(int)CharCreateEvent.PC_SceneType];
        iEmptySlot = (int)myevent[(int)CharCreateEvent.PC_NumberPosition];

        // When slot 3 is empty, userObject keeps the value from an earlier call.
        if (myevent[3] != null)
        {
            userObject = (GameObject)myevent[(int)CharCreateEvent.PC_Object];
        }
        
        // Loaded only when no texture was assigned in the inspector.
        if (BackScreen == null)
        {
            BackScreen = AssetLoader.Load("UIAssets/UI_backgrounds/charcreationBG.png", typeof(Texture)) as Texture;
        }
        bEndFlag = false;
        // bPlayMovie is false, so this branch always runs. EndMode then routes by CurScene, and
        // the NPC and camera setup below is not reached.
        if (bPlayMovie == false || CurScene == eEventScene.SkipToTutorial)
        {
            EndMode();
            return;
        }
        Camera.main.transform.position = Vector3.one;

        // Each NPC is built only if it doesn't exist yet. An empty parent holds the NpcAnimation
        // component, and the loaded model becomes its child and is handed over through SetModel.
        if (Dexter == null)
        {
            Dexter = new GameObject("Event Dexter");
            Dexter.AddComponent("NpcAnimation");
            Transform tr = (Transform)AssetLoader.Load("Mob/npc_dexter.kfm", typeof(Transform));
            Dexter.transform.position = vNpcPosition;
            if (tr)
            {
                Transform trn = (Transform)Instantiate(tr, vNpcPosition, Quaternion.Euler(0, 0, 0));
                trn.parent = Dexter.transform;

                // Materials whose names contain "main" or "sub" get the matching diffuse texture
                // and the shared spec map from UserContainer. Other materials are left as loaded.
                Component[] comlist = trn.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer ren in comlist)
                {
                    if (ren.material.name.Contains("main"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_dexter.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetMainSpec());
                        }
                    }
                    if (ren.material.name.Contains("sub"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_dexter_glass.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
                        }
                    }
                }

                Dexter.SendMessage("SetModel", trn);
            }

            // The initial camera target is the NPC spot raised 1 unit, the same value
            // CameraCustumControllTut computes.
            kCTargetPosition = vNpcPosition;
            kCTargetPosition.y += 1.0f;
        }

        if (DeeDee == null)
        {
            DeeDee = new GameObject("Event DeeDee");
            DeeDee.AddComponent("NpcAnimation");
            Transform tr = (Transform)AssetLoader.Load("Mob/npc_deedee.kfm", typeof(Transform));
            DeeDee.transform.position = vNpcPosition + new Vector3(5.0f, -0.8f, -2.0f);
            if (tr)
            {
                Transform trn = (Transform)Instantiate(tr, vNpcPosition + new Vector3(5.0f, -0.8f, -2.0f), Quaternion.Euler(0, 0, 0));
                trn.parent = DeeDee.transform;

                Component[] comlist = trn.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer ren in comlist)
                {
                    if (ren.material.name.Contains("main"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_deedee.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetMainSpec());
                        }
                    }
                    if (ren.material.name.Contains("sub"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_deedee.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
                        }
                    }
                }

                DeeDee.SendMessage("SetModel", trn);
            }

            DeeDee.SendMessage("SetEventAni", "stand1");
        }

        if (Computress == null)
        {
            Computress = new GameObject("Event Computress");
            Computress.AddComponent("NpcAnimation");
            Transform tr = (Transform)AssetLoader.Load("Mob/npc_computress.kfm", typeof(Transform));
            
            if (tr)
            {
                Computress.transform.position = vNpcPosition + new Vector3(0.5f, -0.2f, -0.5f);
                Transform trn = (Transform)Instantiate(tr, vNpcPosition + new Vector3(0.5f, -0.2f, -0.5f), Quaternion.Euler(0, 0, 0));
                trn.parent = Computress.transform;

                Component[] comlist = trn.GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer ren in comlist)
                {
                    if (ren.material.name.Contains("main"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_computress.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetMainSpec());
                        }
                    }
                    if (ren.material.name.Contains("sub"))
                    {
                        Texture mat = (Texture)AssetLoader.Load("texture/npc_computress.dds", typeof(Texture));
                        if (mat)
                        {
                            ren.material.SetTexture("_MainTex", mat);
                            ren.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
                        }
                    }
                }

                Computress.SendMessage("SetModel", trn);
            }

            Computress.SendMessage("SetEventAni", "stand1");
        }

        // A new camera is instantiated on each call. EndMode, StartTutorial and ConnectServer
        // destroy it through PlayerCamera.
        GameObject obj = (GameObject)Instantiate(OtherUserCameraPrefab);
        PlayerCamera = obj.camera;

        switch (CurScene)
        {
            case eEventScene.NameCreate:
                {
                    // Same framing for both scenes: 2 units along +z from the target, looking back
                    // at it. The position is set directly so the first frame doesn't ease in from
                    // elsewhere.
                    kCTargetRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                    fCameraDist = 2.0f;

                    PlayerCamera.transform.position = kCTargetPosition - (kCTargetRotation * Vector3.forward * fCameraDist);
                    Dexter.SendMessage("SetEventAni", "stand1");

                    bRenderHologram = false;
                    // Started by string so that UpdateName's StopCoroutine("NameEvent") can stop
                    // it.
                    StartCoroutine("NameEvent");
                }
                break;
            case eEventScene.SelectTutorial:
                {	
                    SubTitle = "";
                    kCTargetRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                    fCameraDist = 2.0f;

                    PlayerCamera.transform.position = kCTargetPosition - (kCTargetRotation * Vector3.forward * fCameraDist);
                    Dexter.SendMessage("SetEventAni", "stand1");

                    StartCoroutine("TutorialEvent");
                }
                break;
        }

        // Runs after StartCoroutine. The coroutine's first synchronous part uses only the untimed
        // EventAni, so it is not affected by the reset.
        for (int i = 0; i < 100; i++)
            bTalkFalg[i] = false;
			
		cnEvent FadeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
		FadeEvent[0] = eFadeType.WIn;
		cnEvent.SendEvent(FadeEvent);		
    }
    /// <summary>
    /// Destroys any looping sounds and the effect, stops every playing "VoiceSound" clip, and then
    /// hands off by scene. Only the tutorial branches set bEndFlag.
    /// </summary>
    void EndMode()
    {
        if (HologramSound)
            Destroy(HologramSound);
        if (SirenSound)
            Destroy(SirenSound);
        if (HologramSound1)
            Destroy(HologramSound1);
        if (invEffect)
            Destroy(invEffect);

   
		// Voice clips from PlaySound carry this tag, so this stops lines that would otherwise run
		// past the scene.
		GameObject[] Sound = GameObject.FindGameObjectsWithTag("VoiceSound");
		
		
		foreach (GameObject bt in Sound)
		{
            if (bt.audio != null && bt.audio.isPlaying)
			    bt.audio.Stop();
		}

        switch (CurScene)
        {
            case eEventScene.NameCreate:
                {
                    // The name-scene exit fades in, removes the NPCs and camera, resets world
                    // music, creates game mode 4 and sends it iEmptySlot with zeroed int and long
                    // values.
                    cnEvent FadeEvent1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
                    FadeEvent1[0] = eFadeType.In;
                    cnEvent.SendEvent(FadeEvent1);
					
                    Destroy(Dexter);
                    Destroy(DeeDee);
                    Destroy(Computress);
                    if (PlayerCamera)
                        Destroy(PlayerCamera.gameObject);

                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
                    cnEvent.SendEvent(myevent);

                    cnEvent shipEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                    shipEvent[0] = 4;
                    cnEvent.SendEvent(shipEvent);

                    // The trailing 0 is the target element index, and slot 2 must be a long (0L).
                    shipEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
                    shipEvent[0] = iEmptySlot;
                    shipEvent[1] = 0;
                    shipEvent[2] = 0L;
                    cnEvent.SendEvent(shipEvent);
                }
                break;
            case eEventScene.SelectTutorial:
                {
                    // bPlayMovie is false here, so ConnectServer runs.
                    if (bPlayMovie == true)
                    {
                        Destroy(Dexter);
                        Destroy(DeeDee);
                        Destroy(Computress);
                        if (PlayerCamera)
                            Destroy(PlayerCamera.gameObject);

                        bEndFlag = true;

                        StartTutorial();
                    }
                    else
                    {
                        ConnectServer();
                        bEndFlag = true;
                    }
                }
                break;
            // Goes straight to StartTutorial. bEndFlag is set first so UpdateTut stops calling
            // EndMode.
            case eEventScene.SkipToTutorial:
                {
                    bEndFlag = true;
                    StartTutorial();
                }
                break;
        }

    }

    /// <summary>
    /// Sends the switch events, releases the camera, stops all sound and then runs the same
    /// save-and-select path as SkipTutorial, on GameFrame (this mode's object is no longer active).
    /// </summary>
    void StartTutorial()
    {
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        myevent[0] = 6;
        cnEvent.SendEvent(myevent);

        // Slots 1 and 2 carry the userObject and iPC_UID captured in InitMode.
        myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 13);
        myevent[0] = 6;
        myevent[1] = userObject;
		myevent[2] = iPC_UID;

        cnEvent.SendEvent(myevent);

        if (PlayerCamera)
            Destroy(PlayerCamera.gameObject);

        myevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(myevent);

        // Runs after the mode events and music reset, so nothing this scene started keeps playing.
        SoundUtil.StopAllSound();

        GameFrame.myGameFrame.StartCoroutine(SkipTutorial());
    }

    /// <summary>
    /// Saves the tutorial flag as 1 and requests the character select. The REP_CHAR_SELECT_SUCC
    /// reply continues the chain in ReceivePacket. With the input held (the tutorial's steps wait
    /// meanwhile), it first waits until the tutorial's world (its start tile, which InitTutorial
    /// began to load) is loaded and the client's own server has answered its loading-complete, as
    /// the tutorial's own exit is offered only then: with that server turned off before, the
    /// loading-complete went out on the login connection and turned the client's decryption to the
    /// shard's key. Then the game is not ready for play again until the shard has answered, as
    /// before character selection's select.
    /// </summary>
    IEnumerator SkipTutorial()
    {
        Logger.Log("~~~ CnCombinedCharCreationMode - Skip Tutorial");

		cnSystemMessageManager.SetFocusOUt(true);

        // Polls once per frame. Nothing below runs until both readiness checks pass.
        while (!JalvelorLoader.IsReadyForPlay() || !GameFrame.IsReadyForPlay())
            yield return 0;
        
        // Clears the network manager's VServerFlag before GameFrame.JalvelorReady is called and
        // the login packets are sent.
        cnEvent specialselect = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.VServerFlag);
        specialselect[0] = false;
        cnEvent.SendEvent(specialselect);
        GameFrame.JalvelorReady();


        // Packet lengths come from Marshal.SizeOf of each struct, so the struct layouts set the
        // byte count sent.
        sP_CL2LS_REQ_SAVE_CHAR_TUTOR packet = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
        packet.iPC_UID = iPC_UID;
        packet.iTutorialFlag = 1;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR, packet);


        sP_CL2LS_REQ_CHAR_SELECT packet1 = new sP_CL2LS_REQ_CHAR_SELECT();
        packet1.iPC_UID = iPC_UID;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (int)csDefines.P_CL2LS_REQ_CHAR_SELECT, packet1);


        // Mission state is cleared after the requests go out. The graphics options are then
        // reapplied.
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.RemoveAll);
        cnEvent.SendEvent(myevent);

        cnOption.graphicOption.Apply();
    }

    /// <summary>
    /// Creates game mode 21 and sends its element 0 a single zero value.
    /// </summary>
    void GoToGuideSelection()
    {
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        myevent[0] = 21;
        cnEvent.SendEvent(myevent);

        myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        myevent[0] = 0;
        cnEvent.SendEvent(myevent);
    }

    /// <summary>
    /// Same two login requests as SkipTutorial, sent at once without the readiness wait. It also
    /// drops the camera and resets music. The REP_CHAR_SELECT_SUCC reply continues in
    /// ReceivePacket.
    /// </summary>
    void ConnectServer()    
    {
        sP_CL2LS_REQ_SAVE_CHAR_TUTOR packet = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
        packet.iPC_UID = iPC_UID;
        packet.iTutorialFlag = 1;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR, packet);


        sP_CL2LS_REQ_CHAR_SELECT packet1 = new sP_CL2LS_REQ_CHAR_SELECT();
        packet1.iPC_UID = iPC_UID;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (int)csDefines.P_CL2LS_REQ_CHAR_SELECT, packet1);

		if (PlayerCamera)
            Destroy(PlayerCamera.gameObject);
        cnEvent myevent;
        myevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(myevent);
    }

    /// <summary>
    /// Handles each step of the login chain: character select succeeded, then shard select, then
    /// front-end connect and PC enter, then PC enter succeeded, which switches game mode. Packets
    /// of other types fall through without action.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        // A null socket in slot 0 is ignored.
        csSocketData socket = (csSocketData)myEvent[0];

        if (socket != null)
        {
            switch (socket.GetPacketType())
            {
                case (int)csDefines.P_LS2CL_REP_CHAR_CREATE_SUCC:
                    {
                    }
                    break;
                case (int)csDefines.P_LS2CL_REP_CHAR_CREATE_FAIL:
                    {
                        Logger.Log("P_LS2CL_REP_CHAR_CREATE_FAIL");
                        sP_LS2CL_REP_CHAR_CREATE_FAIL myPacket = socket.GetStructT<sP_LS2CL_REP_CHAR_CREATE_FAIL>(0);
                        Logger.Log(myPacket.iErrorCode.ToString());
                    }
                    break;
                case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC:
                    {
                        // The shard number is obtained by sending an event and reading slot 0 back
                        // after SendEvent, so the handler must overwrite it. If it doesn't, the
                        // value sent (1 or 27) is used. Other locales use 0.
                        int iShardNum = 0;
                        if (localized.local == eLocal.US)
                        {
                            cnEvent myEvent1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 10);
                            myEvent1[0] = 1;
                            cnEvent.SendEvent(myEvent1);

                            iShardNum = (int)myEvent1[0];
                        }
                        else if (localized.local == eLocal.KOREA)
                        {
                            cnEvent myEvent1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 2);
                            myEvent1[0] = 27;
                            cnEvent.SendEvent(myEvent1);

                            iShardNum = (int)myEvent1[0];
                        }
			

                        Logger.Log("P_LS2CL_REP_CHAR_SELECT_SUCC");

                        sP_CL2LS_REQ_SHARD_SELECT packet = new sP_CL2LS_REQ_SHARD_SELECT();
                        // Narrowed to sbyte, so only shard numbers −128..127 survive unchanged.
                        packet.ShardNum = (sbyte)iShardNum;

                        cnEvent sendEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                        csSocketData mySocket = new csSocketData();

                        mySocket.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)), (int)csDefines.P_CL2LS_REQ_SHARD_SELECT);
                        mySocket.SetStruct(packet);

                        sendEvent[0] = mySocket;
                        cnEvent.SendEvent(sendEvent);
                    }
                    break;

                case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC:
                    {
                        Logger.Log("sP_LS2CL_REP_SHARD_SELECT_SUCC");
                        sP_LS2CL_REP_SHARD_SELECT_SUCC packet = socket.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);
                        

                        // The serial key is both stored through SET_SERIALKEY and copied into the
                        // PC_ENTER request below.
                        long iKey = packet.iEnterSerialKey;

                        cnEvent keyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
                        keyEvent[0] = iKey;
                        cnEvent.SendEvent(keyEvent);
                    
                        // The port offset is read back from slot 0 of the answered event and added
                        // to the packet's port. For example, port 23000 plus an offset of 1 gives
                        // 23001.
                        cnEvent myEvent1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_SERVERPORTNUM);
                        cnEvent.SendEvent(myEvent1);

                        int iPort = 0;
                        iPort = (int)myEvent1[0];
                    
                        cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);

                        // Encoding.Default decodes the IP bytes with the platform's default code
                        // page.
                        System.Text.Encoding myEncode = System.Text.Encoding.Default;

                        string strIP = myEncode.GetString(packet.g_FE_ServerIP);
                        myEvent2[(int)ClientSocket.IPChangeData.ServerIP] = strIP;
                        myEvent2[(int)ClientSocket.IPChangeData.ServerPort] = packet.g_FE_ServerPort + iPort;

                        cnEvent.SendEvent(myEvent2);

                        // PC_ENTER is sent only when Connect reports 0 in iReturn. A failed
                        // connect sends nothing further.
                        if (myEvent2.iReturn == 0)
                        {
                            cnEvent myEvent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_ID);
                            cnEvent.SendEvent(myEvent3);

                            string strID = (string)myEvent3[(int)MyInfo.DateType.ACCOUNTID];

                            sP_CL2FE_REQ_PC_ENTER outPacket = new sP_CL2FE_REQ_PC_ENTER();
                            outPacket.szID = strID;
                            outPacket.iEnterSerialKey = packet.iEnterSerialKey;

                            cnEvent sendEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                            csSocketData mySocket = new csSocketData();

                            mySocket.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)), (int)csDefines.P_CL2FE_REQ_PC_ENTER);
                            mySocket.SetStruct(outPacket);
                        
                            sendEvent[0] = mySocket;
                            cnEvent.SendEvent(sendEvent);
                        }

                        // Set whether or not the connect succeeded.
                        myEvent.iReturn = 1;
                    }
                    break;
                case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL:
                    {

                        sP_LS2CL_REP_SHARD_SELECT_FAIL packet = socket.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
                        string strLog = string.Format("sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}", packet.iErrorCode);
                        Logger.Log(strLog);
                        // Each known error code shows its own message box, naming ShardSelectFail
                        // as the box's handler. Unknown codes are only logged.
                        switch (packet.iErrorCode)
                        {
                            case 0:
                                Logger.Log(packet.iErrorCode + " Enter fail: Shard number error");
                                cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 193, "ShardSelectFail");
                                break;
                            case 1:
                                Logger.Log(packet.iErrorCode + " Enter fail: Shard connection error");
                                cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 194, "ShardSelectFail");
                                break;
                            case 2:
                                Logger.Log(packet.iErrorCode + " Enter fail: Selected character error");
                                cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 195, "ShardSelectFail");
                                break;
                        }
                    }
                    break;
                // Creates game mode 6 before handing it the enter packet through element 4, so the
                // mode exists when the packet arrives.
                case (int)csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
                    {
                        cnEvent specialselect = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                        specialselect[0] = 6;
                        cnEvent.SendEvent(specialselect);

                        sP_FE2CL_REP_PC_ENTER_SUCC packet = socket.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);

                        cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                        myEvent2[0] = packet;
                        cnEvent.SendEvent(myEvent2);

                        // Records server time and local client time together as a pair.
                        GameFrame.uiServerTime = packet.uiSvrTime;
                        GameFrame.uiClientTime = GameFrame.ClientTime;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Disconnects and, only if that reports 0, switches to game mode 1 and signals its element 8.
    /// </summary>
    void ShardSelectFail()
    {        
        cnEvent eventInfo = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
        cnEvent.SendEvent(eventInfo);
        if (eventInfo.iReturn == 0)
        {
            eventInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            eventInfo[0] = 1;
            cnEvent.SendEvent(eventInfo);

            eventInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
            cnEvent.SendEvent(eventInfo);
            // Outside the editor it also resets music, pauses world updates and calls the hosting
            // page's "HomePage" function through Application.ExternalCall.
            if (!Application.isEditor)
            {
				cnSystemMessageManager.SetFocusOUt(true);
                cnEvent eventMsg = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
                cnEvent.SendEvent(eventMsg);

                WorldDataContainer.SkipUpdate(true);

                GameFrame.bSaveResolution = false;
                Application.ExternalCall("HomePage", base.gameObject);
            }
        }
    }
}

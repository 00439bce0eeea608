using UnityEngine;

/// <summary>
/// The game's commands and the keys bound to them: a main key, an alternate key and a gamepad
/// button per command, remapped from the options screen by pressing the new key, and kept in
/// PlayerPrefs. Axes read the engine's input axes, optionally flipped, and the movement axes also
/// follow the bound movement keys.
/// </summary>
public static class ConfigurableInput
{
	public enum Key
	{
		NOCOMMAND = 0,
		// the options screen's list
		FORWARD,
		BACKWARD,
		RIGHTTURN,
		LEFTTURN,
		RIGHTSTRAFE,
		LEFTSTRAFE,
		JUMP,
		AUTORUN,
		INGAMEWINDOW,
		INVENTORY,
		TASKLIST,
		MAILBOX,
		MAPWINDOW,
		HELPWINDOW,
		CAMERAUP,
		CAMERADOWN,
		CAMERALEFT,
		CAMERARIGHT,
		ZOOMIN,
		ZOOMOUT,
		ATTACK,
		WEAPONMODE,
		ABIL1,
		BOOSTER,
		SUMNANO0,
		SUMNANO1,
		SUMNANO2,
		VEHICLE,
		// the other commands
		CANCEL,
		INGAMEOPTION,
		QUIT,
		Pause_Game,
		Enter_Chat,
		Space,
		Q,
		Alpha5,
		Alpha6,
		MouseWheel,
		GuidePlus,
		Targeting,
		ShowItemInven,
		ShowNanoInven,
		OpenGamble,
		mode,
		IMenu,
		INPUT_EVENT_SKIP,
		INPUT_EXIT_TUTORIAL,
		INPUT_UI_NANOCOM,
		Max
	}

	public enum Axis
	{
		Horizontal = 0,
		Vertical,
		MouseX,
		MouseY,
		MouseScrollWheel,
		LR_Right,
		UD_Right,
		XBOX_DPAD_X,
		XBOX_DPAD_Y,
		Switch,
		Slot,
		JUMP,
		Max
	}

	static readonly KeyCode[] DefaultKeys = new KeyCode[]
	{
		KeyCode.None,
		KeyCode.W, KeyCode.S, KeyCode.D, KeyCode.A, KeyCode.E, KeyCode.Q, KeyCode.Space, KeyCode.R,
		KeyCode.C, KeyCode.I, KeyCode.J, KeyCode.L, KeyCode.M, KeyCode.B,
		KeyCode.PageUp, KeyCode.PageDown, KeyCode.Delete, KeyCode.End, KeyCode.Home, KeyCode.Insert,
		KeyCode.Mouse0, KeyCode.Tab, KeyCode.F, KeyCode.G, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.V,
		KeyCode.Escape, KeyCode.O, KeyCode.F10, KeyCode.Pause, KeyCode.Return, KeyCode.Space, KeyCode.Q,
		KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Mouse2, KeyCode.F1, KeyCode.Mouse1, KeyCode.Alpha7, KeyCode.Alpha8,
		KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.N, KeyCode.Space, KeyCode.F12, KeyCode.Backslash,
	};

	static readonly KeyCode[] DefaultPadKeys = new KeyCode[]
	{
		KeyCode.None,
		KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.JoystickButton0, KeyCode.None,
		KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None,
		KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None,
		KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3, KeyCode.JoystickButton4, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.JoystickButton5,
		KeyCode.JoystickButton6, KeyCode.JoystickButton7, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None,
		KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None,
		KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None,
	};

	static readonly string[] AxisNames = new string[]
	{
		"Horizontal", "Vertical", "Mouse X", "Mouse Y", "Mouse ScrollWheel", "LR_Right", "UD_Right",
		"XBOX_DPAD_X", "XBOX_DPAD_Y", "Switch", "Slot", "Jump",
	};

	static KeyCode[] keys = (KeyCode[])DefaultKeys.Clone();
	static KeyCode[] altKeys = new KeyCode[(int)Key.Max];
	static KeyCode[] padKeys = (KeyCode[])DefaultPadKeys.Clone();
	static bool[] axisFlip = new bool[(int)Axis.Max];

	public static string[] PadName = new string[] { "Xbox 360", "PlayStation", "Generic" };
	public static int iJoyType = 0;
	public static float CameraSensitivity = 5.0f;

	/// <summary>
	/// Set when a key or mouse button went down; the game frame clears it every frame to count idle
	/// time.
	/// </summary>
	public static bool bInputUpdate = false;

	/// <summary>
	/// Set by a remap that pressed a key already bound to another command; the caller clears it.
	/// </summary>
	public static bool bSameKey = false;

	/// <summary>
	/// While set (during a cut scene), no command reads as pressed and the axes read 0.
	/// </summary>
	public static bool InputDisbaled = false;

	public static int NumKeys()
	{
		return (int)Key.Max;
	}

	static bool Check(KeyCode code, int how)
	{
		if (code == KeyCode.None)
			return false;
		bool b = how == 0 ? Input.GetKey(code) : (how == 1 ? Input.GetKeyDown(code) : Input.GetKeyUp(code));
		if (b)
			bInputUpdate = true;
		return b;
	}

	static bool Check(Key key, int how)
	{
		if (InputDisbaled || key <= Key.NOCOMMAND || key >= Key.Max)
			return false;
		int i = (int)key;
		return Check(keys[i], how) | Check(altKeys[i], how) | Check(padKeys[i], how);
	}

	public static bool GetKey(Key key)
	{
		return Check(key, 0);
	}

	public static bool GetKeyDown(Key key)
	{
		return Check(key, 1);
	}

	public static bool GetKeyUp(Key key)
	{
		return Check(key, 2);
	}

	/// <summary>
	/// The alternate key alone.
	/// </summary>
	public static bool GetAltKey(Key key)
	{
		if (InputDisbaled)
			return false;
		return Check(altKeys[(int)key], 0);
	}

	public static string GetKeyName(Key key)
	{
		return keys[(int)key] == KeyCode.None ? "" : keys[(int)key].ToString();
	}

	public static string GetAltKeyName(Key key)
	{
		return altKeys[(int)key] == KeyCode.None ? "" : altKeys[(int)key].ToString();
	}

	public static string GetPadKeyName(Key key)
	{
		return padKeys[(int)key] == KeyCode.None ? "" : padKeys[(int)key].ToString();
	}

	/// <summary>
	/// The engine axis alone (mouse or stick), flipped when set.
	/// </summary>
	public static float GetAxisOnly(Axis axis)
	{
		if (InputDisbaled)
			return 0.0f;
		float f = Input.GetAxis(AxisNames[(int)axis]);
		if (f != 0.0f)
			bInputUpdate = true;
		return axisFlip[(int)axis] ? -f : f;
	}

	/// <summary>
	/// The pad's stick for the axis (the engine axis of that name on joystick iJoyType).
	/// </summary>
	public static float GetPadAxisOnly(Axis axis)
	{
		if (InputDisbaled)
			return 0.0f;
		float f = Input.GetAxis("Joy" + iJoyType + " " + AxisNames[(int)axis]);
		return axisFlip[(int)axis] ? -f : f;
	}

	/// <summary>
	/// The engine axis plus, for the movement axes, the bound movement keys; clamped to -1..1.
	/// </summary>
	public static float GetAxis(Axis axis)
	{
		float f = GetAxisOnly(axis);
		if (axis == Axis.Horizontal)
		{
			if (GetKey(Key.RIGHTTURN)) f += 1.0f;
			if (GetKey(Key.LEFTTURN)) f -= 1.0f;
		}
		else if (axis == Axis.Vertical)
		{
			float k = 0.0f;
			if (GetKey(Key.FORWARD)) k += 1.0f;
			if (GetKey(Key.BACKWARD)) k -= 1.0f;
			f += axisFlip[(int)axis] ? -k : k;
		}
		return Mathf.Clamp(f, -1.0f, 1.0f);
	}

	public static bool GetAxisFlip(Axis axis)
	{
		return axisFlip[(int)axis];
	}

	public static void SetAxisFlip(Axis axis, bool bFlip)
	{
		axisFlip[(int)axis] = bFlip;
	}

	/// <summary>
	/// The key that went down this frame, or None.
	/// </summary>
	static KeyCode PressedKey()
	{
		if (!Input.anyKeyDown)
			return KeyCode.None;
		foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
		{
			if (code != KeyCode.None && Input.GetKeyDown(code))
				return code;
		}
		return KeyCode.None;
	}

	/// <summary>
	/// Binds the key pressed this frame into the table; false while nothing is pressed, and false
	/// with bSameKey set when the key already serves another command.
	/// </summary>
	static bool Remap(KeyCode[] table, Key key)
	{
		if (key <= Key.NOCOMMAND || key >= Key.Max)
			return false;
		KeyCode code = PressedKey();
		if (code == KeyCode.None)
			return false;
		for (int i = 1; i < (int)Key.Max; i++)
		{
			if (i == (int)key)
				continue;
			if (keys[i] == code || altKeys[i] == code || padKeys[i] == code)
			{
				bSameKey = true;
				return false;
			}
		}
		table[(int)key] = code;
		return true;
	}

	public static bool RemapKey(Key key)
	{
		return Remap(keys, key);
	}

	public static bool RemapAltKey(Key key)
	{
		return Remap(altKeys, key);
	}

	public static bool RemapPadKey(Key key)
	{
		return Remap(padKeys, key);
	}

	/// <summary>
	/// Main and alternate keys back to the defaults.
	/// </summary>
	public static void ResetMappings()
	{
		keys = (KeyCode[])DefaultKeys.Clone();
		altKeys = new KeyCode[(int)Key.Max];
	}

	public static void ResetPadMap()
	{
		padKeys = (KeyCode[])DefaultPadKeys.Clone();
	}

	/// <summary>
	/// Camera sensitivity and axis flips back to the defaults.
	/// </summary>
	public static void ResetInputControl()
	{
		CameraSensitivity = 5.0f;
		axisFlip = new bool[(int)Axis.Max];
	}

	/// <summary>
	/// Releases the mouse that a screen warped, so the next axis reading starts from rest.
	/// </summary>
	public static void WarpMouseFix()
	{
		Screen.lockCursor = false;
	}

	public static void WriteMappings()
	{
		for (int i = 1; i < (int)Key.Max; i++)
		{
			string name = ((Key)i).ToString();
			PlayerPrefs.SetInt("Key_" + name, (int)keys[i]);
			PlayerPrefs.SetInt("AltKey_" + name, (int)altKeys[i]);
			PlayerPrefs.SetInt("PadKey_" + name, (int)padKeys[i]);
		}
		for (int i = 0; i < (int)Axis.Max; i++)
			PlayerPrefs.SetInt("AxisFlip_" + ((Axis)i).ToString(), axisFlip[i] ? 1 : 0);
		PlayerPrefs.SetFloat("CameraSensitivity", CameraSensitivity);
		PlayerPrefs.SetInt("JoyType", iJoyType);
	}

	/// <summary>
	/// Reads what WriteMappings kept; a command never written keeps its current keys.
	/// </summary>
	public static void LoadMappings()
	{
		for (int i = 1; i < (int)Key.Max; i++)
		{
			string name = ((Key)i).ToString();
			keys[i] = (KeyCode)PlayerPrefs.GetInt("Key_" + name, (int)keys[i]);
			altKeys[i] = (KeyCode)PlayerPrefs.GetInt("AltKey_" + name, (int)altKeys[i]);
			padKeys[i] = (KeyCode)PlayerPrefs.GetInt("PadKey_" + name, (int)padKeys[i]);
		}
		for (int i = 0; i < (int)Axis.Max; i++)
			axisFlip[i] = PlayerPrefs.GetInt("AxisFlip_" + ((Axis)i).ToString(), axisFlip[i] ? 1 : 0) != 0;
		CameraSensitivity = PlayerPrefs.GetFloat("CameraSensitivity", CameraSensitivity);
		iJoyType = PlayerPrefs.GetInt("JoyType", iJoyType);
	}
}

/*
 * Draws the login screen on every OnGUI pass and sends the user's choices to the CnLoginMode
 * component on the same object as cnEvent objects. The Log In button, or releasing Return, packs
 * the name, password, server index and port index into event 0. The side buttons send events 3, 4
 * and 5, which carry no data. Start restores a saved user ID and picks server 0 on web player
 * platforms. In Update, the back-quote key toggles shard selection.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CnGuiLogin : MonoBehaviour
{
	public GUISkin thisGUISkin;

	Rect fullWindowPos;

	public Rect labelRect1;
	public Rect labelRect2;
	public Rect labelRect3;
	public Rect labelRect4;

	public Rect textRect1;
	public Rect textRect2;

	/// <summary>
	/// Defaults to 1 and is set to 0 on web player platforms; it goes into slot 2 of the login
	/// event.
	/// </summary>
	int iServerSelected=1;
	int iServerLog=1;

	public Rect toggleRect;
	public Rect buttonRect;
	public Rect buttonRect2;
	
	public Texture BlackTexture;

	Rect mainWindowPos;
	Rect subWindowPos;

	public Texture bgTexture;
	Texture bgTexture2;
	public Texture2D bgWinTexture;
	
	public string textString1 = "";
	public string textString2 = " ";

	public bool bToggleSave = false;
	public bool bButtonLogin=false;

	public bool bInit = false;
	public bool bLogInput = false;

	int iServerPortSelected=0;

	public CnLoginMode loginMode;

	public bool bWarpShard = false;
	private bool bShardSelect = false;

	void Awake() {
		
	}
	// Use this for initialization
	void Start ()
	{
		cnOption.Load();
		
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			iServerSelected = 0;
		}
		bInit = false;
		bButtonLogin = false;

		loginMode = gameObject.GetComponent(typeof(CnLoginMode)) as CnLoginMode;

		// A stored value of 1 fills the name field from "UserID" and ticks Remember Me.
		int iIDSaved = PlayerPrefs.GetInt("IDSaved", 0);

		if (iIDSaved == 1) {
			bToggleSave = true;
			textString1 = PlayerPrefs.GetString("UserID", "");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.BackQuote)) {
			// Only switching this on calls SelectLogServer; switching it off does nothing more.
			bShardSelect = !bShardSelect;

			if (bShardSelect) {
				CnLoginMode logMode = gameObject.GetComponent(typeof(CnLoginMode)) as CnLoginMode;

				if(logMode) {
					logMode.SelectLogServer(iServerLog);
				}
			}
		}
	}


	// Draws the login screen: the name and password window, and the account links beside it.
	void OnGUI()
	{
		GUI.depth = 10;
		GUI.skin = thisGUISkin;
		fullWindowPos = new Rect(0, 0, Screen.width, Screen.height);
		GUI.DrawTexture(fullWindowPos, bgTexture);

		// Input stays off until CnLoginMode allows it, and while a login is on its way.
		GUI.enabled = bLogInput && !bButtonLogin;
		mainWindowPos = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 200);
		subWindowPos = new Rect(Screen.width / 2 + 200, Screen.height / 2 - 100, 200, 200);
		DoLoginWindow(mainWindowPos);
		DoLoginWindow2(subWindowPos);
		GUI.enabled = true;
	}

	void DoLoginWindow(Rect rectPos)
	{
		GUIStyle tempStyle = new GUIStyle("Window");
		tempStyle.normal.background = bgWinTexture;

		int iRand = Random.Range(0, 30);

		GUI.BeginGroup(rectPos,tempStyle);

		rectPos.x =0f;
		rectPos.y =0f;

		GUI.Label(labelRect2,TextManager.GetStr("User Name")+" :");
		GUI.Label(labelRect3,TextManager.GetStr("Password")+" :");
		
		GUI.SetNextControlName("name");
		textString1 = GUI.TextField(textRect1,textString1,32,thisGUISkin.GetStyle("TextField")); 
		
		// GUI.changed is true when this pass edited the name, so only then is the text passed
		// through CoordUtil.StringSplit with '\n'.
		if(GUI.changed)
		{
			textString1 = CoordUtil.StringSplit(textString1,'\n');
		}
		
		GUI.SetNextControlName("pass");
		textString2 = PasswordField(textString2, "*", textRect2, 32,thisGUISkin.GetStyle("TextField"));
		bToggleSave = GUI.Toggle(toggleRect,bToggleSave,TextManager.GetStr("Remember Me"));
		
		
		GUI.SetNextControlName("log");
		if(GUI.Button(buttonRect,TextManager.GetStr("Log In")) ||
		   (Event.current.type == EventType.KeyUp && Event.current.keyCode  == KeyCode.Return))
		{
			cnOption.Load();

			// This flag turns input off through the guard in OnGUI, which stops repeat
			// submissions; within this class only Start clears it.
			bButtonLogin = true;
			
			cnEvent newEvent= new cnEvent();

			newEvent.ElementFuncNumber = 0;
			textString1 = textString1.Trim();
			
			// Slot order is 0 name, 1 password, 2 server index and 3 port index; the port index
			// starts at 0 and is not changed here.
			newEvent[0] = textString1;
			newEvent[1] = textString2;
			newEvent[2] = iServerSelected;
			newEvent[3] = iServerPortSelected;
			loginMode.ReceiveEvent(newEvent);
		}
		
		
		// Focus moves to window 1 and the name field only once, so later passes don't pull focus
		// back while the user types.
		if(!bInit) {
			GUI.FocusWindow(1);
			
			GUI.FocusControl("name");
		
			bInit = true;
		}
		
		GUI.EndGroup();
		
	}
	
	void DoLoginWindow2(Rect rectPos)
	{
		GUILayout.BeginArea(rectPos);

		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.BeginVertical();

		GUILayout.Space(15);

		if(GUILayout.Button(TextManager.GetStr("Register") ) ) {
			cnEvent newEvent = new cnEvent();
			newEvent.ElementFuncNumber = 3;
			
			loginMode.ReceiveEvent(newEvent);
		}

		if (GUILayout.Button(TextManager.GetStr("Manage Account")))
		{
			cnEvent newEvent = new cnEvent();

			newEvent.ElementFuncNumber = 4;

			loginMode.ReceiveEvent(newEvent);
		}

		if (GUILayout.Button(TextManager.GetStr("Community")))
		{
			cnEvent newEvent = new cnEvent();
			
			newEvent.ElementFuncNumber = 5;
			
			loginMode.ReceiveEvent(newEvent);
		}
		
		
		GUILayout.FlexibleSpace();

		GUILayout.EndVertical();

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
	}

	
	/// <summary>
	/// On Repaint and mouse-down events the field shows one mask character per real character, and
	/// on other events it holds the real text, so key input edits the real password. For example,
	/// "abc" is painted as "***", and typing d on a key event changes "abc" to "abcd". The result
	/// is trimmed.
	/// </summary>
	string PasswordField(string password,string maskChar,Rect r,int maxCharacters,GUIStyle guistyle){
		string charDisplay = "";
		
		if(Event.current.type == EventType.Repaint || Event.current.type == EventType.mouseDown){
			charDisplay = "";
			for (int i=0;i<password.Length;i++){
				charDisplay+=maskChar;
			}
		}else{
			charDisplay = password;
		}
		
		// Clearing the flag first means only an edit in this field copies the shown text back into
		// password.
		GUI.changed = false;
		
		charDisplay = GUI.TextField(r,charDisplay,maxCharacters,guistyle);
		
		if(GUI.changed){password = charDisplay;}
		
		return password.Trim();
	}
}

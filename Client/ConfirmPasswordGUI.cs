/*
 * Re-asks for the account password before a purchase. Start finds the CashmallGUI and CnLoginMode,
 * which ShowPopup needs for the user name, so Start must run first. ShowPopup resets the form and
 * stores the callback; DrawPopup, called for each GUI pass while showing, dims the screen and
 * draws the form. CONTINUE or Return starts ConfirmPassword on the CashmallGUI object, which posts
 * the name and password and reads a status attribute from the XML reply. On SUCCESS it sets the
 * static flag, hides the dialog and runs the callback; otherwise the failure text is shown, and
 * checkingPassword disables the buttons while the request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ConfirmPasswordGUI : MonoBehaviour {

	public delegate void PasswordAccepted();

	public GUISkin skin;
	public Texture2D BlackTexture;
	public PasswordAccepted callback;
	public bool showing;
	
	public CashmallGUI.GUIelement window 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement logo 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement titleLabel 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement textLabel 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement usernameLabel 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement usernameText 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement passwordLabel 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement passwordText 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement failedLabel 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement cancelButton		= new CashmallGUI.GUIelement();	
	public CashmallGUI.GUIelement continueButton 	= new CashmallGUI.GUIelement();	

	private CashmallGUI cashmall;
	private CnLoginMode login;
	/// <summary>
	/// Static, so one success holds for every instance; nothing here sets it back to false.
	/// </summary>
	private static bool confirmed;

	/// <summary>
	/// Set again by ShowPopup so that the first DrawPopup afterwards moves keyboard focus to the
	/// password field.
	/// </summary>
	private bool init = true;

	private string username = "";
	private string password = "";
	
	private bool confirmationFailed;
	private int depth;
	
	void Start ()
	{
		cashmall = FindObjectOfType(typeof(CashmallGUI)) as CashmallGUI;
		login = FindObjectOfType(typeof(CnLoginMode)) as CnLoginMode;
	}

	/// <summary>
	/// Shows the dialog at the given GUI depth, for the logged-in account's user name; accepted runs
	/// once the password is confirmed.
	/// </summary>
	public void ShowPopup(int iDepth, PasswordAccepted accepted)
	{
		depth = iDepth;
		callback = accepted;
		username = login.SzID;
		password = "";
		confirmationFailed = false;
		init = true;
		showing = true;
	}

	public void DrawPopup()
	{
		GUI.enabled = true;

		// Drawing the black texture at 75% alpha over the full screen dims everything behind the
		// dialog.
		Color tmpColor = Color.white;
		tmpColor.a = 0.75f;
		GUI.color = tmpColor;

		Rect screenRect = new Rect(0,0,Screen.width,Screen.height);
		GUI.DrawTexture(screenRect, BlackTexture);

		GUI.color = Color.white;

		GUI.depth = depth;
		GUI.skin = skin;

		GUI.BeginGroup(window.pos, window.style);
			GUI.Label(logo.pos, "", logo.style);

			GUI.Label(titleLabel.pos, TextManager.GetStr("CONFIRM PASSWORD"), titleLabel.style);
			GUI.Label(textLabel.pos, TextManager.GetStr("Before you can purchase this item, you must re-enter your password for security purposes."), textLabel.style);
			
			GUI.Label(usernameLabel.pos, TextManager.GetStr("USER NAME"), usernameLabel.style);
			GUI.Label(passwordLabel.pos, TextManager.GetStr("PASSWORD"), passwordLabel.style);
			
			GUI.Label(usernameText.pos, username, usernameText.style);
			GUI.SetNextControlName("pass");
			// At most 32 characters; the control name "pass" is what FocusControl uses below.
			password = PasswordField(passwordText.pos, password, "*", 32, passwordText.style);	

			// Disables only the buttons drawn after this line while a check is in flight; the
			// password field above stays editable.
			GUI.enabled = !checkingPassword;
			GUI.SetNextControlName("cancel");
			if (GUI.Button(cancelButton.pos, TextManager.GetStr("CANCEL"), cancelButton.style)) { showing = false; SoundUtil.ButtonSound(); }

			GUI.SetNextControlName("log");
			if (GUI.Button(continueButton.pos, TextManager.GetStr("CONTINUE"), continueButton.style) || (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return))
			{
				username = username.Trim();
				cashmall.StartCoroutine(ConfirmPassword(username, password));
			}
			
			if (confirmationFailed)
			{
				GUI.Label(failedLabel.pos, TextManager.GetStr("LOGIN FAILED. Please check your password and try again."), failedLabel.style);
			}
		
		// FocusControl can only find "pass" after its name has been set in this same pass, which
		// is why this comes after the field is drawn.
		if (init)
		{
			GUI.FocusWindow(1);
			GUI.FocusControl("pass");
			init = false;
		}

		GUI.EndGroup();
	}
	
	bool checkingPassword;
	
	/// <summary>
	/// On Repaint and mouse down the field gets one maskChar per character, e.g. "abc" shows as
	/// "***"; for other events, including key presses, it gets the real text, so typing edits the
	/// real string. GUI.changed is cleared first so only an edit to this field replaces the
	/// password, and leading or trailing spaces are always trimmed.
	/// </summary>
	private string PasswordField(Rect r, string password, string maskChar, int maxCharacters, GUIStyle guistyle)
	{
        string test = "";
		if (Event.current.type == EventType.Repaint || Event.current.type == EventType.mouseDown)
		{
			test = "";
			
			for (int iLoop = 0; iLoop < password.Length; iLoop++)
			{
				test += maskChar;
			}
		}
		else
		{
			test = password;
		}
		GUI.changed = false;
		test = GUI.TextField(r, test, maxCharacters, guistyle);
		if (GUI.changed)
		{
			password = test;
		}

		password = password.Trim();

		return password;
	}
	
	public IEnumerator ConfirmPassword(string userName, string password)
	{
		checkingPassword = true;
		
        string url = CnLoginMode.strAudienceUrl;
        WWWForm post = new WWWForm();
        post.AddField("userName", userName);
        post.AddField("password", password);
        post.AddField("submit", "Login");
        // The yield waits until the request finishes before the reply is parsed.
        var rspPassword = new WWW(url, post);
        yield return rspPassword;
		
 		XmlDocument doc = new XmlDocument();
		// Without a resolver, no external DTDs or entities in the reply are fetched.
		doc.XmlResolver = null;
		doc.LoadXml(rspPassword.data);
		XmlNode node = doc.DocumentElement;
		// Success needs the root element's status attribute to be exactly SUCCESS; any other value
		// shows the failure label and leaves the dialog open.
		if (node.Attributes.GetNamedItem("status").InnerText == "SUCCESS") 
		{
			confirmationFailed = false;
			confirmed = true;
			showing = false;
			callback();
		} 
		else 
		{
			confirmationFailed = true;
		}
		checkingPassword = false;
	}
	
	public static bool Confirmed
	{
		get { return ConfirmPasswordGUI.confirmed; }
	}
}

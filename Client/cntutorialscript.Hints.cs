using UnityEngine;

// The rest of cntutorialscript: the subtitle and picture hints its steps put on the screen.
// OnGUI draws what these add to StringList and TextureList; ClearSubText and HidePic clear them.
public partial class cntutorialscript : MonoBehaviour {

	// A subtitle line at (x, y) in the colour (r, g, b), 0 to 255 each.
	StringDisplay SubText(int x, int y, int r, int g, int b, string str)
	{
		StringDisplay SD = new StringDisplay();
		SD.strSubText = str;
		SD.TextPos = new Vector2(x, y);
		SD.subColor = new Color(r / 255f, g / 255f, b / 255f);
		StringList.Add(SD);
		return SD;
	}

	// A hint picture from the tutorial's art, with its top left at (x, y).
	void ShowPic(int x, int y, string name)
	{
		ShowCursorPic(x, y, name, eAnidirection.None);
	}

	// A hint picture that bobs toward dir (an arrow pointing at something).
	void ShowCursorPic(int x, int y, string name, eAnidirection dir)
	{
		Texture tex = AssetLoader.Load("Tutorial/" + name + ".png", typeof(Texture)) as Texture;
		if (tex == null)
			return;
		TutDisplay TD = new TutDisplay();
		TD.ShowTexture = tex;
		TD.TexRect = new Rect(x, y, tex.width, tex.height);
		TD.dir = dir;
		TextureList.Add(TD);
	}

	// A cut-scene from its start: the chapter waits (Update) and the cinematic bars and the skip prompt show
	// until SkipEventScene ends it, puts the scene's end state and gives back the HUD and the player's camera.
	void StartEventScene(eSceneNumber scene)
	{
		CurSceneNumber = scene;
		bEventScene = true;
		CinematicScreenFalg = true;
		fScreenAlpha = 1.0f;
	}

	// Movement chapter: the opening cut-scene (BasicMoveEvent moves the step to 1 during its
	// panorama and to 2 when it ends, as its skip does), then the arrow-key hints until the player
	// walks forward, then the combat chapter (arrayFunc[1]).
	void Chapter_02()
	{
		if (pFlag[(int)eFlagType.StepNum] == 0)
		{
			InitStep(1);
			StartCoroutine("BasicMoveEvent");
			StartEventScene(eSceneNumber.BasicMoveEvent);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 2)
		{
			// the player's place in the Hyperlair from here on, by the fight the next chapter brings (where the
			// fight's end, BasicCombatEvent_C, puts it again)
			myuser.transform.position = new Vector3(566, -107+6, 663+18);
			InitStep(3);
			// InitStartChapter locked everything; walking, turning and jumping are free from here on
			// (Chapter_05 pushes this state before it locks them for the talk).
			for (int i = (int)eLock.Front; i <= (int)eLock.Jump; ++i)
				LockInput(i, false);
			StartCoroutine("BasicArrowKey");
		}
		else if (pFlag[(int)eFlagType.StepNum] == 3 && CheckEvent((int)eCheckEvent.MoveEvent, (int)AvatarUtil.DirNum.UP))
		{
			StopCoroutine("BasicArrowKey");
			InitStep(0);	// the combat chapter starts at its first step, as the other chapters' ends set it
			InitChapter(1);
		}
	}
}

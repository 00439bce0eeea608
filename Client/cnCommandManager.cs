// Which command input has the focus: the tutorial gives it to the chat while it runs.
public static class cnCommandManager
{
	public static UnityEngine.MonoBehaviour focus;

	public static void SetFocusCommand(UnityEngine.MonoBehaviour command)
	{
		focus = command;
	}
}

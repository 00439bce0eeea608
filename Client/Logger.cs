/*
 * Static logging front end whose mode is read lazily from the "DebugLogging" PlayerPrefs integer,
 * defaulting to Off, and persisted by SetMode. Debug mode writes to Unity's Debug log, Console
 * mode writes to System.Console with no trailing newline, and Off drops messages, though both
 * LogError overloads still reach Debug.LogError.
 */
using UnityEngine;

public class Logger : MonoBehaviour
{
	public enum Mode { Off = 0, Console = 1, Debug = 2 }

	static private Mode mode;
	static private bool inited;

	static private void InitMode()
	{
		mode = (Mode)(PlayerPrefs.GetInt("DebugLogging", ((int)Mode.Off)));
		inited = true;
	}

	static public void Log( object message )
	{
		if (!inited)
			InitMode();

		switch( mode )
		{
		case Mode.Debug:
			Debug.Log( message );
			break;
		case Mode.Console:
			System.Console.Write( message.ToString() );
			break;
		}
	}

	static public void LogWarning( object message )
	{
		if (!inited)
			InitMode();

		switch( mode )
		{
		case Mode.Debug:
			Debug.LogWarning( message );
			break;
		case Mode.Console:
			System.Console.Write( message.ToString() );
			break;
		}
	}

	static public void LogError( object message )
	{
		if (!inited)
			InitMode();

        // Unlike the other methods, this overload ignores the mode and logs through Debug.LogError
        // even in Console mode.
        Debug.LogError(message);
    }

    static public void Log(object message, Object context)
    {
        if (!inited)
            InitMode();

        switch (mode)
        {
            case Mode.Debug:
                Debug.Log(message, context);
                break;
            case Mode.Console:
                System.Console.Write(message.ToString() + "@" + context.ToString());
                break;
        }
    }

    static public void LogError(object message, Object context)
    {
        if (!inited)
            InitMode();


        switch (mode)
        {
            // Off falls through to Debug, so errors with a context are never dropped.
            case Mode.Off:
            case Mode.Debug:
                Debug.LogError(message, context);
                break;
            case Mode.Console:
                System.Console.Write("ERROR: " + message.ToString() + "@" + context.ToString());
                break;
        }
    }

	static public void SetMode( Mode m )
	{
		mode = m;
		PlayerPrefs.SetInt("DebugLogging", ((int)mode));
		// Setting inited here keeps a later call from reloading the mode from PlayerPrefs.
		inited = true;
	}

	static public Mode GetMode()
	{
		if (!inited)
			InitMode();
		return mode;
	}
}

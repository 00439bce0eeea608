/*
 * Holds one chat bubble's text, timing, measured size and type.
 */
using UnityEngine;

public class cnChatString {
    public string chatstring;
    public float fStartTime;
    public float fMaxTime;
    public Vector2 ChatSize;
    public eChatbubbleType ChatType;
}

using UnityEngine;

public class cnItemDisplayInfo
{
}

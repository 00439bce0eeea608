/*
 * A trigger subtype that adds nothing to the base trigger.
 */
using UnityEngine;

public class EpXcomTrigger : EpTrigger {
}

/*
 * Adds nothing to EpTrigger; it only gives this trigger its own component type.
 */
using UnityEngine;

public class EpEcomTrigger : EpTrigger {
}

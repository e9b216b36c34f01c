/*
 * Adds nothing of its own; all behavior comes from MAnimationPet.
 */
using UnityEngine;

public class Pet006 : MAnimationPet
{
}

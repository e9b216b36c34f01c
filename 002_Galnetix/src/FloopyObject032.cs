/*
 * Declares an MBoneAniObject subtype that adds no members, so all of its behaviour comes from the
 * base class.
 */
using UnityEngine;



public class FloopyObject032 : MBoneAniObject
{
}

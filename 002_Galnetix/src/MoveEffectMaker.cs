/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using PririRix;

public class MoveEffectMaker : MonoBehaviour
{
}

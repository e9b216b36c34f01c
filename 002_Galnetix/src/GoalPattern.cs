/*
 * Base class for pattern goals that adds nothing to Goal itself.
 */
using UnityEngine;

public class GoalPattern : Goal
{
    public GoalPattern()
    {
    }
}

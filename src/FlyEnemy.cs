/*
 * Declares an enemy kind that inherits everything from BaseEnemy and adds no members.
 */
using UnityEngine;

public class FlyEnemy : BaseEnemy
{
}

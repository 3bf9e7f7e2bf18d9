/*
 * Declares an enemy kind that adds nothing to BaseEnemy and changes none of it.
 */
using UnityEngine;

public class StaticEnemy : BaseEnemy
{
}

/*
 * Declares an enemy kind with no members of its own, so all its behaviour comes from BaseEnemy.
 */
using UnityEngine;

public class LandEnemy : BaseEnemy
{
}

/*
 * Declares an empty BaseEnemy subclass that adds no fields or methods.
 */
using UnityEngine;

public class SimpleFlyEnemy : BaseEnemy
{
}

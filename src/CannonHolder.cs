/*
 * Groups Cannon components so their owner can start, stop or fire all of them together, and
 * remembers whether ActivateCannons or DeactivateCannons was called last.
 */
using UnityEngine;

public class CannonHolder : MonoBehaviour
{
	public Cannon[] cannons;
	
	private bool activated;
	
	public void ActivateCannons()
	{
		for (int i = 0; i < cannons.Length; i++)
		{
			cannons[i].Activate();
		}
		activated = true;
	}
	
	public void DeactivateCannons()
	{
		for (int i = 0; i < cannons.Length; i++)
		{
			cannons[i].Deactivate();
		}
		activated = false;
	}
	
	public bool isActivated()
	{
		return activated;
	}
	
	public void FireAll()
	{
		for (int i = 0; i < cannons.Length; i++)
		{	
			cannons[i].Fire();			
		}		
	}
	
	public void FireRandom()
	{
		// The integer overload excludes its upper bound, so this picks index 0 to Length-1; at
		// least one cannon is required.
		cannons[Random.Range(0, cannons.Length)].Fire();
	}
	
	public void IncreaseFireRate()
	{
		foreach (Cannon cannon in cannons)
		{
			// Restarting each cannon applies the shorter rate and reruns its start delay. It also
			// activates cannons that were inactive. The rate goes 1.0 → 0.9 → 0.81 over successive
			// calls.
			cannon.Deactivate();
			cannon.fireRate *= 0.9f;
			cannon.Activate();
		}
	}
}

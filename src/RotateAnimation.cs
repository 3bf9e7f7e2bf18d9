/*
 * Spins every listed object about the world y axis at time degrees per second, positive for Right
 * and negative for Left. direction is read again each frame, so a change takes effect at once.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {

    public enum Direction { Left, Right }

    public GameObject [] objects;

    public float time = 100;
    public Direction direction = Direction.Right;

    int sign = 1;

    // Update is called once per frame
    void Update()
    {
        if (direction == Direction.Left)
        {
            sign = -1;
        }
        else
        {
            sign = 1;
        }
        foreach (GameObject obj in objects)
        {
            obj.transform.Rotate(0, sign * Time.deltaTime * time, 0, Space.World);
        }
    }
}

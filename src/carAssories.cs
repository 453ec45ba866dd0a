using UnityEngine;

/// <summary>
/// On each car: its driver shown while driving, its doors and its seats.
/// </summary>
public class carAssories : MonoBehaviour
{
    public GameObject player;

    public void MakeTheDoorClose()
    {
        foreach (Door door in GetComponentsInChildren<Door>())
        {
            if (door.isOpen)
            {
                door.OpenDoor();
            }
        }
    }

    public void OpenFirstDoor()
    {
        Door door = GetComponentInChildren<Door>();
        if (!door.isOpen)
        {
            door.OpenDoor();
        }
    }

    /// <summary>
    /// Whether any seat of this car holds a bag or the box.
    /// </summary>
    public bool isWeMoveSomeThing()
    {
        foreach (CarBag seat in GetComponentsInChildren<CarBag>())
        {
            if (!seat.isPlaceEmpty)
            {
                return true;
            }
        }
        return false;
    }
}

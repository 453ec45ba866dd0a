/// <summary>
/// A house door plays its own sound; a car door plays the car door sounds and snaps shut.
/// </summary>
public enum DoorType
{
    HomeDoor,
    CarDoor
}

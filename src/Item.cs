using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stolen objects of one kind (one StealableItem.key) stacked together in a bag, the box or a
/// trunk.
/// </summary>
public class Item
{
    public List<GameObject> items = new List<GameObject>();
}

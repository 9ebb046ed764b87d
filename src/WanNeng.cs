/*
 * Component holding an inspector-assigned list of GameObjects, with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class WanNeng : MonoBehaviour {
    public List<GameObject> jioncubes;
}

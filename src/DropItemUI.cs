/*
 * Holds a list of drop-item slots and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemUI : MonoBehaviour {

    public List<DItemUI> DropItemList;

}

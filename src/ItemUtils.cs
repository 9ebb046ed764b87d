/*
 * Rebuilds the bag from the PlayerPrefs string under BAGDATA, which holds eight comma-separated
 * fields per item, into a list of Item objects.
 */
using System.Collections.Generic;


using UnityEngine;

public class ItemUtils
{
    private string KEY_DATA = "BAGDATA";
    private string data = string.Empty;
    private string[] dataSplit;

    Item item;

    public List<Item> Load()
    {
        List<Item> list = new List<Item>();
        string str = PlayerPrefs.GetString(KEY_DATA, string.Empty);
        Debug.Log("BagData :" + str);
        dataSplit = str.Split(',');
        // Integer division drops a trailing partial record: 17 fields give 2 items and the last
        // field is ignored; an empty string gives no items. A non-numeric number field or a flag
        // other than true/false makes Parse throw.
        for (int i = 0; i < dataSplit.Length / 8; i++)
        {
            item = new Item();
            item.ID = int.Parse(dataSplit[i * 8]);
            item.Name = dataSplit[i * 8 + 1];
            item.Icon = dataSplit[i * 8 + 2];
            item.Count = int.Parse(dataSplit[i * 8 + 3]);
            item.IsFight = bool.Parse(dataSplit[i * 8 + 4]);
            item.Type = int.Parse(dataSplit[i * 8 + 5]);
            item.IsUse = bool.Parse(dataSplit[i * 8 + 6]);
            item.Illustrate = dataSplit[i * 8 + 7];
            list.Add(item);
        }
        return list;
    }

}

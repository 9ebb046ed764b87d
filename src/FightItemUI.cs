/*
 * Using the item shows 3D icon 6 and adds its button through the editor target.
 */
using UnityEngine;

public class FightItemUI : MonoBehaviour
{

    public void Use()
    {
        // The coroutine runs on this component, so it stops if this object is deactivated.
        StartCoroutine(Icon3DUI.icon3d.GetIcon(6));
        MFGameController.controller.editorTarget.AddPrefabBtn(0, 6);
    }

}

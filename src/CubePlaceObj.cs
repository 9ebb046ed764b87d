/*
 * Sets the editor's static ClickMoFang flag while the mouse is held on a cube whose CubeParent is
 * not yet waiting to be destroyed, and clears it on release.
 */
using UnityEngine;

public class CubePlaceObj : MonoBehaviour
{
    void OnMouseDown()
    {
        // Objects tagged cube sit two levels below their CubeParent, and any other tag is taken as
        // three levels below.
        if (this.gameObject.tag == "cube")
        {
            if (transform.parent.parent.GetComponent<CubeParent>().isCanDestroy == false)
            {
                RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang = true;

            }
        }
        else {
            if (transform.parent.parent.parent.GetComponent<CubeParent>().isCanDestroy == false)
            {
                RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang = true;
            }
        }

    }
    void OnMouseUp()
    {
        RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang = false;
    }
}

/*
 * On any trigger entry, waits 0.01 s through Invoke, then switches the parent GameObject to the
 * "Default" layer through Ulti.ChangeLayer.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Invoke("EffectOver", 0.01f);

    }
    private void EffectOver()
    {
        ChangeLayer();
    }
    private void ChangeLayer()
    {
        Ulti.ChangeLayer(transform.parent.gameObject, "Default");
    }
}

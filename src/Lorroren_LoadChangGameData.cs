/*
 * A component with one public, parameterless method, LoadChangeScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lorroren_LoadChangGameData : MonoBehaviour
{
   public void LoadChangeScene()
    {

    }
}

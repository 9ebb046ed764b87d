/*
 * Holds a scroll view transform, a prefab and a start flag, but its Awake and OnEnable bodies are
 * empty, so it adds no behaviour by itself.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;


public class EnhanceShow : MonoBehaviour
{
       private EnhancelScrollView enhanceScrollView;
        public Transform scrollView;
        public GameObject prefab;
        private bool isstart = true;

    void Awake()
    {
       
    }
    
    void OnEnable()
    {
       
    }
}

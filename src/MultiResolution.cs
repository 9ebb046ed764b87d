/*
 * Widens or narrows the object's horizontal scale once, at start, so a layout built for a 480×800
 * portrait screen fits the current screen's width relative to its height. The y scale is kept and
 * z is set to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiResolution : MonoBehaviour
    {
        static float BASE_WIDTH = 480;
        static float BASE_HEIGHT =  800;
        private Transform m_tranform;
        private float baseRatio; //屏幕调节比例
        private float percentScale;

        // Use this for initialization
        void Start()
        {
            m_tranform = transform;
            setScale();
        }
        void setScale()
        {
            // Example: on a 1080×1920 screen, baseRatio = 0.6 × 1920 = 1152 and percentScale =
            // 1080 / 1152 = 0.9375, so x shrinks to 93.75%. Because this multiplies the existing
            // x, calling it twice would apply the factor twice.
            baseRatio = (BASE_WIDTH / BASE_HEIGHT) * Screen.height;
            percentScale = Screen.width / baseRatio;
            m_tranform.localScale = new Vector3(m_tranform.localScale.x * percentScale, m_tranform.localScale.y, 1);
        }
    }

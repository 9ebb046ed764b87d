/*
 * Spins the attached UI Image about its z-axis by rotateAngel degrees every rotateSpeed seconds,
 * which is an interval rather than a speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lorroren_ImageAutoRotate : MonoBehaviour {
    Image myImage;
    public float rotateAngel;
    public float rotateSpeed;
    // Use this for initialization
    void Start () {
        myImage = GetComponent<Image>();
        InvokeRepeating("RotateImage", 0, rotateSpeed);
	}
    public void RotateImage()
    {
        myImage.transform.Rotate(Vector3.back * rotateAngel);
    }
}

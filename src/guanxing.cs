using UnityEngine;

/// <summary>
/// Rotates the body directly while a touch drags, then on mouse-up spins it with torque taken from
/// the last drag.
/// </summary>
public class guanxing : MonoBehaviour
{  
    float x = 0;
    float y = 0;
    public Vector3 Torque;
    public float speed = 10;
    Rigidbody rigi;
    float mtime;
    bool released;
	// Use this for initialization
	void Start () 
    {
        speed = 10;
        rigi=gameObject.GetComponent<Rigidbody>();
	}

    void FixedUpdate()
    {
        if (MFGameController.controller.GameState == GameState.START)
        {
            if (released)
            {
                // Torque still holds the last drag delta here, because Update neither clears it
                // nor freezes the spin while a release waits for this physics step.
                released = false;
                rigi.AddRelativeTorque(Torque * speed);
            }
            if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					transform.Rotate(Torque *Time.deltaTime* speed);
				}
			}	
        }
    }
	// Update is called once per frame
	void Update () 
    {
        if (MFGameController.controller.GameState == GameState.START)
        {
            if (Input.GetMouseButtonDown(0))
            {
                rigi.freezeRotation = true;
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                rigi.freezeRotation = false;

                x = Input.GetTouch(0).deltaPosition.x;
                y = Input.GetTouch(0).deltaPosition.y;

                // A vertical drag turns the body about x and a horizontal drag about y. For
                // example, a delta of (5,2) gives a torque of (-2,5,0).
                Torque = new Vector3(-y, x, 0);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Seen once per rendered frame; the next physics step spins the body once.
                released = true;
            }
            else if (!released)
            {
                
                // A magnitude is never negative, so this freezes rotation only once the spin has
                // fully stopped.
                if (rigi.angularVelocity.magnitude <= 0)
                {
                    rigi.freezeRotation = true;
                }

                Torque = Vector3.zero; 
            }
        }
		
	}
}

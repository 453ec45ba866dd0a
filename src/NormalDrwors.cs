/*
 * Slides a drawer between its starting local position and openPos over a two-second window. When
 * the window ends, it flips the open state and enables or disables the child sphere colliders to
 * match.
 */
using UnityEngine;

public class NormalDrwors : MonoBehaviour
{
    public bool isOpen;
    public bool isLeft;
    public bool isDrwer;
    bool playDoorAnimation;
    Vector3 currpos;Quaternion currRot;

    public Vector3 openPos;

    public float doorDiraction = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Captures the closed position in local space, the same space openPos is compared in.
        currpos = transform.localPosition;
         
    }

    public void PickUpItem()
    {
        if (!playDoorAnimation)
        {
             playDoorAnimation = true;
            // Update lerps only while the flag is set, so a second pickup before OffAnimation runs
            // is ignored.
            Invoke("OffAnimation", 2f);
           
        }
    }



    void OffAnimation ()
    {
        playDoorAnimation = false;
        isOpen = !isOpen;

        if (!isOpen)
        {
            // Lerp by deltaTime never fully arrives, so the closed position is snapped exactly;
            // the open side is left wherever the lerp stopped.
            transform.localPosition = currpos;
            var allSpehereCollider = transform.GetComponentsInChildren<SphereCollider>();
            for (int i = 0; i < allSpehereCollider.Length; i++)
            {
                allSpehereCollider[i].enabled = false;
            }
        }
        else
        {
            var allSpehereCollider = transform.GetComponentsInChildren<SphereCollider>();
            for (int i = 0; i < allSpehereCollider.Length; i++)
            {
                allSpehereCollider[i].enabled = true;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (playDoorAnimation)
        {
            if (!isOpen)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, openPos,Time.deltaTime);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, currpos, Time.deltaTime);
            }
        }
    }
}

/*
 * Keeps a camera framing the policeman and the thief on every enable and every frame: it places
 * the camera at the midpoint of their positions plus posOffset, looks at that midpoint, and sets
 * the field of view to their distance clamped between maxZoomIn and maxZoomOut.
 */
using UnityEngine;

public class policemanCam : MonoBehaviour
{
    public GameObject PoliceMan;
    public GameObject Theif;
    public Vector3 posOffset;
    public float maxZoomOut, maxZoomIn;
    void Start()
    {
        SetCamPosition();
    }
    void OnEnable()
    {
        SetCamPosition();
    }

    void LateUpdate()
    {
        SetCamPosition();
    }

    public void SetCamPosition()
    {
        // A zero-size box at the policeman, grown to take in the thief, centres on the midpoint of
        // the two.
        Bounds bounds = new Bounds(this.PoliceMan.transform.position, Vector3.zero);
        bounds.Encapsulate(this.PoliceMan.transform.position);
        bounds.Encapsulate(Theif.transform.position);

        Vector3 center = bounds.center;
        

        Vector3 endPos = center + posOffset;

        float boundsMagnitude = bounds.size.magnitude;
        // For example, points 3 units apart in x and 4 in y give a magnitude of 5, which a
        // maxZoomIn of 30 raises to a field of view of 30.
        GetComponent<Camera>().fieldOfView = Mathf.Clamp(boundsMagnitude, maxZoomIn, maxZoomOut);

        transform.position = endPos;
        transform.LookAt(center);
    }
}

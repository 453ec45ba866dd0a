/*
 * Entering the run button sets the walker's run value and the touch button's toggled state, and
 * leaving clears both. Update clears only the toggled state whenever there is sideways or backward
 * input, leaving the walker's run value as it is. StartWalking flips a local flag on each call and
 * hands it to the walker.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RunBtnManager : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler
{
    [SerializeField]
    GameObject Player, RunBtn;
    bool isEventOccor = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Player.GetComponent<FPSRigidBodyWalker>().SetRunBtnValue(true);
        RunBtn.GetComponent<ControlFreak2.TouchButton>().toggledCur = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Player.GetComponent<FPSRigidBodyWalker>().SetRunBtnValue(false);
        RunBtn.GetComponent<ControlFreak2.TouchButton>().toggledCur = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Player.GetComponent<FPSPlayer>().InputComponent.moveX != 0 || Player.GetComponent<FPSPlayer>().InputComponent.moveY < 0)
        {
            RunBtn.GetComponent<ControlFreak2.TouchButton>().toggledCur = false;
        }
    }

    public void StartWalking()
    {
        // The first call passes true, the second false, and so on.
        isEventOccor = !isEventOccor;
        Player.GetComponent<FPSRigidBodyWalker>().SetWalking(isEventOccor);
    }
}

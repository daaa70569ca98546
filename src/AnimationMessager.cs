using UnityEngine;

public class AnimationMessager : MonoBehaviour
{
    public GameObject TargetObject;
    
    // Each of these messages is sent from the FBX animation in play, either in the
    // Unity Editor or within the game itself. In the editor, these messages can be
    // "recorded", that is to say, the timeline of the animation can be traced, and
    // specific 'events' placed in the desired moments of such timeline. Once the
    // animation hits the time marked for such event, the corresponding event is
    // triggered in the game object that has this script
    public void NewEvent(int eventParameter)
    {
        if (eventParameter < 100)
        {
            if (TargetObject != null)
            {
                TargetObject.SendMessage("TriggerGFX", eventParameter, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (TargetObject != null)
            {
                TargetObject.SendMessage("StopGFX", eventParameter-100, SendMessageOptions.DontRequireReceiver); // We use 100 as a reference to this should be a stopping call
            }
        }
    }

    public void OnCanMove()
    {

    }

    public void OnSkillApply()
    {
        
    }

    public void OnStartApply()
    {

    }

    public void OnEndApply()
    {

    }
}

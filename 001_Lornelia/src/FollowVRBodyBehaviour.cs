/*
 * Each frame, moves this object under the followed VR rig's head while keeping it at the rig's own
 * height, on whichever Unity callback is chosen in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Lornelia;
using Lornelia.VR;

public class FollowVRBodyBehaviour : MonoBehaviour
{
    [SerializeField]
    private VRRig rigToFollow;

    [SerializeField]
    private EUnityCallback updateCallback;

    private void Awake()
    {
        UnityPostCallback.Add(updateCallback, OnUpdate);
    }

    private void OnDestroy()
    {
        UnityPostCallback.Remove(updateCallback, OnUpdate);
    }

    private bool OnUpdate()
    {
        // With no rig set the callback stays registered and waits until SetRigToFollow supplies
        // one.
        if(rigToFollow == null)
        {
            return true;
        }


        Vector3 pos = rigToFollow.Head.transform.position;
        // Uses the head's horizontal position but the rig root's height, so the object tracks the
        // body at floor level instead of floating at head height.
        pos.y = rigToFollow.transform.position.y;
        this.transform.position = pos;



        return true;
    }

    public void SetRigToFollow(VRRig vrRig)
    {
        rigToFollow = vrRig;
    }
}

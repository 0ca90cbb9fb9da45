/*
 * Copies a target transform's position and rotation in the frame phase named by updateCallback,
 * through UnityPostCallback so it runs after other scripts in that phase. It registers in Awake
 * and unregisters the same callback in OnDestroy.
 */
using UnityEngine;
using Lornelia;

/// <summary>
/// Copies the pose of a transform in the chosen update phase.
/// </summary>
public class FollowBehaviour : MonoBehaviour
{
    [SerializeField] private EUnityCallback updateCallback;

    private Transform transformToFollow;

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
        // With no target set, the object stays where it is.
        if (transformToFollow != null)
        {
            transform.SetPositionAndRotation(transformToFollow.position, transformToFollow.rotation);
        }
        return true;
    }

    public void SetTransformToFollow(Transform target)
    {
        transformToFollow = target;
    }
}

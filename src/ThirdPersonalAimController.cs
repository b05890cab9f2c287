/*
 * Bends a humanoid's spine and shoulders toward an aim direction; the owner calls ManualUpdate
 * with the target relative to the fire spot. The offsets accumulate across calls: x adds spine yaw
 * about the character's up axis, clamped to ±90°, and y subtracts shoulder pitch about its right
 * axis, clamped to ±60°. A zero vector resets both offsets.
 */
using System;
using UnityEngine;

public class ThirdPersonalAimController
{
    private Transform _boneSpine;
    private Transform _boneLeftShoulder;
    private Transform _boneRightShoulder;
    private Transform _transform;
    private float _curSpineAngleOffset;
    private float _curShouldersAngleOffset;

    public ThirdPersonalAimController(Animator animator, Transform thisTrans)
    {
        _boneSpine = animator.GetBoneTransform(HumanBodyBones.Spine);
        _boneLeftShoulder = animator.GetBoneTransform(HumanBodyBones.LeftShoulder);
        _boneRightShoulder = animator.GetBoneTransform(HumanBodyBones.RightShoulder);
        _transform = thisTrans;
    }

    public void ManualUpdate(Vector3 pointRelativeFireSpot)
    {
        if (pointRelativeFireSpot == Vector3.zero)
        {
            _curSpineAngleOffset = 0;
            _curShouldersAngleOffset = 0;
            return;
        }
        // Normalising caps each call's change at 10°. A target straight to the side adds 10° per
        // call and reaches the 90° limit after nine calls.
        pointRelativeFireSpot.Normalize();

        _curSpineAngleOffset += pointRelativeFireSpot.x * 10;
        _curSpineAngleOffset = Mathf.Clamp(_curSpineAngleOffset, -90, 90);
        // Rotates relative to the bone's current pose, so the call should follow the animation
        // update that frame.
        _boneSpine.Rotate(_transform.up, _curSpineAngleOffset, Space.World);

        _curShouldersAngleOffset -= pointRelativeFireSpot.y * 10;
        _curShouldersAngleOffset = Mathf.Clamp(_curShouldersAngleOffset, -60, 60);
        _boneLeftShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
        _boneRightShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
    }
}

using UnityEngine;

[System.Serializable]

public class captainamerica_mecanim3 : MonoBehaviour
{
    private Animator myAnimator;               // Variable to store a reference to the animator component
    /// <summary>
    /// Integer weight 1 means IK fully overrides the animated hand pose.
    /// </summary>
    private int IK_rightWeight = 1;
    private int IK_leftWeight = 1;
    float bikerLeanAngle = 0f;
    float bikerMoveAlong = 0f;
    float reverseSpeed = 0f;
    private Transform lookPoint;
    public Transform camPoint;
    public Transform poi01;
    public float distanceToPoi;
    public Transform IK_rightHandTarget;       // Public variable to store a reference to the transform IK should point at with the right hand
    public Transform IK_leftHandTarget;
    public GameObject ragDoll;                 // Public variable to store a reference to the ragdoll version of Captain America
    private bool ragdollLaunched = false;
    public Transform fakeCharPhysJoint;
    public GameObject bikeRideOn;
    private pro_bike5 bikeStatusCrashed;
    private GameObject ctrlHub;
    private controlHub outsideControls;



    public void Start()
    {
        ctrlHub = GameObject.Find("gameScenario");
        outsideControls = ctrlHub.GetComponent<controlHub>();
        myAnimator = GetComponent<Animator>();                                         // Set up the reference.
        lookPoint = camPoint;
        bikeStatusCrashed = bikeRideOn.GetComponent<pro_bike5>();                         // Set up the reference.
        // Layer 2 stays off until reverse mode turns it on in Update.
        myAnimator.SetLayerWeight(2, 0);                                               // Do not direct affect the bike lean of back layer
    }

    /// <summary>
    /// Unity calls this for each layer with IK Pass enabled, after Update. The gaze therefore uses
    /// the lookPoint chosen in this frame's Update.
    /// </summary>
    public void OnAnimatorIK(int layerIndex)                                                  // When humanoid IK is active, set the position and rotation directly to the goal.
    {
        if (IK_rightHandTarget != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, IK_rightWeight);         // Set the right hand target position and rotation, if one has been assigned   
            myAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, IK_rightWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.RightHand, IK_rightHandTarget.position);
            myAnimator.SetIKRotation(AvatarIKGoal.RightHand, IK_rightHandTarget.rotation);
        }

        if (IK_leftHandTarget != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, IK_leftWeight);           // Set the left hand target position and rotation, if one has been assigned
            myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand, IK_leftWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.LeftHand, IK_leftHandTarget.position);
            myAnimator.SetIKRotation(AvatarIKGoal.LeftHand, IK_leftHandTarget.rotation);
        }

        myAnimator.SetLookAtPosition(lookPoint.transform.position);
        // Half weight blends head turn with the animated pose.
        myAnimator.SetLookAtWeight(0.5f);
    }

    public void Update()
    {
        GameObject deadBody;
        float backLayerWgt = 0;
        // Without fakeCharPhysJoint, Update returns here. No lean, crash, gaze or reverse handling
        // happens.
        if (fakeCharPhysJoint)
        {
            // The rider's local rotation copies the joint's euler angles one axis at a time,
            // re-reading the transform after each write.
            Vector3 charAngles = gameObject.transform.localEulerAngles;
            charAngles.x = fakeCharPhysJoint.localEulerAngles.x;
            gameObject.transform.localEulerAngles = charAngles;
            charAngles = gameObject.transform.localEulerAngles;
            charAngles.y = fakeCharPhysJoint.localEulerAngles.y;
            gameObject.transform.localEulerAngles = charAngles;
            charAngles = gameObject.transform.localEulerAngles;
            charAngles.z = fakeCharPhysJoint.localEulerAngles.z;
            gameObject.transform.localEulerAngles = charAngles;
        }
        else
            return;
        // Vertical lean angle | horizontal manual control of the bike by player
        if (outsideControls.Horizontal < 0 && !(bikerLeanAngle <= -1))    // limit the movement (to avoid 360 angle)
        {
            // Lean eases toward the steering input at 8 units per second and is clamped so it
            // never passes the input value. For example, at 60 fps each step is about 0.13, so
            // reaching -0.5 takes about 4 frames.
            bikerLeanAngle -= 8 * Time.deltaTime;
            if (bikerLeanAngle < outsideControls.Horizontal)            // if this addition is greater than Horizontal variable, it is set to it
                bikerLeanAngle = outsideControls.Horizontal;
            myAnimator.SetFloat("lean", bikerLeanAngle);
        }
        if (outsideControls.Horizontal > 0 && !(bikerLeanAngle >= 1))     //  limit the movement (to avoid 360 angle)
        {
            bikerLeanAngle += 8 * Time.deltaTime;
            if (bikerLeanAngle > outsideControls.Horizontal)
                bikerLeanAngle = outsideControls.Horizontal;
            myAnimator.SetFloat("lean", bikerLeanAngle);
        }

        // Driving force | vertical manual control of the bike by player
        if (outsideControls.Vertical > 0 && !(bikerMoveAlong >= 1))         //  limit the movement (to avoid 360 angle)
        {
            // Body shift follows throttle at 3 units per second, again never passing the input.
            bikerMoveAlong += 3 * Time.deltaTime;
            if (bikerMoveAlong > outsideControls.Vertical)
                bikerMoveAlong = outsideControls.Vertical;
            myAnimator.SetFloat("moveAlong", bikerMoveAlong);
        }
        if (outsideControls.Vertical < 0 && !(bikerMoveAlong <= -1))      //  limit the movement (to avoid 360 angle)
        {
            bikerMoveAlong -= 3 * Time.deltaTime;
            if (bikerMoveAlong < outsideControls.Vertical)
                bikerMoveAlong = outsideControls.Vertical;
            myAnimator.SetFloat("moveAlong", bikerMoveAlong);
        }

        // Vertical lean angle | horizontal auto-control of the bike during turn maneuvers
        if (outsideControls.HorizontalMassShift < 0 && !(bikerLeanAngle <= -1))    // limit the movement (to avoid 360 angle)
        {
            // Mass shift runs after steering at a slower rate of 6. When both are held, this clamp
            // runs last and wins. For example, steering -1 with mass shift -0.3 leaves lean at
            // -0.3.
            bikerLeanAngle -= 6 * Time.deltaTime;
            if (bikerLeanAngle < outsideControls.HorizontalMassShift)            // if this addition is greater than Horizontal variable, it is set to it
                bikerLeanAngle = outsideControls.HorizontalMassShift;
            myAnimator.SetFloat("lean", bikerLeanAngle);
        }
        if (outsideControls.HorizontalMassShift > 0 && !(bikerLeanAngle >= 1))     //  limit the movement (to avoid 360 angle)
        {
            bikerLeanAngle += 6 * Time.deltaTime;
            if (bikerLeanAngle > outsideControls.HorizontalMassShift)
                bikerLeanAngle = outsideControls.HorizontalMassShift;
            myAnimator.SetFloat("lean", bikerLeanAngle);
        }

        // Driving force | vertical auto-control of the bike during speed maneuvers
        if (outsideControls.VerticalMassShift > 0 && !(bikerMoveAlong >= 1))         //  limit the movement (to avoid 360 angle)
        {
            bikerMoveAlong += 3 * Time.deltaTime;
            if (bikerMoveAlong > outsideControls.VerticalMassShift)
                bikerMoveAlong = outsideControls.VerticalMassShift;
            myAnimator.SetFloat("moveAlong", bikerMoveAlong);
        }
        if (outsideControls.VerticalMassShift < 0 && !(bikerMoveAlong <= -1))      //  limit the movement (to avoid 360 angle)
        {
            bikerMoveAlong -= 3 * Time.deltaTime;
            if (bikerMoveAlong < outsideControls.VerticalMassShift)
                bikerMoveAlong = outsideControls.VerticalMassShift;
            myAnimator.SetFloat("moveAlong", bikerMoveAlong);
        }
        // Back bike on feet (restart the game fallen by ragdoll)
        if (outsideControls.restartBike)
        {
            // Instantiate appends "(Clone)" to the prefab name, so this lookup only matches a
            // ragdoll spawned from a prefab with the matching name.
            deadBody = GameObject.Find("captain america Regdoll(Clone)");
            Destroy(deadBody);
            Transform _Captain_AmericaMesh_ = transform.Find("Captain_America:Mesh");
            _Captain_AmericaMesh_.gameObject.SetActive(true);
            // Clearing the flag lets a later crash spawn a new ragdoll.
            ragdollLaunched = false;
        }
        // If outside control is releazed, the biker comes back to an ideal position and balance
        bikerComeback();

            // Ragdoll is spawned only for the bike named "rigid_bike (4)". The flag keeps it to
            // one spawn per crash instead of one per frame.
            if (bikeRideOn.transform.name == "rigid_bike (4)" && bikeStatusCrashed.crashed && !ragdollLaunched)
            createRagDoll();

        // Look at Point of Interest
        if (poi01 != null && distanceToPoi > Vector3.Distance(transform.position, poi01.transform.position))
            lookPoint = poi01;
        else
            lookPoint = camPoint;

        // speed will be less than 15, but wheel won't have any significant movement
        if (Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f <= 15 && !pro_bike5.isReverseOn)
        {
            reverseSpeed = 0;
            myAnimator.SetFloat("reverseSpeed", reverseSpeed);
            // Out of reverse, layer 2 and playback speed go back to normal at low speed too.
            myAnimator.SetLayerWeight(2, 0);
            myAnimator.speed = 1;
            // localEulerAngles reads back in 0..360, so a tilt of -10..0 degrees shows up as
            // 350..360 and both ends must be tested.
            if ((bikeRideOn.transform.localEulerAngles.z <= 10 || bikeRideOn.transform.localEulerAngles.z >= 350) &&
                (bikeRideOn.transform.localEulerAngles.x <= 10 || bikeRideOn.transform.localEulerAngles.x >= 350))
            {
                // Back-layer weight fades linearly with speed in km/h (one decimal): 0 km/h gives
                // 1, 7.5 km/h gives 0.5, 15 km/h gives 0. It is applied only while the bike is
                // within about 10 degrees of level on x and z.
                backLayerWgt = (15 - Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f) / 15;
                myAnimator.SetLayerWeight(3, backLayerWgt);
            }
        }

        // Reverse mode activated
        if (Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f <= 15 && pro_bike5.isReverseOn)
        {
            // backLayerWgt is still 0 here, because the block above only runs when reverse is off.
            // The back layer is always switched off in reverse.
            myAnimator.SetLayerWeight(3, backLayerWgt);
            myAnimator.SetLayerWeight(2, 1);
            // The animator parameter gets the unclamped value. For example, bikeSpeed 6 sends 2 to
            // "reverseSpeed", while myAnimator.speed below is capped at 1.
            reverseSpeed = pro_bike5.bikeSpeed / 3;
            myAnimator.SetFloat("reverseSpeed", reverseSpeed);

            // reverseSpeed must not exceed 1
            if (reverseSpeed >= 1)
                reverseSpeed = 1;
            // Playback speed follows reverse speed, so a stopped bike in reverse freezes the
            // animation.
            myAnimator.speed = reverseSpeed;
        }

        // reset bending and feet position adjustments slowly (speed greater than 15)
        else if (Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f > 15)
        {
            reverseSpeed = 0;
            myAnimator.SetFloat("reverseSpeed", reverseSpeed);           
            // Above 15 km/h the low-speed block was skipped, so this writes weight 0 to layer 3.
            // Layer 2 and playback speed go back to their normal values.
            myAnimator.SetLayerWeight(3, backLayerWgt);
            myAnimator.SetLayerWeight(2, 0);
            myAnimator.speed = 1;
        }
    }

    public void bikerComeback()
    {
        // Return to centre only starts when both steering and mass shift are released. Lean
        // returns at 6 per second, body shift at 2 per second.
        if (outsideControls.Horizontal == 0 && outsideControls.HorizontalMassShift == 0)
        {
            if (!(bikerLeanAngle <= 0))
            {                                                                  // when angle is greater than 0
                bikerLeanAngle -= 6 * Time.deltaTime;       // reduces the angle
                if (bikerLeanAngle < 0) bikerLeanAngle = 0;
                myAnimator.SetFloat("lean", bikerLeanAngle);                    // defines this animator variable as the angle
            }
            if (!(bikerLeanAngle >= 0))                                                  // when angle is less than 0
            {
                bikerLeanAngle += 6 * Time.deltaTime;       // increases the angle
                if (bikerLeanAngle > 0) bikerLeanAngle = 0;
                myAnimator.SetFloat("lean", bikerLeanAngle);                    // defines this animator variable as the angle
            }
        }
        if (outsideControls.Vertical == 0 && outsideControls.VerticalMassShift == 0)
        {
            if (!(bikerMoveAlong <= 0))
            {                                                                  // when angle is greater than 0
                bikerMoveAlong -= 2 * Time.deltaTime;       // reduces the angle
                if (bikerMoveAlong < 0) bikerMoveAlong = 0;
                myAnimator.SetFloat("moveAlong", bikerMoveAlong);                    // defines this animator variable as the angle
            }
            if (!(bikerMoveAlong >= 0))                                                  // when angle is less than 0
            {
                bikerMoveAlong += 2 * Time.deltaTime;       // increases the angle
                if (bikerMoveAlong > 0) bikerMoveAlong = 0;
                myAnimator.SetFloat("moveAlong", bikerMoveAlong);                    // defines this animator variable as the angle
            }
        }
    }

    /// <summary>
    /// Copies the current pose into a newly spawned ragdoll so the fall starts from the riding
    /// pose. Only bone local rotations are copied; bone positions come from the ragdoll prefab.
    /// </summary>
    public void createRagDoll()
    {
        if(!ragdollLaunched)
        {
            // the new ragdoll is spawned in exactly the same position
            // and rotation as your current model
            // also copy the rotation of all the bones

            Transform hips_a = transform.Find("Captain_America:Hips");
            // Every path must exist in this rig. Transform.Find returns null for a missing path,
            // and the rotation read below then throws.
            Transform spine_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1");
            Transform head_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:Neck/Captain_America:Head");
            Transform leftArm_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:LeftShoulder/Captain_America:LeftArm");
            Transform leftForeArm_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:LeftShoulder/Captain_America:LeftArm/Captain_America:LeftForeArm");
            Transform rightArm_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:RightShoulder/Captain_America:RightArm");
            Transform rightForeArm_a = transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:RightShoulder/Captain_America:RightArm/Captain_America:RightForeArm");
            Transform leftUpLeg_a = transform.Find("Captain_America:Hips/Captain_America:LeftUpLeg");
            Transform leftLeg_a = transform.Find("Captain_America:Hips/Captain_America:LeftUpLeg/Captain_America:LeftLeg");
            Transform rightUpLeg_a = transform.Find("Captain_America:Hips/Captain_America:RightUpLeg");
            Transform rightLeg_a = transform.Find("Captain_America:Hips/Captain_America:RightUpLeg/Captain_America:RightLeg");
            // Rotations are captured before the mesh is hidden and the ragdoll spawned.
            Quaternion hips_rotation = hips_a.transform.localRotation;
            Quaternion spine_rotation = spine_a.transform.localRotation;
            Quaternion head_rotation = head_a.transform.localRotation;
            Quaternion leftArm_rotation = leftArm_a.transform.localRotation;
            Quaternion leftForeArm_rotation = leftForeArm_a.transform.localRotation;
            Quaternion rightArm_rotation = rightArm_a.transform.localRotation;
            Quaternion rightForeArm_rotation = rightForeArm_a.transform.localRotation;
            Quaternion leftUpLeg_rotation = leftUpLeg_a.transform.localRotation;
            Quaternion leftLeg_rotation = leftLeg_a.transform.localRotation;
            Quaternion rightUpLeg_rotation = rightUpLeg_a.transform.localRotation;
            Quaternion rightLeg_rotation = rightLeg_a.transform.localRotation;

            // Deactivate Captain America SkinnedMesh
            Transform _Captain_AmericaMesh_ = transform.Find("Captain_America:Mesh");
            _Captain_AmericaMesh_.gameObject.SetActive(false);

            // Instantiate the ragdolll at the position an rotation of the transform of the Captain_America
            GameObject ragDollInstance = Object.Instantiate(ragDoll, transform.position, transform.rotation);

            // Find the bones by name in the new model
            Transform hips = ragDollInstance.transform.Find("Captain_America:Hips");
            // The ragdoll prefab must use the same bone hierarchy and names as the rider.
            Transform spine = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1");
            Transform head = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:Neck/Captain_America:Head");
            Transform leftArm = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:LeftShoulder/Captain_America:LeftArm");
            Transform leftForeArm = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:LeftShoulder/Captain_America:LeftArm/Captain_America:LeftForeArm");
            Transform rightArm = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:RightShoulder/Captain_America:RightArm");
            Transform rightForeArm = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:Spine/Captain_America:Spine1/Captain_America:Spine2/Captain_America:RightShoulder/Captain_America:RightArm/Captain_America:RightForeArm");
            Transform leftUpLeg = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:LeftUpLeg");
            Transform leftLeg = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:LeftUpLeg/Captain_America:LeftLeg");
            Transform rightUpLeg = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:RightUpLeg");
            Transform rightLeg = ragDollInstance.transform.Find("Captain_America:Hips/Captain_America:RightUpLeg/Captain_America:RightLeg");

            // set the rotation of the body parts to the original models
            hips.localRotation = hips_rotation;
            spine.localRotation = spine_rotation;
            head.localRotation = head_rotation;
            leftArm.localRotation = leftArm_rotation;
            leftForeArm.localRotation = leftForeArm_rotation;
            rightArm.localRotation = rightArm_rotation;
            rightForeArm.localRotation = rightForeArm_rotation;
            leftUpLeg.localRotation = leftUpLeg_rotation;
            leftLeg.localRotation = leftLeg_rotation;
            rightUpLeg.localRotation = rightUpLeg_rotation;
            rightLeg.localRotation = rightLeg_rotation;

            // Setting the flag here stops Update from calling this again while the bike stays
            // crashed.
            ragdollLaunched = true;
            // When this is called from Update the bike is already crashed, so this branch only
            // acts when called elsewhere.
            if (bikeRideOn.transform.name == "rigid_bike (4)" && bikeStatusCrashed.crashed == false)
            {
                bikeStatusCrashed.crashed = true;                                                                       // defines the crash as true
                // Centre of mass 0.2 below the bike origin.
                bikeStatusCrashed.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.2f, 0);          // bike crashes to the ground as the center of mass is lowered
            }
        }
    }
}

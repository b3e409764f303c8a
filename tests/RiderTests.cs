/*
 * Builds a fresh Scene for each case and drives the rider script only through Step's controls and
 * motion, then reads what it left on the Animator, the bike and the scene. pro_bike5's static
 * bikeSpeed and isReverseOn outlive each Build until the next Start and Update reset them.
 */
using UnityEngine;
using Xunit;

// One test a job, for both riders, through the example's scene and frame step.
public class RiderTests
{
    [Theory, InlineData("captain"), InlineData("hulk")]
    public void SteeringLeansAt8ASecondUpToTheInput(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, -0.5f, 0, 0, 0, false, 0, 0, 0);
        // One frame at 8 a second is 8/60, about 0.133; ten more would pass 0.5, so the lean stops
        // at the input.
        Assert.Equal(-8f / 60, scene.animator.GetFloat("lean"), 4);
        scene.Step(10, -0.5f, 0, 0, 0, false, 0, 0, 0);
        Assert.Equal(-0.5f, scene.animator.GetFloat("lean"));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void ThrottleMovesAlongAt3ASecond(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 1, 0, 0, false, 0, 0, 0);
        // 3 a second is 0.05 a frame, so 21 frames would reach 1.05 and stop at 1; from 1 back to
        // -1 takes 40 frames, fewer than the 45 given.
        Assert.Equal(3f / 60, scene.animator.GetFloat("moveAlong"), 4);
        scene.Step(20, 0, 1, 0, 0, false, 0, 0, 0);
        Assert.Equal(1f, scene.animator.GetFloat("moveAlong"));
        scene.Step(45, 0, -1, 0, 0, false, 0, 0, 0);
        Assert.Equal(-1f, scene.animator.GetFloat("moveAlong"));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void WeightShiftLeansAndItsClampRunsLast(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 0, 0.3f, 0, false, 0, 0, 0);
        // One frame of weight shift 0.3 is expected to add 0.1, 6/60; the next five frames must
        // then stop at the 0.3 shift itself.
        Assert.Equal(6f / 60, scene.animator.GetFloat("lean"), 4);
        scene.Step(5, 0, 0, 0.3f, 0.4f, false, 0, 0, 0);
        Assert.Equal(0.3f, scene.animator.GetFloat("lean"));
        scene.Step(10, 0, 0, 0.3f, 0.4f, false, 0, 0, 0);
        Assert.Equal(0.4f, scene.animator.GetFloat("moveAlong"));
        // Steering at -1 alone would lean to -1, so the expected -0.3 means the weight shift's
        // limit wins over steering.
        scene.Step(10, -1, 0, -0.3f, 0, false, 0, 0, 0);
        Assert.Equal(-0.3f, scene.animator.GetFloat("lean"));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void LetGoComesBackToCentre(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(30, -1, 1, 0, 0, false, 0, 0, 0);
        scene.Step(60, 0, 0, 0, 0, false, 0, 0, 0);
        Assert.Equal(0f, scene.animator.GetFloat("lean"));
        Assert.Equal(0f, scene.animator.GetFloat("moveAlong"));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void RiderFollowsTheJointAndStopsWithoutOne(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 0, 0, 0, false, 0, -15, 5);
        Assert.Equal(new Vector3(5, 0, 345), scene.rider.transform.localEulerAngles);

        scene = Scene.Build(rider);
        // With no joint the test expects lean, moveAlong and layer 3 to stay at their unset 0
        // despite steering and throttle.
        scene.script.fakeCharPhysJoint = null;
        scene.Step(10, -0.5f, 1, 0, 0, false, 0, 0, 0);
        Assert.Equal(0f, scene.animator.GetFloat("lean"));
        Assert.Equal(0f, scene.animator.GetFloat("moveAlong"));
        Assert.Equal(0f, scene.animator.GetLayerWeight(3));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void HandsHoldTheGripsAndGazeTurnsToANearPoi(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 0, 0, 0, false, 0, 0, 0);
        foreach ((AvatarIKGoal goal, Transform grip) in new[] { (AvatarIKGoal.RightHand, (Transform)scene.script.IK_rightHandTarget), (AvatarIKGoal.LeftHand, (Transform)scene.script.IK_leftHandTarget) })
        {
            Assert.Equal(1f, scene.animator.GetIKPositionWeight(goal));
            Assert.Equal(1f, scene.animator.GetIKRotationWeight(goal));
            Assert.Equal(grip.position, scene.animator.GetIKPosition(goal));
            Assert.Equal(grip.rotation, scene.animator.GetIKRotation(goal));
        }
        Assert.Equal(scene.camPoint.position, scene.animator.lookAtPosition);
        Assert.Equal(0.5f, scene.animator.lookAtWeight);
        scene.Step(100, 0, 0, 0, 0, false, 25, 0, 0);              // 42 m on, 8 m from poi01
        // The 8 m left is inside the distanceToPoi of 10 that Build assigns.
        Assert.Equal(scene.poi01.position, scene.animator.lookAtPosition);

        scene = Scene.Build(rider);
        scene.script.IK_leftHandTarget = null;
        // With the left grip and poi01 unset, the left hand is expected to get no IK weight and
        // the gaze to stay on camPoint rather than fail.
        scene.script.poi01 = null;
        scene.Step(1, 0, 0, 0, 0, false, 0, 0, 0);
        Assert.Equal(0f, scene.animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(scene.camPoint.position, scene.animator.lookAtPosition);
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void LowSpeedLayerFadesWithSpeedWhileLevel(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 0, 0, 0, false, 2.5f, 0, 0);
        Assert.Equal(0.4f, scene.animator.GetLayerWeight(3), 4);
        scene.Step(1, 0, 0, 0, 0, false, 0, 0, 0);
        Assert.Equal(1f, scene.animator.GetLayerWeight(3));
        // Rolled 20 or pitched -20 at the same 9.0 km/h, the weight is expected to stay at the
        // standstill 1 rather than drop to 0.4.
        scene.Step(1, 0, 0, 0, 0, false, 2.5f, 20, 0);
        scene.Step(1, 0, 0, 0, 0, false, 2.5f, 0, -20);
        Assert.Equal(1f, scene.animator.GetLayerWeight(3));
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void ReverseFromStandstillBacksUpAndThrottleEndsIt(string rider)
    {
        Scene scene = Scene.Build(rider);
        // 2 m/s is 7.2 km/h, and pro_bike5 only turns reverse on at a bikeSpeed of exactly 0.
        scene.Step(1, 0, -1, 0, 0, false, 2, 0, 0);
        Assert.False(pro_bike5.isReverseOn);                             // braking while moving
        scene.Step(1, 0, 0, 0, 0, false, 0, 0, 0);
        scene.Step(1, 0, -1, 0, 0, false, 0, 0, 0);
        Assert.True(pro_bike5.isReverseOn);
        // -1 m/s still gives bikeSpeed 3.6, since it is a magnitude; the backing up shows only
        // through isReverseOn.
        scene.Step(1, 0, -1, 0, 0, false, -1, 0, 0);
        Assert.Equal(1f, scene.animator.GetLayerWeight(2));
        Assert.Equal(0f, scene.animator.GetLayerWeight(3));
        Assert.Equal(1.2f, scene.animator.GetFloat("reverseSpeed"), 4);
        Assert.Equal(1f, scene.animator.speed);
        scene.Step(1, 0, -1, 0, 0, false, 0, 0, 0);
        Assert.Equal(0f, scene.animator.speed);                          // stopped in reverse
        scene.Step(1, 0, 1, 0, 0, false, 0, 0, 0);
        Assert.False(pro_bike5.isReverseOn);
        Assert.Equal(0f, scene.animator.GetLayerWeight(2));
        Assert.Equal(1f, scene.animator.speed);
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void FastRidingResetsTheReverseAndLowSpeedPoses(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, -1, 0, 0, false, 0, 0, 0);
        scene.Step(1, 0, -1, 0, 0, false, -0.5f, 0, 0);                 // reverse at 1.8 km/h
        // Vertical 0 leaves isReverseOn on, so the poses are expected to reset at 36 km/h while
        // the flag is still set.
        scene.Step(1, 0, 0, 0, 0, false, 10, 0, 0);
        Assert.Equal(0f, scene.animator.GetFloat("reverseSpeed"));
        Assert.Equal(0f, scene.animator.GetLayerWeight(2));
        Assert.Equal(0f, scene.animator.GetLayerWeight(3));
        Assert.Equal(1f, scene.animator.speed);
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void CrashSpawnsOneRagdollInTheRidersPose(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(30, 0, 1, 0, 0, false, 5, 0, 0);
        // Roll 90 lies inside 70 to 290, so the bike is crashed from the first of these frames.
        scene.Step(20, 0, 0, 0, 0, false, 0, 90, 0);

        GameObject copy = scene.ragDollCopy;
        Assert.Equal(scene.rider.transform.position, copy.transform.position);
        foreach (string bone in scene.bones)
        {
            // The copy carries the rider's posed rotations while the ragdoll it came from stays at
            // the identity.
            Assert.Equal(scene.rider.transform.Find(bone).localRotation, copy.transform.Find(bone).localRotation);
            Assert.Equal(new Quaternion(0, 0, 0, 1), scene.ragDoll.transform.Find(bone).localRotation);
        }
        Assert.False(scene.meshShown);
        Object.Destroy(copy);
        // Find would return a second copy if more than one had been made over the 20 crashed
        // frames.
        Assert.Null(GameObject.Find(copy.name));                 // only one copy while the bike lies crashed

        scene = Scene.Build(rider);
        scene.bike.gameObject.name = "rigid_bike";
        scene.Step(20, 0, 0, 0, 0, false, 0, 90, 0);
        Assert.True(scene.bike.crashed);
        Assert.Null(scene.ragDollCopy);
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void RestartPutsTheRiderBack(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(20, 0, 0, 0, 0, false, 0, 90, 0);
        // In this frame Step sets roll 90 again, pro_bike5 marks the crash, then its restart
        // clears it and levels the bike, so the frame ends with zero angles.
        scene.Step(1, 0, 0, 0, 0, true, 0, 90, 0);
        Assert.Null(scene.ragDollCopy);
        Assert.True(scene.meshShown);
        Assert.False(scene.bike.crashed);
        Assert.Equal(new Vector3(0, 0, 0), scene.bike.transform.localEulerAngles);
        // After a restart a fresh crash, here pitch 80, is expected to make a new copy.
        scene.Step(20, 0, 0, 0, 0, false, 0, 0, 80);
        Assert.NotNull(scene.ragDollCopy);
    }

    [Theory, InlineData("captain"), InlineData("hulk")]
    public void CreateRagDollForcesTheCrashOnce(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(1, 0, 0, 0, 0, false, 0, 0, 0);
        // Called on a level, uncrashed bike, createRagDoll itself is expected to set crashed and
        // lower the centre of mass to y -0.2.
        scene.script.createRagDoll();
        GameObject copy = scene.ragDollCopy;
        Assert.NotNull(copy);
        Assert.True(scene.bike.crashed);
        Assert.Equal(new Vector3(0, -0.2f, 0), scene.bike.GetComponent<Rigidbody>().centerOfMass);
        Object.Destroy(copy);
        // crashed is still true since nothing restarted, and this second call is expected to make
        // no copy.
        scene.script.createRagDoll();
        Assert.Null(scene.ragDollCopy);
    }
}

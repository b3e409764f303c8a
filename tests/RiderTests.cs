using UnityEngine;
using Xunit;

// One test a job, for both riders, through the example's scene and frame step.
public class RiderTests
{
    [Theory, InlineData("captain"), InlineData("hulk")]
    public void CrashSpawnsOneRagdollInTheRidersPose(string rider)
    {
        Scene scene = Scene.Build(rider);
        scene.Step(30, 0, 1, 0, 0, false, 5, 0, 0);
        scene.Step(20, 0, 0, 0, 0, false, 0, 90, 0);

        GameObject copy = GameObject.Find(scene.ragDoll.name + "(Clone)");
        Assert.Equal(scene.rider.transform.position, copy.transform.position);
        foreach (string bone in scene.bones)
        {
            Assert.Equal(scene.rider.transform.Find(bone).localRotation, copy.transform.Find(bone).localRotation);
            Assert.Equal(new Quaternion(0, 0, 0, 1), scene.ragDoll.transform.Find(bone).localRotation);
        }
        Assert.False(scene.rider.transform.Find(scene.meshName).gameObject.activeSelf);
        Object.Destroy(copy);
        Assert.Null(GameObject.Find(copy.name));                 // only one copy while the bike lies crashed

        scene = Scene.Build(rider);
        scene.bike.gameObject.name = "rigid_bike";
        scene.Step(20, 0, 0, 0, 0, false, 0, 90, 0);
        Assert.True(scene.bike.crashed);
        Assert.Null(GameObject.Find(scene.ragDoll.name + "(Clone)"));
    }
}

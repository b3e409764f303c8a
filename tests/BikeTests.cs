/*
 * Checks pro_bike5's crash limit and restart on a bike built by hand without Scene, with a
 * gameScenario hub for Start to find and a Rigidbody holding a known centre of mass.
 */
using UnityEngine;
using Xunit;

// The scene is static: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BikeTests
{
    [Fact]
    public void CrashRuleAndRestart()
    {
        GameObject.ClearScene();
        controlHub hub = new GameObject("gameScenario").AddComponent<controlHub>();
        GameObject bike = new GameObject("rigid_bike (4)");
        bike.AddComponent<Rigidbody>().centerOfMass = new Vector3(0, 0.5f, 0);
        pro_bike5 bikeScript = bike.AddComponent<pro_bike5>();
        bikeScript.Start();

        // Angles wrap to 0..360: -10 reads 350 and passes, while -75 reads 285, inside 70 to 290,
        // and crashes.
        foreach ((float pitch, float roll, bool crash) in new[] { (10f, -10f, false), (-75f, 0f, true), (0f, 75f, true) })
        {
            // Without a restart Update only ever sets crashed to true, so each case starts from
            // false.
            bikeScript.crashed = false;
            bike.transform.localEulerAngles = new Vector3(pitch, 30, roll);
            bikeScript.Update();
            Assert.Equal(crash, bikeScript.crashed);
        }

        // Moving the centre of mass after Start shows restart putting back the recorded value,
        // while the y angle of 30 survives.
        bike.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.2f, 0);
        hub.restartBike = true;
        bikeScript.Update();
        Assert.False(bikeScript.crashed);
        Assert.Equal(new Vector3(0, 30, 0), bike.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 0.5f, 0), bike.GetComponent<Rigidbody>().centerOfMass);
    }
}

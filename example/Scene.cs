// Does the engine's part for one rider: builds in code the objects that the rider's scene would
// hold and runs its frames.
using UnityEngine;

/// <summary>
/// Build must run before Step; because the stub scene is one static list, building another Scene
/// clears the objects of the one before, though the old Scene's fields still point at them.
/// </summary>
public class Scene
{
    // The bones that the riders' createRagDoll looks up, without the rig's prefix.
    static readonly string[] bonePaths =
    {
        "Hips",
        "Hips/Spine/Spine1",
        "Hips/Spine/Spine1/Spine2/Neck/Head",
        "Hips/Spine/Spine1/Spine2/LeftShoulder/LeftArm",
        "Hips/Spine/Spine1/Spine2/LeftShoulder/LeftArm/LeftForeArm",
        "Hips/Spine/Spine1/Spine2/RightShoulder/RightArm",
        "Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm",
        "Hips/LeftUpLeg",
        "Hips/LeftUpLeg/LeftLeg",
        "Hips/RightUpLeg",
        "Hips/RightUpLeg/RightLeg"
    };

    /// <summary>
    /// Full bone paths, index for index with bonePaths, each segment carrying the rig prefix; tests
    /// look up the same path under the rider and under the ragdoll copy.
    /// </summary>
    public string[] bones;
    public string meshName;
    public controlHub hub;
    public pro_bike5 bike;
    public GameObject rider;
    public Animator animator;
    /// <summary>
    /// Typed dynamic so that either rider component is reached by the same member names; a name the
    /// component lacks fails only when that line runs.
    /// </summary>
    public dynamic script;
    public GameObject ragDoll;
    public Transform camPoint;
    public Transform poi01;
    public Transform fakeCharPhysJoint;
    public float time;

    /// <summary>
    /// Null when no active object named as the ragdoll plus (Clone) is in the scene, the name the
    /// stub's Instantiate gives a copy.
    /// </summary>
    public GameObject ragDollCopy => GameObject.Find(ragDoll.name + "(Clone)");
    public bool meshShown => rider.transform.Find(meshName).gameObject.activeSelf;

    // rider: "captain" or "hulk"
    public static Scene Build(string rider)
    {
        bool captain = rider == "captain";
        string prefix = captain ? "Captain_America:" : "mixamorig_";
        Scene scene = new Scene();
        // The scene is cleared first because GameObject.Find returns the first match in one static
        // list, so a hub left by an earlier Build would be found instead of this one.
        GameObject.ClearScene();
        scene.hub = new GameObject("gameScenario").AddComponent<controlHub>();

        GameObject bike = new GameObject(captain ? "rigid_bike (4)" : "rigid_bike (3)");
        // The Rigidbody has to be on the bike before bike.Start, which reads its centerOfMass;
        // Step also writes its velocity.
        bike.AddComponent<Rigidbody>();
        scene.bike = bike.AddComponent<pro_bike5>();

        scene.rider = new GameObject(captain ? "Captain_America" : "hulk");
        scene.animator = scene.rider.AddComponent<Animator>();
        scene.script = captain ? scene.rider.AddComponent<captainamerica_mecanim3>() : scene.rider.AddComponent<hulk_logic_mecanim1>();
        scene.meshName = captain ? "Captain_America:Mesh" : "Object";
        new GameObject(scene.meshName).transform.SetParent(scene.rider.transform);      // missing art: a blank placeholder
        scene.ragDoll = new GameObject(captain ? "captain america Regdoll" : "char_ragDoll");
        scene.bones = new string[bonePaths.Length];
        for (int i = 0; i < bonePaths.Length; i++)
        {
            // Every path segment gets the prefix: mixamorig_ with Hips/LeftUpLeg gives
            // mixamorig_Hips/mixamorig_LeftUpLeg.
            scene.bones[i] = prefix + bonePaths[i].Replace("/", "/" + prefix);
            // Only the last bone of each path gets a rotation, x = 0.1 for Hips up to 1.1 for the
            // eleventh, so posed bones differ from the ragdoll's; in-between bones such as Spine
            // or Neck keep the identity.
            AddBone(scene.rider.transform, scene.bones[i]).localRotation = new Quaternion(0.1f * (i + 1), 0, 0, 1);
            AddBone(scene.ragDoll.transform, scene.bones[i]);                             // neutral pose
        }

        scene.camPoint = new GameObject("camPoint").transform;
        scene.camPoint.position = new Vector3(0, 2, -5);
        scene.poi01 = new GameObject("poi01").transform;
        scene.poi01.position = new Vector3(0, 0, 50);
        Transform rightGrip = new GameObject("IK_rightHandTarget").transform;
        rightGrip.position = new Vector3(0.3f, 1, 0.6f);
        rightGrip.rotation = new Quaternion(0, 0, 0.1f, 1);
        Transform leftGrip = new GameObject("IK_leftHandTarget").transform;
        leftGrip.position = new Vector3(-0.3f, 1, 0.6f);
        leftGrip.rotation = new Quaternion(0, 0, -0.1f, 1);
        scene.fakeCharPhysJoint = new GameObject("fakeCharPhysJoint").transform;

        // What the engine's inspector assigns
        scene.script.camPoint = scene.camPoint;
        scene.script.poi01 = scene.poi01;
        scene.script.distanceToPoi = 10f;
        scene.script.IK_rightHandTarget = rightGrip;
        scene.script.IK_leftHandTarget = leftGrip;
        scene.script.ragDoll = scene.ragDoll;
        scene.script.fakeCharPhysJoint = scene.fakeCharPhysJoint;
        scene.script.bikeRideOn = bike;

        // Both Starts are called by hand after the fields are assigned; bike.Start records the
        // centre of mass that a restart puts back and turns off the static isReverseOn a previous
        // scene may have left on.
        scene.bike.Start();
        scene.script.Start();
        return scene;
    }

    // Finds or makes each bone on the path and returns the last.
    static Transform AddBone(Transform root, string path)
    {
        Transform bone = root;
        foreach (string boneName in path.Split('/'))
        {
            Transform child = bone.Find(boneName);
            if (child == null)
            {
                child = new GameObject(boneName).transform;
                child.SetParent(bone);
            }
            bone = child;
        }
        return bone;
    }

    // Holds the controls and the bike's motion for the given frames at 60 frames a second.
    public void Step(int frames, float horizontal, float vertical, float horizontalMassShift, float verticalMassShift,
        bool restart, float speed, float roll, float pitch)
    {
        Transform bikeTransform = bike.transform;
        Rigidbody body = bike.GetComponent<Rigidbody>();
        for (int frame = 0; frame < frames; frame++)
        {
            Time.deltaTime = 1f / 60;
            time += Time.deltaTime;
            hub.Horizontal = horizontal;
            hub.Vertical = vertical;
            hub.HorizontalMassShift = horizontalMassShift;
            hub.VerticalMassShift = verticalMassShift;
            hub.restartBike = restart;

            // The engine's physics
            body.velocity = new Vector3(0, 0, speed);
            bikeTransform.position.z += body.velocity.z * Time.deltaTime;
            rider.transform.position = bikeTransform.position;
            // Pitch turns about x and roll about z; negative inputs read back wrapped, so roll -15
            // reads 345.
            bikeTransform.localEulerAngles = new Vector3(pitch, 0, roll);
            fakeCharPhysJoint.localEulerAngles = new Vector3(pitch, 0, roll);

            bike.Update();
            script.Update();
            script.OnAnimatorIK(0);
        }
    }
}

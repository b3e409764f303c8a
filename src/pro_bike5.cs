using UnityEngine;

public class pro_bike5 : MonoBehaviour
{
    public bool crashed = false;
    public static bool isReverseOn = false;
    public static float bikeSpeed = 0f;                // km/h to one decimal
    private Vector3 startCenterOfMass;
    private GameObject ctrlHub;
    private controlHub outsideControls;

    public void Start()
    {
        ctrlHub = GameObject.Find("gameScenario");
        outsideControls = ctrlHub.GetComponent<controlHub>();
        startCenterOfMass = GetComponent<Rigidbody>().centerOfMass;           // the riders' createRagDoll lowers it on a crash
        isReverseOn = false;
    }

    public void Update()
    {
        bikeSpeed = Mathf.Round(GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f;

        // Braking at standstill puts the bike in reverse; throttle takes it out.
        if (outsideControls.Vertical < 0 && bikeSpeed == 0)
            isReverseOn = true;
        if (outsideControls.Vertical > 0)
            isReverseOn = false;

        // Leaned or pitched more than 70 degrees from level (angles read 0..360).
        if ((transform.localEulerAngles.z > 70 && transform.localEulerAngles.z < 290) ||
            (transform.localEulerAngles.x > 70 && transform.localEulerAngles.x < 290))
            crashed = true;

        // Back bike on feet
        if (outsideControls.restartBike)
        {
            crashed = false;
            Vector3 bikeAngles = transform.localEulerAngles;
            bikeAngles.x = 0;
            bikeAngles.z = 0;
            transform.localEulerAngles = bikeAngles;
            GetComponent<Rigidbody>().centerOfMass = startCenterOfMass;
        }
    }
}

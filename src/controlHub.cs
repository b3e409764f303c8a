using UnityEngine;

// Holds the outside controls that the bike and the rider read; an input device writes them.
public class controlHub : MonoBehaviour
{
    public float Horizontal;
    public float Vertical;
    public float HorizontalMassShift;
    public float VerticalMassShift;
    public bool restartBike;
}

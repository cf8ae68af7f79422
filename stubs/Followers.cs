// Stand-ins for Unity's standard asset SmoothFollow and the radar asset's RadarSystem: the scripts only switch
// them on, and nothing is drawn, so they are plain behaviours.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
}

public class RadarSystem : MonoBehaviour
{
}

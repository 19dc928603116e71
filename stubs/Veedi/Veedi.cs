// Stands in for the Veedi video-walkthrough widget SDK: no level has a video here.
using UnityEngine;

public class Veedi : MonoBehaviour
{
    public static bool isLevelAvailable(int levelId)
    {
        return false;
    }
}

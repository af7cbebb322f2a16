// Stand-in for Camera Path Animator: only the component type is named by the game.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
}

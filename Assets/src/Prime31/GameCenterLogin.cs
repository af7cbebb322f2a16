/*
 * Declares an empty MonoBehaviour in the Prime31 namespace with no behaviour.
 */
namespace Prime31
{
    public class GameCenterLogin : UnityEngine.MonoBehaviour
    {

    }
}

/*
 * Empty MonoBehaviour base that OutlineImageEffect derives from.
 */
using UnityEngine;

public class SceneViewFilter : MonoBehaviour
{
    
}

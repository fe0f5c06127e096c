/*
 * Gives this object the main camera's orientation after each frame's updates, so world-space UI
 * faces the screen.
 */
using UnityEngine;

public class WorldUIAlign : MonoBehaviour
{
    Camera m_Camera;

    void Awake()
    {
        m_Camera = Camera.main;
    }

    void LateUpdate()
    {
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
    }
}

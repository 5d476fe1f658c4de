/*
 * Cycles through objects so that exactly one is active, wrapping from the last back to the first,
 * and shows the active object's name in text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;
    int m_CurrentActiveObject;

    void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // With three objects and the current index at 2, the next index wraps to 0.
        int nextactiveObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextactiveObject);
        }

        m_CurrentActiveObject = nextactiveObject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}

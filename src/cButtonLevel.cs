/*
 * Sends the parent object's name to a target method when clicked, so each level button only needs
 * to be named by its number.
 */
using UnityEngine;

public class cButtonLevel : MonoBehaviour {

    public GameObject m_target;
    public string m_functionName = "onStartLevel";
    public string m_value = string.Empty;

    void OnClick()
    {
        // The parent name replaces any inspector value on each click. cMenu.onStartLevel parses it
        // with int.Parse, so the name must be numeric.
        m_value = transform.parent.name;
        m_target.SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
    }
}

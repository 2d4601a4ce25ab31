/*
 * Forwards a UI click to m_target, calling the method named m_functionName with the string
 * m_value.
 */
using UnityEngine;

public class cButton : MonoBehaviour 
{	
	public GameObject m_target;
	public string m_functionName = "onButtonClick";
	public string m_value = string.Empty;
	
    void OnClick()
	{
		Debug.Log(" " + m_functionName + " " + m_target);
		m_target.SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
    }
}

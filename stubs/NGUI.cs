// Stand-in for the NGUI widgets that the game's scripts use: they hold their values; a checkbox
// tells its receiver of each change, as NGUI's does. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>Lays the active children in a row, cellWidth apart.</summary>
	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(index * cellWidth, 0, child.localPosition.z);
			index++;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() { isChecked = true; }
}

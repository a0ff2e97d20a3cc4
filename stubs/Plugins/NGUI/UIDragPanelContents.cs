// Replaces NGUI 2.x UIDragPanelContents: presses on an item go to its draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	/// <summary>
	/// Drags are not passed on here, whereas NGUI also forwards OnDrag to the panel's Drag.
	/// </summary>
	public void OnPress(bool pressed)
	{
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null) draggablePanel.Press(pressed);
	}
}

using UnityEngine;

/// <summary>
/// Example script marking a surface that dragged objects can be placed onto.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class ExampleDragDropSurface : MonoBehaviour
{
	public bool rotatePlacedObject = false;
}

/*
 * Sets each child renderer's shared material queue to a widget's draw-call queue plus an offset,
 * then turns itself off once the widget is gone or after one run.
 */
using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour
{
	public int renderQOffset = 3000;
	public UIWidget widgetInFrontOfMe;
	public bool runOnlyOnce = true;

	private Renderer[] allRenders;

	void  Awake()
	{
		allRenders = transform.GetComponentsInChildren<Renderer>();
	}

	void  Update()
	{
		if (allRenders != null && widgetInFrontOfMe != null && widgetInFrontOfMe.drawCall != null)
		{
			foreach (var r in allRenders)
			{
				// For example, a draw call at 3000 with the default offset of 3000 gives 6000.
				int newQ = widgetInFrontOfMe.drawCall.renderQueue + renderQOffset;
				if (newQ > 0)
					r.sharedMaterial.renderQueue = newQ;
			}
		}

		if (widgetInFrontOfMe == null)
			enabled = false;

		if (runOnlyOnce && Application.isPlaying)
			enabled = false;
	}
}
